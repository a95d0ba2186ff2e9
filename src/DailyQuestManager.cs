/*
 * Keeps a persistent set of daily quests, creates them the first time or restores them from
 * PlayerData, and tracks progress on the one quest that is currently enabled. InitDailyQuest
 * builds or loads the list; OnGameStart picks the enabled quest and resets the per-game counters.
 * Game, combo, sale and client events add to those counters during play, and OnGameWin or
 * OnGameLose applies them to the quest. Quests unlock one after another: RedeemQuest completes the
 * enabled quest, enables the next one, spawns its reward rollers and raises OnRedeemDailyQuest.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class DailyQuestManager : MonoBehaviour
{
    /// <summary>
    /// Returns the live list, which is also the list stored in PlayerData.currentDailyQuest, so
    /// changes made through it change the saved entries.
    /// </summary>
    internal List<DailyQuestSaveData> CurrentDailyQuest { get { return currentDailyQuest; } }

    /// <summary>
    /// Raised once for each redeemed quest. It starts with an empty delegate so it can be invoked
    /// without a null check.
    /// </summary>
    internal static event Action OnRedeemDailyQuest = delegate { };

    /// <summary>
    /// Templates the quests are drawn from. There must be at least totalDailyQuest distinct quest
    /// types here, or the selection loop in InitDailyQuest never ends.
    /// </summary>
    [SerializeField] private DailyQuest[] dailyQuest;
    [SerializeField] private DialyQuestProduct[] dailyQuestProduct;
    /// <summary>
    /// Number of quests created per daily set.
    /// </summary>
    [SerializeField] private int totalDailyQuest = 3;
    /// <summary>
    /// Rollers spawned per quest, indexed by the quest's position in the list, so it needs at least
    /// totalDailyQuest entries. By default the third quest pays 4.
    /// </summary>
    [SerializeField] private int[] dailyQuestReward = { 2,2,4 };

    private List<DailyQuestSaveData> currentDailyQuest = new List<DailyQuestSaveData>();
    /// <summary>
    /// The quest that receives progress during the current game. OnGameStart sets it to the enabled
    /// entry.
    /// </summary>
    private DailyQuestSaveData currentQuest;

    /// <summary>
    /// Per-game counters. They are zeroed in OnGameStart and added to the quest only on a win.
    /// </summary>
    private int clientServed;
    private int plateServed;
    private int comboEarn;

    internal static DailyQuestManager Instance;

    // AWAKE & ENABLES

    #region

    private void Awake()
    {
        // Keeps a single instance. A later copy destroys its GameObject.
        if (Instance == null) { Instance = this; }
        else { Destroy(gameObject); }

        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        GameManager.OnGameStart += OnGameStart;
        GameManager.OnGameWin += OnGameWin;
        GameManager.OnGameLose += OnGameLose;
        // Leaving a game from the pause panel counts as a loss, so it also breaks a win streak.
        PausePanel.OnLeaveGame += OnGameLose;
        GameManager.OnProductSell += OnProductSell;

        ComboPanel.OnCombo += OnCombo;

        Client.OnClientServed += OnClientServed;
    }

    private void OnDisable()
    {
        GameManager.OnGameStart -= OnGameStart;
        GameManager.OnGameWin -= OnGameWin;
        GameManager.OnGameLose -= OnGameLose;
        PausePanel.OnLeaveGame -= OnGameLose;
        GameManager.OnProductSell -= OnProductSell;

        ComboPanel.OnCombo -= OnCombo;

        Client.OnClientServed -= OnClientServed;
    }

    #endregion

    // INIT DAILY QUEST

    #region

    private void AddServePlatesQuest(DailyQuestSaveData dailyQuest)
    {
        // Collects the products the player has reached across the unlocked worlds, then assigns
        // one at random to the quest. Thresholds compare against the last unlocked level of each
        // world, so a product joins the pool only after the player passes that level. For example,
        // with world 0 at level 30, the pool is Pancake, Smoothie, Burger, Milkshake, HotDog and
        // Chips. At least one world must be unlocked for the pool to be non-empty.
        List<ProductType> productCanDailyQuest = new List<ProductType>();
        int levelsUnlock = 0;

        if (PlayerData.GetLastWorldUnlock() >= 1)
        {
            levelsUnlock = PlayerData.GetLastLevelUnlock(0);

            productCanDailyQuest.Add(ProductType.Pancake);
            productCanDailyQuest.Add(ProductType.Smoothie);

            if (levelsUnlock > 11) { productCanDailyQuest.Add(ProductType.Burger); productCanDailyQuest.Add(ProductType.Milkshake); }
            if (levelsUnlock > 12) { productCanDailyQuest.Add(ProductType.HotDog); }
            if (levelsUnlock > 24) { productCanDailyQuest.Add(ProductType.Chips); }
            if (levelsUnlock > 32) { productCanDailyQuest.Add(ProductType.Pizza); productCanDailyQuest.Add(ProductType.PizzaSoda); }
            if (levelsUnlock > 51) { productCanDailyQuest.Add(ProductType.ChickenWings); }
            if (levelsUnlock > 71) { productCanDailyQuest.Add(ProductType.Beef); productCanDailyQuest.Add(ProductType.Coffee); }
            if (levelsUnlock > 85) { productCanDailyQuest.Add(ProductType.Lobster); }
            if (levelsUnlock > 71) { productCanDailyQuest.Add(ProductType.Soup); }
            if (levelsUnlock > 72) { productCanDailyQuest.Add(ProductType.Cheesecake); }
        }

        // A second unlocked world adds its own products on top of the first world's, using that
        // world's level progress.
        if (PlayerData.GetLastWorldUnlock() >= 2)
        {
            levelsUnlock = PlayerData.GetLastLevelUnlock(1);

            productCanDailyQuest.Add(ProductType.Espetos); productCanDailyQuest.Add(ProductType.Gazpacho); productCanDailyQuest.Add(ProductType.Fish);
            if (levelsUnlock > 13) { productCanDailyQuest.Add(ProductType.Boquerones); }
            if (levelsUnlock > 41) { productCanDailyQuest.Add(ProductType.Paella); }
            if (levelsUnlock > 41) { productCanDailyQuest.Add(ProductType.PaellaDrink); }
            if (levelsUnlock > 52) { productCanDailyQuest.Add(ProductType.CocaDeLlanda); }
            if (levelsUnlock > 42) { productCanDailyQuest.Add(ProductType.OllaValencina); }
            if (levelsUnlock > 81) { productCanDailyQuest.Add(ProductType.Cocido); }
            if (levelsUnlock > 82) { productCanDailyQuest.Add(ProductType.Fryer); }
            if (levelsUnlock > 92) { productCanDailyQuest.Add(ProductType.Ham); }
            if (levelsUnlock > 81) { productCanDailyQuest.Add(ProductType.Beer); }
        }

        // Int Random.Range excludes the maximum, so any index from 0 to Count-1 can be chosen.
        dailyQuest.ProductType = productCanDailyQuest[UnityEngine.Random.Range(0, productCanDailyQuest.Count)];
    }

    /// <summary>
    /// Linear search by quest type, used to stop the same type from appearing twice in one set.
    /// </summary>
    private bool DailyQuestContainsSaveDataDailyQuest(List<DailyQuestSaveData> dailyQuestSaveData, DailyQuest dailyQuest)
    {
        bool contains = false;
        
        foreach(DailyQuestSaveData saveData in dailyQuestSaveData)
        {
            if(saveData.DailyQuestType == dailyQuest.DailyQuestType) 
            { 
                contains = true;
                break;
            }
        }

        return contains;
    }

    private void AddNewSaveDataDailyQuest(DailyQuest dailyQuest)
    {
        DailyQuestSaveData dailyQuestSaveData = new DailyQuestSaveData();

        dailyQuestSaveData.DailyQuestType = dailyQuest.DailyQuestType;
        // TotalQuantity holds the minimum in x and the maximum in y. The float range is widened by
        // one and truncated, so a (5,10) template gives whole numbers from 5 to 10.
        dailyQuestSaveData.TotalQuantity = (int)UnityEngine.Random.Range(dailyQuest.TotalQuantity.x, dailyQuest.TotalQuantity.y + 1);

        currentDailyQuest.Add(dailyQuestSaveData);
    }

    /// <summary>
    /// Creates a new quest set when PlayerData has none; otherwise adopts the saved set. It must
    /// run before OnGameStart so that currentDailyQuest is filled when the enabled quest is looked
    /// up.
    /// </summary>
    internal void InitDailyQuest()
    {
        int index = 0;

        if (PlayerData.currentDailyQuest == null)
        {
            currentDailyQuest = new List<DailyQuestSaveData>();

            for (int i = 0; i < totalDailyQuest; i++)
            {
                // Draws template indices until it finds a type not yet in the set, which keeps
                // every quest type in the set unique.
                do { index = UnityEngine.Random.Range(0, dailyQuest.Length); }
                while (DailyQuestContainsSaveDataDailyQuest(currentDailyQuest, dailyQuest[index]));

                AddNewSaveDataDailyQuest(dailyQuest[index]);

                // The entry just added is at index i, because the list was emptied before the
                // loop.
                switch (currentDailyQuest[i].DailyQuestType)
                {
                    case DailyQuestType.ServePlates:
                        AddServePlatesQuest(currentDailyQuest[i]);
                        break;
                    case DailyQuestType.Combo:
                        // Target combo size is 3, 4 or 5. The nested switch then replaces the
                        // template quantity, so bigger combos need fewer repeats, for example 4
                        // gives 10 to 14.
                        currentDailyQuest[i].SpecificQuestData = UnityEngine.Random.Range(3, 6);
                        switch (currentDailyQuest[i].SpecificQuestData)
                        {
                            case 3:
                                currentDailyQuest[i].TotalQuantity = UnityEngine.Random.Range(15, 20);
                                break;
                            case 4:
                                currentDailyQuest[i].TotalQuantity = UnityEngine.Random.Range(10, 15);
                                break;
                            case 5:
                                currentDailyQuest[i].TotalQuantity = UnityEngine.Random.Range(8, 12);
                                break;
                        }
                        break;
                }
            }

            // Only the first quest starts enabled. The others are enabled in order by RedeemQuest.
            currentDailyQuest[0].Enable = true;
            // Stores the same list instance, so later progress on the entries is visible through
            // PlayerData.
            PlayerData.currentDailyQuest = currentDailyQuest;
        }
        else 
        {
            currentDailyQuest = PlayerData.currentDailyQuest;

            foreach (DailyQuestSaveData saveData in currentDailyQuest)
            {
                // If several entries were enabled, the last one would win. Normally only one is
                // enabled.
                if (saveData.Enable) { currentQuest = saveData; }
            }

            // Highlights the button for a saved quest that has reached its target but has not been
            // redeemed yet.
            if (currentQuest != null && currentQuest.CurrentQuantity >= currentQuest.TotalQuantity && currentQuest.Enable)
            {
                WorldInterfaceManager.Instance.HighligthDailyQuestButton(true);
            }
        }
    }

    #endregion

    // REDEEM QUEST

    #region

    internal void RedeemQuest()
    {
        // Redeems the first enabled quest and then stops. It does not check progress, so callers
        // must only invoke it once the target is met.
        WorldInterfaceManager worldInterfaceManager = WorldInterfaceManager.Instance;

        for (int i = 0; i < currentDailyQuest.Count; i++)
        {
            if (currentDailyQuest[i].Enable)
            {
                currentDailyQuest[i].Enable = false;
                currentDailyQuest[i].Complete = true;

                // The last quest has no successor, so after it is redeemed no quest is enabled and
                // progress stops.
                if (i + 1 < currentDailyQuest.Count) 
                { 
                    currentDailyQuest[i + 1].Enable = true;
                }

                // Example: redeeming the second quest with the default rewards spawns 2 rollers at
                // the origin.
                for (int j = 0; j < dailyQuestReward[i]; j++) 
                {
                    worldInterfaceManager.SpawnRollers(Vector3.zero);
                }

                OnRedeemDailyQuest();

                break;
            }
        }
    }

    /// <summary>
    /// Returns the sprite of the first template whose type matches, or null if none matches.
    /// </summary>
    internal Sprite GetSprite(DailyQuestType dailyQuestType)
    {
        foreach(DailyQuest daily in dailyQuest)
        {
            if(daily.DailyQuestType == dailyQuestType) { return daily.DailyQuestSprite; }
        }

        return null;
    }

    /// <summary>
    /// Returns the prefab mapped to the product, or null when the product has no entry.
    /// </summary>
    internal GameObject GetServePlatesPrefab(ProductType productType)
    {
        foreach (DialyQuestProduct product in dailyQuestProduct)
        {
            if (product.ProductType == productType) { return product.ProductPrefab; }
        }

        return null;
    }

    #endregion

    // DAILY QUEST EVENTS

    #region

    private void OnGameStart()
    {
        // Re-reads the enabled quest at each game start, which picks up a quest enabled by a
        // redeem since the last game.
        foreach (DailyQuestSaveData saveData in currentDailyQuest)
        {
            if (saveData.Enable) { currentQuest = saveData; }
        }

        clientServed = 0;
        plateServed = 0;
        comboEarn = 0;
    }

    private void OnGameWin()
    {
        // A quest redeemed after game start is no longer enabled, so it receives no further
        // progress.
        if(currentQuest != null && currentQuest.Enable)
        {
            GameManager gameManager = GameManager.Instance;

            switch (currentQuest.DailyQuestType)
            {
                case DailyQuestType.ServeClients:
                    currentQuest.CurrentQuantity += clientServed; break;
                case DailyQuestType.PickUpTips:
                    currentQuest.CurrentQuantity += gameManager.FinishTips; break;
                case DailyQuestType.ServePlates:
                    currentQuest.CurrentQuantity += plateServed; break;
                case DailyQuestType.WinConcatenatedGames:
                    // Counts one win per game. OnGameLose resets it, so it measures consecutive
                    // wins.
                    currentQuest.CurrentQuantity++; break;
                case DailyQuestType.Combo:
                    currentQuest.CurrentQuantity += comboEarn; break;
            }
        }
    }

    private void OnGameLose()
    {
        if (currentQuest != null && currentQuest.Enable)
        {
            switch (currentQuest.DailyQuestType)
            {
                case DailyQuestType.WinConcatenatedGames:
                    currentQuest.CurrentQuantity = 0; break;
            }
        }
    }

    private void OnProductSell(Product product)
    {
        if(currentQuest != null)
        {
            // Counts sales of the quest's product whatever the quest type. The count is only used
            // when the quest is ServePlates.
            if(product.ProductType == currentQuest.ProductType)
            {
                plateServed++;
            }
        }
    }

    private void OnCombo(int comboCounter, int comboCoins)
    {
        if(currentQuest != null)
        {
            // Only combos of exactly the target size count. For example, with a target of 4, a
            // combo of 5 adds nothing.
            if (comboCounter == currentQuest.SpecificQuestData)
            {
                comboEarn++;
            }
        }
    }

    private void OnClientServed()
    {
        // Counts every served client. The count is used only for ServeClients quests on a win.
        clientServed++;
    }

    #endregion

    /// <summary>
    /// Inspector pairing of a product type with the prefab shown for ServePlates quests.
    /// </summary>
    [Serializable]
    private class DialyQuestProduct
    {
        [SerializeField] private ProductType productType;
        [SerializeField] private GameObject productPrefab;

        internal ProductType ProductType { get { return productType; } }
        internal GameObject ProductPrefab { get { return productPrefab; } }
    }

    /// <summary>
    /// Inspector template for a quest type: the quantity range it can roll and its sprite.
    /// </summary>
    [Serializable]
    public class DailyQuest
    {
        [SerializeField] private DailyQuestType dailyQuestType;
        [SerializeField] private Vector2 totalQuantity;
        [SerializeField] private Sprite dailyQuestSprite;

        internal DailyQuestType DailyQuestType { get { return dailyQuestType; } }
        internal Vector2 TotalQuantity { get { return totalQuantity; } }
        internal Sprite DailyQuestSprite { get { return dailyQuestSprite; } }
    }

    /// <summary>
    /// Saved state of one quest. The fields are public so serializers can store them, and the
    /// internal properties wrap them for game code.
    /// </summary>
    [Serializable]
    public class DailyQuestSaveData
    {
        //Daily Quest
        public DailyQuestType dailyQuestType;
        public int totalQuantity;

        //Serve Plates
        public ProductType productType;
        //Combo
        public int specificQuestData;

        /// <summary>
        /// Progress added on wins. It is compared against totalQuantity to decide whether the quest
        /// can be redeemed.
        /// </summary>
        public int currentQuantity;

        public bool enable;
        public bool complete;

        internal DailyQuestType DailyQuestType { get { return dailyQuestType; } set { dailyQuestType = value; } }
        internal int TotalQuantity { get { return totalQuantity; } set { totalQuantity = value; } }
        internal int SpecificQuestData { get { return specificQuestData; } set { specificQuestData = value; } }
        internal ProductType ProductType { get { return productType; } set { productType = value; } }

        internal int CurrentQuantity { get { return currentQuantity; } set { currentQuantity = value; } }

        internal bool Enable { get { return enable; } set { enable = value; } }
        internal bool Complete { get { return complete; } set { complete = value; } }

        /// <summary>
        /// Builds localized text by filling placeholders: [Y] becomes the product name or the combo
        /// size, and [X] becomes the target. For example, a Combo quest of size 4 with total 12
        /// fills [Y] with 4 and [X] with 12. Quests that are neither enabled nor complete show a
        /// lock message instead.
        /// </summary>
        internal string GetDescription(int index)
        {
            string description = string.Empty;

            if (Enable || Complete)
            { 
                switch (dailyQuestType)
                {
                    case DailyQuestType.ServeClients:
                        description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_ServeClients");
                        break;
                    case DailyQuestType.PickUpTips:
                        description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_PickUpTips");
                        break;
                    case DailyQuestType.ServePlates:
                        description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_ServePlates");
                        description = description.Replace("[Y]", Localization.GetString(PlayerData.gameLanguage, Product.GetProductTypeLocationString(productType)));
                        break;
                    case DailyQuestType.WinConcatenatedGames:
                        description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_WinConcatenatedGames");
                        break;
                    case DailyQuestType.Combo:
                        description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_Combo");
                        description = description.Replace("[Y]", specificQuestData.ToString());
                        break;
                }

                description = description.Replace("[X]", totalQuantity.ToString());
            }
            else
            {
                // An index of 1 shows the second-slot lock text. Any other index shows the
                // third-slot text.
                if (index == 1) { description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_SecondLock"); }
                else { description = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_ThirdLock"); }
            }

            return description;
        }
    }
}
