/*
 * Supplies the pizza restaurant's shop data to the ShopManager base class. Each overridden method
 * switches on a ShopItems value and reads the matching entry from the upgrades asset, the menu
 * asset or a PlayerData level. ItemLevel turns stored PlayerData levels into zero-based indices,
 * and the cost, time, sale and quantity methods use that index into their tables. UpgradeItem
 * spends coins, raises the stored level, reports the purchase and then calls UpdateRecommened,
 * which walks a fixed priority list and marks the first matching item as recommended. The upgrades
 * asset is cached in Awake, so every method that reads it relies on Awake having run first.
 */
using UnityEngine;

public class PizzaShopManager : ShopManager
{
    [Header("Pizza Shop")][Space][SerializeField]
    private PizzaMenuSO menu = null;
    
    [Space]
    [SerializeField] private ShopItem dough = null;
    [SerializeField] private ShopItem tomato = null;
    [SerializeField] private ShopItem cheese = null;
    [SerializeField] private ShopItem jam = null;
    [SerializeField] private ShopItem bacon = null;
    [SerializeField] private ShopItem mushroom = null;
    [SerializeField] private ShopItem olives = null;
    /// <summary>
    /// This entry is the one recommended for PlayerData.sodaQualityLevel, while sodaMachine below
    /// is the one recommended for PlayerData.sodaLevel.
    /// </summary>
    [SerializeField] private ShopItem soda = null;
    [SerializeField] private ShopItem chickenWing = null;
    [SerializeField] private ShopItem sauceBBQ = null;
    [SerializeField] private ShopItem furnace = null;
    [SerializeField] private ShopItem sodaMachine = null;
    [SerializeField] private ShopItem box = null;
    [SerializeField] private ShopItem fryer = null;

    /// <summary>
    /// Upgrade tables for the current game, set in Awake and read by the cost, time, quantity-cap
    /// and upgrade-limit methods.
    /// </summary>
    private PizzaUpgradesSO upgrades = null;

    protected override void Awake()
    {
        base.Awake();
        // A direct cast, so an upgrades asset of any other type throws InvalidCastException here
        // rather than failing later in a lookup.
        upgrades = (PizzaUpgradesSO)gameController.CurrentUpgrades;
    }

    protected override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Maps each item to a fixed name key; a value with no case returns string.Empty.
    /// </summary>
    protected override string ItemName(ShopItems shopItems)
    {
        string name = string.Empty;

        switch (shopItems)
        {
            case ShopItems.Dough:
                name = "Shop_Ingredient_Dough";
                break;
            case ShopItems.Tomato:
                name = "Shop_Ingredient_Tomato";
                break;
            case ShopItems.Cheese:
                name = "Shop_Ingredient_Cheese";
                break;
            case ShopItems.Jam:
                name = "Shop_Ingredient_Jam";
                break;
            case ShopItems.Bacon:
                name = "Shop_Ingredient_Bacon";
                break;
            case ShopItems.Mushroom:
                name = "Shop_Ingredient_Mushroom";
                break;
            case ShopItems.Olives:
                name = "Shop_Ingredient_Olives";
                break;
            // SodaQuality and Soda have separate keys; SodaQuality is the item that ItemSell
            // prices from menu.Soda.
            case ShopItems.SodaQuality:
                name = "Shop_Ingredient_SodaQuality";
                break;
            case ShopItems.ChickenWing:
                name = "Shop_Ingredient_ChickenWing";
                break;
            case ShopItems.SauceBBQ:
                name = "Shop_Ingredient_SauceBBQ";
                break;
            case ShopItems.Furnace:
                name = "Shop_Ingredient_Furnace";
                break;
            case ShopItems.Soda:
                name = "Shop_Ingredient_Soda";
                break;
            case ShopItems.Box:
                name = "Shop_Ingredient_Box";
                break;
            case ShopItems.Fryer:
                name = "Shop_Ingredient_Fryer";
                break;
        }

        return name;
    }

    /// <summary>
    /// Reads the sale value for the given level index from the menu's per-item array. Dough,
    /// Furnace, Soda, Box and Fryer have no case and return 0. The level must be a valid index into
    /// that array, or the array access throws.
    /// </summary>
    protected override int ItemSell(ShopItems shopItems, int level)
    {
        int itemSell = 0;

        switch (shopItems)
        {
            case ShopItems.Tomato:
                itemSell = menu.PizzaTomato[level];
                break;
            case ShopItems.Cheese:
                itemSell = menu.PizzaCheese[level];
                break;
            case ShopItems.Jam:
                itemSell = menu.PizzaJam[level];
                break;
            case ShopItems.Bacon:
                itemSell = menu.PizzaBacon[level];
                break;
            case ShopItems.Mushroom:
                itemSell = menu.PizzaMushrooms[level];
                break;
            case ShopItems.Olives:
                itemSell = menu.PizzaOlives[level];
                break;
            case ShopItems.SodaQuality:
                itemSell = menu.Soda[level];
                break;
            case ShopItems.ChickenWing:
                itemSell = menu.ChickenWing[level];
                break;
            case ShopItems.SauceBBQ:
                itemSell = menu.SauceBbq[level];
                break;
        }

        return itemSell;
    }

    /// <summary>
    /// Capacity shown for the item at a zero-based level. Most cases give level + 1: a stored
    /// doughLevel of 2 becomes ItemLevel 1 and a quantity of 2. Items without a case return 0.
    /// </summary>
    protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        int quantity = 0;

        switch (shopItems)
        {
            case ShopItems.Dough:
                quantity = level + 1;
                break;
            case ShopItems.Furnace:
                // Only level 0 yields a quantity (1). A stored furnaceLevel of 1 gives ItemLevel 0
                // and a result of 1; at furnaceLevel 2 the result is 0.
                if (level < 1) quantity = level + 1;
                else quantity = 0;
                break;
            case ShopItems.Soda:
                quantity = level + 1;
                break;
            case ShopItems.Box:
                quantity = level + 1;
                break;
            case ShopItems.Fryer:
                quantity = level + 1;
                // Clamps to MaxChickenWingLevel: with a maximum of 3, level 4 would give 5 and is
                // reduced to 3.
                quantity = quantity <= upgrades.MaxChickenWingLevel ? quantity : upgrades.MaxChickenWingLevel;
                break;
        }

        return quantity;
    }

    /// <summary>
    /// Quantity the item would have after one more upgrade. Fryer computes level + 2 under the same
    /// MaxChickenWingLevel clamp, so at the cap the current and upgrade values are equal. Every
    /// other item takes ItemCurrentQuantity + 1, which gives 1 for items with no quantity case.
    /// </summary>
    protected override int ItemUpgradeQuantity(ShopItems shopItems, int level)
    {
        int quantity = 0;

        switch (shopItems)
        {
            case ShopItems.Fryer:
                quantity = level + 2;
                quantity = quantity <= upgrades.MaxChickenWingLevel ? quantity : upgrades.MaxChickenWingLevel;
                break;
            default:
                // For Furnace this gives 2 at level 0 but 1 at level 1, because its current
                // quantity drops to 0 from level 1 on.
                quantity = ItemCurrentQuantity(shopItems, level) + 1;
                break;
        }

        return quantity;
    }

    /// <summary>
    /// Reads the per-level time for Dough, Furnace, Soda and Fryer from the upgrades asset; other
    /// items return 0. The level is an array index, so it must stay within the table.
    /// </summary>
    protected override int ItemTime(ShopItems shopItems, int level)
    {
        int time = 0;

        switch (shopItems)
        {
            case ShopItems.Dough:
                time = upgrades.KneadTime[level];
                break;
            case ShopItems.Furnace:
                time = upgrades.FurnaceCookTime[level];
                break;
            case ShopItems.Soda:
                time = upgrades.SodaRefillTime[level];
                break;
            case ShopItems.Fryer:
                time = upgrades.FryerTime[level];
                break;
        }

        return time;
    }

    /// <summary>
    /// Threshold each gated item is compared against in UpdateRecommened, where the item is only
    /// considered once PlayerData.GetLastLevelUnlock() is strictly greater. For Jam's 33, a result
    /// of 34 passes and 33 does not. Items without a case return 0, so they pass whenever the
    /// unlock value is above 0.
    /// </summary>
    public override int ItemBlock(ShopItems shopItems)
    {
        int itemBlock = 0;

        switch (shopItems)
        {
            case ShopItems.Jam:
                itemBlock = 33;
                break;
            case ShopItems.Bacon:
                itemBlock = 38;
                break;
            case ShopItems.Mushroom:
                itemBlock = 34;
                break;
            case ShopItems.Olives:
                itemBlock = 41;
                break;
            case ShopItems.ChickenWing:
                itemBlock = 51;
                break;
            case ShopItems.SauceBBQ:
                itemBlock = 60;
                break;
            // Fryer shares ChickenWing's threshold, so both pass the unlock check at the same
            // point.
            case ShopItems.Fryer:  
                itemBlock = 51;
                break;
        }

        return itemBlock;
    }

    /// <summary>
    /// Price of the next upgrade from the item's current level index. Box has one flat CostBox
    /// price whatever the level, while every other listed item indexes a per-level array. Items
    /// without a case cost 0.
    /// </summary>
    public override int ItemCost(ShopItems shopItems, int level)
    {
        int cost = 0;

        switch (shopItems)
        {
            case ShopItems.Dough:
                cost = upgrades.CostDough[level];
                break;
            case ShopItems.Tomato:
                cost = upgrades.CostUpdadeTomato[level];
                break;
            case ShopItems.Cheese:
                cost = upgrades.CostUpdadeCheese[level];
                break;
            case ShopItems.Jam:
                cost = upgrades.CostUpdadeJam[level];
                break;
            case ShopItems.Bacon:
                cost = upgrades.CostUpdadeBacon[level];
                break;
            case ShopItems.Mushroom:
                cost = upgrades.CostUpdadeMushrooms[level];
                break;
            case ShopItems.Olives:
                cost = upgrades.CostUpdadeOlives[level];
                break;
            case ShopItems.SodaQuality:
                cost = upgrades.CostSodaIncreaseQuantity[level];
                break;
            case ShopItems.ChickenWing:
                cost = upgrades.ChickenWingCost[level];
                break;
            case ShopItems.SauceBBQ:
                cost = upgrades.SauceBbqCost[level];
                break;
            case ShopItems.Furnace:
                cost = upgrades.CostFurnace[level];
                break;
            case ShopItems.Soda:
                cost = upgrades.CostSodaUpdade[level];
                break;
            case ShopItems.Box:
                cost = upgrades.CostBox;
                break;
            case ShopItems.Fryer:
                cost = upgrades.FryerCost[level];
                break;
        }

        return cost;
    }

    /// <summary>
    /// Converts stored PlayerData levels into the zero-based index the tables use. Dough, Furnace
    /// and Box have one subtracted, matching UpdateRecommened treating 1 as their lowest stored
    /// value: a stored boxLevel of 1 gives index 0. The other items use the stored value as is, so
    /// a stored 0 already means the first table entry.
    /// </summary>
    public override int ItemLevel(ShopItems shopItems)
    {
        int level = 0;

        switch (shopItems)
        {
            case ShopItems.Dough:
                level = PlayerData.doughLevel - 1;
                break;
            case ShopItems.Tomato:
                level = PlayerData.pizzaTomatoLevel;
                break;
            case ShopItems.Cheese:
                level = PlayerData.pizzaCheeseLevel;
                break;
            case ShopItems.Jam:
                level = PlayerData.pizzaJamLevel;
                break;
            case ShopItems.Bacon:
                level = PlayerData.pizzaBaconLevel;
                break;
            case ShopItems.Mushroom:
                level = PlayerData.pizzaMushroomLevel;
                break;
            case ShopItems.Olives:
                level = PlayerData.pizzaOlivesLevel;
                break;
            case ShopItems.SodaQuality:
                level = PlayerData.sodaQualityLevel;
                break;
            case ShopItems.ChickenWing:
                level = PlayerData.chickenWingLevel;
                break;
            case ShopItems.SauceBBQ:
                level = PlayerData.sauceBbqLevel;
                break;
            case ShopItems.Furnace:
                level = PlayerData.furnaceLevel - 1;
                break;
            case ShopItems.Soda:
                level = PlayerData.sodaLevel;
                break;
            case ShopItems.Box:
                level = PlayerData.boxLevel - 1;
                break;
            case ShopItems.Fryer:
                level = PlayerData.fryerLevel;
                break;
        }

        return level;
    }

    /// <summary>
    /// Buys one upgrade when the player has enough coins. Each case reads the cost at the current
    /// ItemLevel before incrementing the stored level, so the price paid belongs to the level being
    /// left. On success it removes the coins, increments the PlayerData level, hides upgradePanel,
    /// calls UpgradeProduct and reports through firebaseManager. On short coins, or for an item
    /// with no case, it returns false and leaves coins and level untouched. The cost lookup needs
    /// the current level to be a valid index, which CanUpgradeItem is there to check.
    /// </summary>
    public override bool UpgradeItem(ShopItems shopItems)
    {
        bool isUpgrade = false;
        int cost = 0;

        switch (shopItems)
        {
            case ShopItems.Dough:
                cost = upgrades.CostDough[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.doughLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    // The reported level always equals the new ItemLevel + 1. Dough, Furnace and
                    // Box send their stored level because ItemLevel already subtracts one for
                    // them, while the other items send the stored level + 1.
                    firebaseManager.UpgradeShopItem(3, 1, PlayerData.doughLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Tomato:
                cost = upgrades.CostUpdadeTomato[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.pizzaTomatoLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 2, PlayerData.pizzaTomatoLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Cheese:
                cost = upgrades.CostUpdadeCheese[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.pizzaCheeseLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 3, PlayerData.pizzaCheeseLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Jam:
                cost = upgrades.CostUpdadeJam[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.pizzaJamLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 4, PlayerData.pizzaJamLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Bacon:
                cost = upgrades.CostUpdadeBacon[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.pizzaBaconLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 5, PlayerData.pizzaBaconLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Mushroom:
                cost = upgrades.CostUpdadeMushrooms[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.pizzaMushroomLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 6, PlayerData.pizzaMushroomLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Olives:
                cost = upgrades.CostUpdadeOlives[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.pizzaOlivesLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 7, PlayerData.pizzaOlivesLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.SodaQuality:
                cost = upgrades.CostSodaIncreaseQuantity[ItemLevel(shopItems)];
                // Compares the same table entry that was just read into cost.
                if (upgrades.CostSodaIncreaseQuantity[ItemLevel(shopItems)] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.sodaQualityLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 8, PlayerData.sodaQualityLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.ChickenWing:
                cost = upgrades.ChickenWingCost[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.chickenWingLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 9, PlayerData.chickenWingLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.SauceBBQ:
                cost = upgrades.SauceBbqCost[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.sauceBbqLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 10, PlayerData.sauceBbqLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Furnace:
                cost = upgrades.CostFurnace[ItemLevel(shopItems)];
                if (upgrades.CostFurnace[ItemLevel(shopItems)] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.furnaceLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 11, PlayerData.furnaceLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Soda:
                cost = upgrades.CostSodaUpdade[ItemLevel(shopItems)];
                if (upgrades.CostSodaUpdade[ItemLevel(shopItems)] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.sodaLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 12, PlayerData.sodaLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Box:
                // Box pays the flat CostBox price on every purchase.
                cost = upgrades.CostBox;
                if (upgrades.CostBox <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.boxLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 13, PlayerData.boxLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
            case ShopItems.Fryer:
                cost = upgrades.FryerCost[ItemLevel(shopItems)];
                if (cost <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(cost);
                    PlayerData.fryerLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 14, PlayerData.fryerLevel + 1, upgradeCoins, upgradeRollers, clickRecommended);
                    isUpgrade = true;
                }
                break;
        }

        // Runs after every call, successful or not, so the recommended marker follows the latest
        // PlayerData levels.
        UpdateRecommened();

        return isUpgrade;
    }

    /// <summary>
    /// Decides whether another upgrade is allowed from the current ItemLevel. Tomato, Cheese, Jam,
    /// Bacon, Mushroom and Olives compare against the length of their cost table. Dough,
    /// SodaQuality, Soda and Box compare against a maximum minus one, and Furnace against its time
    /// table's length minus one. ChickenWing, SauceBBQ and Fryer all use MaxChickenWingLevel. Any
    /// value without a case keeps the initial true.
    /// </summary>
    public override bool CanUpgradeItem(ShopItems shopItems)
    {
        bool canUpdgrade = true;

        switch (shopItems)
        {
            case ShopItems.Dough:
                // With MaxDough 4, a stored doughLevel of 3 gives index 2, and 2 < 3 allows the
                // upgrade; at doughLevel 4 the index is 3 and upgrades stop.
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxDough - 1;
                break;
            case ShopItems.Tomato:
                // With a three-entry CostUpdadeTomato, costs are read at indices 0 to 2 and the
                // stored level can end at 3, where this check turns false.
                canUpdgrade = ItemLevel(shopItems) < upgrades.CostUpdadeTomato.Length;
                break;
            case ShopItems.Cheese:
                canUpdgrade = ItemLevel(shopItems) < upgrades.CostUpdadeCheese.Length;
                break;
            case ShopItems.Jam:
                canUpdgrade = ItemLevel(shopItems) < upgrades.CostUpdadeJam.Length;
                break;
            case ShopItems.Bacon:
                canUpdgrade = ItemLevel(shopItems) < upgrades.CostUpdadeBacon.Length;
                break;
            case ShopItems.Mushroom:
                canUpdgrade = ItemLevel(shopItems) < upgrades.CostUpdadeMushrooms.Length;
                break;
            case ShopItems.Olives:
                canUpdgrade = ItemLevel(shopItems) < upgrades.CostUpdadeOlives.Length;
                break;
            case ShopItems.SodaQuality:
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxSodaLevel - 1;
                break;
            case ShopItems.ChickenWing:
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxChickenWingLevel;
                break;
            case ShopItems.SauceBBQ:
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxChickenWingLevel;
                break;
            case ShopItems.Furnace:
                // With four FurnaceCookTime entries, upgrades stop once the index reaches 3, which
                // still keeps ItemTime's lookup inside the table.
                canUpdgrade = ItemLevel(shopItems) < upgrades.FurnaceCookTime.Length - 1;
                break;
            case ShopItems.Soda:
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxSodaLevel - 1;
                break;
            case ShopItems.Box:
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxBoxPizzas - 1;
                break;
            case ShopItems.Fryer:
                canUpdgrade = ItemLevel(shopItems) < upgrades.MaxChickenWingLevel;
                break;
        }

        return canUpdgrade;
    }

    /// <summary>
    /// Marks one next purchase as recommended by testing a fixed priority list and stopping at the
    /// first match. The first pass looks for items at their lowest level (1 for Dough, Furnace and
    /// Box, 0 otherwise), the second for items one step higher, and a last check covers Dough at
    /// stored level 3. Gated items are skipped until GetLastLevelUnlock() exceeds their ItemBlock
    /// threshold, so a locked item lets the search move on. Reordering these blocks changes which
    /// item the player is steered to.
    /// </summary>
    protected override void UpdateRecommened()
    {
        if (PlayerData.doughLevel == 1)
        {
            dough.SetRecommended();
            return;
        }

        if (PlayerData.furnaceLevel == 1)
        {
            furnace.SetRecommended();
            return;
        }

        if (PlayerData.sodaLevel == 0)
        {
            sodaMachine.SetRecommended();
            return;
        }

        if (PlayerData.pizzaTomatoLevel == 0)
        {
            tomato.SetRecommended();
            return;
        }

        if (PlayerData.pizzaCheeseLevel == 0)
        {
            cheese.SetRecommended();
            return;
        }

        if (PlayerData.sodaQualityLevel == 0)
        {
            soda.SetRecommended();
            return;
        }

        // In the first pass Fryer and Box come before the other gated items; the second pass does
        // not check Box at all.
        if (PlayerData.fryerLevel == 0 && ItemBlock(ShopItems.Fryer) < PlayerData.GetLastLevelUnlock())
        {
            fryer.SetRecommended();
            return;
        }

        if (PlayerData.boxLevel == 1)
        {
            box.SetRecommended();
            return;
        }

        if (PlayerData.chickenWingLevel == 0 && ItemBlock(ShopItems.ChickenWing) < PlayerData.GetLastLevelUnlock())
        {
            chickenWing.SetRecommended();
            return;
        }

        if (PlayerData.pizzaJamLevel == 0 && ItemBlock(ShopItems.Jam) < PlayerData.GetLastLevelUnlock())
        {
            jam.SetRecommended();
            return;
        }

        if (PlayerData.pizzaBaconLevel == 0 && ItemBlock(ShopItems.Bacon) < PlayerData.GetLastLevelUnlock())
        {
            bacon.SetRecommended();
            return;
        }

        if (PlayerData.pizzaMushroomLevel == 0 && ItemBlock(ShopItems.Mushroom) < PlayerData.GetLastLevelUnlock())
        {
            mushroom.SetRecommended();
            return;
        }

        if (PlayerData.pizzaOlivesLevel == 0 && ItemBlock(ShopItems.Olives) < PlayerData.GetLastLevelUnlock())
        {
            olives.SetRecommended();
            return;
        }

        if (PlayerData.sauceBbqLevel == 0 && ItemBlock(ShopItems.SauceBBQ) < PlayerData.GetLastLevelUnlock())
        {
            sauceBBQ.SetRecommended();
            return;
        }

        // Second pass: the same checks one level higher, in nearly the same order.
        if (PlayerData.doughLevel == 2)
        {
            dough.SetRecommended();
            return;
        }
        
        if (PlayerData.furnaceLevel == 2)
        {
            furnace.SetRecommended();
            return;
        }

        if (PlayerData.sodaLevel == 1)
        {
            sodaMachine.SetRecommended();
            return;
        }

        if (PlayerData.pizzaTomatoLevel == 1)
        {
            tomato.SetRecommended();
            return;
        }

        if (PlayerData.pizzaCheeseLevel == 1)
        {
            cheese.SetRecommended();
            return;
        }

        if (PlayerData.sodaQualityLevel == 1)
        {
            soda.SetRecommended();
            return;
        }

        if (PlayerData.fryerLevel == 1 && ItemBlock(ShopItems.Fryer) < PlayerData.GetLastLevelUnlock())
        {
            fryer.SetRecommended();
            return;
        }

        if (PlayerData.chickenWingLevel == 1 && ItemBlock(ShopItems.ChickenWing) < PlayerData.GetLastLevelUnlock())
        {
            chickenWing.SetRecommended();
            return;
        }

        if (PlayerData.pizzaJamLevel == 1 && ItemBlock(ShopItems.Jam) < PlayerData.GetLastLevelUnlock())
        {
            jam.SetRecommended();
            return;
        }

        if (PlayerData.pizzaBaconLevel == 1 && ItemBlock(ShopItems.Bacon) < PlayerData.GetLastLevelUnlock())
        {
            bacon.SetRecommended();
            return;
        }

        if (PlayerData.pizzaMushroomLevel == 1 && ItemBlock(ShopItems.Mushroom) < PlayerData.GetLastLevelUnlock())
        {
            mushroom.SetRecommended();
            return;
        }

        if (PlayerData.pizzaOlivesLevel == 1 && ItemBlock(ShopItems.Olives) < PlayerData.GetLastLevelUnlock())
        {
            olives.SetRecommended();
            return;
        }

        if (PlayerData.sauceBbqLevel == 1 && ItemBlock(ShopItems.SauceBBQ) < PlayerData.GetLastLevelUnlock())
        {
            sauceBBQ.SetRecommended();
            return;
        }

        // Dough is the only item with a third-tier check.
        if (PlayerData.doughLevel == 3)
        {
            dough.SetRecommended();
            return;
        }

        // Reached only when no rule above matched. The flag is set before ShopComplete, so later
        // calls skip this block and ShopComplete runs only while completePizzaRestaurant is still
        // false.
        if (ItemBlock(ShopItems.SauceBBQ) < PlayerData.GetLastLevelUnlock() && !PlayerData.completePizzaRestaurant)
        {
            PlayerData.completePizzaRestaurant = true;
            ShopComplete();
        }
    }
}
