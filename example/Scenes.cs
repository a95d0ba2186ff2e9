using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes of the build, written as code: each builder creates the objects its scene file would
/// hold and fills their serialized fields. Index order is the build order.
/// </summary>
public static class Scenes
{
    public const string Consent = "GDPR";
    public const string Title = "SplashScreen";
    public const string FirstSession = "Game_Pancake";
    public static readonly List<string> Worlds = new List<string> { "World_USA" };

    public static void Register()
    {
        Host.RegisterScene(Consent, BuildConsent);
        Host.RegisterScene(Title, BuildTitle);
        Host.RegisterScene(FirstSession, BuildPancakeLevel);
        foreach (string world in Worlds)
            Host.RegisterScene(world, BuildWorldUSA);
        Host.RegisterScene(GameConstants.SELECTWORLD_SCENE, BuildWorldSelect);
    }

    static void BuildConsent()
    {
        Host.Add<GDPRScene>("GDPRScene", "gdprURL", "https://example.com/privacy", "loadingScreen", Host.Add<LoadingPanel>("LoadingPanel"));
    }

    static void BuildTitle()
    {
        Managers();
        Host.Add<InitScene>("InitScene",
            "facebookReward", Off<FacebookReward>("FacebookReward"),
            "firstSessionScene", FirstSession,
            "firstSessionLevel", FirstSessionLevel(),
            "firstSessionMenu", PancakeMenu(),
            "firstSessionUpgrades", PancakeUpgrades(),
            "loadingScreen", Host.Add<LoadingPanel>("LoadingPanel"));
    }

    /// <summary>The singletons that the title screen creates and every later scene keeps.</summary>
    public static void Managers()
    {
        Host.Add<AudioManager>("AudioManager");
        Host.Add<AchievementController>("AchievementController", "achievements", Achievements());
        Host.Add<GameController>("GameController", "recoveryTime", 30, "worldScenes", Worlds, "hardCurrencyShop", Store());
        Host.Add<FacebookManager>("FacebookManager");
        Host.Add<PlayFabLoginHandler>("PlayFabLoginHandler", "titleId", "5C1E7");
        Host.Add<NotificationController>("NotificationController");
        Host.Add<FirebaseManager>("FirebaseManager");
        Host.Add<DailyQuestManager>("DailyQuestManager", "dailyQuest", Quests());
        Host.Add<IAPManager>("IAPManager", "productsName", Products);
        Host.Add<AdmobMananger>("AdmobMananger");
    }

    /// <summary>
    /// The first level of the pancake house, which the first session plays: no clock, three clients
    /// who want a plain pancake each, the first one scripted and tipping; 15 coins win it.
    /// </summary>
    public static PancakeLevelSO FirstSessionLevel()
    {
        PancakeLevelSO level = Host.Fill(ScriptableObject.CreateInstance<PancakeLevelSO>(),
            "levelStartTime", 1f, "numberClients", 3, "maxConcurrentClients", 2, "clientMovementSpeed", 20f, "clientWaitTime", 40f,
            "clientsTip", 1, "tipPercent", 20f, "increaseTimePercent", 10f, "queueTime", 3f, "coins", 15, "onePlate", 1f, "firstClientTip", true,
            "fisrtClientPancakeIngredients", new[] { PancakeElements.Pancake }, "maxClientPancake", 1, "pancakeElements", new[] { PancakeElements.Pancake });
        level.name = "PancakeLevel1";
        return level;
    }

    /// <summary>The pancake house's prices, one per upgrade level of each ingredient.</summary>
    public static PancakeMenuSO PancakeMenu() => Host.Fill(ScriptableObject.CreateInstance<PancakeMenuSO>(),
        "pancake", new[] { 5, 6, 7, 8, 9 }, "chocolate", new[] { 3, 4, 5, 6, 7 }, "cream", new[] { 3, 4, 5, 6, 7 },
        "banana", new[] { 4, 5, 6, 7, 8 }, "strawberries", new[] { 4, 5, 6, 7, 8 }, "smoothie", new[] { 4, 5, 6, 7, 8 });

    /// <summary>The pancake house's cooking, burning and refill seconds, one per level of the pans and of the smoothie machine.</summary>
    public static PancakeUpgradesSO PancakeUpgrades() => Host.Fill(ScriptableObject.CreateInstance<PancakeUpgradesSO>(),
        "cookTimePancakePan", new[] { 4, 3, 3, 2 }, "overCookTimePancakePan", new[] { 6, 6, 5, 5 }, "refillTimeSmoothie", new[] { 6, 5, 4 });

    /// <summary>
    /// The pancake house's level: the dough, four pans and four plates with the toppings, and a
    /// smoothie machine with three cups (the kitchen's upgrade levels show as many as bought), then
    /// the part every level shares.
    /// </summary>
    static void BuildPancakeLevel()
    {
        PancakeGameManager gameManager = Host.Add<PancakeGameManager>("PancakeGameManager", "menu", PancakeMenu());
        GameObject kitchen = Host.New("Kitchen");
        MenuPancake menuPancake = Host.Add<MenuPancake>(Host.Prefab("MenuPancake"));
        PancakePan[] pans = Children(kitchen, "PancakePan", 4).Select(pan =>
            Host.Add<PancakePan>(pan, "cookTimer", Countdown<CookTimer>(pan), "overcookTimer", Countdown<OvercookTimer>(pan))).ToArray();
        PancakePlate[] plates = Children(kitchen, "PancakePlate", 4).Select(plate => Host.Add<PancakePlate>(plate, "menuPancakePrefab", menuPancake)).ToArray();
        PancakeZone zone = Host.Add<PancakeZone>(kitchen, "panslocks", Children(kitchen, "PanLock", 4), "pancakePans", pans, "pancakePlates", plates);
        Host.Add<PancakeDoughButton>(Host.New("PancakeDough", kitchen), "pancakeZone", zone);
        GameObject smoothies = Host.New("SmoothieZone", kitchen);
        Host.Add<SmoothieZone>(smoothies, "cookTimer", Countdown<CookTimer>(smoothies), "smoothies", Children(smoothies, "Smoothie", 3).Select(cup => Host.Add<Smoothie>(cup)).ToArray());
        LevelCommon(gameManager, ClientPrefabs<PancakesClient>("pancakePrefab", menuPancake));
    }

    /// <summary>
    /// The part of a level scene that every restaurant shares, for the restaurant's GameManager and
    /// client prefabs: the street the clients walk along (two ends, four places, with their tips and
    /// cocktails), the interface (top banner with the goals and the combo bar; the win, lose, pause
    /// and last-chance panels; the in-level shops; the loading screen), the power-ups (freeze and
    /// cocktail in the level, instant cook, no burn and double coins in the pause panel), the bin,
    /// and the level tutorial, whose restriction hints the player taps away.
    /// </summary>
    public static void LevelCommon(GameManager gameManager, Client[] clientPrefabs)
    {
        GameObject street = Host.New("Street");
        Holder cocktails = Places(street, "Cocktails");
        foreach (Transform cocktail in cocktails.HolderElements)
            cocktail.gameObject.SetActive(false);
        TutorialStepSO tap = Host.Fill(ScriptableObject.CreateInstance<TutorialStepSO>());
        Tutorial tutorial = Off<Tutorial>("Tutorial");
        foreach (string goal in new[] { "Coins", "Tips", "Dish", "Combo" })
            Host.Fill(tutorial, "restrict" + goal, tap, "restrict" + goal + "Time", tap);
        Host.Fill(gameManager, "clientPrefab", clientPrefabs, "spawnClient", new[] { Place(street, "SpawnLeft", -16f), Place(street, "SpawnRight", 16f) },
            "clientHolder", Places(street, "Clients"), "tipHolder", Places(street, "Tips"), "cocktailHolder", cocktails, "tutorial", tutorial);

        GameObject banner = Host.New("TopBanner");
        ComboPanel combo = Host.Add<ComboPanel>(Host.New("ComboPanel", banner), "comboPrefab", Animated("ComboIcon"), "timeBetweenProducts", 3f,
            "minCombo", 3, "maxCombo", 5, "coins", 10, "comboSource", Enumerable.Range(0, 5).Select(i => new AudioClip()).ToArray());
        GameObject goalPopUp = Host.New("GoalPopUp", banner);
        foreach (Objetives goal in new[] { Objetives.Coins, Objetives.Time, Objetives.Dishes, Objetives.Tips, Objetives.Combos })
            Host.Add<PanelObjetive>(Host.New("Goal" + goal, banner), "popUp", goalPopUp, "objetive", goal);

        GameObject powerUps = Host.New("GamePowerUpsPanel");
        GameObject freeze = Host.New("FreezeClients", powerUps);
        Host.Add<FreezeClients>(freeze, "freezeTimer", Countdown<Timer>(freeze), "powerUpDuration", 5f);
        Host.Add<GamePowerUpsPanel>(powerUps, "freezeClientsPowerUp", freeze, "shotPowerUp", Host.Add<Cooktail>(Host.New("Cooktail", powerUps)));
        PausePanel pause = Off<PausePanel>("PausePanel");
        Host.Add<InstantCook>(Host.New("InstantCook", pause.gameObject));
        Host.Add<NoBurn>(Host.New("NoBurn", pause.gameObject));
        Host.Add<MultiplieCost>(Host.New("MultiplieCost", pause.gameObject));
        GameObject bin = Host.New("Garbage");
        bin.AddComponent<Animator>();
        Host.Add<Garbage>(bin);

        GameObject incomingText = Host.Prefab("IncomingText");
        incomingText.AddComponent<TMPro.TextMeshProUGUI>();
        Host.Add<GameInterfaceManager>("GameInterfaceManager", "topBanner", Host.Add<TopBanner>(banner, "comboHolder", combo),
            "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"), "winPanel", Off<WinPanel>("WinPanel"),
            "losePanel", Off<LosePanel>("LosePanel", "loseTime", "Game_Lose_Time", "loseClientCantGo", "Game_Lose_ClientCantGo", "loseNoBurn", "Game_Lose_NoBurn", "loseGarbage", "Game_Lose_Garbage"),
            "pausePanel", pause, "powerUpPanel", Off<FinishGamePowerUpsPanel>("FinishGamePowerUpsPanel", "moreTimeLocalization", "Global_MoreTime", "moreClientsLocalization", "Global_MoreClients"),
            "inGameShop", Off<InGameShop>("InGameShop"), "quickRollersShop", Off<QuickRollersShop>("QuickRollersShop"), "tutorial", tutorial, "incomingText", incomingText);
    }

    /// <summary>
    /// A level's clients: five looks of one client prefab (a level never shows two alike at once nor
    /// the same twice in a row), each with its patience bar, moods, order bubble, tip, coins and combo
    /// labels; the restaurant's own fields (its order icons) come as pairs of name and value.
    /// </summary>
    public static Client[] ClientPrefabs<T>(params object[] fields) where T : Client
    {
        GameObject tip = Host.Prefab("ClientTip");
        tip.AddComponent<AudioSource>();
        tip.AddComponent<Button>();
        Host.Add<ClientTip>(tip, "tipTimer", Countdown<Timer>(tip), "clientTipTime", 5);
        ClientMoneys money = Host.Add<ClientMoneys>(Host.Prefab("ClientMoneys"));
        ComboText[] combos = Enumerable.Range(3, 3).Select(combo => Host.Add<ComboText>(Host.Prefab("Combo" + combo))).ToArray();
        return Enumerable.Range(0, 5).Select(look =>
        {
            GameObject client = Animated(typeof(T).Name + look);
            GameObject menu = Animated("Menu", client);
            return (Client)Host.Add<T>(client, new object[] { "clientTimer", Countdown<ClientTimer>(client), "tipPrefab", tip, "moneyPrefab", money,
                "clientVeryHappy", Animated("VeryHappy", client), "menuPanel", menu, "menuHolder", Host.New("Order", menu), "comboPrefab", combos }.Concat(fields).ToArray());
        }).ToArray();
    }

    /// <summary>A countdown that the scene holds switched off until its station starts it.</summary>
    static T Countdown<T>(GameObject parent) where T : Component
    {
        GameObject timer = Host.New(typeof(T).Name, parent);
        timer.SetActive(false);
        return Host.Add<T>(timer);
    }

    /// <summary>An object with an animator: a prefab, or a child when a parent is given.</summary>
    static GameObject Animated(string name, GameObject parent = null)
    {
        GameObject animated = parent == null ? Host.Prefab(name) : Host.New(name, parent);
        animated.AddComponent<Animator>();
        return animated;
    }

    /// <summary>A row of four places, four units apart.</summary>
    static Holder Places(GameObject parent, string name)
    {
        GameObject holder = Host.New(name, parent);
        return Host.Add<Holder>(holder, "holderElements", Enumerable.Range(0, 4).Select(i => Place(holder, name + i, 4f * i - 6f)).ToArray());
    }

    static GameObject Place(GameObject parent, string name, float x)
    {
        GameObject place = Host.New(name, parent);
        place.transform.localPosition = new Vector3(x, 0f, 0f);
        return place;
    }

    /// <summary>
    /// The map of the first world: four restaurants in a row. Levels open in groups of about ten
    /// within a restaurant; the first level of a group costs the stars of the levels since the
    /// previous group, so a group opens once every level before it was won (the first win of a level
    /// gives its star). A restaurant's first group opens when the restaurant is unlocked.
    /// </summary>
    static void BuildWorldUSA()
    {
        GameObject map = Host.New("Map");
        int group = 0;
        RestaurantManager[] restaurants =
        {
            Restaurant<PancakeLevelSO>(map, "Pancake", 0, 10, ref group, PancakeMenu(), PancakeUpgrades(), "maxClientPancake", 1, "pancakeElements", new[] { PancakeElements.Pancake }),
            Restaurant<BurgerLevelSO>(map, "Burger", 10, 21, ref group, ScriptableObject.CreateInstance<BurgerMenuSO>(), ScriptableObject.CreateInstance<BurgerUpgradesSO>()),
            Restaurant<PizzaLevelSO>(map, "Pizza", 31, 39, ref group, ScriptableObject.CreateInstance<PizzaMenuSO>(), ScriptableObject.CreateInstance<PizzaUpgradesSO>()),
            Restaurant<SteakhouseLevelSO>(map, "Steakhouse", 70, 50, ref group, ScriptableObject.CreateInstance<SteakhouseMenuSO>(), ScriptableObject.CreateInstance<SteakhouseUpgradeSO>()),
        };
        GameObject starSignal = Host.New("StarSignal", map);
        GameObject starPanel = Off<StarPanel>("StarPanel").gameObject;
        starSignal.AddComponent<Button>().onClick.AddListener(() => starPanel.SetActive(true));
        Host.Add<WorldManager>("WorldManager", "restaurantManagers", restaurants, "starSignal", starSignal);

        GameObject stateBar = Host.New("StateBar");
        VideoRewardPanel video = Off<VideoRewardPanel>("VideoRewardPanel");
        GameObject quickRollers = Off<QuickRollersShop>("QuickRollersShop", "quickRollersOffer", Host.Add<QuickRollersOffer>(Host.Prefab("QuickRollersOffer"))).gameObject;
        Host.Add<WorldInterfaceManager>("WorldInterfaceManager",
            "stateBar", Host.Add<StateBar>(stateBar, "hearts", Children(stateBar, "Heart", GameConstants.MAXHEARTS)),
            "scrollView", Host.Add<ScrollRect>("ScrollView"), "backgroundContent", Content(map), "starSignal", starSignal,
            "tutorial", Off<TutorialWorld>("TutorialWorld"),
            "worldCoinsPrefab", Flying<WorldCoin>(), "worldRollerPrefab", Flying<WorldRoller>(),
            "worldPowerUpPrefab", Flying<WorldPowerUps>(), "worldStarPrefab", Flying<WorldStar>(),
            "selectLevelPanel", Off<SelectLevelPanel>("SelectLevelPanel", "progressRoller", Children(Host.New("Rollers"), "Roller", 3)),
            "buyHeartPanel", Off<BuyHeartPanel>("BuyHeartPanel", "heartCost", 10, "quickRollersShop", quickRollers, "videoRewardPanel", video),
            "restaurantPanel", Off<LockRestaurantPanel>("LockRestaurantPanel"), "unrestaurantPanel", Off<UnlockRestaurantPanel>("UnlockRestaurantPanel"),
            "blockLevelPanel", Off<BlockLevelPanel>("BlockLevelPanel"), "videoRewardPanel", video,
            "hardCurrencyShopPanel", Off<HardCurrencyShop>("HardCurrencyShop"), "presentPanel", Off<PresentPanel>("PresentPanel"),
            "cocktailsBanner", Host.Add<CocktailsBanner>("CocktailsBanner"),
            "dailyRewardPanel", Off("DailyRewardPanel"), "dailyQuestPanel", Off("DailyQuestPanel"), "achievementPanel", Off("AchievementPanel"),
            "settingsPanel", Off("SettingsPanel"), "starterPackPanel", Off("StarterPackPanel"), "winnerOfferPanel", Off("WinnerOfferPanel"),
            "rateMe", Off("RateMe"), "rateMePanel", Off("RateMePanel"), "newWorldPanel", Off("NewWorldPanel"), "noInternetPanel", Off("NoInternetPanel"),
            "infoPanel", Off("InfoPanel"), "facebookLoadingPanel", Off("FacebookLoadingPanel"),
            "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"));
    }

    /// <summary>
    /// A restaurant's shop button, level buttons along the map and level points (three difficulties
    /// each, with the restaurant's own level fields as pairs of name and value).
    /// </summary>
    static RestaurantManager Restaurant<TLevel>(GameObject map, string name, int first, int count, ref int group, MenuSO menu, UpgradesSO upgrades, params object[] levelFields)
        where TLevel : LevelSO
    {
        GameObject shop = Host.New("Restaurant_" + name, map);
        shop.AddComponent<Button>();
        shop.AddComponent<Animator>();
        LevelPointSO[] levels = new LevelPointSO[count];
        WorldLevel[] buttons = new WorldLevel[count];
        for (int i = 0; i < count; i++)
        {
            int level = first + i, tickets = 0;
            if (level > 0 && i % 10 == 0 && i + 5 <= count)
            {
                tickets = level - group;
                group = level;
            }
            LevelSO[] difficulties = Enumerable.Range(0, 3).Select(d => (LevelSO)Host.Fill(ScriptableObject.CreateInstance<TLevel>(), new object[] {
                "ticketLevel", d == 0, "levelStartTime", 1f, "time", 90f, "coins", 100 + 10 * level + 50 * d, "maxConcurrentClients", 2,
                "clientWaitTime", 40f, "clientMovementSpeed", 20f, "queueTime", 3f, "onePlate", 1f }.Concat(levelFields).ToArray())).ToArray();
            levels[i] = Host.Fill(ScriptableObject.CreateInstance<LevelPointSO>(), "unlockTickets", tickets, "levelDifficulty", difficulties);
            GameObject button = Host.New("Level" + (level + 1), map);
            button.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f * level, 0f);
            button.AddComponent<Button>();
            button.AddComponent<Animator>();
            // One look per stored difficulty: locked, current, one to three rollers, bonus.
            buttons[i] = Host.Add<WorldLevel>(button, "levels", Children(button, "Difficulty", 6));
        }
        return Host.Fill(new RestaurantManager(), "shopButton", Host.Add<Restaurant>(shop), "shopScene", "Shop_" + name, "restaurantScene", "Game_" + name,
            "levels", levels, "levelButtons", buttons, "restaurantImage", new Sprite(),
            "restaurantUpgrades", upgrades, "restaurantMenu", menu);
    }

    /// <summary>The world select screen: a banner per city (the USA map, then Spain) over parallax layers.</summary>
    static void BuildWorldSelect()
    {
        GameObject content = Host.New("Content");
        RectTransform[] cities = new RectTransform[2];
        for (int i = 0; i < cities.Length; i++)
        {
            GameObject city = Host.New("City" + i, content);
            cities[i] = city.GetComponent<RectTransform>();
            cities[i].anchoredPosition = new Vector2(1200f * i, 0f);
            Host.Add<CityBanner>(city, "cityIndex", i, "hatLevels", new[] { new Sprite(), new Sprite(), new Sprite() }, "stars", Children(city, "Star", 3));
        }
        Host.Add<Parallax>("Parallax", "content", content, "cities", cities, "parallaxLayers", new[] { 0.25f, 0.5f }.Select(speed =>
            new Parallax.Layer { transform = Host.New("Layer").GetComponent<RectTransform>(), speed = speed }).ToArray());
        Host.Add<WorldSelectManager>("WorldSelectManager", "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"),
            "lockWorldPanel", Off<Panel>("LockWorldPanel"), "cities", cities.Select(city => city.gameObject.AddComponent<Image>()).ToArray());
    }

    /// <summary>The scrolled map: 200 wide per object on it, plus a screen.</summary>
    static RectTransform Content(GameObject map)
    {
        RectTransform content = map.GetComponent<RectTransform>();
        content.sizeDelta = new Vector2(map.transform.childCount * 200f + 1080f, 1920f);
        return content;
    }

    /// <summary>The store's products, in the order IAPManager pays them: rollers packs, starter pack, winner offer.</summary>
    static readonly string[] Products = { "tasty.chef.rollers50", "tasty.chef.rollers300", "tasty.chef.rollers650", "tasty.chef.rollers1700",
        "tasty.chef.rollers3500", "tasty.chef.rollers7200", GameConstants.STARTER_PACK_ID, "tasty.chef.winneroffer" };

    /// <summary>The rollers shop: the six rollers packs with their quantities.</summary>
    static HardCurrencyShopSO Store() => Host.Fill(ScriptableObject.CreateInstance<HardCurrencyShopSO>(), "storeProducts",
        new[] { 50, 300, 650, 1700, 3500, 7200 }.Select((rollers, i) => Host.Fill((object)new HardCurrencyShopSO.StoreProduct(), "productId", Products[i], "productQuantity", rollers)).ToArray());

    /// <summary>The achievements the controller counts (39, indexed by the code), their goals not set.</summary>
    static AchievementSO[] Achievements() => Enumerable.Range(1, 39).Select(i => Host.Fill(ScriptableObject.CreateInstance<AchievementSO>(), "achievementString", "Achievement_" + i)).ToArray();

    /// <summary>The daily quests drawn from (three a day, of different kinds).</summary>
    static DailyQuestManager.DailyQuest[] Quests() => new[] { DailyQuestType.ServeClients, DailyQuestType.PickUpTips, DailyQuestType.WinConcatenatedGames, DailyQuestType.Combo }
        .Select(type => Host.Fill(new DailyQuestManager.DailyQuest(), "dailyQuestType", type, "totalQuantity", new Vector2(5f, 8f))).ToArray();

    /// <summary>A panel that the scene holds switched off until the game opens it.</summary>
    static T Off<T>(string name, params object[] fields) where T : Component => Host.Add<T>(Off(name), fields);

    static GameObject Off(string name)
    {
        GameObject panel = Host.New(name);
        panel.SetActive(false);
        return panel;
    }

    static GameObject[] Children(GameObject parent, string name, int count) => Enumerable.Range(0, count).Select(i => Host.New(name + i, parent)).ToArray();

    /// <summary>A reward that flies to the state bar: a prefab with its sound.</summary>
    static GameObject Flying<T>() where T : Component
    {
        GameObject prefab = Host.Prefab(typeof(T).Name);
        prefab.AddComponent<AudioSource>();
        return Host.Add<T>(prefab).gameObject;
    }
}
