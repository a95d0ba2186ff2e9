/*
 * Supplies the pancake-and-smoothie data behind the shared shop. For each ShopItems value it maps
 * the player's stored level in PlayerData to a display key, a sell price from the menu asset, a
 * cook or refill time and an upgrade cost from the upgrades asset, and a station quantity.
 * UpgradeItem checks the player's coins against the cost for the current level, spends them,
 * raises the level and reports the upgrade; UpdateRecommened then highlights the next suggested
 * item or marks the restaurant complete. Awake must run before cost or time lookups, because they
 * read the upgrades asset cast there. ItemBlock also writes to PlayerData, unlocking toppings once
 * enough levels are unlocked.
 */
using UnityEngine;
public class PancakeShopManager : ShopManager
{
    [Space, Header("Tutorial")]
    [SerializeField] private GameObject tutorial;

    [Space, Header("Pancake Shop")]
    [SerializeField] private PancakeMenuSO menu;
    /// <summary>
    /// Shop tiles that UpdateRecommened marks as recommended.
    /// </summary>
    [Space, SerializeField] private ShopItem pancakePan;
    [SerializeField] private ShopItem pancakeDish;
    [SerializeField] private ShopItem pancake;
    [SerializeField] private ShopItem pancakeChocolate;
    [SerializeField] private ShopItem pancakeCream;
    [SerializeField] private ShopItem pancakeBanana;
    [SerializeField] private ShopItem pancakeStrawberries;

    [SerializeField] private ShopItem smoothieMachine;
    [SerializeField] private ShopItem smoothie;

    /// <summary>
    /// Set in Awake. It holds the upgrade costs, cook times and refill times, each array indexed by
    /// the item's level minus one.
    /// </summary>
    private PancakeUpgradesSO upgrades;

    #region MonoCallback

    protected override void Awake()
    {
        base.Awake();

        // The cast throws if the controller's current upgrades are not a PancakeUpgradesSO.
        upgrades = (PancakeUpgradesSO)gameController.CurrentUpgrades;
    }

    protected override void Start()
    {
        base.Start();

        // Runs after base.Start, so the tutorial object is shown once the base shop setup has
        // finished.
        tutorial.SetActive(true);
    }

    #endregion

    #region Upgrade

    /// <summary>
    /// Maps an item to its key string. Items not listed, such as other restaurants' items, get an
    /// empty string.
    /// </summary>
    protected override string ItemName(ShopItems shopItems)
    {
        string itemName = string.Empty;

        switch (shopItems)
        {
            case ShopItems.PancakePan:
                itemName = "Shop_Ingredient_PancakePans";
                break;
            case ShopItems.PancakeDish:
                itemName = "Shop_Ingredient_PancakeDishes";
                break;
            case ShopItems.Pancake:
                itemName = "Shop_Ingredient_Pancakes";
                break;
            case ShopItems.PancakeChocolate:
                itemName = "Shop_Ingredient_Chocolate";
                break;
            case ShopItems.PancakeCream:
                itemName = "Shop_Ingredient_Cream";
                break;
            case ShopItems.PancakeBanana:
                itemName = "Shop_Ingredient_Banana";
                break;
            case ShopItems.PancakeStrawberries:
                itemName = "Shop_Ingredient_Strawberries";
                break;
            case ShopItems.SmoothieMachine:
                itemName = "Shop_Ingredient_SmoothieMachine_W1_R1";
                break;
            case ShopItems.Smoothie:
                itemName = "Shop_Ingredient_Smoothie_W1_R1";
                break;
        }

        return itemName;
    }

    protected override int ItemSell(ShopItems shopItems, int level)
    {
        int cost = 0;

        // Any level below 1 becomes 1, so index 0 is the lowest one read: level 0 reads
        // menu.Pancake[0], and level 3 reads menu.Pancake[2].
        level = (level - 1) < 0 ? 1 : level;

        // Dishes, pans and the smoothie machine have no case here, so their sell price is 0.
        switch (shopItems)
        {
            case ShopItems.Pancake:
                cost = menu.Pancake[level - 1];
                break;
            case ShopItems.PancakeChocolate:
                cost = menu.Chocolate[level - 1];
                break;
            case ShopItems.PancakeCream:
                cost = menu.Cream[level - 1];
                break;
            case ShopItems.PancakeBanana:
                cost = menu.Banana[level - 1];
                break;
            case ShopItems.PancakeStrawberries:
                cost = menu.Strawberries[level - 1];
                break;
            case ShopItems.Smoothie:
                cost = menu.Smoothie[level - 1];
                break;
        }

        return cost;
    }

    /// <summary>
    /// For the stations (dish, pan, smoothie machine) the stored level is the number of units
    /// shown; other items return 0.
    /// </summary>
    protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        int quantity = 0;

        switch (shopItems)
        {
            case ShopItems.PancakeDish:
                quantity = level;
                break;
            case ShopItems.PancakePan:
                quantity = level;
                break;
            case ShopItems.SmoothieMachine:
                quantity = level;
                break;
        }

        return quantity;
    }

    /// <summary>
    /// Quantity after an upgrade. Dishes and pans step by two (level 2 shows 4), which matches the
    /// double increment in UpgradeItem; every other item steps by one.
    /// </summary>
    protected override int ItemUpgradeQuantity(ShopItems shopItems, int level)
    {
        int quantity = 0;

        switch (shopItems)
        {
            case ShopItems.PancakeDish:
                quantity = (level + 2);
                break;
            case ShopItems.PancakePan:
                quantity = (level + 2);
                break;
            default:
                quantity = (level + 1);
                break;
        }

        return quantity;
    }

    protected override int ItemTime(ShopItems shopItems, int level)
    {
        int time = 0;

        // Same clamp as ItemSell: level 0 or below reads index 0.
        level = (level - 1) < 0 ? 1 : level;

        // Only the pan has a cook time and only the machine has a refill time; other items return
        // 0.
        switch (shopItems)
        {
            case ShopItems.PancakePan:
                time = upgrades.CookTimePancakePan[level - 1];
                break;
            case ShopItems.SmoothieMachine:
                time = upgrades.RefillTimeSmoothie[level - 1];
                break;
        }

        return time;
    }

    /// <summary>
    /// Returns the unlock constant while a topping's stored level is 0, and 0 once it is owned or
    /// for items not listed. The value is taken before the unlock step, so the call that moves a
    /// level from 0 to 1 (when the last unlocked level reaches 2, 3 or 6) still returns the
    /// constant, and later calls return 0.
    /// </summary>
    public override int ItemBlock(ShopItems shopItems)
    {
        int block = 0;

        switch (shopItems)
        {
            case ShopItems.PancakeCream:
                block = (PlayerData.pancakeCreamLevel == 0 ? GameConstants.UNLOCK_PANCAKE_CREAM : 0);
                if (PlayerData.GetLastLevelUnlock() >= 2 && PlayerData.pancakeCreamLevel == 0)
                {
                    PlayerData.pancakeCreamLevel = 1;
                }
                break;
            case ShopItems.PancakeBanana:
                block = (PlayerData.pancakeBananaLevel == 0 ? GameConstants.UNLOCK_PANCAKE_BANANA : 0);
                if (PlayerData.GetLastLevelUnlock() >= 3 && PlayerData.pancakeBananaLevel == 0)
                {
                    PlayerData.pancakeBananaLevel = 1;
                }
                break;
            case ShopItems.PancakeStrawberries:
                block = (PlayerData.pancakeStrawberriesLevel == 0 ? GameConstants.UNLOCK_PANCAKE_STRAWBERRIES : 0);
                if (PlayerData.GetLastLevelUnlock() >= 6 && PlayerData.pancakeStrawberriesLevel == 0)
                {
                    PlayerData.pancakeStrawberriesLevel = 1;
                }
                break;
        }

        return block;
    }

    /// <summary>
    /// Unlike ItemSell and ItemTime, the level is not clamped, so it must be at least 1: level 1
    /// reads the first cost. Items not listed cost 0.
    /// </summary>
    public override int ItemCost(ShopItems shopItems, int level)
    {
        int coinCost = 0;

        switch (shopItems)
        {
            case ShopItems.Pancake:
                coinCost = upgrades.CostUpgradePancake[level - 1];
                break;
            case ShopItems.PancakePan:
                coinCost = upgrades.CostUpgradePancakePan[level - 1];
                break;
            case ShopItems.PancakeDish:
                coinCost = upgrades.CostUpgradeDishPancake[level - 1];
                break;
            case ShopItems.PancakeChocolate:
                coinCost = upgrades.CostUpgradeChocolate[level - 1];
                break;
            case ShopItems.PancakeCream:
                coinCost = upgrades.CostUpgradeCream[level - 1];
                break;
            case ShopItems.PancakeBanana:
                coinCost = upgrades.CostUpgradeBanana[level - 1];
                break;
            case ShopItems.PancakeStrawberries:
                coinCost = upgrades.CostUpgradeStrawberries[level - 1];
                break;
            case ShopItems.Smoothie:
                coinCost = upgrades.CostUpgradeSmoothie[level - 1];
                break;
            case ShopItems.SmoothieMachine:
                coinCost = upgrades.CostUpgradeSmoothieMachine[level - 1];
                break;
        }

        return coinCost;
    }

    #endregion

    #region VerifyUpgrade

    /// <summary>
    /// Reads the stored level straight from PlayerData; items outside this shop return 0.
    /// </summary>
    public override int ItemLevel(ShopItems shopItems)
    {
        int level = 0;

        switch (shopItems)
        {
            case ShopItems.Pancake:
                level = PlayerData.pancakeLevel;
                break;
            case ShopItems.PancakeDish:
                level = PlayerData.pancakePanDishLevel;
                break;
            case ShopItems.PancakePan:
                level = PlayerData.pancakePansLevel;
                break;
            case ShopItems.PancakeChocolate:
                level = PlayerData.pancakeChocolateLevel;
                break;
            case ShopItems.PancakeBanana:
                level = PlayerData.pancakeBananaLevel;
                break;
            case ShopItems.PancakeCream:
                level = PlayerData.pancakeCreamLevel;
                break;
            case ShopItems.PancakeStrawberries:
                level = PlayerData.pancakeStrawberriesLevel;
                break;
            case ShopItems.Smoothie:
                level = PlayerData.smoothieLevel;
                break;
            case ShopItems.SmoothieMachine:
                level = PlayerData.smoothieMachineLevel;
                break;
        }

        return level;

    }

    /// <summary>
    /// The upgrade happens only when the cost for the current level is no more than the player's
    /// coins. In that case the coins are removed, the level rises, the panel closes, UpgradeProduct
    /// runs and firebaseManager gets the new level. If the coins fall short, nothing changes and
    /// the method returns false.
    /// </summary>
    public override bool UpgradeItem(ShopItems shopItems)
    {
        bool upgradeDone = false;

        switch (shopItems)
        {
            case ShopItems.Pancake:
                // Cost is read at the level before the increment, so the amount checked and the
                // amount removed are the same. Example: at level 2, CostUpgradePancake[1] is
                // charged and the level becomes 3.
                if (upgrades.CostUpgradePancake[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradePancake[ItemLevel(shopItems) - 1]);
                    PlayerData.pancakeLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    // The second argument is a fixed index per item (1 to 9 across the cases), and
                    // the level passed is the one after the increment.
                    firebaseManager.UpgradeShopItem(1, 1,
                        PlayerData.pancakeLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.PancakeDish:
                if (upgrades.CostUpgradeDishPancake[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeDishPancake[ItemLevel(shopItems) - 1]);
                    // The dish level rises by two per purchase, for example 2 to 4.
                    // ItemUpgradeQuantity's level + 2 and the == 2 check in UpdateRecommened
                    // follow the same step. The next cost lookup uses the new level minus one.
                    PlayerData.pancakePanDishLevel++; PlayerData.pancakePanDishLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 2,
                        PlayerData.pancakePanDishLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.PancakePan:
                if (upgrades.CostUpgradePancakePan[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradePancakePan[ItemLevel(shopItems) - 1]);
                    // Pans also rise by two per purchase, matching ItemUpgradeQuantity and the ==
                    // 2 check in UpdateRecommened.
                    PlayerData.pancakePansLevel++; PlayerData.pancakePansLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 3,
                        PlayerData.pancakePansLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.PancakeChocolate:
                if (upgrades.CostUpgradeChocolate[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeChocolate[ItemLevel(shopItems) - 1]);
                    PlayerData.pancakeChocolateLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 4,
                        PlayerData.pancakeChocolateLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.PancakeCream:
                if (upgrades.CostUpgradeCream[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeCream[ItemLevel(shopItems) - 1]);
                    PlayerData.pancakeCreamLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 5,
                        PlayerData.pancakeCreamLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.PancakeBanana:
                if (upgrades.CostUpgradeBanana[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeBanana[ItemLevel(shopItems) - 1]);
                    PlayerData.pancakeBananaLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 6,
                        PlayerData.pancakeBananaLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.PancakeStrawberries:
                if (upgrades.CostUpgradeStrawberries[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeStrawberries[ItemLevel(shopItems) - 1]);
                    PlayerData.pancakeStrawberriesLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 7,
                        PlayerData.pancakeStrawberriesLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.Smoothie:
                if (upgrades.CostUpgradeSmoothie[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeSmoothie[ItemLevel(shopItems) - 1]);
                    PlayerData.smoothieLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 8,
                        PlayerData.smoothieLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
            case ShopItems.SmoothieMachine:
                if (upgrades.CostUpgradeSmoothieMachine[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeSmoothieMachine[ItemLevel(shopItems) - 1]);
                    PlayerData.smoothieMachineLevel++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 9,
                        PlayerData.smoothieMachineLevel, upgradeCoins,
                        upgradeRollers, clickRecommended);

                    upgradeDone = true;
                }
                break;
        }

        // Runs whether or not the upgrade happened, so the recommendation always reflects the
        // current levels.
        UpdateRecommened();

        return upgradeDone;
    }

    /// <summary>
    /// True while the level is at most the cost array's length, which keeps index level - 1 inside
    /// the array. Example: with four costs, level 4 is allowed (index 3) and level 5 is not. Items
    /// not listed return true.
    /// </summary>
    public override bool CanUpgradeItem(ShopItems shopItems)
    {
        bool canUpgrade = true;

        switch (shopItems)
        {
            case ShopItems.Pancake:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePancake.Length + 1;
                break;
            case ShopItems.PancakeDish:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeDishPancake.Length + 1;
                break;
            case ShopItems.PancakePan:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePancakePan.Length + 1;
                break;
            case ShopItems.PancakeChocolate:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeChocolate.Length + 1;
                break;
            case ShopItems.PancakeCream:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeCream.Length + 1;
                break;
            case ShopItems.PancakeBanana:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBanana.Length + 1;
                break;
            case ShopItems.PancakeStrawberries:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeStrawberries.Length + 1;
                break;
            case ShopItems.Smoothie:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeSmoothie.Length + 1;
                break;
            case ShopItems.SmoothieMachine:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeSmoothieMachine.Length + 1;
                break;
        }

        return canUpgrade;
    }

    #endregion

    #region Recommended

    /// <summary>
    /// The first matching condition wins, so each call marks at most one tile, in this priority
    /// order. Pans and dishes are compared with 2 and most other items with 1.
    /// </summary>
    protected override void UpdateRecommened()
    {
        if (PlayerData.pancakePansLevel == 2)
        {
            pancakePan.SetRecommended();
        }
        else if (PlayerData.smoothieMachineLevel == 1)
        {
            // The machine at level 1 ranks above everything except the pans at level 2.
            smoothieMachine.SetRecommended();
        }
        else if (PlayerData.pancakeLevel == 1)
        {
            pancake.SetRecommended();
        }
        else if (PlayerData.pancakePanDishLevel == 2)
        {
            pancakeDish.SetRecommended();
        }
        else if (PlayerData.pancakeChocolateLevel == 1)
        {
            pancakeChocolate.SetRecommended();
        }
        else if (PlayerData.pancakeCreamLevel == 1)
        {
            pancakeCream.SetRecommended();
        }
        else if (PlayerData.pancakeStrawberriesLevel == 1)
        {
            pancakeStrawberries.SetRecommended();
        }
        else if (PlayerData.pancakeBananaLevel == 1)
        {
            pancakeBanana.SetRecommended();
        }
        else if (PlayerData.smoothieLevel == 1)
        {
            smoothie.SetRecommended();
        }
        else if (PlayerData.smoothieMachineLevel == 2)
        {
            // The machine is checked again at level 2, after all the single-level items.
            smoothieMachine.SetRecommended();
        }
        else if (ItemBlock(ShopItems.PancakeStrawberries) < PlayerData.GetLastLevelUnlock() && !PlayerData.completePancakeRestaurant)
        {
            Debug.Log("UNLOCK RESTAURANT");
            // The flag is set before ShopComplete, so later calls skip this branch and
            // ShopComplete is reached only once.
            PlayerData.completePancakeRestaurant = true;
            ShopComplete();
        }
    }

    #endregion
}
