/*
 * Forwards a pointer press on the dough button to the assigned PancakeZone.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PancakeDoughButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private PancakeZone pancakeZone;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        pancakeZone.OnAddPancakeDough();
    }
}
