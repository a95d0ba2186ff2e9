using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

/// <summary>
/// Sound singleton kept across scenes: one source each for music, effects and UI clips, each on
/// its own mixer group. Other scripts read Instance in their Awake, so it wakes before them.
/// </summary>
[DefaultExecutionOrder(-100)]
public class AudioManager : MonoBehaviour
{
    [Header("Sources")]
    [SerializeField] private AudioSource musicSource;
    [SerializeField] private AudioSource sfxSource;
    [SerializeField] private AudioSource uiSource;

    [Header("Mixer")]
    [SerializeField] private AudioMixer audioMixer;

    public static AudioManager Instance;

    private float musicVolume;
    private Coroutine fadeCoroutine;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // The scene's music volume, restored after each fade-out.
            musicVolume = musicSource.volume;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Applies the saved volumes, the same way SettingsPanel does; UI sounds follow the effects
    /// volume.
    /// </summary>
    private void Start()
    {
        audioMixer.SetFloat("VolumeMusic", PlayerData.volumeMusic);
        audioMixer.SetFloat("VolumeSfx", PlayerData.volumeSfx);
        audioMixer.SetFloat("VolumeUI", PlayerData.volumeSfx);
    }

    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// Leaving a level from the pause panel loads the next scene with the effects still paused.
    /// </summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        sfxSource.UnPause();
    }

    public void PlaySfxClip(AudioClip audioClip)
    {
        sfxSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// One-shots overlap, so many calls in a row all play.
    /// </summary>
    public void PlayUiClip(AudioClip audioClip)
    {
        uiSource.PlayOneShot(audioClip);
    }

    /// <summary>
    /// Music that is already playing the same clip carries on across the scene change.
    /// </summary>
    public void PlayMusic(AudioClip audioClip)
    {
        if (fadeCoroutine != null)
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }

        musicSource.volume = musicVolume;

        if (musicSource.clip == audioClip && musicSource.isPlaying) return;

        musicSource.clip = audioClip;
        musicSource.loop = true;
        musicSource.Play();
    }

    /// <summary>
    /// Fades the music out in unscaled time, since the game stops time right after a win or a
    /// loss.
    /// </summary>
    public void DisableMusic(float fadeSeconds)
    {
        if (fadeCoroutine != null) StopCoroutine(fadeCoroutine);
        fadeCoroutine = StartCoroutine(FadeMusic(fadeSeconds));
    }

    public void PauseMusic()
    {
        musicSource.Pause();
    }

    public void PauseSfx()
    {
        sfxSource.Pause();
    }

    public void ResumeMusic()
    {
        musicSource.UnPause();
    }

    public void ResumeSfx()
    {
        sfxSource.UnPause();
    }

    private IEnumerator FadeMusic(float fadeSeconds)
    {
        float startVolume = musicSource.volume;
        float currentTime = 0f;

        while (currentTime < fadeSeconds)
        {
            currentTime += Time.unscaledDeltaTime;
            musicSource.volume = Mathf.Lerp(startVolume, 0f, currentTime / fadeSeconds);
            yield return null;
        }

        musicSource.Stop();
        musicSource.volume = musicVolume;
        fadeCoroutine = null;
    }
}
