/*
 * Keeps one persistent instance that listens to game, purchase, rewarded-video, present and
 * session events and forwards selected milestones to Facebook app events. Handlers read and
 * sometimes update PlayerData flags and counters, so several events are logged only once.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FacebookEvents : MonoBehaviour
{
    #region FIELDS
    private bool finishFirstSession = false;
    public static FacebookEvents Instance;
    #endregion

    #region UNITY_CALLS
    /// <summary>
    /// The first instance becomes Instance, and any later instance destroys its GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);

        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        FacebookManager.OnSessionFinish += OnFirstSessionFinished;
        GameManager.OnGameFinish += OnGameFinished;
        GameManager.OnGameWin += OnGameWin;
        IAPManager.OnIAPSuccesful += OnIAPSuccesful;
        AdmobMananger.OnVideoRewardedComplete += OnVideoRewardedComplete;
        WorldEvents.OnPresentOpen += OnPresentOpen;
    }

    private void OnDisable()
    {
        FacebookManager.OnSessionFinish -= OnFirstSessionFinished;
        GameManager.OnGameFinish -= OnGameFinished;
        GameManager.OnGameWin -= OnGameWin;
        IAPManager.OnIAPSuccesful -= OnIAPSuccesful;
        AdmobMananger.OnVideoRewardedComplete -= OnVideoRewardedComplete;
        WorldEvents.OnPresentOpen -= OnPresentOpen;
    }
    #endregion

    #region PRIVATE_METHODS
    private void OnGameFinished()
    {
        // Logged only when the last unlocked level is 1 and the flag is unset. Setting the flag
        // makes the event one-time.
        if(FB.IsInitialized && PlayerData.GetLastLevelUnlock() == 1 && !PlayerData.firstTimeTutorial)
        {
            PlayerData.firstTimeTutorial = true;
            FB.LogAppEvent("Completed_Tutorial");
        }
    }

    private void OnGameWin()
    {
        // Converts the zero-based world and level to 1-based and lowers the difficulty by one.
        // Example: world 0, clicked index 9, difficulty 3 gives 1, 10, 2, which matches the first
        // branch.
        int currentWorld = PlayerData.currentWorld + 1;
        int currentLevel = PlayerData.GetLastLevelClick() + 1;
        int levelDifficulty = PlayerData.GetLevel(PlayerData.GetLastLevelClick()).levelDifficulty - 1;

        if (currentWorld == 1 && currentLevel == 10 && levelDifficulty == 2)
        {
            FB.LogAppEvent("fb_mobile_level_achieved");
        }
        else if (currentWorld == 1 && currentLevel == 31 && levelDifficulty == 3)
        {
            FB.LogAppEvent("fb_mobile_content_view");
        }
    }

    private void OnFirstSessionFinished()
    {
        // finishFirstSession belongs to this instance, so the event is logged at most once per run
        // even though OnSessionFinish fires on every resume. PlayerData.firstSession gates it
        // across runs.
        if(FB.IsInitialized && PlayerData.GetLastLevelUnlock() != 0 && PlayerData.firstSession && !finishFirstSession)
        {
            finishFirstSession = true;
            var parameters = new Dictionary<string, object>();
            parameters["maxLevel"] = PlayerData.GetLastLevelUnlock();

            FB.LogAppEvent("MaxLevel_FirstSession", null, parameters);
        }
    }

    private void OnIAPSuccesful(string productID, float priceAmount, string priceCurrency)
    {
        if (FB.IsInitialized)
        {
            FB.LogPurchase(priceAmount, priceCurrency);
        }
    }

    /// <summary>
    /// Sends a completed-level event with Level, PowerUps and Trys parameters.
    /// </summary>
    private void LogOnCompleteLevelEvent(int level, int powerUps, int trys)
    {
        var parameters = new Dictionary<string, object>();
        parameters["Level"] = level;
        parameters["PowerUps"] = powerUps;
        parameters["Trys"] = trys;

        FB.LogAppEvent("OnCompleteLevel", null, parameters);       
    }

    private void OnVideoRewardedComplete()
    {
        // The counter is incremented before the equality checks, so each event fires only on the
        // call that reaches exactly 10 or 100.
        PlayerData.videoRewardViewed++;

        if(PlayerData.videoRewardViewed == 10)
        {
            FB.LogAppEvent("fb_mobile_tutorial_completion");
        }
        else if(PlayerData.videoRewardViewed == 100)
        {
            FB.LogAppEvent("fb_mobile_achievement_unlocked");
        }
    }

    private void OnPresentOpen()
    {
        if (!PlayerData.presentUnlock)
        {
            FB.LogAppEvent("fb_mobile_activate_app");
        }
    }
    #endregion
}
