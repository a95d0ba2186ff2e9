/*
 * Turns gameplay, store and tutorial events into Firebase Analytics events and user properties.
 * One persistent instance subscribes to static events of other components in OnEnable and detaches
 * in OnDisable. Each handler builds an event name from PlayerData (world, level, difficulty,
 * session count) and logs it. Once-only events are guarded by flags and counters kept in
 * PlayerData, so they stay once-only only as far as PlayerData is persisted. Client-served and
 * daily-reward handlers both feed InitTutorialSteps, which only moves forward.
 */
using UnityEngine;
using BayatGames.SaveGameFree;
using Facebook.Unity;
using Firebase.Analytics;

public class FirebaseManager : MonoBehaviour
{
    // Properties
    private int clientServed = 0;
    private bool blockFirstSessions = false;

    private GameController gameController = null;



    // Declare singleton
    public static FirebaseManager Instance = null;



    /// <summary>
    /// Keeps the first instance as the shared Instance; later copies destroy their GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        // Taken in Start rather than Awake so GameController's Awake has had its chance to assign
        // Instance; OnGameWin reads it. Each launch then counts as one more session.
        gameController = GameController.Instance;
        UpdateFirebaseProperties();
    }

    private void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable; adding one without the
        // other leaves a handler on a static event after this object is gone.
        FacebookManager.OnFacebookLogin += OnFacebookLogin;
        IAPManager.OnIAPSuccesful += OnIAPSuccesful;
        GameManager.OnGameWin += OnGameWin;
        GameManager.OnGameLose += OnGameLose;

        // Leaving through the pause panel is reported the same way as a lost attempt.
        PausePanel.OnLeaveGame += OnGameLose;

        RateMe.OnRate += OnRate;

        Client.OnClientServed += OnClientServed;

        DailyReward.OnClickBox += OnBoxClicked;
        EggReward.OnEggOpen += OnEggOpened;
        EggReward.OnRewardAdd += OnRewardAdded;

        HardCurrencyShop.OnOpenRollersPanel += OnOpenRollersPanel;
        PresentPanel.OnPresentIncrease += OnPresentIncreased;
        QuickRollersShop.OnQuickRollersPurchaseComplete += OnQuickRollersPurchaseCompleted;

        HardCurrencyItem.OnItemBuy += OnItemBuy;
        BuyHeartPanel.OnHeartBuy += OnHeartBuy;

        AchievementController.OnAchievementComplete += OnAchievementComplete;

        WorldEvents.OnPresentOpen += OnPresentOpen;
    }

    private void OnDisable()
    {
        FacebookManager.OnFacebookLogin -= OnFacebookLogin;
        IAPManager.OnIAPSuccesful -= OnIAPSuccesful;
        GameManager.OnGameWin -= OnGameWin;
        GameManager.OnGameLose -= OnGameLose;

        PausePanel.OnLeaveGame -= OnGameLose;

        RateMe.OnRate -= OnRate;

        Client.OnClientServed -= OnClientServed;

        DailyReward.OnClickBox -= OnBoxClicked;
        EggReward.OnEggOpen -= OnEggOpened;
        EggReward.OnRewardAdd -= OnRewardAdded;

        HardCurrencyShop.OnOpenRollersPanel -= OnOpenRollersPanel;
        PresentPanel.OnPresentIncrease -= OnPresentIncreased;
        QuickRollersShop.OnQuickRollersPurchaseComplete -= OnQuickRollersPurchaseCompleted;

        HardCurrencyItem.OnItemBuy -= OnItemBuy;
        BuyHeartPanel.OnHeartBuy -= OnHeartBuy;

        AchievementController.OnAchievementComplete -= OnAchievementComplete;

        WorldEvents.OnPresentOpen -= OnPresentOpen;
    }

    private void UpdateFirebaseProperties()
    {
        // Incremented before it is sent, so a stored 4 is reported as 5.
        PlayerData.firebaseSessions++;

        FirebaseAnalytics.SetUserProperty("Sessions", PlayerData.firebaseSessions.ToString());
    }

    public void InitTutorialSteps(int tutorialStep)
    {
        // Steps only move forward. With 8 stored, a call with 7 or 8 is ignored, and a call with 9
        // logs "Step09" and stores 9. A skipped step is never logged afterwards.
        if (PlayerData.firebaseTutorialStep < tutorialStep)
        {
            FirebaseAnalytics.LogEvent("Step" + tutorialStep.ToString("00"));
            PlayerData.firebaseTutorialStep = tutorialStep;
        }
    }

    public void FirstLevelAfterStarterPack(string action)
    {
        // The flag is set before logging, so the action is logged once and later calls return at
        // once.
        if (!PlayerData.firebaseFirstLevelAfterDailyReward)
        {
            PlayerData.firebaseFirstLevelAfterDailyReward = true;
            FirebaseAnalytics.LogEvent("Step_16_1", "Step_16_1", action);
        }
    }

    public void StarterPackFirstTime(bool buyStarterPack, bool successfulPurchase)
    {
        string playerAction = string.Empty;

        // Buying with a successful purchase gives "Comprar-Verificado", a cancelled purchase gives
        // "Comprar-Cancelado", and declining gives "Salir".
        if (buyStarterPack)
        {
            playerAction += "Comprar";

            if (successfulPurchase)
                playerAction += "-Verificado";
            else
                playerAction += "-Cancelado";
        }
        else
        {
            playerAction += "Salir";
        }

        if (playerAction != string.Empty)
        {
            FirebaseAnalytics.LogEvent("Step_19_1", "Step_19_1", playerAction);
        }
    }

    public void UpgradeShopItem(int restaurantID, int productID, int productLevel, int coins, int rollers, bool recommended)
    {
        // The name carries the 1-based world and the restaurant id, two digits each: world index 0
        // and restaurant 3 give "Cocina_01_03".
        FirebaseAnalytics.LogEvent("Cocina_" + (PlayerData.currentWorld + 1).ToString("00") + "_" + restaurantID.ToString("00"),
            new Parameter("Producto", productID.ToString("00")),
            new Parameter("ProductoNivel", productLevel),
            new Parameter("GastoMonedas", coins),
            new Parameter("GastoRodillos", rollers),
            new Parameter("CantidadMonedas", PlayerData.GetCoins()),
            new Parameter("CantidadRodillos", PlayerData.totalRollers),
            new Parameter("Recomendado", recommended.ToString()));
    }



    #region GameEvents

    private void OnFacebookLogin()
    {
        if (!PlayerData.firebaseFacebookReg)
        {
            PlayerData.firebaseFacebookReg = true;

            FirebaseAnalytics.SetUserProperty("FacebookReg", PlayerData.firebaseFacebookReg.ToString());

            Debug.Log("Firebase FacebookReg");
        }
    }

    private void OnIAPSuccesful(string productID, float priceAmount, string priceCurrency)
    {
        // Both checks read firebasePurchaser before the block below sets it, so the first-session
        // event only fires on the first purchase ever. Swapping these two blocks would stop it
        // from firing.
        if (PlayerData.firstSession && !PlayerData.firebasePurchaser)
            FirebaseAnalytics.LogEvent("Compra1Ses",
                new Parameter("ItemID", productID),
                new Parameter("Level", PlayerData.GetLastLevelUnlock()),
                new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")));

        if (!PlayerData.firebasePurchaser)
        {
            PlayerData.firebasePurchaser = true;

            FirebaseAnalytics.SetUserProperty("Purchaser", PlayerData.firebasePurchaser.ToString());
            FirebaseAnalytics.LogEvent("PrimeraCompra",
                new Parameter("ItemID", productID),
                new Parameter("SessionNumber", PlayerData.firebaseSessions),
                new Parameter("Level", PlayerData.GetLastLevelUnlock()),
                new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")));
        }

        if (productID == "tasty.chef.starterpack")
        {
            FirebaseAnalytics.LogEvent("CompraSP",
                new Parameter("ItemID", productID),
                new Parameter("SessionNumber", PlayerData.firebaseSessions),
                new Parameter("Level", PlayerData.GetLastLevelUnlock()),
                new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")));
        }

        // Logged once per product id. The last two characters must parse as an integer, so an id
        // ending in "05" logs "Compra05". "tasty.chef.starterpack" ends in "ck" and logs nothing
        // here. Ids that fail to parse are not added to the list, so they are checked again on
        // each purchase.
        if (!PlayerData.firebasePurchaseType.Contains(productID))
        {
            int firebasePurchaseID;
            string purchaseIDString = productID.Substring(productID.Length - 2);
            if (int.TryParse(purchaseIDString, out firebasePurchaseID))
            {
                FirebaseAnalytics.LogEvent("Compra" + purchaseIDString,
                    new Parameter("ItemID", productID),
                    new Parameter("SessionNumber", PlayerData.firebaseSessions),
                    new Parameter("Level", PlayerData.GetLastLevelUnlock()),
                    new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")));

                PlayerData.firebasePurchaseType.Add(productID);
            }
        }

        // Logged on every purchase, after any of the one-time events above.
        FirebaseAnalytics.LogEvent("Purchase",
            new Parameter("ItemID", productID),
            new Parameter("SessionNumber", PlayerData.firebaseSessions),
            new Parameter("Level", PlayerData.GetLastLevelUnlock()),
            new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")));
    }

    private void OnGameWin()
    {
        // Regular levels and event levels are logged differently. CurrentLevel comes from
        // GameController and must be set before a win arrives.
        if (!gameController.CurrentLevel.EventLevel)
        {
            PlayerData.Level levelData = PlayerData.GetLevel(PlayerData.GetLastLevelClick());
            // Only difficulties up to 4 are reported, and never the level at index 0. The name
            // uses difficulty minus one: world index 1, level index 9 and difficulty 3 give
            // "LevelComplete_02_010_2".
            if (levelData.levelDifficulty <= 4 && PlayerData.GetLastLevelClick() != 0)
            {
                FirebaseAnalytics.LogEvent("LevelComplete_" + (PlayerData.currentWorld + 1).ToString("00") + "_" + (PlayerData.GetLastLevelClick() + 1).ToString("000") + "_" + (levelData.levelDifficulty - 1).ToString("0"),
                    new Parameter("NumIntentos", levelData.levelTrys),
                    new Parameter("MonedasGanadas", gameController.LevelCoins),
                    new Parameter("MonedasAcumuladas", PlayerData.GetCoins() + gameController.LevelCoins),
                    new Parameter("PowerUp_cocktail", PlayerData.levelAnalytics.cocktail.ToString()),
                    new Parameter("PowerUp_freeze", PlayerData.levelAnalytics.freezeClients.ToString()),
                    new Parameter("PowerUp_2X", PlayerData.levelAnalytics.multiplieCoins.ToString()),
                    new Parameter("PowerUp_InstaCook", PlayerData.levelAnalytics.instantCook.ToString()),
                    new Parameter("PowerUp_Noburn", PlayerData.levelAnalytics.noBurn.ToString()),
                    new Parameter("PowerUp_3clients", PlayerData.levelAnalytics.addClients.ToString()),
                    new Parameter("PowerUp_30seconds", PlayerData.levelAnalytics.addTime.ToString()));

                // The try count restarts after a reported win, so NumIntentos covers the attempts
                // since the previous reported win.
                levelData.levelTrys = 0;
            }
        }
        else
        {
            // Event-level wins are reported regardless of difficulty, with a 1-based three-digit
            // index; index 4 gives "Evento_005".
            PlayerData.Level levelEventData = PlayerData.currentEvent.eventLevels[PlayerData.currentEvent.currentEventLevel];

            FirebaseAnalytics.LogEvent("Evento_" + (PlayerData.currentEvent.currentEventLevel + 1).ToString("000"),
                    new Parameter("NumIntentos", levelEventData.levelTrys),
                    new Parameter("PowerUp_cocktail", PlayerData.levelAnalytics.cocktail.ToString()),
                    new Parameter("PowerUp_freeze", PlayerData.levelAnalytics.freezeClients.ToString()),
                    new Parameter("PowerUp_2X", PlayerData.levelAnalytics.multiplieCoins.ToString()),
                    new Parameter("PowerUp_InstaCook", PlayerData.levelAnalytics.instantCook.ToString()),
                    new Parameter("PowerUp_Noburn", PlayerData.levelAnalytics.noBurn.ToString()),
                    new Parameter("PowerUp_3clients", PlayerData.levelAnalytics.addClients.ToString()),
                    new Parameter("PowerUp_30seconds", PlayerData.levelAnalytics.addTime.ToString()));

            levelEventData.levelTrys = 0;
        }
    }

    private void OnGameLose()
    {
        PlayerData.Level levelData = PlayerData.GetLevel(PlayerData.GetLastLevelClick());

        // Unlike the win name, this uses the raw difficulty: world 0, level 0 and difficulty 2
        // give "Intento_01_001_2".
        FirebaseAnalytics.LogEvent("Intento_" + (PlayerData.currentWorld + 1).ToString("00") + "_" + (PlayerData.GetLastLevelClick() + 1).ToString("000") + "_" + levelData.levelDifficulty.ToString("0"));
    }

    private void OnRate(string rateValue)
    {
        FirebaseAnalytics.LogEvent("Rate", "Rate", rateValue);
    }

    private void OnPresentIncreased()
    {
        FirebaseAnalytics.LogEvent("MejoraCocktail",
            new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")),
            new Parameter("Nivel", PlayerData.GetLastLevelUnlock().ToString("000")),
            new Parameter("NivelMejora", PlayerData.cocktailQuantityLevel));
    }

    private void OnQuickRollersPurchaseCompleted(string itemID, string source)
    {
        FirebaseAnalytics.LogEvent("ComprarRodillosOferta",
            new Parameter("ItemID", itemID),
            new Parameter("SessionNumber", PlayerData.firebaseSessions),
            new Parameter("Level", PlayerData.GetLastLevelUnlock()),
            new Parameter("Mundo", (PlayerData.currentWorld + 1).ToString("00")),
            new Parameter("Origen", source));
    }

    /// <summary>
    /// Item types without a case here are not logged.
    /// </summary>
    private void OnItemBuy(HardCurrencyItemType hardCurrencyItemType)
    {
        switch (hardCurrencyItemType)
        {
            case HardCurrencyItemType.MoreTime:
                FirebaseAnalytics.LogEvent("CompraTiempo");
                break;

            case HardCurrencyItemType.MoreClients:
                FirebaseAnalytics.LogEvent("CompraClientes");
                break;

            case HardCurrencyItemType.FreezeClients:
                FirebaseAnalytics.LogEvent("CompraCongelador");
                break;

            case HardCurrencyItemType.MultiplieCoins:
                FirebaseAnalytics.LogEvent("Compra2x");
                break;

            case HardCurrencyItemType.InstantCook:
                FirebaseAnalytics.LogEvent("CompraInstacook");
                break;

            case HardCurrencyItemType.NoBurn:
                FirebaseAnalytics.LogEvent("CompraNoquemar");
                break;
        }
    }

    private void OnHeartBuy()
    {
        FirebaseAnalytics.LogEvent("RellenaVidas");
    }

    private void OnAchievementComplete(string achievementString)
    {
        // Only these three achievement ids produce an event; every other id is ignored.
        switch (achievementString)
        {
            case "Achievement_16":
                FirebaseAnalytics.LogEvent("Logro7D");
                break;

            case "Achievement_20":
                FirebaseAnalytics.LogEvent("LogroCocinaSP");
                break;

            case "Achievement_31":
                FirebaseAnalytics.LogEvent("Logro10R");
                break;
        }
    }

    private void OnPresentOpen()
    {
        // Logged only while presentUnlock is false. This method does not set the flag, so the
        // event repeats on each opening until other code sets it.
        if (!PlayerData.presentUnlock)
        {
            FirebaseAnalytics.LogEvent("PrimerRegalo");
        }
    }

    private void OnOpenRollersPanel()
    {
        FirebaseAnalytics.LogEvent("OpenShop");
    }

    private void OnClientServed()
    {
        // Only first-session serves count. The first serve is skipped, and from the second on the
        // step is 6 plus the count, so the second client logs step 8 and the third logs step 9.
        if (PlayerData.firstSession)
        {
            clientServed++;

            if (clientServed > 1)
            {
                InitTutorialSteps(6 + clientServed);
            }
        }
    }

    private void OnBoxClicked()
    {
        // Daily-reward tutorial steps 15 to 17 are only logged until the first reward has been
        // added.
        if (!PlayerData.firstDailyRewardComplete)
        {
            InitTutorialSteps(15);
        }
    }

    private void OnEggOpened()
    {
        if (!PlayerData.firstDailyRewardComplete)
        {
            InitTutorialSteps(16);
        }
    }

    private void OnRewardAdded()
    {
        if (!PlayerData.firstDailyRewardComplete)
        {
            InitTutorialSteps(17);
            // Set after step 17 is logged, which closes all three daily-reward steps for later
            // calls.
            PlayerData.firstDailyRewardComplete = true;
        }
    }
    #endregion
}
