/*
 * Offers a heart refill for rollers or for a rewarded video. A paid refill resets hearts, raises
 * OnHeartBuy and plays the panel-out animation, while a roller balance that is too low opens the
 * quick roller shop instead. The video path opens the reward panel and closes this panel when the
 * video ends, whether it was finished or not.
 */
using System;
using UnityEngine;

public class BuyHeartPanel : Panel
{
    [SerializeField] int heartCost;
    [SerializeField] QuickRollersShop quickRollersShop;
    [SerializeField] VideoRewardPanel videoRewardPanel;

    [Space]
    [SerializeField] GameObject videoRewardButton;

    private GameController gameController;

    public static event Action OnHeartBuy = delegate { };

    protected override void Awake()
    {
        base.Awake();

        gameController = GameController.Instance;
    }

    private void OnEnable()
    {
        VideoRewardPanel.OnCompleteVideoReward += OnCompleteVideoReward;
        VideoRewardPanel.OnIncompleteVideoReward += OnIncompleteVideoReward;

        quickRollersShop.gameObject.SetActive(false);
        // The video option appears only while today's video-heart count is under the daily limit
        // and the device reports some network reachability.
        videoRewardButton.SetActive(PlayerData.dailyVideoHeart < GameConstants.DAILY_VIDEOS_HEARTS && Application.internetReachability != NetworkReachability.NotReachable);
    }

    private void OnDisable()
    {
        VideoRewardPanel.OnCompleteVideoReward -= OnCompleteVideoReward;
        VideoRewardPanel.OnIncompleteVideoReward -= OnIncompleteVideoReward;
    }

    private void BuyHeart()
    {
        // A balance equal to the cost is enough: 10 rollers buy a cost of 10 and leave 0.
        if (PlayerData.totalRollers >= heartCost)
        {
            PlayerData.totalRollers -= heartCost;
            gameController.ResetHeart();
            OnHeartBuy.Invoke();
            animator.SetTrigger("PanelOut");
        }
        else
        {
            quickRollersShop.gameObject.SetActive(true);
            quickRollersShop.Source = "RestoreHearts";
        }
    }

    #region Buttons
    public void OnBuyHeart()
    {
        BuyHeart();
    }

    public void OnVideoPanel()
    {
        videoRewardPanel.gameObject.SetActive(true);
        videoRewardPanel.InitPanel(VideoRewardedType.Hearts, 1, "Global_Live");
    }

    private void OnCompleteVideoReward()
    {
        OnDisablePanel();
    }

    private void OnIncompleteVideoReward()
    {
        OnDisablePanel();
    }
    #endregion
}
