/*
 * Forwards a press on this object to the fish zone, which puts raw fish on the first free active
 * grill.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SquidButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] FishZone fishZone;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        fishZone.OnAddFish();
    }
}
