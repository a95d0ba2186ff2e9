/*
 * Runs the world-map screen. On Start it reads the game, world and audio singletons and resets the
 * time scale. It then hides its panels and scrolls the map to the last clicked level or shop,
 * playing out any coins, rollers and star earned in the level just left. Next it checks the daily
 * login streak and tries to open the starter pack, winner offer, rate-me and tutorial panels, the
 * first three only when no other panel is open. Static events from coins, rollers, power-ups,
 * tutorials and shop items are hooked in OnEnable and unhooked in OnDisable; most of them block
 * the map scroll while something animates. Coins are credited to PlayerData at once, while the
 * displayed count climbs frame by frame through acumCoins and IncreaseCoins.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WorldInterfaceManager : MonoBehaviour
{
    //Events
    public static event Action OnDailyRewardConcatenate = delegate { };
    /// <summary>
    /// Every event here starts with an empty delegate, so raising it with no subscribers does not
    /// throw a null reference.
    /// </summary>
    public static event Action OnDailyRewardReset = delegate { };
    public static event Action OnWorldMovementFinish = delegate { };
    public static event Action OnClickUnlockShop = delegate { };

    [Header("State Bar")]
    [SerializeField] private StateBar stateBar;

    [Header("Scroll")]
    [SerializeField] private CanvasScaler canvas = default;
    [SerializeField] private GameObject scrollView = default;
    [SerializeField] private RectTransform worldContainer = default;
    [SerializeField] private RectTransform backgroundContent = default;
    [SerializeField] private RectTransform presentWorld = default;
    [SerializeField] private GameObject starSignal = default;

    [Header("Tutorial")]
    [SerializeField] private TutorialWorld tutorial = default;

    [Header("Rewards")]
    [SerializeField] private Transform rewardsSpawn = default;
    [SerializeField] private Transform achievementSpawn = default;
    [SerializeField] private GameObject worldCoinsPrefab = default;
    [SerializeField] private GameObject worldRollerPrefab = default;
    [SerializeField] private GameObject worldPowerUpPrefab = default;
    [SerializeField] private GameObject worldStarPrefab = default;

    [Header("Notch")]
    [SerializeField] private RectTransform[] leftElements = default;
    [SerializeField] private RectTransform[] rightElements = default;

    [Header("Buttons")]
    [SerializeField] private Button shopButton = default;
    [SerializeField] private Button starterPackButton = default;
    [SerializeField] private Button winnerOfferButton = default;
    [SerializeField] private Button facebookButton = default;
    [SerializeField] private Button rollerVideoRewardButton = default;

    [Header("Achievements")]
    [SerializeField] private GameObject achievementsComplete = default;
    [SerializeField] private Transform achievementHolder = default;
    [SerializeField] private GameObject achievementHighlight = default;
    [SerializeField] private GameObject achievementAlert = default;

    [Header("DailyQuest")]
    [SerializeField] private GameObject dailyQuestButton;
    [SerializeField] private GameObject dailyQuestHighlight;
    [SerializeField] private GameObject dailyQuestAlert;

    [Header("Info Panel")]
    [SerializeField] private GameObject infoPanel;
    [SerializeField] private TextMeshProUGUI infoText;

    [Header("Panels")]
    [SerializeField] private GameObject achievementPanel = default;
    [SerializeField] private GameObject selectLevelPanel = default;
    [SerializeField] private GameObject dailyRewardPanel = default;
    [SerializeField] private GameObject dailyQuestPanel = default;
    [SerializeField] private HardCurrencyShop hardCurrencyShopPanel = default;
    [SerializeField] private GameObject buyHeartPanel = default;
    [SerializeField] private GameObject rateMe = default;
    [SerializeField] private GameObject rateMePanel = default;
    [SerializeField] private GameObject starterPackPanel = default;
    [SerializeField] private GameObject winnerOfferPanel = default;
    [SerializeField] private PresentPanel presentPanel = default;
    [SerializeField] private CocktailsBanner cocktailsBanner = default;
    [SerializeField] private GameObject settingsPanel = default;
    [SerializeField] private LockRestaurantPanel restaurantPanel = default;
    [SerializeField] private UnlockRestaurantPanel unrestaurantPanel = default;
    [SerializeField] private BlockLevelPanel blockLevelPanel = default;
    [SerializeField] private VideoRewardPanel videoRewardPanel = default;
    [SerializeField] private GameObject newWorldPanel = default;
    [SerializeField] private GameObject noInternetPanel = default;

    [Header("Loading")]
    [SerializeField] private GameObject facebookLoadingPanel = default;
    [SerializeField] private LoadingPanel loadingPanel = default;

    [Header("Audio")]
    [SerializeField] private AudioClip worldMusic;
    [SerializeField] private AudioClip shopSound = default;
    [SerializeField] private AudioClip closeLevelPanelSound = default;
    [SerializeField] private AudioClip clickSound = default;
    [SerializeField] private AudioClip heartSound = default;

    private PizzaLevelSO currentLevel;
    private WorldManager worldManager;
    private GameController gameController;
    private AudioManager audioManager;

    /// <summary>
    /// Number of flying coin objects still alive: AddCoins counts each one it spawns and
    /// OnCoinDestroyed takes one off.
    /// </summary>
    private int totalCoins;
    /// <summary>
    /// Coins credited but not yet shown; UpdateCoins adds to it and IncreaseCoins drains it into
    /// coins.
    /// </summary>
    private int acumCoins;
    /// <summary>
    /// Coin count shown in the state bar. It starts from PlayerData in Start and then only grows
    /// through IncreaseCoins, so it can lag behind the stored total while coins animate.
    /// </summary>
    private int coins;

    /// <summary>
    /// Set in Awake so that other components can reach this manager from their own Start.
    /// </summary>
    public static WorldInterfaceManager Instance;

    /// <summary>
    /// Read-only access to serialized scene references for other components; none of them can be
    /// reassigned from outside.
    /// </summary>
    public GameObject ScrollView => scrollView;
    public GameObject AchievementsComplete => achievementsComplete;
    public Transform AchievementHolder => achievementHolder;
    public GameObject AchievementHighlight => achievementHighlight;
    public GameObject AchievementAlert => achievementAlert;
    public StateBar StateBar => stateBar;
    public Button ShopButton => shopButton;
    public CocktailsBanner CocktailsBanner => cocktailsBanner;
    public TutorialWorld Tutorial => tutorial;
    public CanvasScaler Canvas => canvas;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // The other singletons are read in Start rather than Awake, after the scene's Awake calls
        // have had the chance to set them.
        gameController = GameController.Instance;
        worldManager = WorldManager.Instance;
        audioManager = AudioManager.Instance;

        audioManager.PlayMusic(worldMusic);

        coins = PlayerData.GetCoins();
        // WaitForSeconds and Time.deltaTime follow the time scale. If a previous scene left it at
        // 0, the delays and the scroll lerp here would never advance.
        Time.timeScale = 1;

        // PositionWorld must run after DisablePanels and before the Init calls, because spawning
        // reward objects fills rewardsSpawn, which CanOpenPrelevelPanel checks.
        Notch();
        DisablePanels();
        PositionWorld();

        DailyReward();

        InitStarterPack();
        InitWinnerOffer();
        InitRateMe();
        InitNewVersion();
        InitWorldTutorial();
    }

    /// <summary>
    /// Every subscription here has a matching removal in OnDisable. Without it, static events would
    /// keep calling a manager whose scene has been unloaded.
    /// </summary>
    private void OnEnable()
    {
        WorldCoin.OnCoinDestroy += OnCoinDestroyed;

        WorldCoin.OnCoinEnter += OnBlockScrollView;
        WorldCoin.OnCoinExit += OnUnblockScrollView;

        WorldCooktail.OnCooktailEnter += OnBlockScrollView;
        WorldCooktail.OnCooktailExit += OnUnblockScrollView;

        WorldRoller.OnRollerEnter += OnBlockScrollView;
        WorldRoller.OnRollerExit += OnUnblockScrollView;

        WorldPowerUps.OnPowerUpEnter += OnBlockScrollView;
        WorldPowerUps.OnPowerUpExit += OnUnblockScrollView;

        TutorialWorld.OnEnableTutorial += OnBlockScrollView;
        TutorialWorld.OnDisableTutorial += OnUnblockScrollView;

        StateBar.OnHeartNeed += OnHeartNeeded;

        StarterPack.OnInitStarterPack += OnInitStarterPack;

        WinnerOfferPanel.OnInitWinnersOffer += OnInitWinnerOffer;

        MultiplieCost.OnNoPowerUp += OnNoPowerUp;
        InstantCook.OnNoPowerUp += OnNoPowerUp;
        NoBurn.OnNoPowerUp += OnNoPowerUp;

        BuyHeartPanel.OnHeartBuy += OnHeartBought;

        AchievementElement.OnAchievementReedem += OnAchievementReedemed;

        FacebookManager.OnFacebookLogin += OnFacebookLogin;

        WorldManager.OnUnlockLevels += OnUnlockLevels;

        VideoRewardPanel.OnCompleteVideoReward += OnDisableRollerVideoRewardButton;
        VideoRewardPanel.OnIncompleteVideoReward += OnDisableRollerVideoRewardButton;

        HardCurrencyProduct.OnNoInternet += OnNoInternet;
        QuickRollersOffer.OnNoInternet += OnNoInternet;

        FacebookManager.OnStartFacebookLogin += OnStartFacebookLogin;
        FacebookManager.OnCancelFacebookLogin += OnCancelFacebookLogin;
    }

    private void OnDisable()
    {
        WorldCoin.OnCoinDestroy -= OnCoinDestroyed;

        WorldCoin.OnCoinEnter -= OnBlockScrollView;
        WorldCoin.OnCoinExit -= OnUnblockScrollView;

        WorldCooktail.OnCooktailEnter -= OnBlockScrollView;
        WorldCooktail.OnCooktailExit -= OnUnblockScrollView;

        WorldRoller.OnRollerEnter -= OnBlockScrollView;
        WorldRoller.OnRollerExit -= OnUnblockScrollView;

        WorldPowerUps.OnPowerUpEnter -= OnBlockScrollView;
        WorldPowerUps.OnPowerUpExit -= OnUnblockScrollView;

        TutorialWorld.OnEnableTutorial -= OnBlockScrollView;
        TutorialWorld.OnDisableTutorial -= OnUnblockScrollView;

        StateBar.OnHeartNeed -= OnHeartNeeded;

        StarterPack.OnInitStarterPack -= OnInitStarterPack;

        WinnerOfferPanel.OnInitWinnersOffer -= OnInitWinnerOffer;

        MultiplieCost.OnNoPowerUp -= OnNoPowerUp;
        InstantCook.OnNoPowerUp -= OnNoPowerUp;
        NoBurn.OnNoPowerUp -= OnNoPowerUp;

        BuyHeartPanel.OnHeartBuy -= OnHeartBought;

        AchievementElement.OnAchievementReedem -= OnAchievementReedemed;

        FacebookManager.OnFacebookLogin -= OnFacebookLogin;

        WorldManager.OnUnlockLevels -= OnUnlockLevels;

        VideoRewardPanel.OnCompleteVideoReward -= OnDisableRollerVideoRewardButton;
        VideoRewardPanel.OnIncompleteVideoReward -= OnDisableRollerVideoRewardButton;

        HardCurrencyProduct.OnNoInternet -= OnNoInternet;
        QuickRollersOffer.OnNoInternet -= OnNoInternet;

        FacebookManager.OnStartFacebookLogin -= OnStartFacebookLogin;
        FacebookManager.OnCancelFacebookLogin -= OnCancelFacebookLogin;

        // Ends pending scroll, coin-count and wait coroutines so that none resumes on a disabled
        // manager.
        StopAllCoroutines();
    }

    /// <summary>
    /// Unity calls this both when the app pauses and when it resumes, so returning after midnight
    /// re-runs the daily check without reloading the scene.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        DailyReward();
    }

    private void Notch()
    {
    }

    /// <summary>
    /// Hides the panels that may have been left active in the scene, then sets the visibility of
    /// buttons that depend on progress or connectivity.
    /// </summary>
    private void DisablePanels()
    {
        loadingPanel.gameObject.SetActive(false);
        selectLevelPanel.SetActive(false);
        settingsPanel.SetActive(false);
        starterPackPanel.SetActive(false);
        winnerOfferPanel.SetActive(false);
        infoPanel.SetActive(false);
        rateMe.SetActive(false);
        presentPanel.gameObject.SetActive(false);

        // The daily quest button appears only past level 10. Exactly at 11, the first level where
        // it shows, it is also highlighted.
        dailyQuestButton.SetActive(PlayerData.GetLastLevelUnlock(0) > 10);

        if (PlayerData.GetLastLevelUnlock(0) == 11)
        {
            HighligthDailyQuestButton(true);
        }

        // Hidden when already logged in or when the device reports no network reachability.
        facebookButton.gameObject.SetActive(!Facebook.Unity.FB.IsLoggedIn && Application.internetReachability != NetworkReachability.NotReachable);
        // Shown only while today's video roller count is under the daily cap and the network is
        // reachable.
        rollerVideoRewardButton.gameObject.SetActive(PlayerData.dailyVideoRoller < GameConstants.DAILY_VIDEOS_ROLLERS && Application.internetReachability != NetworkReachability.NotReachable);
    }

    /// <summary>
    /// Chooses which map element to centre on from the last click, shop or level, and sets
    /// backgroundContent in one step with no animation.
    /// </summary>
    private void PositionWorld()
    {
        Vector2 newPosition;

        if (PlayerData.GetClickShop())
        {
            newPosition = GetWorldPosition(worldManager.GetShopButton(PlayerData.GetLastShopClick()).GetComponent<RectTransform>());
        }
        else
        {
            // Returning from a level: rewards are played only when the game controller still holds
            // coins from that level, and AddCoins zeroes them so a reload does not pay twice.
            newPosition = GetWorldPosition(worldManager.GetWorldLevel(PlayerData.GetLastLevelClick()).GetComponent<RectTransform>());

            if (gameController.LevelCoins != 0)
            {
                AddCoins();

                // Extra rewards apply only to non-event, non-farmable levels of difficulty 4 or
                // less.
                if (!gameController.CurrentLevel.EventLevel && PlayerData.GetLevel(PlayerData.GetLastLevelClick()).levelDifficulty <= 4 && !gameController.LastLevelFarmeable)
                {
                    // Difficulty 3 gives 2 rollers; difficulty 1 gives 0, so the loop does not
                    // run.
                    int quantity = PlayerData.GetLevel(PlayerData.GetLastLevelClick()).levelDifficulty - 1;

                    if (quantity <= 3)
                    {
                        for (int i = 0; i < quantity; i++)
                        {
                            AddRollers(worldManager.GetWorldLevel(PlayerData.GetLastLevelClick()).transform.position, rewardsSpawn);
                        }
                    }

                    // A star flies only when the world manager's difficulty star for this level
                    // equals difficulty minus 2; for difficulty 3 that is a value of 1.
                    if (worldManager.GetDifficultyStar(PlayerData.GetLastLevelClick()) == PlayerData.GetLevel(PlayerData.GetLastLevelClick()).levelDifficulty - 2)
                    {
                        SpawnStar();
                    }
                }
            }
        }

        backgroundContent.anchoredPosition = newPosition;
    }

    /// <summary>
    /// Turns a map element's anchored x into a content offset that centres it on the reference
    /// width, clamped so the view never scrolls past either end. With width 1080 and content 5000,
    /// x = 2000 gives 2540 (inside 540..4460) and returns -2540. x = 0 clamps to 540 and returns
    /// -540. y is always 0.
    /// </summary>
    private Vector2 GetWorldPosition(RectTransform targetPosition)
    {
        Vector2 targetPoint = new Vector2(targetPosition.anchoredPosition.x, 0);
        return new Vector2(-Mathf.Clamp(targetPoint.x + canvas.referenceResolution.x / 2, canvas.referenceResolution.x / 2, backgroundContent.sizeDelta.x - canvas.referenceResolution.x / 2), 0);
    }

    /// <summary>
    /// Credits all level coins to PlayerData at once, then splits the same amount into 5 to 9
    /// flying coin objects. Range with ints excludes the upper bound.
    /// </summary>
    private void AddCoins()
    {
        int quantity = gameController.LevelCoins;
        // Cleared before anything else so that the check in PositionWorld sees 0 on any later
        // call.
        gameController.LevelCoins = 0;

        // Example: 47 coins with div 5 gives newCoins 9; the loop spawns five coins of 9 (45) and
        // the remainder of 2 becomes a sixth, so totalCoins ends at 6. With fewer coins than div,
        // newCoins is 0 and only the remainder coin carries value.
        int div = UnityEngine.Random.Range(5, 10);
        int newCoins = quantity / div;

        totalCoins = 0;
        acumCoins = 0;

        // Stored before the animation, so the saved balance is right even if the scene is left
        // before the coins arrive.
        PlayerData.AddCoins(quantity);

        for (int i = 0; i < div; i++)
        {
            SpawnCoins(newCoins);

            quantity -= newCoins;
            totalCoins++;
        }

        if (quantity > 0)
        {
            SpawnCoins(quantity);
            totalCoins++;
        }
    }

    private void SpawnCoins(int coins)
    {
        // Event levels spawn no coin objects, although AddCoins has already credited the coins and
        // counted them in totalCoins.
        if (!gameController.CurrentLevel.EventLevel)
        {
            GameObject newCoin = Instantiate(worldCoinsPrefab, rewardsSpawn);

            WorldLevel worldLevel = worldManager.GetWorldLevel(PlayerData.GetLastLevelClick());

            newCoin.transform.position = worldLevel.transform.position;
            // Each coin starts at the last clicked level on the map and is sent toward the coin
            // counter in the state bar with its share of the total.
            newCoin.GetComponent<WorldCoin>().InitCoins(coins, stateBar.GetCoinsPosition());
        }
    }

    /// <summary>
    /// ContextMenu adds this method to the component's menu in the Unity editor, so the star flight
    /// can be triggered by hand.
    /// </summary>
    [ContextMenu("SpawnStar")]
    private void SpawnStar()
    {
        GameObject newStar = Instantiate(worldStarPrefab, rewardsSpawn);

        WorldLevel worldLevel = worldManager.GetWorldLevel(PlayerData.GetLastLevelClick());

        newStar.transform.position = new Vector2(worldLevel.transform.position.x, worldLevel.transform.position.y);
        // The target is the star signal's local position shifted by the world container's
        // horizontal scroll, 100 units up.
        newStar.GetComponent<WorldStar>().InitStar(starSignal.transform.localPosition + new Vector3(worldContainer.anchoredPosition.x, 100));
    }

    private void AddRollers()
    {
        GameObject newRoller = Instantiate(worldRollerPrefab, achievementSpawn);

        newRoller.transform.position = Vector3.zero;
        newRoller.GetComponent<WorldRoller>().InitRoller(stateBar.GetRollersPosition());
    }

    /// <summary>
    /// Spawns one roller under the given parent at a world position and sends it to the rollers
    /// counter. The parent decides which spawn area counts it in CanOpenPrelevelPanel.
    /// </summary>
    private void AddRollers(Vector3 targetPosition, Transform parent)
    {
        GameObject newRoller = Instantiate(worldRollerPrefab, parent);
        newRoller.transform.position = targetPosition;
        newRoller.GetComponent<WorldRoller>().InitRoller(stateBar.GetRollersPosition());
    }

    /// <summary>
    /// Power-ups without a time fly to the shop button.
    /// </summary>
    private void AddPowerUp(Vector3 spawn, RewardType rewardType)
    {
        GameObject newPowerUp = Instantiate(worldPowerUpPrefab, achievementSpawn);

        newPowerUp.transform.position = spawn;
        newPowerUp.GetComponent<WorldPowerUps>().InitPowerUp(shopButton.transform.position, rewardType);
    }

    /// <summary>
    /// Power-ups with a time value fly to the hearts display in the state bar instead of the shop
    /// button.
    /// </summary>
    private void AddPowerUp(Vector3 spawn, RewardType rewardType, int time)
    {
        GameObject newPowerUp = Instantiate(worldPowerUpPrefab, achievementSpawn);

        newPowerUp.transform.position = spawn;
        newPowerUp.GetComponent<WorldPowerUps>().InitPowerUp(stateBar.GetHeartsPosition(), rewardType, time);
    }

    /// <summary>
    /// Stricter than CanOpenPanel: besides the open panels, it refuses while more than one child
    /// sits under rewardsSpawn or any child sits under achievementSpawn. The level panel therefore
    /// cannot open while rewards are still in flight. Unlike CanOpenPanel it does not check
    /// newWorldPanel.
    /// </summary>
    private bool CanOpenPrelevelPanel()
    {
        return !(selectLevelPanel.activeInHierarchy
            || tutorial.gameObject.activeInHierarchy
            || settingsPanel.activeInHierarchy
            || dailyRewardPanel.activeInHierarchy
            || achievementPanel.activeInHierarchy
            || hardCurrencyShopPanel.gameObject.activeInHierarchy
            || infoPanel.activeInHierarchy
            || buyHeartPanel.activeInHierarchy
            || rateMePanel.activeInHierarchy
            || starterPackPanel.activeInHierarchy
            || winnerOfferPanel.activeInHierarchy
            || rewardsSpawn.childCount > 1
            || achievementSpawn.childCount != 0
            || presentPanel.gameObject.activeInHierarchy
            || videoRewardPanel.gameObject.activeSelf
            || restaurantPanel.gameObject.activeInHierarchy
            || unrestaurantPanel.gameObject.activeInHierarchy
            || blockLevelPanel.gameObject.activeInHierarchy
            || videoRewardPanel.gameObject.activeInHierarchy
            || dailyQuestPanel.gameObject.activeInHierarchy);
    }

    private void PreloadLevel(int levelIndex)
    {
        WorldLevel worldLevel = worldManager.GetWorldLevel(levelIndex);
        // A level may be opened up to one past the last unlocked index, only with at least one
        // heart, and only when its map node is active.
        if (levelIndex <= PlayerData.GetLastLevelUnlock() + 1
            && PlayerData.GetCurrentHearts() > 0
            && CanOpenPrelevelPanel() && worldLevel.gameObject.activeInHierarchy)
        {
            // Clearing the shop flag makes the next return to this scene centre on this level
            // instead of a shop.
            PlayerData.SetClickShop(false);
            gameController.SetCurrentLevel(levelIndex, worldManager.GetLevel(levelIndex), worldManager.GetUpgrades(levelIndex), worldManager.GetMenu(levelIndex));
            selectLevelPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Compares the stored login date with today in UTC by calendar day. When the day changes, the
    /// streak goes up if under two full days have passed (TimeSpan.Days of 0 or 1); otherwise it
    /// goes back to 0.
    /// </summary>
    private void DailyReward()
    {
        DateTime referenceDate = DateTime.FromBinary(PlayerData.lastDayLogin);

        if (referenceDate.Day != DateTime.UtcNow.Day || referenceDate.Month != DateTime.UtcNow.Month || referenceDate.Year != DateTime.UtcNow.Year)
        {
            // Example: last login at 23:00 and now 00:30 two calendar days later is 25.5 hours, so
            // Days is 1 and the streak continues.
            if ((DateTime.UtcNow - referenceDate).Days <= 1)
            {
                // The streak runs 0 to 6 and wraps, so from 5 it goes to 6 and from 6 back to 0.
                if (PlayerData.concatenateDayReward < 6)
                {
                    PlayerData.concatenateDayReward++;
                }
                else
                {
                    PlayerData.concatenateDayReward = 0;
                }

                OnDailyRewardConcatenate();
            }
            else
            {
                PlayerData.concatenateDayReward = 0;

                OnDailyRewardReset();
            }

            // The per-day video counters reset along with the date, which is why the roller video
            // button check in DisablePanels uses this counter.
            PlayerData.dailyVideoRoller = 0;
            PlayerData.dailyVideoHeart = 0;
            PlayerData.dailyVideoCoins = 0;

            PlayerData.lastDayLogin = DateTime.UtcNow.ToBinary();
            dailyRewardPanel.SetActive(true);

            // The stored quest is cleared before the InitDailyQuest call at the end, which runs on
            // every call whether or not the day changed.
            PlayerData.currentDailyQuest = null;
            HighligthDailyQuestButton(true);
        }

        DailyQuestManager.Instance.InitDailyQuest();
    }

    /// <summary>
    /// starterPackFirstDay at DateTime.MinValue marks the pack as never shown; stamping today
    /// prevents it from opening on its own again.
    /// </summary>
    private void InitStarterPack()
    {
        if (PlayerData.firstTimeShop && PlayerData.starterPackFirstDay == DateTime.MinValue && CanOpenPanel() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            PlayerData.starterPackFirstDay = DateTime.UtcNow;
            starterPackPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Needs world index 1, last unlocked level 71 or more, and an offer never shown before.
    /// </summary>
    private void InitWinnerOffer()
    {
        if (PlayerData.winnerOfferFirstDay == DateTime.MinValue && PlayerData.GetLastWorldUnlock() == 1 && PlayerData.GetLastLevelUnlock() >= 71)
        {
            // If the starter pack was never stamped, MinValue plus 3 days is far in the past, so
            // this condition also passes.
            if (PlayerData.buyStarterPack || PlayerData.starterPackFirstDay.AddDays(3) <= DateTime.UtcNow)
            {
                if (CanOpenPanel() && Application.internetReachability != NetworkReachability.NotReachable)
                {
                    PlayerData.winnerOfferFirstDay = DateTime.UtcNow;
                    winnerOfferPanel.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fires only on the exact level constant. The coroutine waits for every panel to close and
    /// then 1 more second before showing the prompt.
    /// </summary>
    private void InitRateMe()
    {
        if (PlayerData.GetLastLevelUnlock() == GameConstants.UNLOCK_LEVEL_RATEME && CanOpenPanel())
        {
            StartCoroutine(WaitRateMePanel());
        }
    }

    /// <summary>
    /// Records the running version once more than one session exists; it is skipped while another
    /// panel is open.
    /// </summary>
    private void InitNewVersion()
    {
        if (PlayerData.firebaseSessions > 1 && PlayerData.lastVersion != Application.version && CanOpenPanel())
        {
            PlayerData.lastVersion = Application.version;
        }
    }

    /// <summary>
    /// While the player is before the last level of the world, it may start the tutorial attached
    /// to that level point and, in world 0, one of the star or lost-game tutorials. At the end of
    /// world 0 or 1 it shows a finish-world tutorial once per world.
    /// </summary>
    private void InitWorldTutorial()
    {
        if (PlayerData.GetLastLevelUnlock() < worldManager.GetMaxWorldLevels() - 1)
        {
            TutorialStepSO[] worldTutorial = worldManager.GetLevelPoint(PlayerData.GetLastLevelUnlock()).TutorialWorld;

            if (worldTutorial != null && worldTutorial.Length > 0)
            {
                tutorial.gameObject.SetActive(true);
                tutorial.InitTutorial(worldTutorial);
            }

            // The star checks are exact equalities, so each restaurant tutorial starts only while
            // the star count sits on that value. They are checked in order, and only the first
            // match runs.
            if (PlayerData.currentWorld == 0)
            {
                if (PlayerData.getStarsTutorial && PlayerData.GetStars() == 10)
                {
                    tutorial.gameObject.SetActive(true);
                    tutorial.InitUnlockBurgerRestaurant();
                }
                else if (PlayerData.getStarsTutorial && PlayerData.GetStars() == 31)
                {
                    tutorial.gameObject.SetActive(true);
                    tutorial.InitUnlockPizzaRestaurant();
                }
                else if (PlayerData.getStarsTutorial && PlayerData.GetStars() == 70)
                {
                    tutorial.gameObject.SetActive(true);
                    tutorial.InitUnlockSteakhouseRestaurant();
                }
                else if (PlayerData.firstLostGame && PlayerData.showFirstLostTutorial == false)
                {
                    // The flag is set before the tutorial starts, so the lost-game tutorial shows
                    // only once.
                    PlayerData.showFirstLostTutorial = true;
                    tutorial.gameObject.SetActive(true);
                    tutorial.InitLostGameTutorial();
                }
            }
        }
        else if (PlayerData.finishFirstWorld == false && PlayerData.currentWorld == 0 && PlayerData.GetStars() == worldManager.GetMaxWorldLevels())
        {
            // The flag is saved first so this tutorial does not repeat on later visits.
            PlayerData.finishFirstWorld = true;
            tutorial.gameObject.SetActive(true);
            tutorial.InitFinishWorldTutorial();
        }
        else if (PlayerData.finishSecondWorld == false && PlayerData.currentWorld == 1 && PlayerData.GetStars() == worldManager.GetMaxWorldLevels())
        {
            PlayerData.finishSecondWorld = true;
            tutorial.gameObject.SetActive(true);
            tutorial.InitFinishWorldTutorial();
        }
    }

    /// <summary>
    /// Alert and highlight always change together.
    /// </summary>
    internal void HighligthDailyQuestButton(bool enable)
    {
        dailyQuestAlert.SetActive(enable);
        dailyQuestHighlight.SetActive(enable);
    }

    /// <summary>
    /// True when none of the listed modal panels, the tutorial included, is active in the
    /// hierarchy; most openers and the starter pack, winner offer and rate-me logic go through this
    /// check.
    /// </summary>
    internal bool CanOpenPanel()
    {
        return !(selectLevelPanel.activeInHierarchy
            || tutorial.gameObject.activeInHierarchy
            || settingsPanel.activeInHierarchy
            || dailyRewardPanel.activeInHierarchy
            || achievementPanel.activeInHierarchy
            || hardCurrencyShopPanel.gameObject.activeInHierarchy
            || infoPanel.activeInHierarchy
            || buyHeartPanel.activeInHierarchy
            || rateMePanel.activeInHierarchy
            || starterPackPanel.activeInHierarchy
            || winnerOfferPanel.activeInHierarchy
            || presentPanel.gameObject.activeInHierarchy
            || restaurantPanel.gameObject.activeInHierarchy
            || unrestaurantPanel.gameObject.activeInHierarchy
            || blockLevelPanel.gameObject.activeInHierarchy
            || videoRewardPanel.gameObject.activeInHierarchy
            || newWorldPanel.gameObject.activeInHierarchy
            || dailyQuestPanel.gameObject.activeInHierarchy);
    }

    internal void PlayClick()
    {
        audioManager.PlayUiClip(clickSound);
    }

    /// <summary>
    /// Each call starts another IncreaseCoins coroutine. All of them drain the same acumCoins, so
    /// overlapping calls speed up the count, but the total added to coins still equals what was
    /// added here.
    /// </summary>
    internal void UpdateCoins(int coins)
    {
        acumCoins += coins;
        StartCoroutine(IncreaseCoins());
    }

    /// <summary>
    /// Ignored while another panel is open. When time is true the text goes to the present panel
    /// instead of the info panel.
    /// </summary>
    internal void ShowInfoPanel(string infoText, bool time)
    {
        if (CanOpenPanel())
        {
            if (time)
            {
                presentPanel.gameObject.SetActive(true);
                presentPanel.SetText(infoText);
            }
            else
            {
                infoPanel.SetActive(true);
                this.infoText.text = infoText;
            }
        }
    }

    internal void SpawnRollers(Vector3 spawnPosition)
    {
        AddRollers(spawnPosition, achievementSpawn);
    }

    internal void SpawnPowerUp(Vector3 spawnPosition, RewardType rewardType)
    {
        AddPowerUp(spawnPosition, rewardType);
    }

    internal void SpawnPowerUp(Vector3 spawnPosition, RewardType rewardType, int time)
    {
        AddPowerUp(spawnPosition, rewardType, time);
    }

    /// <summary>
    /// Counts the attempt before handing the scene change to the loading panel.
    /// </summary>
    internal void PlayLevel()
    {
        PlayerData.gameTrys++;

        loadingPanel.gameObject.SetActive(true);
        loadingPanel.LoadScene(worldManager.GameScene());
    }

    internal void ShopClick()
    {
        audioManager.PlayUiClip(shopSound);

        loadingPanel.gameObject.SetActive(true);
        loadingPanel.LoadScene(worldManager.ShopScene());
    }

    internal void MoveWorldTo(RectTransform target)
    {
        StartCoroutine(ScrollWorld(target));
    }

    /// <summary>
    /// With no hearts the buy panel opens at once, without a CanOpenPanel check. Difficulty 4
    /// levels show the block panel instead of the level panel.
    /// </summary>
    public void OnClickLevel(int levelIndex)
    {
        if (PlayerData.GetCurrentHearts() > 0)
        {
            if (PlayerData.GetLevel(levelIndex).levelDifficulty != 4)
            {
                PreloadLevel(levelIndex);
            }
            else
            {
                if (CanOpenPanel())
                {
                    blockLevelPanel.gameObject.SetActive(true);
                    blockLevelPanel.InitPanel(levelIndex);
                }
            }
        }
        else
        {
            buyHeartPanel.SetActive(true);
        }
    }

    public void OnClickShop(string sceneName)
    {
        // Nothing happens while firstTimeShop is false.
        if (PlayerData.firstTimeShop)
        {
            if (worldManager.IsShopUnlock(sceneName))
            {
                // Saving the shop click makes the next return to this scene centre on this shop's
                // button.
                PlayerData.SetClickShop(true);
                PlayerData.SetLastShopClick(worldManager.GetShopIndex(sceneName));

                audioManager.PlayUiClip(shopSound);

                // The controller gets the shop's upgrades and menu before its scene loads.
                gameController.CurrentUpgrades = worldManager.GetUpgrades(sceneName);
                gameController.CurrentMenu = worldManager.GetMenu(sceneName);

                loadingPanel.gameObject.SetActive(true);
                loadingPanel.LoadScene(sceneName);
            }
            else if (worldManager.IsNewRestaurant(sceneName))
            {
                // A new but locked restaurant opens the unlock panel and raises OnClickUnlockShop;
                // any other locked one opens the lock panel.
                unrestaurantPanel.gameObject.SetActive(true);
                unrestaurantPanel.InitPanel(sceneName);

                OnClickUnlockShop();
            }
            else
            {
                restaurantPanel.gameObject.SetActive(true);
                restaurantPanel.InitPanel(sceneName);
            }
        }
    }

    public void OnStarterPack()
    {
        if (CanOpenPanel())
        {
            starterPackPanel.SetActive(true);
        }
    }

    public void OnWinnerOffer()
    {
        if (CanOpenPanel())
        {
            winnerOfferPanel.SetActive(true);
        }
    }

    public void OnSettingsButton()
    {
        if (CanOpenPanel())
        {
            audioManager.PlayUiClip(clickSound);
            settingsPanel.SetActive(true);
        }
    }

    public void OnAchivementsButton()
    {
        if (CanOpenPanel())
        {
            audioManager.PlayUiClip(clickSound);
            achievementPanel.SetActive(true);
        }
    }

    public void OnDailyQuestButton()
    {
        if (CanOpenPanel())
        {
            audioManager.PlayUiClip(clickSound);
            dailyQuestPanel.SetActive(true);

            HighligthDailyQuestButton(false);
        }
    }

    public void OnOpenPowerUpsShop()
    {
        if (CanOpenPanel())
        {
            audioManager.PlayUiClip(clickSound);
            hardCurrencyShopPanel.gameObject.SetActive(true);
            hardCurrencyShopPanel.OpenBoostPanel();
        }
    }

    public void OnOpenHardCurrencyShop()
    {
        if (CanOpenPanel())
        {
            audioManager.PlayUiClip(clickSound);
            hardCurrencyShopPanel.gameObject.SetActive(true);
            hardCurrencyShopPanel.OpenRollersPanel();
        }
    }

    public void OnOpenWorldSelect()
    {
        loadingPanel.gameObject.SetActive(true);
        loadingPanel.LoadScene("WorldSelect");
    }

    public void OnCooktailClick()
    {
        StartCoroutine(ScrollWorld(presentWorld));
    }

    /// <summary>
    /// Opens the rewarded video panel for rollers, with a quantity of 1 and the given key string.
    /// </summary>
    public void OnRollerVideoReward()
    {
        if (CanOpenPanel())
        {
            videoRewardPanel.gameObject.SetActive(true);
            videoRewardPanel.InitPanel(VideoRewardedType.Rollers, 1, "Global_Roller");
        }
    }

    private void OnCoinDestroyed()
    {
        totalCoins--;
    }

    /// <summary>
    /// Called by coin, roller, cocktail, power-up and tutorial events and by ScrollWorld so that
    /// dragging cannot fight an animation.
    /// </summary>
    private void OnBlockScrollView()
    {
        scrollView.GetComponent<ScrollRect>().enabled = false;
    }

    /// <summary>
    /// Re-enabling is delayed rather than immediate; see WaitEnableScroll.
    /// </summary>
    private void OnUnblockScrollView()
    {
        StartCoroutine(WaitEnableScroll());
    }

    private void OnHeartNeeded()
    {
        buyHeartPanel.SetActive(true);
    }

    private void OnInitStarterPack()
    {
        starterPackButton.gameObject.SetActive(true);
    }

    private void OnInitWinnerOffer()
    {
        winnerOfferButton.gameObject.SetActive(true);
    }

    private void OnNoPowerUp()
    {
        hardCurrencyShopPanel.gameObject.SetActive(true);
        hardCurrencyShopPanel.OpenBoostPanel();
    }

    private void OnHeartBought()
    {
        audioManager.PlayUiClip(clickSound);
    }

    /// <summary>
    /// Spawns 2 × level + 1 rollers at the achievement's position; level 2 gives 5. Using
    /// achievementSpawn keeps the level panel locked until they land.
    /// </summary>
    private void OnAchievementReedemed(Vector3 spawnPoint, int achivementLevel)
    {
        for (int i = 0; i < (achivementLevel * 2) + 1; i++)
        {
            AddRollers(spawnPoint, achievementSpawn);
        }
    }

    private void OnDisablePanel()
    {
        audioManager.PlayUiClip(clickSound);
    }

    /// <summary>
    /// After login the button is refreshed and the current scene is reloaded so the world rebuilds
    /// with the logged-in state.
    /// </summary>
    private void OnFacebookLogin()
    {
        facebookButton.gameObject.SetActive(!Facebook.Unity.FB.IsLoggedIn);

        loadingPanel.gameObject.SetActive(true);
        loadingPanel.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void OnUnlockLevels()
    {
    }

    /// <summary>
    /// Runs after a video completes or not and recomputes the button from the daily count, without
    /// the reachability check used in DisablePanels.
    /// </summary>
    private void OnDisableRollerVideoRewardButton()
    {
        rollerVideoRewardButton.gameObject.SetActive(PlayerData.dailyVideoRoller < GameConstants.DAILY_VIDEOS_ROLLERS);
    }

    private void OnNoInternet()
    {
        noInternetPanel.SetActive(true);
    }

    private void OnStartFacebookLogin()
    {
        facebookLoadingPanel.SetActive(true);
    }

    private void OnCancelFacebookLogin()
    {
        facebookLoadingPanel.SetActive(false);
    }

    private IEnumerator WaitEnableScroll()
    {
        // The half-second gap lets one object's exit event and the next object's enter event
        // follow without the scroll flickering on. Waiting for the tutorial to close keeps the
        // scroll locked for the whole tutorial.
        yield return new WaitForSeconds(.5f);
        yield return new WaitUntil(() => !tutorial.gameObject.activeInHierarchy);

        scrollView.GetComponent<ScrollRect>().enabled = true;
    }

    private IEnumerator IncreaseCoins()
    {
        // Step is 1 coin per frame, or 10 when more than 250 are pending at start. 300 pending
        // takes 30 frames; 255 takes 25 frames of 10 and then 5.
        int sumCoins = 1;

        if (acumCoins > 250)
        {
            sumCoins = 10;
        }

        // acumCoins is read on every iteration, so coins added by UpdateCoins while this runs are
        // drained here too.
        while (acumCoins > 0)
        {
            if (acumCoins >= sumCoins)
            {
                coins += sumCoins;

                stateBar.UpdateText(coins);
                acumCoins -= sumCoins;
            }
            else
            {
                // The last partial step adds only what remains, so coins never overshoots the
                // credited amount.
                coins += acumCoins;

                stateBar.UpdateText(coins);
                acumCoins = 0;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The wait for free panels comes before the one-second delay, so the prompt appears one second
    /// after the last panel closes.
    /// </summary>
    private IEnumerator WaitRateMePanel()
    {
        yield return new WaitUntil(() => CanOpenPanel());
        yield return new WaitForSeconds(1f);

        rateMe.SetActive(true);
    }

    /// <summary>
    /// Waits one second, then for no panel or reward in flight, then one more second, before trying
    /// to open the level two after the last one clicked.
    /// </summary>
    private IEnumerator WaitPanel()
    {
        yield return new WaitForSeconds(1f);
        yield return new WaitUntil(() => CanOpenPrelevelPanel());
        yield return new WaitForSeconds(1f);

        PreloadLevel(PlayerData.GetLastLevelClick() + 2);
    }

    /// <summary>
    /// Animates the map to centre the target, blocking manual scroll during the move and raising
    /// OnWorldMovementFinish when done.
    /// </summary>
    private IEnumerator ScrollWorld(RectTransform target)
    {
        OnBlockScrollView();

        // The target offset is computed once, so moving the target during the scroll does not
        // change the destination.
        Vector2 targetPosition = GetWorldPosition(target);

        // The loop stops once the absolute x values differ by 5 or less. The lerp never reaches
        // the target exactly, so a tolerance is required to end it.
        while (Mathf.Abs((Mathf.Abs(backgroundContent.anchoredPosition.x) - Mathf.Abs(targetPosition.x))) > 5)
        {
            // Each frame closes 10 × deltaTime of the remaining gap. At 60 fps that is about one
            // sixth per frame, so the motion slows as it nears the target.
            backgroundContent.anchoredPosition = Vector2.Lerp(backgroundContent.anchoredPosition, targetPosition, 10f * Time.deltaTime);
            yield return null;
        }

        // Goes through the delayed unblock, so the scroll comes back half a second after the move
        // ends, not at once.
        OnUnblockScrollView();

        OnWorldMovementFinish();
    }
}
