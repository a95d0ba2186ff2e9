/*
 * Forwards each pointer press to SoupZone.OnAddIngredientsToPot, which fills the pot unless it is
 * already cooking.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SteakhouseSoupButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private SoupZone soupZone = default;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        soupZone.OnAddIngredientsToPot();
    }
}
