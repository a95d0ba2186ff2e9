/*
 * Passes a pointer press on the fryer to the assigned PotatoFryer's OnFryerClick.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FryerButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    PotatoFryer potatoFryer;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        potatoFryer.OnFryerClick();
    }
}
