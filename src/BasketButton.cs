/*
 * Passes each pointer press on this object to the bread zone's OnAddBread handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BasketButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private BreadZone breadZone;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        breadZone.OnAddBread();
    }
}
