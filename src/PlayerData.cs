/*
 * Keeps the game's progress in static fields on PlayerData and copies it to and from a
 * serializable snapshot. SerializablePlayerData.Serialize reads the statics, the achievement
 * progress from AchievementController.Instance and the power-up counts into short-named public
 * fields, turning each DateTime into a long. Deserialize writes the same fields back into
 * PlayerData. PlayerData keeps coins, stars and level lists per world in a private list, and
 * nearly every accessor reads the entry at currentWorld. Its init methods set the defaults for a
 * new game, and an Event object tracks a separate run of levels grouped in blocks of five.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Snapshot of PlayerData in which each field mirrors one static under a short name, with DateTime
/// values held as the long from ToBinary. Serialize and Deserialize copy every value by hand, so a
/// field added here must be written in both methods to survive a save and load.
/// </summary>
[System.Serializable]
public class SerializablePlayerData
{
    #region Control
    //Dailly Reward
    public long ldl;
    public long sr;
    public int cdr;
    public bool fdrc;
    //Video Reward
    public int dvr;
    public int dvh;
    public int dvc;

    //Daily Quests
    public List<DailyQuestManager.DailyQuestSaveData> cdq;

    //Shop offers
    public int pt;
    /// <summary>
    /// starterPackFirstDay as a ToBinary long; wofd, ht and fht store the other DateTimes the same
    /// way.
    /// </summary>
    public long spfd;
    public bool ssp;
    public bool bsp;
    public long wofd;
    public bool swo;
    public bool bwo;
    //Control
    public bool fs;
    public int tr;
    public string gl;
    public string lv;
    public int ch;
    public long ht;
    public long fht;
    /// <summary>
    /// heartTimeStamps as ToBinary longs. The list is created here so that Serialize can clear it
    /// and Deserialize can read its Count on a new snapshot.
    /// </summary>
    public List<long> hts = new List<long>();
    public float vm;
    public float vs;
    public int cql;
    public int sc;
    #endregion
    #region Firebase
    public bool fl;
    public bool fr;
    public bool frtt;
    public int fis;
    public bool fip;
    public bool fifr;
    public bool fifladr;
    public int fts;
    public List<string> fpt = new List<string>();
    public int vrv;
    #endregion
    #region Achievements
    /// <summary>
    /// acc, acl and asp are parallel lists with one entry per achievement, in the order of
    /// AchievementController.Achievements, so index i in each list refers to the same achievement.
    /// </summary>
    public List<int> acc = new List<int>();
    public List<int> acl = new List<int>();
    public List<bool> asp = new List<bool>();
    #endregion
    #region PanelsState
    public bool rmb;
    #endregion
    #region PowerUpsLevels
    /// <summary>
    /// Power-up counts in the fixed order that SerializePowerUps writes and DeserializePowerUps
    /// reads by index.
    /// </summary>
    public List<int> pwup = new List<int>();
    #endregion
    public SerializablePlayerData()
    {
    }
    /// <summary>
    /// Copies the current static state into this object and returns it, so a call such as new
    /// SerializablePlayerData().Serialize() gives a filled snapshot in one expression.
    /// </summary>
    public SerializablePlayerData Serialize()
    {
        //Control
        ldl = PlayerData.lastDayLogin;
        sr = PlayerData.shotReward;
        cdr = PlayerData.concatenateDayReward;
        fdrc = PlayerData.firstDailyRewardComplete;
        dvr = PlayerData.dailyVideoRoller;
        dvh = PlayerData.dailyVideoHeart;
        dvc = PlayerData.dailyVideoCoins;
        // List fields are assigned by reference, so the snapshot and PlayerData share the same
        // daily quest list; cdq and fpt work the same way on load.
        cdq = PlayerData.currentDailyQuest;
        pt = PlayerData.purcharserType;
        // ToBinary keeps both the ticks and the DateTimeKind in one long, which lets FromBinary
        // rebuild the same kind of DateTime when the data is loaded.
        spfd = PlayerData.starterPackFirstDay.ToBinary();
        bsp = PlayerData.buyStarterPack;
        wofd = PlayerData.winnerOfferFirstDay.ToBinary();
        bwo = PlayerData.buyWinnerOffer;
        fs = PlayerData.firstSession;
        tr = PlayerData.totalRollers;
        gl = PlayerData.gameLanguage;
        lv = PlayerData.lastVersion;
        // currentHearts is private in PlayerData, so the value is read through its getter.
        ch = PlayerData.GetCurrentHearts();
        ht = PlayerData.heartTime.ToBinary();
        fht = PlayerData.freezeHeartTime.ToBinary();
        // The list is emptied before it is refilled, so after this loop hts holds exactly the
        // current stamps.
        hts.Clear();
        foreach(System.DateTime d in PlayerData.heartTimeStamps)
        {
            hts.Add(d.ToBinary());
        }
        vm = PlayerData.volumeMusic;
        vs = PlayerData.volumeSfx;
        cql = PlayerData.cocktailQuantityLevel;
        sc = PlayerData.spawnCocktails;
        //Firebase
        fl = PlayerData.facebookLogin;
        fr = PlayerData.facebookReward;
        frtt = PlayerData.firstTimeTutorial;
        fis = PlayerData.firebaseSessions;
        fip = PlayerData.firebasePurchaser;
        fifr = PlayerData.firebaseFacebookReg;
        fifladr = PlayerData.firebaseFirstLevelAfterDailyReward;
        fts = PlayerData.firebaseTutorialStep;
        fpt = PlayerData.firebasePurchaseType;
        vrv = PlayerData.videoRewardViewed;

        //Achievemnts
        AchievementController ac = AchievementController.Instance;
        // When the controller has no achievement list, acc, acl and asp stay as they are and the
        // achievement loop in Deserialize then has nothing to restore.
        if (ac.Achievements != null)
        {
            foreach (AchievementSO achievementSO in ac.Achievements)
            {
                // The entries are appended, so their positions follow the order of
                // ac.Achievements.
                acc.Add(achievementSO.CurrentComplete);
                acl.Add(achievementSO.CurrentLevel);
                asp.Add(achievementSO.ShowPanel);
            }
        }
        rmb = PlayerData.rateMeBlock;
        //PowerUps
        SerializePowerUps();

        return this;
    }
    /// <summary>
    /// Appends the seven counts at indices 0 to 6: addTime, addClients, multiplieCost, instantCook,
    /// noBurn, cooktail, freezeClients. DeserializePowerUps reads them back by those same
    /// positions.
    /// </summary>
    private void SerializePowerUps()
    {
        pwup.Add(PlayerData.addTime);
        pwup.Add(PlayerData.addClients);
        pwup.Add(PlayerData.multiplieCost);
        pwup.Add(PlayerData.instantCook);
        pwup.Add(PlayerData.noBurn);
        pwup.Add(PlayerData.cooktail);
        pwup.Add(PlayerData.freezeClients);
    }
    /// <summary>
    /// Writes every snapshot field back into the PlayerData statics and the achievement objects.
    /// Call it after the snapshot fields are filled, for example from a loaded save.
    /// </summary>
    public void Deserialize()
    {
        //Control
        PlayerData.lastDayLogin = ldl;
        PlayerData.shotReward = sr;
        PlayerData.concatenateDayReward = cdr;
        PlayerData.firstDailyRewardComplete = fdrc;
        PlayerData.dailyVideoRoller = dvr;
        PlayerData.dailyVideoHeart = dvh;
        PlayerData.dailyVideoCoins = dvc;
        PlayerData.currentDailyQuest = cdq;
        PlayerData.purcharserType = pt;
        // FromBinary reverses the ToBinary encoding used in Serialize.
        PlayerData.starterPackFirstDay = System.DateTime.FromBinary(spfd);
        PlayerData.buyStarterPack = bsp;
        PlayerData.winnerOfferFirstDay = System.DateTime.FromBinary(wofd);
        PlayerData.buyWinnerOffer = bwo;
        PlayerData.firstSession = fs;
        PlayerData.totalRollers = tr;
        PlayerData.gameLanguage = gl;
        PlayerData.lastVersion = lv;
        // The setter clamps the value to GameConstants.MAXHEARTS. If that constant were 5, a saved
        // 7 would load as 5.
        PlayerData.SetCurrentHearts(ch);
        PlayerData.heartTime = System.DateTime.FromBinary(ht);
        PlayerData.freezeHeartTime = System.DateTime.FromBinary(fht);
        // The existing stamps are dropped so that only the saved ones remain.
        PlayerData.heartTimeStamps.Clear();
        // At most the first six stored stamps are loaded. With 8 saved entries, i runs from 0 to
        // 5; with 3 saved entries, all 3 are loaded.
        int max = hts.Count >= 6 ? 6 : hts.Count;
        for (int i = 0; i < max; i++)
        {
            PlayerData.heartTimeStamps.Add(System.DateTime.FromBinary(hts[i]));
        }
        PlayerData.volumeMusic = vm;
        PlayerData.volumeSfx = vs;
        PlayerData.cocktailQuantityLevel = cql;
        PlayerData.spawnCocktails = sc;
        //Firebase
        PlayerData.facebookLogin = fl;
        PlayerData.facebookReward = fr;
        PlayerData.firstTimeTutorial = frtt;
        PlayerData.firebaseSessions = fis;
        PlayerData.firebasePurchaser = fip;
        PlayerData.firebaseFacebookReg = fifr;
        PlayerData.firebaseFirstLevelAfterDailyReward = fifladr;
        PlayerData.firebaseTutorialStep = fts;
        PlayerData.firebasePurchaseType = fpt;
        PlayerData.videoRewardViewed = vrv;
        //Achievements
        AchievementController ac = AchievementController.Instance;
        // Restores each achievement by position. acl and asp must be at least as long as acc, and
        // ac.Achievements must have at least acc.Count items in the same order as when the data
        // was saved.
        for (int i = 0; i < acc.Count; i++)
        {
            ac.Achievements[i].CurrentComplete = acc[i];
            ac.Achievements[i].CurrentLevel = acl[i];
            ac.Achievements[i].ShowPanel = asp[i];
        }
        //Panels
        PlayerData.rateMeBlock = rmb;
        //PowerUps
        DeserializePowerUps();
    }
    /// <summary>
    /// Reads pwup by fixed index, so the list must hold at least seven entries in the order that
    /// SerializePowerUps appends them.
    /// </summary>
    private void DeserializePowerUps()
    {
        PlayerData.addTime = pwup[0];
        PlayerData.addClients = pwup[1];
        PlayerData.multiplieCost = pwup[2];
        PlayerData.instantCook = pwup[3];
        PlayerData.noBurn = pwup[4];
        PlayerData.cooktail = pwup[5];
        PlayerData.freezeClients = pwup[6];
    }
}

/// <summary>
/// Holds the live game state for the whole program as static members, with no instance to create.
/// </summary>
public static class PlayerData
{
    #region Analytics
    [System.Serializable]
    public class LevelAnalytics
    {
        public int cocktail;
        public int freezeClients;
        public bool multiplieCoins;
        public bool instantCook;
        public bool noBurn;
        public int addTime;
        public int addClients;
    }
    public static LevelAnalytics levelAnalytics;
    #endregion
    #region Control
    /// <summary>
    /// The fields from lastTimePlay to currentWorld are not copied by SerializablePlayerData.
    /// </summary>
    public static System.DateTime lastTimePlay;
    public static int gameTrys;
    public static int gameComplete;
    public static int lastSceneLoad;
    public static bool firstTimeWorldLoad;
    /// <summary>
    /// Index into worlds. GetCoins checks it against the list size; the other per-world accessors
    /// index with it directly.
    /// </summary>
    public static int currentWorld;
    /// <summary>
    /// A run of event levels with its own progress marker, grouped in blocks of five. eventPresent
    /// holds one flag per full block.
    /// </summary>
    [System.Serializable]
    public class Event
    {
        public int currentEventLevel;
        public List<PlayerData.Level> eventLevels = new List<Level>();
        public List<bool> eventPresent = new List<bool>();
        /// <summary>
        /// Creates eventLenght default levels and then sets the first level's difficulty to 1. With
        /// eventLenght 0 the list is empty and eventLevels[0] throws.
        /// </summary>
        public void InitEvent(int eventLenght)
        {
            for (int i = 0; i < eventLenght; i++)
            {
                eventLevels.Add(new Level());
            }
            eventLevels[0].levelDifficulty = 1;
            // Integer division gives one flag per complete block of five. For example, 12 levels
            // give 2 flags and the last two levels get none.
            for (int i = 0; i < (eventLenght / 5); i++)
            {
                eventPresent.Add(false);
            }
        }
        /// <summary>
        /// Finds the block of five that contains currentEventLevel, resets that block and every
        /// later level to difficulty 0, and sets the first level of the block to 1. Example with 15
        /// levels and currentEventLevel 7: the block is i = 1, levels 5 to 14 become 0, and level 5
        /// becomes 1.
        /// </summary>
        public void LoseEvent()
        {
            for (int i = 0; i < (eventLevels.Count / 5); i++)
            {
                // Only complete blocks are checked. With 12 levels and currentEventLevel 11, no
                // block matches and nothing changes.
                if (currentEventLevel >= (i * 5) && currentEventLevel < (i + 1) * 5)
                {
                    for (int k = (i * 5); k < eventLevels.Count; k++)
                    {
                        eventLevels[k].levelDifficulty = 0;
                    }
                    // Runs after the reset loop, so the first level of the block ends at 1 even
                    // though the loop set it to 0.
                    eventLevels[(i * 5)].levelDifficulty = 1;
                }
            }
        }
    }
    /// <summary>
    /// Stays null until PlayerData.InitEvent creates it.
    /// </summary>
    public static PlayerData.Event currentEvent;
    //Dailly Reward
    public static long lastDayLogin;
    public static long shotReward;
    public static int concatenateDayReward;
    public static bool firstDailyRewardComplete;
    //Video Reward
    public static int dailyVideoRoller;
    public static int dailyVideoHeart;
    public static int dailyVideoCoins;
    //Daily Quests
    public static List<DailyQuestManager.DailyQuestSaveData> currentDailyQuest;
    //Shop offers
    public static int purcharserType;
    public static System.DateTime starterPackFirstDay;
    public static bool buyStarterPack;
    public static System.DateTime winnerOfferFirstDay;
    public static bool buyWinnerOffer;
    //Control
    public static bool firstSession;
    public static int totalRollers;
    public static string gameLanguage;
    public static string lastVersion;
    /// <summary>
    /// Private so that every write goes through SetCurrentHearts and its clamp.
    /// </summary>
    static int currentHearts;
    public static System.DateTime heartTime;
    public static System.DateTime freezeHeartTime;
    /// <summary>
    /// Deserialize refills this list with at most six entries.
    /// </summary>
    public static List<System.DateTime> heartTimeStamps = new List<System.DateTime>();
    public static float volumeMusic;
    public static float volumeSfx;
    public static int cocktailQuantityLevel;
    public static int spawnCocktails;
    #endregion
    #region Facebook
    public static bool facebookLogin;
    public static bool facebookReward;
    #endregion
    #region Firebase
    public static bool firstTimeTutorial;
    public static int firebaseSessions;
    public static bool firebasePurchaser;
    public static bool firebaseFacebookReg;
    public static bool firebaseFirstLevelAfterDailyReward;
    public static int firebaseTutorialStep;
    public static List<string> firebasePurchaseType = new List<string>();
    public static int videoRewardViewed;
    #endregion
    #region PanelsState
    public static bool rateMeBlock;
    #endregion
    #region Tutorials
    /// <summary>
    /// The tutorial, world, unlock and restaurant-level fields from here to PowerUps are not copied
    /// by SerializablePlayerData. Of the remaining statics, only the seven power-up counts are.
    /// </summary>
    public static bool firstTimeShop;
    public static bool secondTimeShop;
    public static bool getStarsTutorial;
    public static bool noneUpgrade;
    public static bool firstFoodBurn;
    public static bool firstLostGame;
    public static bool finishFirstWorld;
    public static bool finishSecondWorld;
    public static bool showFirstLostTutorial;
    public static bool showMultiplieCoinsTutorial;
    public static bool showInstantCookTutorial;
    public static bool showNoBurnTutorial;
    #endregion
    #region Worlds
    public static bool initWorld2;
    #endregion
    #region PowerUpsUnlock
    public static bool presentUnlock;
    public static bool cocktailUnlock;
    public static bool freezeUnlock;
    public static bool multiplieCoinsUnlock;
    public static bool instacookUnlock;
    public static bool noBurnUnlock;
    #endregion
    #region PowerUpsLevels
    /// <summary>
    /// InitPancakeRestaurant starts the pans and the pan dish at 2 and the other pancake items it
    /// sets at 1.
    /// </summary>
    public static int pancakePansLevel;
    public static int pancakePanDishLevel;
    public static int pancakeLevel;
    public static int pancakeChocolateLevel;
    public static int pancakeCreamLevel;
    public static int pancakeBananaLevel;
    public static int pancakeStrawberriesLevel;
    public static int smoothieMachineLevel;
    public static int smoothieLevel;

    public static bool completePancakeRestaurant;


    public static int pancakeEventPansLevel;
    public static int pancakeEventPanDishLevel;
    public static int pancakeEventSmoothieMachineLevel;

    public static bool creamUnlock;
    public static bool bananaUnlock;
    public static bool strawberriesUnlock;

    public static int furnaceLevel;
    public static int boxLevel;
    public static int doughLevel;
    public static int pizzaTomatoLevel;
    public static int pizzaCheeseLevel;
    public static int pizzaJamLevel;
    public static int pizzaBaconLevel;
    public static int pizzaMushroomLevel;
    public static int pizzaOlivesLevel;

    public static int sodaLevel;
    public static int sodaQualityLevel;
    public static int fryerLevel;
    public static int chickenWingLevel;
    public static int sauceBbqLevel;

    public static bool completePizzaRestaurant;

    public static bool jamUnlock;
    public static bool mushroomUnlock;
    public static bool baconUnlock;
    public static bool olivesUnlock;
    public static bool fryerUnlock;

    public static int burgerGrillLevel;
    public static int burgerMeatLevel;
    public static int burgerDishLevel;
    public static int burgerBunsLevel;
    public static int burgerLettuceLevel;
    public static int burgerCheeseLevel;
    public static int hotdogGrillLevel;
    public static int hotdogSausageLevel;
    public static int hotdogDishLevel;
    public static int hotdogBunsLevel;
    public static int hotdogSauceLevel;
    public static int milkshakeMachineLevel;
    public static int milkshakeLevel;
    public static int fryerPotatoLevel;
    public static int potatoLevel;

    public static bool completeBurgerRestaurant;

    public static bool burgerHotdogMeatUnlock;
    public static bool burgerHotdogGrillUnlock;
    public static bool burgerHotdogBunsUnlock;
    public static bool burgerCheeseUnlock;
    public static bool burgerLettuceUnlock;
    public static bool burgerMustaceUnlock;
    public static bool burgerFryerUnlock;

    public static int beefMeatLevel;
    public static int beefDishLevel;
    public static int beefGrillLevel;
    public static int beefAsparagusLevel;
    public static int beefMashedPodLevel;

    public static int soupIngredientsLevel;
    public static int soupPotLevel;
    public static int soupGarrisonLevel;

    public static int lobsterLevel;
    public static int lobsterPotLevel;
    public static int lobsterGarrisonLevel;
    public static int lobsterDishLevel;

    public static int coffeeMachineLevel;
    public static int coffeeCupLevel;

    public static int cheesecakeFurnaceLevel;
    public static int cheesecakeLevel;

    public static bool completeSteakhouseRestaurant;

    public static bool steakhouseBeefAsparagusUnlock;
    public static bool steakhouseBeefMashedPodUnlock;
    public static bool steakhouseLobsterUnlock;
    public static bool steakhouseLobsterGarrisonUnlock;
    public static bool steakhouseSoupIngredientsUnlock;
    public static bool steakhouseCheesecakeFurnaceUnlock;
    #endregion
    #region PowerUpsLevelsLocked
    //Malaga
    //Pescadería
    public static int fishLevel;
    public static int fishGrillLevel;
    public static int fishDishLevel;
    public static int fishPotatoesLevel;
    public static int fishOnionsLevel;
    //Espetería
    public static int espetoLevel;
    public static int espetoDishLevel;
    public static int espetoBoatLevel;
    public static int espetoLemonLevel;
    //Tienda gazpacho
    public static int gazpachoLevel;
    public static int gazpachoBowlLevel;
    public static int gazpachoGarrisonLevel;
    //Freiduría
    public static int boqueronesLevel;
    public static int boqueronesFryerLevel;
    public static int boqueronesSaladLevel;
    public static bool completeEspetosRestaurant;
    //Valencia
    //Paellería
    public static int paellaGrill;
    public static int paellaRice;
    public static int paellaFideua;
    public static int paellaChicken;
    public static int paellaShellfish;
    public static int paellaVegetables;
    public static int paellaRabbit;
    //Arrocería
    public static int ollaValencianaPot;
    public static int ollaValencianaIngredientes;
    public static int ollaValencianaPotatoes;
    public static int ollaValencianaCarrot;
    //Horno
    public static int cocaDeLlandaFurnace;
    public static int cocaDeLlanda;
    //Granizada
    public static int paellaDrink;
    public static int paellaDrinkMachine;

    public static bool completePaellaRestaurant;

    //Madrid
    //Casa de pastores
    public static int cocidoPot;
    public static int cocidoPlates;
    public static int cocidoIngredients;
    public static int cocidoChickpeas;
    //Freiduría
    public static int cocidoFryer;
    public static int cocidoFryerPlate;
    public static int cocidoBread;
    public static int cocidoSquid;
    public static int cocidoAlioli;
    //Jamonería
    public static int cocidoHam;
    public static int cocidoHamPlate;
    //Bar
    public static int cocidoDrink;
    public static int cocidoDrinkMachine;
    //Completed
    public static bool completeCocidoRestaurant;
    #endregion
    #region Worlds
    /// <summary>
    /// Per-world progress, reached through worlds[currentWorld] by the accessors below.
    /// </summary>
    [System.Serializable]
    public class World
    {
        public int coins;
        public int stars;
        public bool clickShop;
        public int lastShopClick;
        public int lastLevelClick;
        public int lastLevelUnlock;
        public int lastLevelUnblock;
        public List<PlayerData.Level> levels = new List<Level>();
    }
    #endregion
    #region Levels
    /// <summary>
    /// One level's record. InitWorldUSA, InitWorldSpain and Event.InitEvent set levelDifficulty to
    /// 1 only on the first level they create.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        public int levelTrys;
        public int levelDifficulty;
    }
    #endregion
    #region PowerUps
    /// <summary>
    /// addTime and addClients start at 3 in InitPlayerData; the other counts start at 0.
    /// </summary>
    public static int addTime;
    public static int addClients;
    public static int multiplieCost;
    public static int instantCook;
    public static int noBurn;
    public static int cooktail;
    public static int freezeClients;
    #endregion
    /// <summary>
    /// Sets up a new game. currentWorld is set to 0 before InitWorldUSA so that its per-world
    /// writes go to index 0, which is the new world only when worlds starts out empty.
    /// </summary>
    public static void InitPlayerData(int maxHearts)
    {
        currentWorld = 0;
        currentHearts = maxHearts;
        spawnCocktails = 5;
        addTime = 3;
        addClients = 3;
        firstSession = true;
        InitWorldUSA();
    }
    /// <summary>
    /// Keeps the current event and its progress when one already exists with the same length.
    /// Otherwise it replaces the event with a new one of eventLenght levels.
    /// </summary>
    public static void InitEvent(int eventLenght)
    {
        if(currentEvent == null|| currentEvent.eventLevels.Count != eventLenght)
        {
            currentEvent = new PlayerData.Event();
            currentEvent.InitEvent(eventLenght);
        }
    }
    /// <summary>
    /// Throws if InitEvent has not created currentEvent yet.
    /// </summary>
    public static void LoseEvent()
    {
        currentEvent.LoseEvent();
    }
    /// <summary>
    /// Adds a world and then writes its unblock value and first two levels through currentWorld.
    /// These land in the added world only when currentWorld holds its index. Afterwards it sets the
    /// starting levels of the four restaurants.
    /// </summary>
    public static void InitWorldUSA()
    {
        worlds.Add(new World());
        SetLastLevelUnblock(10);
        AddNewLevel(new PlayerData.Level() { levelDifficulty = 1 });
        AddNewLevel(new PlayerData.Level() { levelDifficulty = 0 });
        InitPancakeRestaurant();
        InitBurgerRestaurant();
        InitPizzaRestaurant();
        InitSteakhouseRestaurant();
    }
    /// <summary>
    /// Adds a world only while at most one exists, so repeated calls do not add a third. As in
    /// InitWorldUSA, the unblock value and the two levels go to worlds[currentWorld], so
    /// currentWorld must already point at the new world's index, usually 1.
    /// </summary>
    public static void InitWorldSpain()
    {
        if(worlds.Count <= 1)
        {
            worlds.Add(new World());
            SetLastLevelUnblock(10);
            AddNewLevel(new PlayerData.Level() { levelDifficulty = 1 });
            AddNewLevel(new PlayerData.Level() { levelDifficulty = 0 });
            InitMalagaRestaurant();
        }
    }
    static void InitPancakeRestaurant()
    {
        pancakePansLevel = 2;
        pancakePanDishLevel = 2;
        pancakeLevel = 1;
        pancakeChocolateLevel = 1;
        smoothieMachineLevel = 1;
        smoothieLevel = 1;
    }
    static void InitBurgerRestaurant()
    {
        burgerGrillLevel = 1;
        burgerDishLevel = 1;
        burgerMeatLevel = 1;
        burgerBunsLevel = 1;
    }
    static void InitPizzaRestaurant()
    {
        furnaceLevel = 1;
        boxLevel = 1;
        doughLevel = 1;
        milkshakeMachineLevel = 1;
        milkshakeLevel = 1;
    }
    static void InitSteakhouseRestaurant()
    {
        beefMeatLevel = 1;
        beefDishLevel = 1;
        beefGrillLevel = 1;
        coffeeMachineLevel = 1;
        coffeeCupLevel = 1;
    }
    public static void InitMalagaRestaurant()
    {
        fishLevel = 1;
        fishDishLevel = 1;
        fishGrillLevel = 1;
        espetoLevel = 1;
        espetoDishLevel = 1;
        espetoBoatLevel = 1;
        gazpachoLevel = 1;
        gazpachoBowlLevel = 1;
    }
    public static int GetCurrentHearts()
    {
        return currentHearts;
    }
    /// <summary>
    /// Caps the value at GameConstants.MAXHEARTS but sets no lower bound, so a negative value is
    /// stored as given.
    /// </summary>
    public static void SetCurrentHearts(int hearts)
    {
        currentHearts = hearts;
        if(currentHearts > GameConstants.MAXHEARTS)
        {
            currentHearts = GameConstants.MAXHEARTS;
        }
    }

    /// <summary>
    /// Starts empty, so the per-world accessors need InitWorldUSA or SetWorld to run first.
    /// </summary>
    static List<World> worlds = new List<World>();
    public static List<World> GetWorld()
    {
        return worlds;
    }
    /// <summary>
    /// Replaces the list reference, so the given list becomes the live one and later changes
    /// through these accessors modify it.
    /// </summary>
    public static void SetWorld(List<World> w)
    {
        worlds = w;
    }
    /// <summary>
    /// Returns 0 instead of throwing when currentWorld is past the end of the list, which can
    /// happen before any world has been added.
    /// </summary>
    public static int GetCoins()
    {
        if(currentWorld >= worlds.Count)
        {
            return 0;
        }
        return worlds[currentWorld].coins;
    }
    public static void AddCoins(int amount)
    {
        worlds[currentWorld].coins += amount;
    }
    /// <summary>
    /// Coins never go below zero. With 30 coins, removing 50 leaves 0.
    /// </summary>
    public static void RemoveCoins(int amount)
    {
        worlds[currentWorld].coins -= amount;
        if(worlds[currentWorld].coins < 0)
        {
            worlds[currentWorld].coins = 0;
        }
    }
    public static int GetStars()
    {
        return worlds[currentWorld].stars;
    }
    /// <summary>
    /// Reads any world by index, regardless of currentWorld.
    /// </summary>
    public static int GetStars(int world)
    {
        return worlds[world].stars;
    }
    public static void AddStars(int amount)
    {
        worlds[currentWorld].stars += amount;
    }
    public static bool GetClickShop()
    {
        return worlds[currentWorld].clickShop;
    }
    public static void SetClickShop(bool clickShop)
    {
        worlds[currentWorld].clickShop = clickShop;
    }
    public static int GetLastShopClick()
    {
        return worlds[currentWorld].lastShopClick;
    }
    public static void SetLastShopClick(int lastShopClick)
    {
        worlds[currentWorld].lastShopClick = lastShopClick;
    }
    public static int GetLastLevelClick()
    {
        return worlds[currentWorld].lastLevelClick;
    }
    public static void SetLastLevelClick(int lastLevelClick)
    {
        worlds[currentWorld].lastLevelClick = lastLevelClick;
    }
    public static int GetLastLevelUnlock()
    {
        return worlds[currentWorld].lastLevelUnlock;
    }
    public static int GetLastLevelUnlock(int worldIndex)
    {
        return worlds[worldIndex].lastLevelUnlock;
    }
    public static void SetLastLevelUnlock(int lastLevelUnlock)
    {
        worlds[currentWorld].lastLevelUnlock = lastLevelUnlock;
    }
    public static int GetLastLevelUnblock()
    {
        return worlds[currentWorld].lastLevelUnblock;
    }
    public static void SetLastLevelUnblock(int lastLevelUnblock)
    {
        worlds[currentWorld].lastLevelUnblock = lastLevelUnblock;
    }
    /// <summary>
    /// Returns the number of worlds, one more than the last index. Two worlds give 2.
    /// </summary>
    public static int GetLastWorldUnlock()
    {
        return worlds.Count;
    }
    public static void AddNewLevel(Level level)
    {
        worlds[currentWorld].levels.Add(level);
    }
    public static Level GetLevel(int index)
    {
        return worlds[currentWorld].levels[index];
    }
    /// <summary>
    /// Replaces an existing entry and does not add one, so index must be less than GetLevelsCount;
    /// use AddNewLevel to grow the list.
    /// </summary>
    public static void SetLevel(Level level, int index)
    {
        worlds[currentWorld].levels[index] = level;
    }
    public static int GetLevelsCount()
    {
        return worlds[currentWorld].levels.Count;
    }
}
