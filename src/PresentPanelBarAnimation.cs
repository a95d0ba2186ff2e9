/*
 * Relays an animation event to listeners of a static event.
 */
using System;
using UnityEngine;

public class PresentPanelBarAnimation : MonoBehaviour
{
    public static event Action OnAnimationFinish = () => { };

    public void OnBarAnimationFinish()
    {
        OnAnimationFinish();
    }
}
