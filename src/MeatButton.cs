/*
 * Passes each pointer-down press to the grill holder's meat handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MeatButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private GrillHolder grillHolder;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        grillHolder.OnMeatTouch();
    }
}
