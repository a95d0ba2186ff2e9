/*
 * Forwards each pointer press to the fryer's OnBoqueronesClick, which starts a batch only when
 * idle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BoquerronesButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] BoqueronesFryer boqueronesFryer = null;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        boqueronesFryer.OnBoqueronesClick();
    }
}
