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
    public static readonly List<string> Worlds = new List<string> { "World_USA", "World_Spain" };

    public static void Register()
    {
        Host.RegisterScene(Consent, BuildConsent);
        Host.RegisterScene(Title, BuildTitle);
        Host.RegisterScene(FirstSession, BuildPancakeLevel);
        Host.RegisterScene(Worlds[0], BuildWorldUSA);
        Host.RegisterScene(Worlds[1], BuildWorldSpain);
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
        Host.Add<DailyQuestManager>("DailyQuestManager", "dailyQuest", Quests(), "dailyQuestProduct", QuestProducts());
        Host.Add<IAPManager>("IAPManager", "productsName", Products);
        Host.Add<AdmobMananger>("AdmobMananger");
        Host.Add<FacebookEvents>("FacebookEvents");
        Host.Add<TenjinManager>("TenjinManager");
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
    /// cocktails), the interface (top banner with the goals, their shared pop-up and the combo bar;
    /// the win panel with its video reward, the lose, pause and last-chance panels; the in-level
    /// shops; the loading screen), the power-ups (freeze and cocktail in the level, instant cook, no
    /// burn and double coins in the pause panel, which share one pop-up while locked), the bin, and
    /// the level tutorial, whose restriction hints the player taps away.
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
        goalPopUp.AddComponent<TMPro.TextMeshProUGUI>();
        foreach (Objetives goal in new[] { Objetives.Coins, Objetives.Time, Objetives.Dishes, Objetives.Tips, Objetives.Combos })
            Host.Add<PanelObjetive>(Host.New("Goal" + goal, banner), "popUp", goalPopUp, "popUpText", goalPopUp, "objetive", goal, "locationString", "Game_Objetive_" + goal);

        GameObject powerUps = Host.New("GamePowerUpsPanel");
        GameObject freeze = Host.New("FreezeClients", powerUps);
        Host.Add<FreezeClients>(freeze, "freezeTimer", Countdown<Timer>(freeze), "powerUpDuration", 5f);
        Host.Add<GamePowerUpsPanel>(powerUps, "freezeClientsPowerUp", freeze, "shotPowerUp", Host.Add<Cooktail>(Host.New("Cooktail", powerUps)));
        GameObject pausePanel = Off("PausePanel"), powerUpPopUp = Host.New("PowerUpPopUp", pausePanel);
        TMPro.TextMeshProUGUI levelText = Host.New("LevelText", pausePanel).AddComponent<TMPro.TextMeshProUGUI>();
        levelText.text = "Global_Level";
        PausePanel pause = Host.Add<PausePanel>(pausePanel, "levelText", levelText);
        powerUpPopUp.AddComponent<TMPro.TextMeshProUGUI>();
        powerUpPopUp.SetActive(false);
        Host.Add<InstantCook>(Host.New("InstantCook", pausePanel), "popUp", powerUpPopUp, "popUpText", powerUpPopUp, "locationString", "Game_Unlock_InstantCook");
        Host.Add<NoBurn>(Host.New("NoBurn", pausePanel), "popUp", powerUpPopUp, "popUpText", powerUpPopUp, "locationString", "Game_Unlock_NoBurn");
        Host.Add<MultiplieCost>(Host.New("MultiplieCost", pausePanel), "popUp", powerUpPopUp, "popUpText", powerUpPopUp, "locationString", "Game_Unlock_MultiplieCoins");
        GameObject bin = Host.New("Garbage");
        bin.AddComponent<Animator>();
        Host.Add<Garbage>(bin);

        GameObject incomingText = Host.Prefab("IncomingText");
        incomingText.AddComponent<TMPro.TextMeshProUGUI>();
        Host.Add<GameInterfaceManager>("GameInterfaceManager", "topBanner", Host.Add<TopBanner>(banner, "comboHolder", combo),
            "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"), "winPanel", Off<WinPanel>("WinPanel", "videoRewardPanel", Off<VideoRewardPanel>("VideoRewardPanel")),
            "losePanel", Off<LosePanel>("LosePanel", "loseTime", "Game_Lose_Time", "loseClientCantGo", "Game_Lose_ClientCantGo", "loseNoBurn", "Game_Lose_NoBurn", "loseGarbage", "Game_Lose_Garbage"),
            "pausePanel", pause, "powerUpPanel", Off<FinishGamePowerUpsPanel>("FinishGamePowerUpsPanel", "moreTimeLocalization", "Global_MoreTime", "moreClientsLocalization", "Global_MoreClients"),
            "inGameShop", Off<InGameShop>("InGameShop"), "quickRollersShop", Off<QuickRollersShop>("QuickRollersShop", "quickRollersOffer", Host.Add<QuickRollersOffer>(Host.Prefab("QuickRollersOffer"))), "tutorial", tutorial, "incomingText", incomingText);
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
    public static T Countdown<T>(GameObject parent) where T : Component
    {
        GameObject timer = Host.New(typeof(T).Name, parent);
        timer.SetActive(false);
        return Host.Add<T>(timer);
    }

    /// <summary>An object with an animator: a prefab, or a child when a parent is given.</summary>
    public static GameObject Animated(string name, GameObject parent = null)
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
        MapCharacters(map);
        // The third level's panel points at the kitchen; the present is shown once level 16 is reached.
        Host.Fill(restaurants[0].Levels[2], "tutorialSelectLevel", new[] { Step(StepType.Shop, "Tutorial_World_Shop") });
        Host.Fill(restaurants[1].Levels[5], "tutorialWorld", new[] { Step(StepType.WorldMovement_Present, "Tutorial_World_Present"),
            Step(StepType.Present, "Tutorial_World_OpenPresent"), Step(StepType.Firebase_Step_Present, "Tutorial_World_Cocktails") });
        BuildWorld(map, restaurants);
    }

    /// <summary>
    /// The map of the second world (Spain), laid out as the first: the beach bar (espetos), the
    /// paella and the cocido restaurants, forty levels each, in the order the game opens them.
    /// </summary>
    static void BuildWorldSpain()
    {
        GameObject map = Host.New("Map");
        int group = 0;
        BuildWorld(map, new[]
        {
            Restaurant<EspetosLevelSO>(map, "Espetos", 0, 40, ref group, ScriptableObject.CreateInstance<EspetosMenuSO>(), ScriptableObject.CreateInstance<EspetosUpgradeSO>()),
            Restaurant<PaellaLevelSO>(map, "Paella", 40, 40, ref group, ScriptableObject.CreateInstance<PaellaMenuSO>(), ScriptableObject.CreateInstance<PaellaUpgradeSO>()),
            Restaurant<CocidoLevelSO>(map, "Cocido", 80, 40, ref group, ScriptableObject.CreateInstance<CocidoMenuSO>(), ScriptableObject.CreateInstance<CocidoUpgradeSO>()),
        });
    }

    /// <summary>A world map's scene around its restaurants: the star signal, the world manager and the map's interface.</summary>
    static void BuildWorld(GameObject map, RestaurantManager[] restaurants)
    {
        GameObject starSignal = Host.New("StarSignal", map);
        GameObject starPanel = Off<StarPanel>("StarPanel").gameObject;
        starSignal.AddComponent<Button>().onClick.AddListener(() => starPanel.SetActive(true));
        Host.Add<WorldManager>("WorldManager", "restaurantManagers", restaurants, "starSignal", starSignal);

        GameObject stateBar = Host.New("StateBar");
        VideoRewardPanel video = Off<VideoRewardPanel>("VideoRewardPanel");
        GameObject quickRollers = Off<QuickRollersShop>("QuickRollersShop", "quickRollersOffer", Host.Add<QuickRollersOffer>(Host.Prefab("QuickRollersOffer"))).gameObject;
        ItemShopPurchase purchase = Host.Add<ItemShopPurchase>(Host.Prefab("ItemShopPurchase"));
        GameObject rateMe = Off("RateMe");
        Panel rateMePanel = Host.Add<Panel>(Host.New("RateMePanel", rateMe));
        Host.Add<RateMe>(rateMe, "rateMePanel", rateMePanel, "animator", rateMePanel, "androidStore", "com.example.cooking", "likeString", "RateMe_Like", "rateString", "RateMe_Rate");
        WorldInterfaceManager ui = Host.Add<WorldInterfaceManager>("WorldInterfaceManager",
            "stateBar", Host.Add<StateBar>(stateBar, "hearts", Children(stateBar, "Heart", GameConstants.MAXHEARTS)),
            "scrollView", Host.Add<ScrollRect>("ScrollView"), "backgroundContent", Content(map), "starSignal", starSignal,
            "tutorial", WorldTutorial(map, restaurants), "presentWorld", map.transform.GetComponentInChildren<Present>(),
            "worldCoinsPrefab", Flying<WorldCoin>(), "worldRollerPrefab", Flying<WorldRoller>(),
            "worldPowerUpPrefab", Flying<WorldPowerUps>(), "worldStarPrefab", Flying<WorldStar>(),
            "selectLevelPanel", Off<SelectLevelPanel>("SelectLevelPanel", "progressRoller", Children(Host.New("Rollers"), "Roller", 3)),
            "buyHeartPanel", Off<BuyHeartPanel>("BuyHeartPanel", "heartCost", 10, "quickRollersShop", quickRollers, "videoRewardPanel", video),
            "restaurantPanel", Off<LockRestaurantPanel>("LockRestaurantPanel"), "unrestaurantPanel", Off<UnlockRestaurantPanel>("UnlockRestaurantPanel"),
            "blockLevelPanel", Off<BlockLevelPanel>("BlockLevelPanel"), "videoRewardPanel", video,
            "hardCurrencyShopPanel", CurrencyShop(quickRollers, purchase), "presentPanel", GiftPanel(quickRollers),
            "cocktailsBanner", Host.Add<CocktailsBanner>("CocktailsBanner"),
            "dailyRewardPanel", DailyRewardBox(), "dailyQuestPanel", QuestList(), "achievementPanel", AchievementList(), "achievementsComplete", AchievementPopUp(),
            "settingsPanel", Off<SettingsPanel>("SettingsPanel", "audioMixer", Host.Get<UnityEngine.Audio.AudioMixer>(AudioManager.Instance, "audioMixer"), "facebookReward", Off<FacebookReward>("FacebookReward")), "starterPackPanel", Off<StarterPack>("StarterPackPanel", "productName", GameConstants.STARTER_PACK_ID, "itemShopPurchase", purchase),
            "winnerOfferPanel", Off<WinnerOfferPanel>("WinnerOfferPanel", "productName", Products[7], "itemShopPurchase", purchase),
            "starterPackButton", Banner<StarterPackBanner>("StarterPackButton"), "winnerOfferButton", Banner<WinnerOfferBanner>("WinnerOfferButton"),
            "rateMe", rateMe, "rateMePanel", rateMePanel, "newWorldPanel", Off("NewWorldPanel"), "noInternetPanel", Off("NoInternetPanel"),
            "infoPanel", Off("InfoPanel"), "facebookLoadingPanel", Off("FacebookLoadingPanel"),
            "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"));
        Host.Add<EventsManager>("EventsManager", "gameEvents", new[] { ChristmasEvent() }, "selectLevelPanel", Host.Get<GameObject>(ui, "selectLevelPanel"),
            "presentPanel", EventPresentPanel(), "loadingPanel", Host.Get<LoadingPanel>(ui, "loadingPanel"));
        Host.Add<GameDebug>("GameDebug", "debugPanel", Off("DebugPanel"));
    }

    /// <summary>
    /// The Christmas event on the map: its button showing the time left, and its panel with a path
    /// of 15 event levels (one look per difficulty: locked, current, won) and a gift after every
    /// fifth, each gift giving rollers.
    /// </summary>
    static EventsManager.GameEvent ChristmasEvent()
    {
        GameObject button = Host.New("EventButton"), panel = Off<EventPanel>("EventPanel").gameObject;
        button.AddComponent<Button>();
        EventLevel[] levels = Children(panel, "EventLevel", 15).Select(level => { level.AddComponent<Button>(); return Host.Add<EventLevel>(level, "levels", Children(level, "Difficulty", 3)); }).ToArray();
        foreach (GameObject gift in Children(panel, "Gift", 3))
            Host.Add<EventPresent>(gift);
        return Host.Fill(new EventsManager.GameEvent(), "restaurantScene", "Game_Christmas", "eventPanel", panel, "eventButton", button,
            "eventButtonText", Host.New("TimeLeft", button).AddComponent<TMPro.TextMeshProUGUI>(), "levelsButtons", levels,
            "eventUpgrades", ScriptableObject.CreateInstance<ChristmasUpgradesSO>(), "eventMenus", ScriptableObject.CreateInstance<ChristmasMenuSO>(),
            "levels", levels.Select(level => Host.Fill(ScriptableObject.CreateInstance<ChristmasLevelSO>(), "eventLevel", true, "levelStartTime", 1f, "time", 90f, "coins", 150)).ToArray(),
            "eventPresents", Enumerable.Range(1, 3).Select(gift => new EventsManager.GameEvent.EventPresent { eventPresentRewards = new List<EventsManager.EventPresentReward> {
                new EventsManager.EventPresentReward { rewardType = RewardType.Rollers, rewardQuantity = 5 * gift } } }).ToList());
    }

    /// <summary>The panel that opens an event gift: the gift's animation ends by calling AnimaionEvents.FinishAnimation.</summary>
    static GameObject EventPresentPanel()
    {
        GameObject panel = Off("EventPresentPanel"), gift = Host.New("Gift", panel);
        gift.AddComponent<Animator>();
        Host.Add<AnimaionEvents>(gift);
        return Host.Add<EventPresentPanel>(panel, "presentAnimator", gift).gameObject;
    }

    /// <summary>
    /// The hard-currency shop: a boost tab with an item per booster (short of rollers, an item opens
    /// the quick rollers shop) and a rollers tab with a product per rollers pack; both send icons flying.
    /// </summary>
    static HardCurrencyShop CurrencyShop(GameObject quickRollers, ItemShopPurchase purchase)
    {
        GameObject shop = Off("HardCurrencyShop"), boosts = Host.New("BoostPanel", shop), rolls = Host.New("RollsPanel", shop);
        foreach (HardCurrencyItemType type in Boosters)
            Host.Add<HardCurrencyItem>(Animated(type.ToString(), boosts), "quickRollersShop", quickRollers, "hardCurrencyItemType", type, "itemShopPurchase", purchase);
        foreach (string product in Products.Take(6))
            Host.Add<HardCurrencyProduct>(Animated(product, rolls), "productName", product, "itemShopPurchase", purchase);
        return Host.Add<HardCurrencyShop>(shop, "boostPanel", boosts, "rollsPanel", rolls);
    }

    /// <summary>A map button with its offer's countdown banner.</summary>
    static Button Banner<T>(string name) where T : Component
    {
        GameObject button = Host.New(name);
        button.AddComponent<Button>();
        Host.Add<T>(button);
        return button.GetComponent<Button>();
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

    /// <summary>The rollers shop: the six rollers packs with their quantities, and the boosters sold for rollers (three for 20, 30 or 40).</summary>
    static HardCurrencyShopSO Store() => Host.Fill(ScriptableObject.CreateInstance<HardCurrencyShopSO>(), "storeProducts",
        new[] { 50, 300, 650, 1700, 3500, 7200 }.Select((rollers, i) => Host.Fill((object)new HardCurrencyShopSO.StoreProduct(), "productId", Products[i], "productQuantity", rollers)).ToArray(),
        "hardCurrencyItems", Boosters.Select((type, i) => Host.Fill((object)new HardCurrencyShopSO.HardCurrencyItem(), "hardCurrencyItemType", type, "rewardQuantity", 3, "rewardCost", 20 + 10 * (i / 2))).ToArray());

    /// <summary>The boosters the shops sell, in the order of the shop's boost tab.</summary>
    public static readonly HardCurrencyItemType[] Boosters = { HardCurrencyItemType.MoreTime, HardCurrencyItemType.MoreClients, HardCurrencyItemType.FreezeClients,
        HardCurrencyItemType.MultiplieCoins, HardCurrencyItemType.InstantCook, HardCurrencyItemType.NoBurn };

    /// <summary>The achievements the controller counts (39, indexed by the code), each with the goals of its three medals.</summary>
    static AchievementSO[] Achievements() => Enumerable.Range(1, 39).Select(i => Host.Fill(ScriptableObject.CreateInstance<AchievementSO>(), "achievementString", "Achievement_" + i, "totalToComplete", Goals(i - 1))).ToArray();

    /// <summary>An achievement's goals: wins, streaks, coins and presents have their own; power-ups, upgrades and cocktails are few; the rest (sales, combos, clients) many.</summary>
    static int[] Goals(int achievement)
    {
        switch (achievement)
        {
            case 6: case 27: case 28: return new[] { 10, 60, 120 };
            case 11: return new[] { 3, 7, 14 };
            case 13: case 14: case 15: case 19: return new[] { 3, 10, 25 };
            case 16: return new[] { 1000, 10000, 100000 };
            default: return achievement < 6 || achievement == 17 || achievement == 18 || achievement == 20 ? new[] { 1, 10, 50 } : new[] { 10, 100, 1000 };
        }
    }

    /// <summary>The daily quests drawn from (three a day, of different kinds).</summary>
    static DailyQuestManager.DailyQuest[] Quests() => new[] { DailyQuestType.ServeClients, DailyQuestType.PickUpTips, DailyQuestType.ServePlates, DailyQuestType.WinConcatenatedGames, DailyQuestType.Combo }
        .Select(type => Host.Fill(new DailyQuestManager.DailyQuest(), "dailyQuestType", type, "totalQuantity", new Vector2(5f, 8f))).ToArray();

    /// <summary>The model a quest of serving a product shows, one per product.</summary>
    static object[] QuestProducts()
    {
        System.Type product = typeof(DailyQuestManager).GetNestedType("DialyQuestProduct", System.Reflection.BindingFlags.NonPublic);
        return System.Enum.GetValues(typeof(ProductType)).Cast<object>().Select(type => Host.Fill(System.Activator.CreateInstance(product), "productType", type, "productPrefab", Host.Prefab(type + "Model"))).ToArray();
    }

    /// <summary>A tutorial step: what it waits for, its bubble text and, in a level, the clients it lets in.</summary>
    public static TutorialStepSO Step(StepType type, string text, int clients = 0) => Host.Fill(ScriptableObject.CreateInstance<TutorialStepSO>(), "stepType", type, "stepText", text, "stepClients", clients);

    /// <summary>
    /// The first world's map characters, each by the level that wakes it: the no-burn character (21),
    /// the snowman (27), the salaryman (39) and the hot dog man (66), whose animations end by calling
    /// WorldEvents.IncreaseAnimationFinish (the hot dog man's dance); the helicopter at the end of the
    /// map; and the present by level 16, whose opening ends by calling WorldEvents.PresentOpen.
    /// </summary>
    static void MapCharacters(GameObject map)
    {
        GameObject Spot(string name, int level)
        {
            GameObject spot = Animated(name, map);
            spot.GetComponent<RectTransform>().anchoredPosition = new Vector2(200f * level + 100f, 300f);
            spot.AddComponent<WorldEvents>();
            return spot;
        }
        Host.Add<NoBurnCharacter>(Spot("NoBurnCharacter", 20));
        GameObject snowman = Spot("Snowman", 26), salaryman = Spot("Salaryman", 38), hotdogman = Spot("Hotdogman", 65), dance = Animated("Dance", hotdogman);
        Host.Add<Snowman>(snowman, "snowmanAnimator", snowman);
        Host.Add<Salaryman>(salaryman, "salarymanAnimator", salaryman);
        dance.AddComponent<WorldEvents>();
        Host.Add<Hotdogman>(hotdogman, "dance", dance);
        Host.Add<PlayAnimation>(Spot("Helicopter", 119));
        GameObject present = Spot("Present", 15);
        present.AddComponent<Button>();
        Host.Add<Present>(present, "cooktailPrefab", Flying<WorldCooktail>());
    }

    /// <summary>
    /// The map tutorial, scrolling to the map's spots, with the world's own sequences: after the first
    /// lost level, at the end of the world (to the helicopter) and when stars open a restaurant.
    /// </summary>
    static TutorialWorld WorldTutorial(GameObject map, RestaurantManager[] restaurants)
    {
        GameObject tutorial = Off("TutorialWorld");
        tutorial.AddComponent<Animator>();
        TutorialStepSO[] Unlock(StepType move, StepType unlock) => new[] { Step(move, "Tutorial_World_NewRestaurant"), Step(unlock, "Tutorial_World_UnlockRestaurant") };
        return Host.Add<TutorialWorld>(tutorial, "present", map.transform.GetComponentInChildren<Present>(), "noBurn", map.transform.GetComponentInChildren<NoBurnCharacter>(),
            "freeze", map.transform.GetComponentInChildren<Snowman>(), "multiplieCoins", map.transform.GetComponentInChildren<Salaryman>(),
            "instantCook", map.transform.GetComponentInChildren<Hotdogman>(), "helicopter", map.transform.GetComponentInChildren<PlayAnimation>(),
            "burgerRestaurant", restaurants[1].ShopButton, "pizzaRestaurant", restaurants[2].ShopButton, "steakhouseRestaurant", restaurants.Last().ShopButton,
            "firstLostTutorial", Step(StepType.None, "Tutorial_World_FirstLost"),
            "finishWorldTutorial", new[] { Step(StepType.WorldMovement_Helicopter, "Tutorial_World_Finish"), Step(StepType.ClickHelicopter, "Tutorial_World_Helicopter") },
            "unlockBurgerRestaurant", Unlock(StepType.WorldMovement_BurgerRestaurant, StepType.UnlockBurgerRestaurant),
            "unlockPizzaRestaurant", Unlock(StepType.WorldMovement_PizzaRestaurant, StepType.UnlockPizzaRestaurant),
            "unlockSteakHouseRestaurant", Unlock(StepType.WorldMovement_SteakhouseRestaurant, StepType.UnlockSteakhouseRestaurant));
    }

    /// <summary>
    /// The daily reward: the row of seven days (past ones checked), the box of the day's eggs, and the
    /// eggs, which break and despawn at their animations' events.
    /// </summary>
    static GameObject DailyRewardBox()
    {
        GameObject panel = Off("DailyRewardPanel"), eggs = Host.New("Eggs", panel);
        GameObject[] days = Children(panel, "Day", 7);
        return Host.Add<DailyReward>(panel, "rewardPanel", eggs, "dailyRewardHolder", days.Select(day => day.AddComponent<Image>()).ToArray(),
            "dailyTextHolder", days.Select(day => Host.New("Text", day).AddComponent<TMPro.TextMeshProUGUI>()).ToArray(),
            "dailyCheckHolder", days.Select(day => { GameObject check = Host.New("Check", day); check.SetActive(false); return check; }).ToArray(),
            "eggSprites", Sprites(3), "eggDailySprite", Sprites(3), "rewards", DailyRewards(),
            "eggReward", Children(eggs, "Egg", 3).Select(egg => { egg.AddComponent<Animator>(); return Host.Add<EggReward>(egg); }).ToArray()).gameObject;
    }

    /// <summary>
    /// The seven days' eggs, one to three a day, each drawing one of its rewards with equal chances;
    /// no two eggs of a day share a reward.
    /// </summary>
    static object[] DailyRewards()
    {
        RewardType R = RewardType.Rollers, T = RewardType.MoreTime, C = RewardType.MoreClients, F = RewardType.FreezeClients,
            N = RewardType.NoBurn, I = RewardType.InstantCook, M = RewardType.MultiplieCoins;
        RewardType[][][] days =
        {
            new[] { new[] { R } }, new[] { new[] { T, C } }, new[] { new[] { R }, new[] { T, C } }, new[] { new[] { R }, new[] { F, N } },
            new[] { new[] { T, C }, new[] { I, M } }, new[] { new[] { R }, new[] { T, C }, new[] { F, N } }, new[] { new[] { R }, new[] { T, C }, new[] { F, N, I, M } },
        };
        System.Type reward = typeof(DailyReward).GetNestedType("Reward", System.Reflection.BindingFlags.NonPublic), egg = reward.GetNestedType("Egg"), chance = egg.GetNestedType("EggReward");
        return days.Select(day => Host.Fill(System.Activator.CreateInstance(reward), "eggs", day.Select(rewards => Host.Fill(System.Activator.CreateInstance(egg), "eggRewards",
            rewards.Select(type => Host.Fill(System.Activator.CreateInstance(chance), "rewardTypes", type, "rewardProbability", 100 / rewards.Length)).ToArray())).ToArray())).ToArray();
    }

    /// <summary>The daily quests panel: a row per quest of the day.</summary>
    static GameObject QuestList()
    {
        GameObject panel = Off("DailyQuestPanel");
        DailyQuestElement[] quests = Children(panel, "DailyQuest", 3).Select(quest => { quest.AddComponent<Image>(); return Host.Add<DailyQuestElement>(quest); }).ToArray();
        return Host.Add<DailyQuestPanel>(panel, "dailyQuestElements", quests).gameObject;
    }

    /// <summary>The achievements panel, which lays out a row per achievement (its three medals, progress and redeem button).</summary>
    static GameObject AchievementList()
    {
        GameObject row = Host.Prefab("AchievementElement");
        row.AddComponent<AudioSource>();
        Host.Add<AchievementElement>(row, "medalSprite", new[] { new Sprite(), new Sprite(), new Sprite() });
        return Off<AchievementPanel>("AchievementPanel", "achievementPrefab", row).gameObject;
    }

    /// <summary>The pop-up of a ready achievement: its medal and, second, its title.</summary>
    static GameObject AchievementPopUp()
    {
        GameObject popUp = Animated("AchievementComplete");
        Host.New("Medal", popUp).AddComponent<Image>();
        Host.New("Title", popUp).AddComponent<Text>();
        return popUp;
    }

    /// <summary>
    /// The present panel: the time left and its price in rollers to open the present now, and a bar of
    /// six upgrades adding cocktails to each present (the bar's animation ends by calling
    /// PresentPanelBarAnimation.OnBarAnimationFinish); short of rollers it opens the quick rollers shop.
    /// </summary>
    static PresentPanel GiftPanel(GameObject quickRollers)
    {
        GameObject panel = Off("PresentPanel"), sub = Animated("SubPanel", panel), bar = Animated("IncreaseBar", sub);
        Host.Add<PresentPanelBarAnimation>(bar);
        return Host.Add<PresentPanel>(panel, "quickRollersShop", quickRollers, "subPanel", sub, "increaseBar", bar,
            "increasePrice", new[] { 10, 20, 30, 40, 50, 60 }, "spawnCocktails", new[] { 5, 7, 9, 11, 13, 15, 20 });
    }

    /// <summary>A panel that the scene holds switched off until the game opens it.</summary>
    public static T Off<T>(string name, params object[] fields) where T : Component => Host.Add<T>(Off(name), fields);

    public static GameObject Off(string name)
    {
        GameObject panel = Host.New(name);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>Objects under a parent, each holding the given engine parts.</summary>
    public static GameObject[] Children(GameObject parent, string name, int count, params System.Type[] engine) => Enumerable.Range(0, count).Select(i =>
    {
        GameObject child = Host.New(name + i, parent);
        foreach (System.Type type in engine)
            child.AddComponent(type);
        return child;
    }).ToArray();

    public static Sprite[] Sprites(int count) => Enumerable.Range(0, count).Select(i => new Sprite()).ToArray();

    /// <summary>A reward that flies to the state bar: a prefab with its sound.</summary>
    static GameObject Flying<T>() where T : Component
    {
        GameObject prefab = Host.Prefab(typeof(T).Name);
        prefab.AddComponent<AudioSource>();
        return Host.Add<T>(prefab).gameObject;
    }
}
