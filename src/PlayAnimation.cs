/*
 * Fires the Unlock trigger on this object's Animator. The click handler does so, and also raises a
 * static event, only when the player's stars reach the world's maximum level count.
 */
using System;
using UnityEngine;

public class PlayAnimation : MonoBehaviour
{
    Animator animator;

    public static event Action OnClickAnimation = () => { };

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void OnClickElement()
    {
        if (PlayerData.GetStars() >= WorldManager.Instance.GetMaxWorldLevels())
        {
            animator.SetTrigger("Unlock");
            OnClickAnimation();
        }
    }

    public void OnWorldElement()
    {
        animator.SetTrigger("Unlock");
    }
}
