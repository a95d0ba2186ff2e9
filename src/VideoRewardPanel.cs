/*
 * Offers a rewarded video for hearts, coins or rollers. InitPanel shows the matching icon and
 * amount, then enables the button if the ad is ready, or disables it and requests one; the loaded
 * event, subscribed only while enabled, enables it later. A click disables the button, counts the
 * daily view and shows the ad. Its completion and failure callbacks grant the reward or re-request
 * the ad, raise the matching static event and close the panel.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
public class VideoRewardPanel : Panel
{
    public static event Action OnCompleteVideoReward = delegate {};
    public static event Action OnIncompleteVideoReward = delegate {};
    [Header("Panel")]
    [SerializeField] TextMeshProUGUI rewardText;
    [SerializeField] GameObject roller, heart, coins;
    [Header("Button")]
    [SerializeField] Button videoRewardButton;
    [SerializeField] Image playImage;
    [SerializeField] TextMeshProUGUI buttonText;
    AdmobMananger admobMananger;
    WorldInterfaceManager worldInterfaceManager;
    GameController gameController;
    VideoRewardedType videoRewardedType;
    /// <summary>
    /// Half-transparent white used to grey out the button text and play icon while waiting.
    /// </summary>
    Color alphaColor = new Color(1,1,1,0.5f);
    protected override void Awake()
    {
        base.Awake();
        admobMananger = AdmobMananger.Instance;
        worldInterfaceManager = WorldInterfaceManager.Instance;
        gameController = GameController.Instance;
    }
    void OnEnable()
    {
        AdmobMananger.OnVideoRewardedLoaded += OnEnabledVideoRewardButton;
    }
    void OnDisable()
    {
        AdmobMananger.OnVideoRewardedLoaded -= OnEnabledVideoRewardButton;
    }
    void DisableButton()
    {
        buttonText.text = Localization.GetString(PlayerData.gameLanguage, "World_RewardVideo_WaitServer");
        buttonText.color = alphaColor;
        playImage.color = alphaColor;
        // Greys out and blocks the button until a ready ad or a loaded event enables it again.
        videoRewardButton.interactable = false;
    }
    void EnableButton()
    {
        StartCoroutine(ButtonEnable());
    }
    /// <summary>
    /// Only Hearts, Coins and Rollers show an icon; any other type leaves all three hidden. The
    /// text is the quantity followed by the localized reward string, for example 3 and then the
    /// localized word.
    /// </summary>
    public void InitPanel(VideoRewardedType videoRewardedType, int quantity, string rewardString)
    {
        roller.SetActive(false);
        heart.SetActive(false);
        coins.SetActive(false);
        this.videoRewardedType = videoRewardedType;
        switch (videoRewardedType)
        {
            case VideoRewardedType.Hearts:
                heart.SetActive(true);
                break;
            case VideoRewardedType.Coins:
                coins.SetActive(true);
                break;
            case VideoRewardedType.Rollers:
                roller.SetActive(true);
                break;
        }
        rewardText.text =$"{quantity} {Localization.GetString(PlayerData.gameLanguage, rewardString)}";
        if(admobMananger.RewardedReady(videoRewardedType))
        {
            EnableButton();
        }else
        {
            DisableButton();
            // Requesting here lets OnVideoRewardedLoaded enable the button later, provided the
            // panel is still enabled.
            admobMananger.RequestRewarded(videoRewardedType);
        }
    }
    public void OnVideoRewardClick()
    {
        // Disabled first so the button cannot be clicked again until re-enabled; the daily counter
        // goes up on the click, before the ad finishes.
        DisableButton();
        switch (videoRewardedType)
        {
            case VideoRewardedType.Hearts:
                PlayerData.dailyVideoHeart++;
                break;
            case VideoRewardedType.Coins:
                PlayerData.dailyVideoCoins++;
                break;
            case VideoRewardedType.Rollers:
                PlayerData.dailyVideoRoller++;
                break;
        }
        admobMananger.ShowRewarded(videoRewardedType, OnAdComplete, OnAdIncomplete);
    }

    void OnAdComplete()
    {
        // Hearts add one heart through GameController and rollers spawn at the origin; coins only
        // raise OnCompleteVideoReward here.
        switch (videoRewardedType)
        {
            case VideoRewardedType.Hearts:
                gameController.AddHeart();
                OnCompleteVideoReward();
                OnDisablePanel();
                break;
            case VideoRewardedType.Coins:
                OnCompleteVideoReward();
                OnDisablePanel();
                break;
            case VideoRewardedType.Rollers:
                worldInterfaceManager.SpawnRollers(Vector3.zero);
                OnCompleteVideoReward();                
                // Another roller ad is requested only while today's roller views are below the
                // daily limit.
                if(PlayerData.dailyVideoRoller < GameConstants.DAILY_VIDEOS_ROLLERS)
                {
                    admobMananger.RequestRewarded(VideoRewardedType.Rollers);
                }
                OnDisablePanel();
                break;
        }        
    }
    void OnAdIncomplete()
    {
        // A skipped or failed ad re-requests the same type before the panel closes.
        admobMananger.RequestRewarded(videoRewardedType);
        OnIncompleteVideoReward();
        OnDisablePanel();
    }
    void OnEnabledVideoRewardButton()
    {
        EnableButton();
    }
    IEnumerator ButtonEnable()
    {
        // Waits three frames before restoring the watch label, full colour and interactivity.
        yield return null;
        yield return null;
        yield return null;
        buttonText.text = Localization.GetString(PlayerData.gameLanguage, "World_RewardVideo_Watch");
        buttonText.color = Color.white;
        playImage.color = Color.white;
        videoRewardButton.interactable = true;
    }
}
