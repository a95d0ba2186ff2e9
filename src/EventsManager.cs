/*
 * Drives a time-limited event on the world map. CheckEnableEvent gates it on a fixed end time and
 * on at least level 4 being unlocked, and ChristmasEvent refreshes the countdown label each second
 * until the event ends. Start may open the event panel automatically, either once on an early
 * session or when returning from an event level. InitEventPanel wires each level button to
 * LoadEventLevel. Saved progress in PlayerData.currentEvent decides which levels load and when the
 * every-fifth-level present panel and its rewards appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventsManager : MonoBehaviour
{
    [SerializeField] GameEvent[] gameEvents;
    [SerializeField] GameObject selectLevelPanel;
    [SerializeField] GameObject presentPanel;
    [SerializeField] LoadingPanel loadingPanel;
    [SerializeField] GameObject dailyReward;

    GameController gameController;
    WorldInterfaceManager worldInterfaceManager;


    int eventIndex;

    /// <summary>
    /// Set in Awake; EventPanel and EventPresentPanel reach this manager through it.
    /// </summary>
    public static EventsManager Instance;

    private void Awake()
    {
        Instance = this;
        gameController = GameController.Instance;
        worldInterfaceManager = WorldInterfaceManager.Instance;
    }

    void Start()
    {
        InitEvents();

        // Opens the event panel once, when the world first loads on a session count above one; the
        // flag keeps it from reopening.
        if (!PlayerData.firstTimeWorldLoad && PlayerData.firebaseSessions > 1)
        {
            PlayerData.firstTimeWorldLoad = true;
            StartCoroutine(InitChristmasPanel());
        }

        // Coming back from an event level, the event panel is shown again with its PanelIn
        // animation.
        if (gameController.CurrentLevel != null && gameController.CurrentLevel.EventLevel)
        {
            gameEvents[eventIndex].EventPanel.SetActive(true);
            gameEvents[eventIndex].EventPanel.GetComponent<Animator>().SetTrigger("PanelIn");
            InitEventPanel();
        }
    }

    void InitEvents()
    {
        StartCoroutine(ChristmasEvent());
    }

    /// <summary>
    /// Wires each level button to its index and sets up its visuals, then checks whether a present
    /// is due.
    /// </summary>
    void InitEventPanel()
    {
        int levelButtonIndex=0;

        foreach (var button in gameEvents[eventIndex].LevelsButtons)
        {
            // A copy per iteration gives each listener its own index; capturing levelButtonIndex
            // directly would make every button use its final value.
            int buttonIndex = levelButtonIndex;
            button.GetComponent<Button>().onClick.AddListener(() => { LoadEventLevel(buttonIndex); });
            button.InitButton(levelButtonIndex);
            levelButtonIndex++;
        }

        EnablePresentPanel();
    }

    void LoadEventLevel(int levelIndex)
    {
        // Only levels with difficulty 1 can be started. The chosen level, upgrades and menus are
        // passed to GameController, and the index is saved for later present checks.
        if (PlayerData.currentEvent.eventLevels[levelIndex].levelDifficulty == 1)
        {
            gameController.SetCurrentLevel(gameEvents[eventIndex].Levels[levelIndex], gameEvents[eventIndex].EventUpgrades, gameEvents[eventIndex].eventMenus);
            PlayerData.currentEvent.currentEventLevel = levelIndex;
            selectLevelPanel.SetActive(true);
        }
    }

    bool CheckEnableEvent()
    {
        DateTime eventFinishDate = new DateTime(2019, 1, 10, 23, 59, 59);
        TimeSpan remainingTime = eventFinishDate - DateTime.Now;

        // Both conditions must hold: time remains before the end time, and the last unlocked level
        // is at least 4.
        return remainingTime.TotalSeconds > 0 && PlayerData.GetLastLevelUnlock() >= 4;
    }

    internal Vector2 GetLastLevelPlayed()
    {
        return gameEvents[eventIndex].levelsButtons[PlayerData.currentEvent.currentEventLevel].transform.position;
    }

    internal void EnablePresentPanel()
    {
        // Reads the entry after currentEventLevel only when currentEventLevel is below the last
        // index. The first check short-circuits this read when the last level has difficulty 2.
        if (PlayerData.currentEvent.eventLevels[PlayerData.currentEvent.eventLevels.Count-1].levelDifficulty == 2 || 
            (PlayerData.currentEvent.currentEventLevel+1 < PlayerData.currentEvent.eventLevels.Count &&
            PlayerData.currentEvent.eventLevels[PlayerData.currentEvent.currentEventLevel+1].levelDifficulty == 1))
        {
            // Presents come after every fifth level. For example, currentEventLevel 4 gives 5 % 5
            // == 0 and present index 0, shown only if not yet claimed.
            if ((PlayerData.currentEvent.currentEventLevel+1) % 5 == 0 && !PlayerData.currentEvent.eventPresent[(PlayerData.currentEvent.currentEventLevel+1) / 5 - 1])
            {
                presentPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Always reads gameEvents[0]. currentEventLevel / 5 picks the present, so level 4 gives 0 and
    /// level 9 gives 1, matching the claim index in EventPresentPanel.
    /// </summary>
    internal void SpawnEventReward()
    {
        foreach (var x in gameEvents[0].eventPresents[PlayerData.currentEvent.currentEventLevel / 5].eventPresentRewards)
        {
            x.SpawnReward(Vector2.zero);
        }
    }

    public void OnEventButtonClick(int eventIndex)
    {
        this.eventIndex = eventIndex;
        // Resets event progress with one saved entry per level button before the panel reads it.
        PlayerData.InitEvent(gameEvents[eventIndex].LevelsButtons.Length);
        gameEvents[eventIndex].EventPanel.SetActive(true);
        InitEventPanel();
    }

    public void OnLoadEventGame()
    {
        // Counts an attempt before the loading panel starts loading the event's restaurant scene.
        PlayerData.gameTrys++;
        loadingPanel.gameObject.SetActive(true);
        loadingPanel.LoadScene(gameEvents[eventIndex].restaurantScene);
    }

    /// <summary>
    /// Same flow as InitChristmasPanel, but gated only on its own end time, without the unlock
    /// check.
    /// </summary>
    IEnumerator InitHalloweenPanel()
    {
        DateTime halloweenFinishDate = new DateTime(2018, 11, 30, 23, 59, 59);
        TimeSpan remainingTime = halloweenFinishDate - DateTime.Now;

        if (remainingTime.TotalSeconds > 0)
        {
            eventIndex = 0;
            PlayerData.InitEvent(gameEvents[0].LevelsButtons.Length);

            yield return new WaitForSeconds(1);

            // Waits until the world interface allows a panel, so the event panel does not open
            // over another one.
            yield return new WaitUntil(() => worldInterfaceManager.CanOpenPanel());

            gameEvents[eventIndex].EventPanel.SetActive(true);
            InitEventPanel();
        }
    }

    IEnumerator HalloweenEvent()
    {
        DateTime halloweenFinishDate = new DateTime(2018, 11, 30, 23, 59, 59);
        TimeSpan remainingTime = halloweenFinishDate - DateTime.Now;

        // Countdown loop, identical in format to ChristmasEvent but tied to a different end time.
        while (remainingTime.TotalSeconds > 0)
        {
            remainingTime = halloweenFinishDate - DateTime.Now;

            if (remainingTime.TotalHours > 72)
            {
                // Above 72 hours the label shows days and hours. For example, 80h 5m shows 3d 08h,
                // with the unit letters shrunk by rich-text size tags.
                gameEvents[0].eventButtonText.text = remainingTime.Days.ToString() + "<size=18>d</size> " + remainingTime.Hours.ToString("00") + "<size=18>h</size>";
            }
            else
            {
                // At 72 hours or less it shows total hours and minutes. For example, 50h 20m gives
                // TotalHours 50.33, which formats as 50h 20m.
                gameEvents[0].eventButtonText.text = remainingTime.TotalHours.ToString("00") + "<size=18>h</size> " + remainingTime.Minutes.ToString("00") + "<size=18>m</size>";
            }

            yield return new WaitForSeconds(1);
        }

        gameEvents[0].eventPanel.SetActive(false);
        gameEvents[0].eventButton.SetActive(false);
    }

    IEnumerator InitChristmasPanel()
    {
        if (CheckEnableEvent())
        {
            eventIndex = 0;
            PlayerData.InitEvent(gameEvents[0].LevelsButtons.Length);

            yield return new WaitForSeconds(1);

            yield return new WaitUntil(() => worldInterfaceManager.CanOpenPanel());

            gameEvents[eventIndex].EventPanel.SetActive(true);
            InitEventPanel();
        }
    }

    IEnumerator ChristmasEvent()
    {
        DateTime christmasFinishDate = new DateTime(2019, 1, 10, 23, 59, 59); 
        TimeSpan remainingTime = christmasFinishDate - DateTime.Now;

        // Rechecks CheckEnableEvent every second, so the loop also stops if the unlock condition
        // fails; afterwards the event panel and button are hidden.
        while (CheckEnableEvent())
        {
            remainingTime = christmasFinishDate - DateTime.Now;

            if (remainingTime.TotalHours > 72)
            {
                gameEvents[0].eventButtonText.text = remainingTime.Days.ToString() + "<size=18>d</size> " + remainingTime.Hours.ToString("00") + "<size=18>h</size>";
            }
            else
            {
                gameEvents[0].eventButtonText.text = remainingTime.TotalHours.ToString("00") + "<size=18>h</size> " + remainingTime.Minutes.ToString("00") + "<size=18>m</size>";
            }

            yield return new WaitForSeconds(1);
        }

        gameEvents[0].eventPanel.SetActive(false);
        gameEvents[0].eventButton.SetActive(false);
    }

    //------------------------------------------ Helpers ----------------------------------
    [System.Serializable]
    public class GameEvent
    {
        [SerializeField] public string restaurantScene;
        [SerializeField] public GameObject eventPanel;
        [SerializeField] public GameObject eventButton;
        [SerializeField] public TextMeshProUGUI eventButtonText;
        [SerializeField] public UpgradesSO eventUpgrades;
        [SerializeField] public MenuSO eventMenus;
        [SerializeField] public LevelSO[] levels;
        [SerializeField] public EventLevel[] levelsButtons;
        [SerializeField] public List<EventPresent> eventPresents;

        public GameObject EventPanel { get { return eventPanel; } }
        public UpgradesSO  EventUpgrades { get { return eventUpgrades; } }
        public LevelSO[] Levels { get { return levels; } }
        public EventLevel[] LevelsButtons { get { return levelsButtons; } }

        [Serializable]
        public struct EventPresent
        {
            public List<EventPresentReward> eventPresentRewards;
        }
    }

    [System.Serializable]
    public class EventPresentReward
    {
        public RewardType rewardType;
        public int rewardQuantity;

        /// <summary>
        /// Rollers spawn one at a time, rewardQuantity times. InfiniteLives makes a single call
        /// with the quantity. Any other type spawns that power-up rewardQuantity times.
        /// </summary>
        internal void SpawnReward(Vector2 presentPosition)
        {
            WorldInterfaceManager worldInterfaceManager = WorldInterfaceManager.Instance;
            if (rewardType == RewardType.Rollers)
                for (int i = 0; i < rewardQuantity; i++) worldInterfaceManager.SpawnRollers(presentPosition);
            else if (rewardType == RewardType.InfiniteLives)
                worldInterfaceManager.SpawnPowerUp(presentPosition, RewardType.InfiniteLives, rewardQuantity);
            else for (int i = 0; i < rewardQuantity; i++) worldInterfaceManager.SpawnPowerUp(presentPosition, rewardType);
        }
    }
}
