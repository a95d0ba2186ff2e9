/*
 * Holds six serialized Animators, each switched on and played by its own argument-less public
 * method, with one method that switches all six off. Each Enable method sets enabled before Play
 * because a disabled Animator does not update.
 */
using UnityEngine;

public class EnableAnimation : MonoBehaviour
{
    [SerializeField] Animator david;
    [SerializeField] Animator elvis;
    [SerializeField] Animator trapera;
    [SerializeField] Animator marilyn;
    [SerializeField] Animator carmen;
    [SerializeField] Animator gemma;

    public void EnableDavidAnimator()
    {
        david.enabled = true;
        david.Play(0);
    }
    public void EnableElvisAnimator()
    {
        elvis.enabled = true;
        elvis.Play(0);
    }

    public void EnableTraperaAnimator()
    {
        trapera.enabled = true;
        trapera.Play(0);
    }
    public void EnableMarilynAnimator()
    {
        marilyn.enabled = true;
        marilyn.Play(0);
    }
    public void EnableCarmenAnimator()
    {
        carmen.enabled = true;
        carmen.Play(0);
    }
    public void EnableGemmaAnimator()
    {
        gemma.enabled = true;
        gemma.Play(0);
    }

    /// <summary>
    /// Only turns the components off and does not reset their state; a later Enable method turns
    /// one back on and plays it again.
    /// </summary>
    public void DisableAnimator()
    {
        david.enabled = false;
        elvis.enabled = false;
        trapera.enabled = false;
        marilyn.enabled = false;
        carmen.enabled = false;
        gemma.enabled = false;
    }
}
