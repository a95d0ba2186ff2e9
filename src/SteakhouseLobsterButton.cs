/*
 * Forwards each pointer press on this object to the lobster zone's OnAddLobster handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SteakhouseLobsterButton : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private LobsterZone lobsterZone = default;

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        lobsterZone.OnAddLobster();
    }
}
