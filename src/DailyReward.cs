/*
 * Runs the daily reward screen for the player's current streak day. On Start it marks the past
 * days, places the day marker, fills texts and sprites by egg count, and gives each active egg a
 * weighted list of reward types. Clicking the box opens the reward panel, background clicks open
 * the eggs in turn, and the object deactivates itself once every egg has sent its despawn event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    [SerializeField] GameObject dayPanel;
    [SerializeField] GameObject rewardPanel;

    [Header("DayHolder")]
    [SerializeField] GameObject dailyReward;
    [SerializeField] Image dailyRewardImage;
    [SerializeField] TMPro.TextMeshProUGUI dailyRewardText;
    [SerializeField] Sprite pastDay;
    [SerializeField] RectTransform dayHolder;
    [SerializeField] Image[] dailyRewardHolder;
    [SerializeField] TMPro.TextMeshProUGUI[] dailyTextHolder;
    [SerializeField] GameObject[] dailyCheckHolder;
    [SerializeField] Sprite[] eggDailySprite;

    [Header("Box")]
    [SerializeField] Image eggsBox;
    [SerializeField] Animator boxAnimator;
    [SerializeField] Sprite[] eggSprites;
    [SerializeField] Text eggText;
    [SerializeField] TMPro.TextMeshProUGUI dayText;

    [Header("Eggs")]
    [SerializeField] EggReward[] eggReward;

    [Header("Rewards")]
    [SerializeField] Reward[] rewards;

    [Header("Audio")]
    [SerializeField] AudioClip clickSound;

    /// <summary>
    /// eggDespawned counts despawn events since Awake and is compared with eggQuantity to decide
    /// when to close the screen.
    /// </summary>
    private int eggQuantity;
    private int eggDespawned;
    private int currentDay;
    private int currentEggClick;
    private AudioManager audioManager;

    [System.Serializable]
    private struct Reward
    {
        public Egg[] eggs;

        [System.Serializable]
        public struct Egg
        {
            public EggReward[] eggRewards;

            [System.Serializable]
            public struct EggReward
            {
                public RewardType rewardTypes;
                [Range(0,100)] public int rewardProbability;
            }
        }
    }

    public static event Action OnClickBox = delegate { };

    private void Awake()
    {
        rewardPanel.SetActive(false);
        audioManager = AudioManager.Instance;

        // The streak value is used directly as a zero-based index into rewards and the day
        // holders, so it must stay below their lengths.
        currentDay = PlayerData.concatenateDayReward;
        eggDespawned = 0;
    }

    private void Start()
    {
        currentEggClick = 0;
        InitDailyReward();
    }

    private void OnEnable()
    {
        EggReward.OnEggDespawn += OnEggDespawned;
    }

    private void OnDisable()
    {
        EggReward.OnEggDespawn -= OnEggDespawned;
    }

    private void InitDailyReward()
    {
        // The day's egg count must be at least 1, because the sprite arrays below are indexed with
        // eggQuantity - 1.
        eggQuantity = rewards[currentDay].eggs.Length;

        for (int i = 0; i < currentDay; i++)
        {
            dailyRewardHolder[i].sprite = pastDay;
            dailyCheckHolder[i].SetActive(true);
        }

        // Forces the day holder's layout to be computed now, so the holder positions read below
        // are current.
        LayoutRebuilder.ForceRebuildLayoutImmediate(dayHolder);
        var markerRect = dailyReward.GetComponent<RectTransform>();
        Vector2 anchor = markerRect.anchoredPosition;
        // The marker's x is the current day holder's x minus the marker's absolute x and minus
        // 125; its y stays the same.
        Vector2 pos = new Vector2(dailyRewardHolder[currentDay].GetComponent<RectTransform>().anchoredPosition.x - Mathf.Abs(anchor.x) - 125, anchor.y);
        markerRect.anchoredPosition = pos;

        dailyRewardText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Day") + " " + (currentDay + 1);

        string eggWord;
        if(eggQuantity <= 1)
           eggWord = Localization.GetString(PlayerData.gameLanguage, "Global_Egg");
        else
            eggWord = Localization.GetString(PlayerData.gameLanguage, "Global_Eggs");

        eggText.text = eggQuantity + " " + eggWord;
        dayText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Day") + " " + (currentDay + 1);
        // With 3 eggs, index 2 of both sprite arrays is used.
        eggsBox.sprite = eggSprites[eggQuantity - 1];
        dailyRewardImage.sprite = eggDailySprite[eggQuantity - 1];

        for (int i = 0; i < dailyTextHolder.Length; i++)
        {
            dailyTextHolder[i].text = Localization.GetString(PlayerData.gameLanguage, "Global_Day") + " " + (i + 1);
        }

        for (int i = 0; i < eggReward.Length; i++)
        {
            // Only the first eggQuantity egg objects stay active.
            eggReward[i].gameObject.SetActive(i < eggQuantity);
        }

        for (int i = 0; i < eggQuantity; i++)
        {
            List<RewardType> rewardTypes = new List<RewardType>();

            // Each reward type is added rewardProbability times, so its share of the list follows
            // its weight. Weights of 70 and 30 give 100 entries, 70 of them the first type, and a
            // weight of 0 adds nothing.
            for (int j = 0; j < rewards[currentDay].eggs[i].eggRewards.Length; j++)
            {
                for (int k = 0; k < rewards[currentDay].eggs[i].eggRewards[j].rewardProbability; k++)
                {
                    rewardTypes.Add(rewards[currentDay].eggs[i].eggRewards[j].rewardTypes);
                }
            }

            eggReward[i].RewardTypes = rewardTypes;
        }
    }

    public void OnBoxClick()
    {
        boxAnimator.SetTrigger("Click");
        audioManager.PlaySfxClip(clickSound);
        rewardPanel.SetActive(true);
        OnClickBox();
    }

    public void OnBackgroundEggClick()
    {
        // Opens the eggs one at a time in order and wraps back to the first after the last.
        eggReward[currentEggClick].OnEggClick();
        currentEggClick++;

        if (currentEggClick >= eggQuantity)
            currentEggClick = 0;
    }

    private void OnEggDespawned()
    {
        eggDespawned++;

        // When the count reaches the day's egg quantity, the whole reward screen is deactivated.
        if (eggDespawned >= eggQuantity)
            gameObject.SetActive(false);
    }
}
