/*
 * Passes a pointer press on the bun button to the assigned BurgerHolder, which tries to put buns
 * on a free plate.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BurgerBunButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private BurgerHolder burgerHolder;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        burgerHolder.OnBurgerBunsClick();
    }
}
