using UnityEngine;

public class AudioManagerUnitTest : MonoBehaviour
{
    AudioManager audioManager;

    void Start()
    {
        // Read in Start, so it runs after every Awake in the scene.
        audioManager = AudioManager.Instance;
    }

    // Hace el play de un audioClip 12 veces para probar comportamientos con muchos sonidos
    // simultaneos
    public void PlaySfxSound(AudioClip audioClip)
    {
        for (int i = 0; i < 12; i++)
        {
            audioManager.PlayUiClip(audioClip);
        }
    }
}
