// Stand-in for the project's AdmobMananger [sic], the game's edge to its ad service (AdMob, not part
// of this source), with its VideoRewardedType and VideoInterstitialType: a component that the host
// puts in the scene, with no ad network. A rewarded video of each type is always ready; requesting
// one raises OnVideoRewardedLoaded; showing one completes at once (onComplete, then
// OnVideoRewardedComplete). An interstitial is always ready and closes at once, calling its
// callback. Requests and shows are recorded for reading back.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum VideoRewardedType
{
    Hearts,
    Coins,
    Rollers
}

public enum VideoInterstitialType
{
    GameOver
}

public class AdmobMananger : MonoBehaviour
{
    public static AdmobMananger Instance { get; private set; }

    public static event Action OnVideoRewardedLoaded;
    public static event Action OnVideoRewardedComplete;

    private static readonly List<VideoRewardedType> rewardedRequests = new List<VideoRewardedType>();
    private static readonly List<VideoRewardedType> rewardedShows = new List<VideoRewardedType>();
    private static readonly List<VideoInterstitialType> interstitialShows = new List<VideoInterstitialType>();

    /// <summary>Every RequestRewarded call, in order.</summary>
    public static IReadOnlyList<VideoRewardedType> RewardedRequests
    {
        get { return rewardedRequests; }
    }

    /// <summary>Every rewarded video shown, in order.</summary>
    public static IReadOnlyList<VideoRewardedType> RewardedShows
    {
        get { return rewardedShows; }
    }

    /// <summary>Every interstitial shown, in order.</summary>
    public static IReadOnlyList<VideoInterstitialType> InterstitialShows
    {
        get { return interstitialShows; }
    }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void RequestRewarded(VideoRewardedType type)
    {
        rewardedRequests.Add(type);
        if (OnVideoRewardedLoaded != null)
        {
            OnVideoRewardedLoaded();
        }
    }

    public bool RewardedReady(VideoRewardedType type)
    {
        return true;
    }

    public void ShowRewarded(VideoRewardedType type, Action onComplete, Action onIncomplete)
    {
        rewardedShows.Add(type);
        if (onComplete != null)
        {
            onComplete();
        }
        if (OnVideoRewardedComplete != null)
        {
            OnVideoRewardedComplete();
        }
    }

    public bool InterstitialReady()
    {
        return true;
    }

    public void ShowInterstitialWithCallback(VideoInterstitialType type, Action onClosed)
    {
        interstitialShows.Add(type);
        if (onClosed != null)
        {
            onClosed();
        }
    }
}
