/*
 * Plays the serialized chalk clip through the shared AudioManager when an animation event calls
 * it.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
    [SerializeField] AudioClip chalkSound;

    AudioManager audioManager;

    void Awake()
    {
        audioManager = AudioManager.Instance;
    }

    public void AnimationPlaySound()
    {
        audioManager.PlayUiClip(chalkSound);
    }
}
