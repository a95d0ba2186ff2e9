/*
 * Tracks player progress in a serialized array of AchievementSO assets by listening to many static
 * gameplay, shop and UI events, then raising or resetting the CurrentComplete counter of fixed
 * array slots. Per-level conditions are held in bool flags during play: which power-ups were used,
 * and whether a client left unserved, a product was thrown away or something burned. OnGameWon
 * settles these flags and OnGameLost clears them. When a world scene loads, CheckAchivements
 * compares the counters against each asset's TotalToComplete thresholds and shows a completion
 * panel and alert icons. Redeeming an achievement re-runs the alert check one level ahead, and the
 * single instance persists across scenes.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AchievementController : MonoBehaviour
{
    /// <summary>
    /// Handlers address this array by fixed index, with slots 0 through 38 in use. The inspector
    /// order must match those indices, and the array needs at least 39 entries or a handler throws
    /// IndexOutOfRangeException.
    /// </summary>
    [SerializeField]
    private AchievementSO[] achievements;

    /// <summary>
    /// Raised with an achievement's AchievementString the first time its level-0 threshold is met.
    /// The empty delegate initializer lets it be invoked without a null check.
    /// </summary>
    internal static event Action<string> OnAchievementComplete = delegate { };

    /// <summary>
    /// Power-ups active in the current level. Each is read once by its checker in OnGameWon and
    /// cleared right after.
    /// </summary>
    private bool powerUpInstantCook;
    private bool powerUpMultiplieCost;
    private bool powerUpNoBurn;
    private bool powerUpAddClient;
    private bool powerUpAddTime;

    /// <summary>
    /// Per-level failure marks, set by an unserved client, a discarded product and a burned
    /// product. Their checkers in OnGameWon award only while the mark is still false.
    /// </summary>
    private bool clientGoNoServed;
    private bool garbage;
    private bool noBurn;

    /// <summary>
    /// Refreshed from WorldInterfaceManager.Instance right before each use, so it follows whichever
    /// instance exists in the current scene.
    /// </summary>
    private WorldInterfaceManager worldInterfaceManager;

    public AchievementSO[] Achievements
    {
        get
        {
            return achievements;
        }
    }

    public static AchievementController Instance;

    /// <summary>
    /// The first instance zeroes every asset's progress and panel flag, because ScriptableObject
    /// fields changed at play time can carry over between editor play sessions. Any later instance
    /// destroys its own GameObject.
    /// </summary>
    void Awake()
    {
        if (Instance == null)
        {
            foreach (AchievementSO achievement in Achievements)
            {
                achievement.CurrentComplete = 0;
                achievement.CurrentLevel = 0;
                achievement.ShowPanel = false;
            }

            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Every subscription here is mirrored in OnDisable, so adding a handler here needs a matching
    /// removal there. PausePanel.OnLeaveGame shares OnGameLost, so leaving from the pause panel
    /// counts as a loss.
    /// </summary>
    private void OnEnable()
    {
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
        GameManager.OnGameStart += OnGameStarted;
        GameManager.OnGameWin += OnGameWon;
        GameManager.OnGameLose += OnGameLost;
        GameManager.OnProductBurn += OnProductBurned;
        PausePanel.OnLeaveGame += OnGameLost;
        WorldEvents.OnPresentOpen += OnPresentOpened;
        PancakePlate.OnPancakeSell += OnPancakeSold;
        Burger.OnBurgerSell += OnBurgerSold;
        Hotdog.OnHotdogSell += OnHotdogSold;
        Pizza.OnPizzaSell += OnPizzaSold;
        BeefPlate.OnBeefSell += OnBeefSold;
        LobsterPlate.OnLobsterSell += OnLobsterSold;
        FishPlate.OnFishSell += OnFishSold;
        EspetoPlate.OnEspetoSell += OnEspetoSold;
        BoqueronesPlate.OnBoqueronesSell += OnBoqueronesSold;
        GazpachoPlate.OnGazpachoSell += OnGazpachoSold;
        Paella.OnPaellaSell += OnPaellaSold;
        StewpotPlate.OnStewpotSell += OnStewpotSold;
        Dessert.OnDessertSell += OnDessertSold;
        Cocido.OnCocidoSell += OnCocidoSold;
        FryerPlate.OnFryerSell += OnFryerSold;
        BasicPlate.OnBasicSell += OnBasicSold;
        Cooktail.OnCooktailDrink += OnCooktailDrunk;
        MultiplieCost.OnMultiplieCost += OnMultipliedCost;
        FreezeClients.OnClientFreeze += OnClientFreezed;
        ComboPanel.OnCombo += OnCombed;
        Client.OnClientServed += OnClientServed;
        Client.OnClientGoNoServed += OnClientGoNoServed;
        ClientTip.OnClientTip += OnClientTipped;
        Garbage.OnPizzaRemove += OnPizzaRemoved;
        Garbage.OnWingsRemove += OnWingsRemoved;
        Garbage.OnProductRemove += OnProductRemoved;
        FinishGamePowerUpsPanel.OnTimeAdd += OnTimeAdded;
        FinishGamePowerUpsPanel.OnClientsAdd += OnClientsAdded;
        GameInterfaceManager.OnLevelUnpause += OnLevelUnpaused;
        ShopManager.OnShopComplete += OnShopCompleted;
        WorldInterfaceManager.OnDailyRewardConcatenate += OnDailyRewardConcatenated;
        WorldInterfaceManager.OnDailyRewardReset += OnDailyRewardReseted;
        AchievementElement.OnAchievementReedem += OnAchievementReedemed;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
        GameManager.OnGameStart -= OnGameStarted;
        GameManager.OnGameWin -= OnGameWon;
        GameManager.OnGameLose -= OnGameLost;
        GameManager.OnProductBurn -= OnProductBurned;
        PausePanel.OnLeaveGame -= OnGameLost;
        WorldEvents.OnPresentOpen -= OnPresentOpened;
        PancakePlate.OnPancakeSell -= OnPancakeSold;
        Burger.OnBurgerSell -= OnBurgerSold;
        Hotdog.OnHotdogSell -= OnHotdogSold;
        Pizza.OnPizzaSell -= OnPizzaSold;
        BeefPlate.OnBeefSell -= OnBeefSold;
        LobsterPlate.OnLobsterSell -= OnLobsterSold;
        FishPlate.OnFishSell -= OnFishSold;
        EspetoPlate.OnEspetoSell -= OnEspetoSold;
        BoqueronesPlate.OnBoqueronesSell -= OnBoqueronesSold;
        GazpachoPlate.OnGazpachoSell -= OnGazpachoSold;
        Paella.OnPaellaSell -= OnPaellaSold;
        StewpotPlate.OnStewpotSell -= OnStewpotSold;
        Dessert.OnDessertSell -= OnDessertSold;
        Cocido.OnCocidoSell -= OnCocidoSold;
        FryerPlate.OnFryerSell -= OnFryerSold;
        BasicPlate.OnBasicSell -= OnBasicSold;
        Cooktail.OnCooktailDrink -= OnCooktailDrunk;
        MultiplieCost.OnMultiplieCost -= OnMultipliedCost;
        FreezeClients.OnClientFreeze -= OnClientFreezed;
        ComboPanel.OnCombo -= OnCombed;
        Client.OnClientServed -= OnClientServed;
        Client.OnClientGoNoServed -= OnClientGoNoServed;
        ClientTip.OnClientTip -= OnClientTipped;
        Garbage.OnPizzaRemove -= OnPizzaRemoved;
        Garbage.OnWingsRemove -= OnWingsRemoved;
        Garbage.OnProductRemove -= OnProductRemoved;
        FinishGamePowerUpsPanel.OnTimeAdd -= OnTimeAdded;
        FinishGamePowerUpsPanel.OnClientsAdd -= OnClientsAdded;
        GameInterfaceManager.OnLevelUnpause -= OnLevelUnpaused;
        ShopManager.OnShopComplete -= OnShopCompleted;
        WorldInterfaceManager.OnDailyRewardConcatenate -= OnDailyRewardConcatenated;
        WorldInterfaceManager.OnDailyRewardReset -= OnDailyRewardReseted;
        AchievementElement.OnAchievementReedem -= OnAchievementReedemed;
    }

    /// <summary>
    /// InstantChef, Greedy, NoBurn, AddClient and AddTime each add one to their slot only when the
    /// matching power-up flag is set. OnGameWon clears the flag right after, so one win counts at
    /// most once.
    /// </summary>
    void InstantChef()
    {
        if (powerUpInstantCook)
        {
            achievements[0].CurrentComplete++;
        }
    }

    void Greedy()
    {
        if (powerUpMultiplieCost)
        {
            achievements[2].CurrentComplete++;
        }
    }

    void NoBurn()
    {
        if (powerUpNoBurn)
        {
            achievements[3].CurrentComplete++;
        }
    }

    void AddClient()
    {
        if (powerUpAddClient)
        {
            achievements[4].CurrentComplete++;
        }
    }

    void AddTime()
    {
        if (powerUpAddTime)
        {
            achievements[5].CurrentComplete++;
        }
    }

    /// <summary>
    /// Slot 13 is a streak of wins with no unserved client. ClientGo and OnGameLost zero it.
    /// </summary>
    void NoClientGo()
    {
        if (!clientGoNoServed)
        {
            achievements[13].CurrentComplete++;
        }
    }

    void ClientGo()
    {
        achievements[13].CurrentComplete = 0;
    }

    /// <summary>
    /// Slot 14 is a streak of wins with nothing discarded. LevelGarbage and OnGameLost zero it.
    /// </summary>
    void LevelNoGarbage()
    {
        if (!garbage)
        {
            achievements[14].CurrentComplete++;
        }
    }

    /// <summary>
    /// Slot 19 is a streak of wins with nothing burned. OnProductBurned and OnGameLost zero it.
    /// </summary>
    void BurnProduct()
    {
        if (!noBurn)
        {
            achievements[19].CurrentComplete++;
        }
    }

    void LevelGarbage()
    {
        achievements[14].CurrentComplete = 0;
        garbage = true;
    }

    /// <summary>
    /// Slot 16 is a running total of level coins: wins worth 120 and then 80 coins leave it at 200.
    /// </summary>
    void WinCoins()
    {
        achievements[16].CurrentComplete += GameManager.Instance.LevelCoins;
    }

    /// <summary>
    /// Overwrites rather than increments, so slot 27 mirrors the star total PlayerData stores.
    /// </summary>
    void GetStar()
    {
        achievements[27].CurrentComplete = PlayerData.GetStars();
    }

    /// <summary>
    /// Scans in array order and stops at the first achievement whose current level's threshold is
    /// met, skipping any achievement whose CurrentLevel has run past TotalToComplete. For example,
    /// with thresholds {10, 50}, CurrentLevel 0 and CurrentComplete 12, the check matches.
    /// ShowPanel limits the panel to one per achievement, yet the alert icons still light up for a
    /// match whose panel was already shown.
    /// </summary>
    void CheckAchivements()
    {
        foreach (AchievementSO achievement in achievements)
        {
            if (achievement.CurrentLevel < achievement.TotalToComplete.Length && achievement.CurrentComplete >= achievement.TotalToComplete[achievement.CurrentLevel])
            {
                worldInterfaceManager = WorldInterfaceManager.Instance;

                if (!achievement.ShowPanel)
                {
                    // The instantiated prefab must hold the title Text at child index 1. The
                    // localization key is AchievementString followed by "_Tittle".
                    GameObject achievementHolder = Instantiate(worldInterfaceManager.AchievementsComplete, worldInterfaceManager.AchievementHolder);
                    achievementHolder.transform.GetChild(1).GetComponent<Text>().text = Localization.GetString(PlayerData.gameLanguage, achievement.AchievementString + "_Tittle");

                    achievement.ShowPanel = true;

                    if (achievement.CurrentLevel == 0)
                    {
                        OnAchievementComplete(achievement.AchievementString);
                    }
                }

                worldInterfaceManager.AchievementHighlight.SetActive(true);
                worldInterfaceManager.AchievementAlert.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// Only scenes listed in GameController.Instance.WorldScenes trigger the check, so completion
    /// UI appears on world scenes and not during gameplay.
    /// </summary>
    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        if (GameController.Instance.WorldScenes.Contains(scene.name))
        {
            CheckAchivements();
        }
    }

    /// <summary>
    /// Instant-cook and no-burn flags are read from GameController here and again in
    /// OnLevelUnpaused. Multiply-cost, add-client and add-time are set by their own events instead.
    /// </summary>
    void OnGameStarted()
    {
        powerUpInstantCook = GameController.Instance.EnableInstantCook;
        powerUpNoBurn = GameController.Instance.EnableNoBurn;
    }

    /// <summary>
    /// Each checker must run before its flag is cleared, or it would never award. Slot 15 counts
    /// consecutive wins, because OnGameLost zeroes it. Slots 6 and 28 count wins in worlds 0 and 1,
    /// skipping levels whose levelDifficulty is 5.
    /// </summary>
    void OnGameWon()
    {
        InstantChef();
        powerUpInstantCook = false;

        Greedy();
        powerUpMultiplieCost = false;
        NoBurn();
        powerUpNoBurn = false;

        NoClientGo();
        clientGoNoServed = false;
        LevelNoGarbage();
        garbage = false;
        BurnProduct();
        noBurn = false;

        achievements[15].CurrentComplete++;

        if (PlayerData.currentWorld == 0 && PlayerData.GetLevel(PlayerData.GetLastLevelClick()).levelDifficulty != 5)
        {
            achievements[6].CurrentComplete++;
        }

        if (PlayerData.currentWorld == 1 && PlayerData.GetLevel(PlayerData.GetLastLevelClick()).levelDifficulty != 5)
        {
            achievements[28].CurrentComplete++;
        }

        WinCoins();
        GetStar();
        AddClient();
        powerUpAddClient = false;
        AddTime();
        powerUpAddTime = false;
    }

    /// <summary>
    /// Clears the per-level flags so the next level starts clean, and breaks the streaks in slots
    /// 13, 14, 15 and 19.
    /// </summary>
    void OnGameLost()
    {
        powerUpInstantCook = false;
        powerUpMultiplieCost = false;
        powerUpNoBurn = false;
        clientGoNoServed = false;
        garbage = false;
        noBurn = false;
        achievements[13].CurrentComplete = 0;
        achievements[14].CurrentComplete = 0;
        achievements[15].CurrentComplete = 0;
        achievements[19].CurrentComplete = 0;
    }

    void OnPresentOpened()
    {
        achievements[20].CurrentComplete++;
    }

    void OnPancakeSold()
    {
        achievements[21].CurrentComplete++;
    }

    void OnBurgerSold()
    {
        achievements[22].CurrentComplete++;
    }

    void OnHotdogSold()
    {
        achievements[23].CurrentComplete++;
    }

    void OnPizzaSold()
    {
        achievements[24].CurrentComplete++;
    }

    void OnBeefSold()
    {
        achievements[25].CurrentComplete++;
    }

    void OnLobsterSold()
    {
        achievements[26].CurrentComplete++;
    }

    void OnFishSold()
    {
        achievements[29].CurrentComplete++;
    }

    void OnEspetoSold()
    {
        achievements[30].CurrentComplete++;
    }

    void OnBoqueronesSold()
    {
        achievements[31].CurrentComplete++;
    }

    void OnGazpachoSold()
    {
        achievements[32].CurrentComplete++;
    }

    /// <summary>
    /// Paella, stewpot and dessert sales count only while the active scene is named "Game_Paella".
    /// Cocido, fryer and basic sales count only in "Game_Cocido".
    /// </summary>
    void OnPaellaSold()
    {
        if (SceneManager.GetActiveScene().name == "Game_Paella")
        {
            achievements[33].CurrentComplete++;
        }      
    }

    void OnStewpotSold()
    {
        if (SceneManager.GetActiveScene().name == "Game_Paella")
        {
            achievements[34].CurrentComplete++;
        }
    }

    void OnDessertSold()
    {
        if (SceneManager.GetActiveScene().name == "Game_Paella")
        {
            achievements[35].CurrentComplete++;
        }
    }

    void OnCocidoSold()
    {
        if (SceneManager.GetActiveScene().name == "Game_Cocido")
        {
            achievements[36].CurrentComplete++;
        }
    }

    void OnFryerSold()
    {
        if (SceneManager.GetActiveScene().name == "Game_Cocido")
        {
            achievements[37].CurrentComplete++;
        }
    }

    void OnBasicSold()
    {
        if (SceneManager.GetActiveScene().name == "Game_Cocido")
        {
            achievements[38].CurrentComplete++;
        }
    }

    /// <summary>
    /// Zeroes the no-burn streak at once and marks the level, so the win in progress adds nothing
    /// to slot 19.
    /// </summary>
    void OnProductBurned()
    {
        achievements[19].CurrentComplete = 0;
        noBurn = true;
    }

    void OnCooktailDrunk()
    {
        achievements[18].CurrentComplete++;
    }

    void OnMultipliedCost()
    {
        powerUpMultiplieCost = true;
    }

    void OnClientFreezed()
    {
        achievements[1].CurrentComplete++;
    }

    /// <summary>
    /// Combo points 3, 4 and 5 map to slots 7, 8 and 9, and any other value changes nothing.
    /// </summary>
    void OnCombed(int comboPoint, int comboCoins)
    {
        if (comboPoint == 3)
        {
            achievements[7].CurrentComplete++;
        }
        else if (comboPoint == 4)
        {
            achievements[8].CurrentComplete++;
        }
        else if (comboPoint == 5)
        {
            achievements[9].CurrentComplete++;
        }
    }

    void OnClientServed()
    {
        achievements[10].CurrentComplete++;
    }

    /// <summary>
    /// Adds one per tip, whatever the tip amount.
    /// </summary>
    void OnClientTipped(int tipsCoins)
    {
        achievements[12].CurrentComplete++;
    }

    /// <summary>
    /// Marks the level for the win check and also zeroes slot 13 immediately.
    /// </summary>
    void OnClientGoNoServed()
    {
        clientGoNoServed = true;
        ClientGo();
    }

    /// <summary>
    /// The pizza, wings and generic discard events all end in LevelGarbage, which zeroes slot 14
    /// and marks the level.
    /// </summary>
    void OnPizzaRemoved(Pizza p)
    {
        LevelGarbage();
    }

    void OnWingsRemoved()
    {
        LevelGarbage();
    }

    void OnProductRemoved(Product product)
    {
        LevelGarbage();
    }

    void OnTimeAdded()
    {
        powerUpAddTime = true;
    }

    void OnClientsAdded()
    {
        powerUpAddClient = true;
    }

    void OnLevelUnpaused()
    {
        powerUpInstantCook = GameController.Instance.EnableInstantCook;
        powerUpNoBurn = GameController.Instance.EnableNoBurn;
    }

    void OnShopCompleted()
    {
        achievements[17].CurrentComplete++;
    }

    void OnDailyRewardConcatenated()
    {
        achievements[11].CurrentComplete++;
    }

    /// <summary>
    /// A continued daily streak increments slot 11, while a reset restarts it at 1 rather than 0.
    /// </summary>
    void OnDailyRewardReseted()
    {
        achievements[11].CurrentComplete = 1;
    }

    /// <summary>
    /// Hides the alert icons, then shows them again if any achievement already meets the threshold
    /// one level above its CurrentLevel. With thresholds {10, 50}, CurrentLevel 0 and
    /// CurrentComplete 60, the icons stay on. The Length - 1 guard keeps CurrentLevel + 1 inside
    /// the threshold array.
    /// </summary>
    void OnAchievementReedemed(Vector3 buttonPosition, int achivementLevel)
    {
        worldInterfaceManager = WorldInterfaceManager.Instance;
        worldInterfaceManager.AchievementHighlight.SetActive(false);
        worldInterfaceManager.AchievementAlert.SetActive(false);

        foreach (AchievementSO achievement in achievements)
        {
            if (achievement.CurrentLevel < achievement.TotalToComplete.Length - 1 && achievement.CurrentComplete >= achievement.TotalToComplete[achievement.CurrentLevel + 1])
            {
                worldInterfaceManager.AchievementHighlight.SetActive(true);
                worldInterfaceManager.AchievementAlert.SetActive(true);
                break;
            }
        }
    }
}
