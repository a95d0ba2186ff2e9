/*
 * Drives the settings panel. On enable it shows the Facebook login state, sets the music and sound
 * toggles from the saved volumes, writes the version and shows the icon for the current language.
 * The toggles mute or restore the AudioMixer's exposed parameters and write the resulting level
 * back to PlayerData. The language button cycles PlayerData.gameLanguage through six fixed names,
 * refreshing the icon and raising OnLanguageChange.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;
using UnityEngine.Audio;
using System;

public class SettingsPanel : Panel
{
    /// <summary>
    /// Raised on every UpdateLanguage call, including each time the panel is enabled, not only when
    /// the language actually changes.
    /// </summary>
    public static event Action OnLanguageChange = delegate {};
    [SerializeField] Animator musicButton, soundButton;
    [SerializeField] Text versionText;
    [Space]
    [SerializeField] AudioMixer audioMixer;
    [Header("Facebook")]
    [SerializeField] GameObject facebookButton;
    [SerializeField] TextMeshProUGUI facebookText;
    [SerializeField] GameObject facebookReward;
    [SerializeField] GameObject facebookIcon;
    [SerializeField] Image facebookPhoto;
    [Header("Localization")]
    [SerializeField] GameObject englishIcon, spanishIcon, germanIcon, frenchIcon, japaneseIcon, koreanIcon;
    [Header("Audio")]
    [SerializeField] AudioClip clickAudio;
    /// <summary>
    /// Mixer levels stored at mute time and restored at unmute; they live only on this instance,
    /// not in PlayerData.
    /// </summary>
    float soundVolumen, musicVolumen;
    /// <summary>
    /// -80 dB is the AudioMixer floor; it serves both as the mute level and as the marker that a
    /// channel is off.
    /// </summary>
    const float MUTE_AUDIO = -80F;
    AudioManager audioManager;
    protected override void Awake()
    {
        base.Awake();
        audioManager = AudioManager.Instance;
    }
    void OnEnable()
    {
        InitSettings();
        UpdateLanguage();
    }
    void InitSettings()
    {
        facebookReward.SetActive(false);
        if (!FB.IsLoggedIn)
        {
            // Logged out shows no profile icon, a full-size button and a Login label; logged in
            // shows the cached profile photo on a button scaled to 0.8.
            facebookIcon.gameObject.SetActive(false);
            facebookButton.transform.localScale = Vector3.one;
            facebookText.text = "Login";
        }
        else
        {
            facebookPhoto.sprite = FacebookManager.Instance.FbPhoto;
            facebookButton.transform.localScale = Vector3.one * 0.8f; 
            facebookText.text = "LogOut";
        }

        // Jumps straight to the resting state, whereas the click handlers play the transition
        // clips.
        musicButton.Play(PlayerData.volumeMusic != MUTE_AUDIO ? "SettingsOn" : "SettingsOff");
        soundButton.Play(PlayerData.volumeSfx != MUTE_AUDIO ? "SettingsOn" : "SettingsOff");
        versionText.text = "v: " + Application.version;
    }
    void UpdateLanguage()
    {
        englishIcon.SetActive(false);
        spanishIcon.SetActive(false);
        germanIcon.SetActive(false);
        frenchIcon.SetActive(false);
        japaneseIcon.SetActive(false);
        koreanIcon.SetActive(false);
        // An unrecognised language string leaves every icon hidden.
        switch (PlayerData.gameLanguage)
        {
            case "English":
                englishIcon.SetActive(true);
                break;
            case "Spanish":
                spanishIcon.SetActive(true);
                break;
            case "German":
                germanIcon.SetActive(true);
                break;
            case "French":
                frenchIcon.SetActive(true);
                break;
            case "Japanese":
                japaneseIcon.SetActive(true);
                break;
            case "Korean":
                koreanIcon.SetActive(true);
                break;
        }
        OnLanguageChange();
    }   
    public void OnMusicButton()
    {
        // The saved value, not the mixer, decides the direction: a non-muted level is stored and
        // then set to -80, while a muted one gets the stored level back.
        if (PlayerData.volumeMusic != MUTE_AUDIO)
        {
            audioMixer.GetFloat("VolumeMusic", out musicVolumen);
            audioMixer.SetFloat("VolumeMusic", MUTE_AUDIO);
            musicButton.Play("SettingsOffTrans");
        }
        else
        {
            audioMixer.SetFloat("VolumeMusic", musicVolumen);
            musicButton.Play("SettingsOnTrans");
        }
        // Reading the mixer back means PlayerData holds the level actually applied.
        audioMixer.GetFloat("VolumeMusic", out PlayerData.volumeMusic);
        audioManager.PlaySfxClip(clickAudio);
    }
    public void OnSfxButton()
    {
        if (PlayerData.volumeSfx != MUTE_AUDIO)
        {
            audioMixer.GetFloat("VolumeSfx", out soundVolumen);
            audioMixer.SetFloat("VolumeSfx", MUTE_AUDIO);
            // UI sounds follow the SFX toggle and are muted and restored with the same stored
            // level, but only VolumeSfx is saved.
            audioMixer.SetFloat("VolumeUI", MUTE_AUDIO);
            soundButton.Play("SettingsOffTrans");
        }
        else
        {
            audioMixer.SetFloat("VolumeSfx", soundVolumen);
            audioMixer.SetFloat("VolumeUI", soundVolumen);
            soundButton.Play("SettingsOnTrans");
        }
        audioMixer.GetFloat("VolumeSfx", out PlayerData.volumeSfx);
        audioManager.PlaySfxClip(clickAudio);
    }
    public void OnChangeLanguage()
    {
        
        // Cycles English, Spanish, German, French, Japanese, Korean, then back to English; any
        // other value also becomes English.
        if (PlayerData.gameLanguage == "English")
        {
            PlayerData.gameLanguage = "Spanish";
        }
        else if (PlayerData.gameLanguage == "Spanish")
        {
            PlayerData.gameLanguage = "German";
        }
        else if (PlayerData.gameLanguage == "German")
        {
            PlayerData.gameLanguage = "French";
        }
        else if (PlayerData.gameLanguage == "French")
        {
            PlayerData.gameLanguage = "Japanese";
        }
        else if (PlayerData.gameLanguage == "Japanese")
        {
            PlayerData.gameLanguage = "Korean";
        }
        else
            PlayerData.gameLanguage = "English";
        UpdateLanguage();
        audioManager.PlaySfxClip(clickAudio);
    }
    public void OnFacebookButton()
    {
        if (!FB.IsLoggedIn)
        {
            // When logged out this only reveals the reward object; no login call is made here.
            facebookReward.SetActive(true);
        }
        else
        {
            // Logging out restores the logged-out button look and clears the saved login flag.
            FB.LogOut();
            facebookText.text = "Login";
            facebookIcon.gameObject.SetActive(false);
            facebookButton.transform.localScale = Vector3.one;
            PlayerData.facebookLogin = false;
        }
    }
}
