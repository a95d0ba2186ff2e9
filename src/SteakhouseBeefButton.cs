/*
 * Forwards a pointer press, on press rather than release, to the beef zone's OnAddBeef.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SteakhouseBeefButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private BeefZone beefZone = default;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        beefZone.OnAddBeef();
    }
}
