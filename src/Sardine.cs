/*
 * One sardine slot that moves through raw, cooked and overcooked models. Each step only acts when
 * the previous model is showing, so the states advance one way until ClearSardine hides all three.
 */
using UnityEngine;

public class Sardine : MonoBehaviour
{
    [Header("Sardine")]
    [SerializeField] GameObject rawSardine, cookedSardine, overcookedSardine;

    [Header("Audio")]
    [SerializeField] AudioClip sardine2Stick;

    Animator animator;

    AudioManager audioManager;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioManager = AudioManager.Instance;
    }

    public void ClearSardine()
    {
        rawSardine.SetActive(false);
        cookedSardine.SetActive(false);
        overcookedSardine.SetActive(false);
    }

    /// <summary>
    /// Returns true and plays the click animation and sound only when no raw sardine is showing.
    /// Otherwise nothing changes and false is returned.
    /// </summary>
    public bool AddSardine()
    {
        if (!rawSardine.activeInHierarchy)
        {
            animator.SetTrigger("Click");

            rawSardine.SetActive(true);
            audioManager.PlaySfxClip(sardine2Stick);

            return true;
        }
        else return false;
    }

    public void CookSardine()
    {
        // A call with no raw sardine showing, such as on an empty or already cooked slot, does
        // nothing.
        if (rawSardine.activeInHierarchy)
        {
            rawSardine.SetActive(false);
            cookedSardine.SetActive(true);
        }
    }

    public void OvercookSardine()
    {
        // Only a cooked sardine can become overcooked.
        if (cookedSardine.activeInHierarchy)
        {
            cookedSardine.SetActive(false);
            overcookedSardine.SetActive(true);
        }
    }
}
