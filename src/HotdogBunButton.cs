/*
 * Forwards each pointer press to the holder's buns handler on press down, not on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HotdogBunButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private HotdogHolder hotdogHolder;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        hotdogHolder.OnHotdogBunsClick();
    }
}
