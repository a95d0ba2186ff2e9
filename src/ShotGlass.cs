/*
 * Plays its shoot sound each time the object is enabled. DisableShotGlass hides the object again,
 * ready for the next enable.
 */
using UnityEngine;

public class ShotGlass : MonoBehaviour
{
    [Header("Audio")]
    [SerializeField] private AudioClip shootSound = null;

    private AudioManager audioManager = null;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
    }
    private void OnEnable()
    {
        audioManager.PlaySfxClip(shootSound);
    }

    public void DisableShotGlass()
    {
        gameObject.SetActive(false);
    }
}
