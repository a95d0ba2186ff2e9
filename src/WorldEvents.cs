/*
 * Relays public instance calls to matching static events, so listeners can subscribe without a
 * reference to this component. The empty starting delegates keep each raise from throwing when no
 * one listens.
 */
using UnityEngine;

public class WorldEvents : MonoBehaviour
{
    public static event System.Action OnUnlockAnimationStart = delegate { };
    public static event System.Action OnIncreaseAnimationFinish = delegate { };
    public static event System.Action OnPresentOpen = delegate { };

    public void UnlockAnimationStart()
    {
        OnUnlockAnimationStart();
    }

    public void IncreaseAnimationFinish()
    {
        OnIncreaseAnimationFinish();
    }

    public void PresentOpen()
    {
        OnPresentOpen();
    }
}
