/*
 * Supplies the cocido versions of the shop hooks. For each cocido ShopItems value it gives a text
 * key, a menu sell price, a quantity, a time, an unlock requirement, an upgrade cost and the saved
 * level held in PlayerData. Prices, times and costs are read from the CocidoMenuSO and
 * CocidoUpgradeSO assets that Awake caches, at index level - 1. ItemBlock also sets a whole item
 * group to level 1 once the player's last unlocked level reaches that group's threshold.
 * UpgradeItem spends the same amount ItemCost reports for the current level, raises the level and
 * reports the change; CanUpgradeItem stops upgrades once the level passes the cost table's length.
 */
using UnityEngine;

public class CocidoShopManager : ShopManager
{
    /// <summary>
    /// Set in Awake. Every price, time and cost lookup in this class reads these two fields, so
    /// those lookups depend on Awake having run first.
    /// </summary>
    CocidoMenuSO menu;
    CocidoUpgradeSO upgrades;

    protected override void Awake()
    {
        base.Awake();
        // Each cast throws InvalidCastException if the controller's current menu or upgrade asset
        // is not the cocido type.
        menu = (CocidoMenuSO)gameController.CurrentMenu;
        upgrades = (CocidoUpgradeSO)gameController.CurrentUpgrades;
    }

    /// <summary>
    /// Maps each cocido item to its text key. Any item outside the cocido set falls to default and
    /// returns string.Empty.
    /// </summary>
    protected override string ItemName(ShopItems shopItems)
    {
        string name = string.Empty;

        switch (shopItems)
        {
            case ShopItems.CocidoPot:
                name = "Shop_Ingredient_CocidoPot";
                break;

            case ShopItems.CocidoPlates:
                name = "Shop_Ingredient_CocidoPlates";
                break;

            case ShopItems.CocidoIngredients:
                name = "Shop_Ingredient_CocidoIngredients";
                break;

            case ShopItems.CocidoChickpeas:
                name = "Shop_Ingredient_CocidoChickpeas";
                break;
            case ShopItems.CocidoFryer:
                name = "Shop_Ingredient_CocidoFryer";
                break;

            case ShopItems.CocidoFryerPlate:
                name = "Shop_Ingredient_CocidoFryerPlate";
                break;
            case ShopItems.CocidoBread:
                name = "Shop_Ingredient_CocidoBread";
                break;
            case ShopItems.CocidoSquid:
                name = "Shop_Ingredient_CocidoSquid";
                break;
            case ShopItems.CocidoAlioli:
                name = "Shop_Ingredient_CocidoAlioli";
                break;

            case ShopItems.CocidoHam:
                name = "Shop_Ingredient_CocidoHam";
                break;
            case ShopItems.CocidoHamPlate:
                name = "Shop_Ingredient_CocidoHamPlate";
                break;

            case ShopItems.CocidoDrink:
                name = "Shop_Ingredient_CocidoDrink";
                break;
            case ShopItems.CocidoDrinkMachine:
                name = "Shop_Ingredient_CocidoDrinkMachine";
                break;

            default:
                break;
        }
        return name;
    }

    protected override int ItemSell(ShopItems shopItems, int level)
    {
        int coins = 0;
        // Raises levels below 1 to 1 so the index below is never negative. Level 0 reads index 0,
        // and level 3 reads index 2.
        level = level - 1 < 0 ? 1 : level;

        // Only these seven items have a menu price. Pot, plates, fryer, fryer plate, ham plate and
        // drink machine fall to default and return 0.
        switch (shopItems)
        {
            case ShopItems.CocidoIngredients:
                coins = menu.CocidoIngredients[level - 1];
                break;

            case ShopItems.CocidoChickpeas:
                coins = menu.Chickpeas[level - 1];
                break;
            case ShopItems.CocidoBread:
                coins = menu.Bread[level - 1];
                break;
            case ShopItems.CocidoSquid:
                coins = menu.Squid[level - 1];
                break;
            case ShopItems.CocidoAlioli:
                coins = menu.Alioli[level - 1];
                break;

            case ShopItems.CocidoHam:
                coins = menu.Ham[level - 1];
                break;
            case ShopItems.CocidoDrink:
                coins = menu.Drink[level - 1];
                break;

            default:
                break;
        }

        return coins;
    }

    /// <summary>
    /// For the eight items listed, the quantity is simply the level passed in. Ingredients,
    /// chickpeas, squid, alioli, drink and any other item return 0. No clamp is applied, so level 0
    /// gives 0.
    /// </summary>
    protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        int cocidoQuant = 0;

        switch (shopItems)
        {
            case ShopItems.CocidoPot:
                cocidoQuant = level;
                break;
            case ShopItems.CocidoPlates:
                cocidoQuant = level;
                break;

            case ShopItems.CocidoFryer:
                cocidoQuant = level;
                break;

            case ShopItems.CocidoFryerPlate:
                cocidoQuant = level;
                break;
            case ShopItems.CocidoBread:
                cocidoQuant = level;
                break;

            case ShopItems.CocidoHam:
                cocidoQuant = level;
                break;
            case ShopItems.CocidoHamPlate:
                cocidoQuant = level;
                break;

            case ShopItems.CocidoDrinkMachine:
                cocidoQuant = level;
                break;
        }

        return cocidoQuant;
    }

    protected override int ItemTime(ShopItems shopItems, int level)
    {
        int time = 0;
        // Same clamp as ItemSell. The value returned is a time from the upgrade tables.
        level = level - 1 < 0 ? 1 : level;

        // Pot, fryer, bread and ham read cook times, and the drink machine reads the refill time.
        // Every other item returns 0. Example: CocidoHam at level 0 is clamped to 1 and reads
        // CookTimeHam[0].
        switch (shopItems)
        {
            case ShopItems.CocidoPot:
                time = upgrades.CookTimeCocido[level - 1];
                break;

            case ShopItems.CocidoFryer:
                time = upgrades.CookTimeFryer[level - 1];
                break;

            case ShopItems.CocidoBread:
                time = upgrades.CookTimeBread[level - 1];
                break;

            case ShopItems.CocidoHam:
                time = upgrades.CookTimeHam[level - 1];
                break;

            case ShopItems.CocidoDrinkMachine:
                time = upgrades.RefillTime[level - 1];
                break;

            default:
                break;
        }

        return time;
    }

    #region Item methods

    /// <summary>
    /// Items are checked in five groups, each keyed on one PlayerData field. A group returns its
    /// GameConstants unlock value while that field is 0, and returns 0 once it is set. Any item
    /// outside these groups returns 0.
    /// </summary>
    public override int ItemBlock(ShopItems shopItems)
    {
        int level = 0;

        if (shopItems == ShopItems.CocidoPot || shopItems == ShopItems.CocidoPlates || shopItems == ShopItems.CocidoIngredients || shopItems == ShopItems.CocidoChickpeas)
        {
            // The lock value is taken before the auto-unlock below. So the call that performs the
            // unlock still returns UNLOCK_COCIDO, and only later calls return 0.
            level = PlayerData.cocidoPot == 0 ? GameConstants.UNLOCK_COCIDO : 0;

            // Once the last unlocked level reaches 80, all four pot fields are set to 1 together.
            // These are the same four fields InitModules fills when a cocido level starts.
            if (PlayerData.GetLastLevelUnlock() >= 80 && PlayerData.cocidoPot == 0)
            {
                PlayerData.cocidoPot = 1;
                PlayerData.cocidoPlates = 1;
                PlayerData.cocidoIngredients = 1;
                PlayerData.cocidoChickpeas = 1;
            }
        }
        else if (shopItems == ShopItems.CocidoFryer || shopItems == ShopItems.CocidoFryerPlate || shopItems == ShopItems.CocidoBread || shopItems == ShopItems.CocidoSquid)
        {
            // Fryer, fryer plate, bread and squid share one lock keyed on cocidoFryer. Reaching
            // level 81 unlocks all four at once, with the same return-value order as the pot
            // group.
            level = PlayerData.cocidoFryer == 0 ? GameConstants.UNLOCK_COCIDO_FRYER : 0;

            if (PlayerData.GetLastLevelUnlock() >= 81 && PlayerData.cocidoFryer == 0)
            {
                PlayerData.cocidoFryer = 1;
                PlayerData.cocidoFryerPlate = 1;
                PlayerData.cocidoBread = 1;
                PlayerData.cocidoSquid = 1;
            }
        }
        else if (shopItems == ShopItems.CocidoAlioli)
        {
            // Alioli is its own group, unlocked at level 100. It feeds the third fryer price in
            // CocidoGameManager, which uses 0 while cocidoAlioli is 0.
            level = PlayerData.cocidoAlioli == 0 ? GameConstants.UNLOCK_COCIDO_ALIOLI : 0;

            if (PlayerData.GetLastLevelUnlock() >= 100 && PlayerData.cocidoAlioli == 0)
            {
                PlayerData.cocidoAlioli = 1;
            }
        }
        else if (shopItems == ShopItems.CocidoHam || shopItems == ShopItems.CocidoHamPlate)
        {
            level = PlayerData.cocidoHam == 0 ? GameConstants.UNLOCK_COCIDO_HAM : 0;

            // Ham and ham plate unlock together at level 91.
            if (PlayerData.GetLastLevelUnlock() >= 91 && PlayerData.cocidoHam == 0)
            {
                PlayerData.cocidoHam = 1;
                PlayerData.cocidoHamPlate = 1;
            }
        }
        else if (shopItems == ShopItems.CocidoDrink || shopItems == ShopItems.CocidoDrinkMachine)
        {
            // The drink group's lock and its auto-unlock both test cocidoDrink only.
            // cocidoDrinkMachine is set alongside it and is not checked.
            level = PlayerData.cocidoDrink == 0 ? GameConstants.UNLOCK_COCIDO_DRINK : 0;

            if (PlayerData.GetLastLevelUnlock() >= 80 && PlayerData.cocidoDrink == 0)
            {
                PlayerData.cocidoDrink = 1;
                PlayerData.cocidoDrinkMachine = 1;
            }
        }

        return level;
    }

    /// <summary>
    /// Returns the cost of upgrading from level to level + 1, read at index level - 1. Unlike
    /// ItemSell there is no clamp, so level must be between 1 and the table's length. Ham and drink
    /// items read HamUpgrade, HamPlateUpgrade, DrinkUpgrade and DrinkMachineUpgrade instead of the
    /// CostUpgrade tables.
    /// </summary>
    public override int ItemCost(ShopItems shopItems, int level)
    {
        int cost = 0;

        #region Cocido
        switch (shopItems)
        {
            case ShopItems.CocidoPot:
                cost = upgrades.CostUpgradeCocidoPot[level - 1];
                break;

            case ShopItems.CocidoPlates:
                cost = upgrades.CostUpgradeCocidoPlate[level - 1];
                break;

            case ShopItems.CocidoIngredients:
                cost = upgrades.CostUpgradeIngredients[level - 1];
                break;

            case ShopItems.CocidoChickpeas:
                cost = upgrades.CostUpgradeChickpeas[level - 1];
                break;

            case ShopItems.CocidoFryer:
                cost = upgrades.CostUpgradeFryer[level - 1];
                break;

            case ShopItems.CocidoFryerPlate:
                cost = upgrades.CostUpgradeFryerPlate[level - 1];
                break;

            case ShopItems.CocidoBread:
                cost = upgrades.CostUpgradeBread[level - 1];
                break;

            case ShopItems.CocidoSquid:
                cost = upgrades.CostUpgradeSquid[level - 1];
                break;

            case ShopItems.CocidoAlioli:
                cost = upgrades.CostUpgradeAlioli[level - 1];
                break;

            case ShopItems.CocidoHam:
                cost = upgrades.HamUpgrade[level - 1];
                break;

            case ShopItems.CocidoHamPlate:
                cost = upgrades.HamPlateUpgrade[level - 1];
                break;

            case ShopItems.CocidoDrink:
                cost = upgrades.DrinkUpgrade[level - 1];
                break;
            case ShopItems.CocidoDrinkMachine:
                cost = upgrades.DrinkMachineUpgrade[level - 1];
                break;

            default:
                break;
        }

        #endregion

        return cost;
    }

    /// <summary>
    /// Reads the saved level straight from PlayerData. A value of 0 is what InitModules and
    /// ItemBlock treat as not unlocked, and items outside the cocido set also return 0.
    /// </summary>
    public override int ItemLevel(ShopItems shopItems)
    {
        int level = 0;

        #region Cocido
        switch (shopItems)
        {
            case ShopItems.CocidoPot:
                level = PlayerData.cocidoPot;
                break;

            case ShopItems.CocidoPlates:
                level = PlayerData.cocidoPlates;
                break;

            case ShopItems.CocidoIngredients:
                level = PlayerData.cocidoIngredients;
                break;

            case ShopItems.CocidoChickpeas:
                level = PlayerData.cocidoChickpeas;
                break;

            case ShopItems.CocidoFryer:
                level = PlayerData.cocidoFryer;
                break;

            case ShopItems.CocidoFryerPlate:
                level = PlayerData.cocidoFryerPlate;
                break;

            case ShopItems.CocidoBread:
                level = PlayerData.cocidoBread;
                break;

            case ShopItems.CocidoSquid:
                level = PlayerData.cocidoSquid;
                break;

            case ShopItems.CocidoAlioli:
                level = PlayerData.cocidoAlioli;
                break;

            case ShopItems.CocidoHam:
                level = PlayerData.cocidoHam;
                break;

            case ShopItems.CocidoHamPlate:
                level = PlayerData.cocidoHamPlate;
                break;

            case ShopItems.CocidoDrink:
                level = PlayerData.cocidoDrink;
                break;
            case ShopItems.CocidoDrinkMachine:
                level = PlayerData.cocidoDrinkMachine;
                break;

            default:
                break;
        }

        #endregion

        return level;
    }
    #endregion

    #region Upgrade methods
    /// <summary>
    /// Each case checks the cost for the current level against the player's coins. If affordable,
    /// it spends the coins, raises the level, hides the upgrade panel, calls UpgradeProduct and
    /// reports through firebaseManager. The cost is read from the same table ItemCost and
    /// CanUpgradeItem use for that item, so the three must be kept in step.
    /// </summary>
    public override bool UpgradeItem(ShopItems shopItems)
    {
        bool upgraded = false;

        switch (shopItems)
        {
            #region CocidoPot
            case ShopItems.CocidoPot:
                // Level 1 pays index 0. The same index is read again for RemoveCoins; this holds
                // because the level has not changed between the two reads.
                if (upgrades.CostUpgradeCocidoPot[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeCocidoPot[ItemLevel(shopItems) - 1]);
                    // The level is raised before UpgradeProduct and the report, so both see the
                    // new value. Example: a pot at level 2 pays CostUpgradeCocidoPot[1] and
                    // reports level 3.
                    PlayerData.cocidoPot++;

                    upgradePanel.gameObject.SetActive(false);

                    UpgradeProduct(shopItems);

                    // The second argument differs in each case, running 1 to 13 in the order of
                    // this switch. upgradeCoins, upgradeRollers and clickRecommended are passed as
                    // they stand.
                    firebaseManager.UpgradeShopItem(3, 1, PlayerData.cocidoPot, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
            #endregion
            #region CocidoPlate
            case ShopItems.CocidoPlates:
                if (upgrades.CostUpgradeCocidoPlate[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeCocidoPlate[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoPlates++;

                    upgradePanel.gameObject.SetActive(false);

                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 2, PlayerData.cocidoPlates, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
            #endregion

            #region Ingredients
            // Ingredients and chickpeas follow the same steps as the pot, using
            // CostUpgradeIngredients and CostUpgradeChickpeas.
            case ShopItems.CocidoIngredients:
                if (upgrades.CostUpgradeIngredients[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeIngredients[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoIngredients++;

                    upgradePanel.gameObject.SetActive(false);

                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 3, PlayerData.cocidoIngredients, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;

            case ShopItems.CocidoChickpeas:
                if (upgrades.CostUpgradeChickpeas[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeChickpeas[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoChickpeas++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 4, PlayerData.cocidoChickpeas, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
            #endregion

            #region Fryer

            // Raising cocidoFryer changes which CookTimeFryer and OvercookTimeFryer entries
            // InitModules passes to the fryer zone the next time a level starts.
            case ShopItems.CocidoFryer:
                if (upgrades.CostUpgradeFryer[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFryer[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoFryer++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 5, PlayerData.cocidoFryer, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;

            case ShopItems.CocidoFryerPlate:
                if (upgrades.CostUpgradeFryerPlate[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFryerPlate[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoFryerPlate++;

                    upgradePanel.gameObject.SetActive(false);

                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 6, PlayerData.cocidoFryerPlate, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;

            case ShopItems.CocidoBread:
                if (upgrades.CostUpgradeBread[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeBread[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoBread++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 7, PlayerData.cocidoBread, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;

            case ShopItems.CocidoSquid:
                if (upgrades.CostUpgradeSquid[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeSquid[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoSquid++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 8, PlayerData.cocidoSquid, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;

            // Alioli can be upgraded here only once ItemLevel is at least 1. At level 0 the index
            // would be -1.
            case ShopItems.CocidoAlioli:
                if (upgrades.CostUpgradeAlioli[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeAlioli[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoAlioli++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(3, 9, PlayerData.cocidoAlioli, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
            #endregion

            #region Ham
            // Ham costs come from HamUpgrade and HamPlateUpgrade rather than the CostUpgrade
            // tables used by the other items.
            case ShopItems.CocidoHam:
                if (upgrades.HamUpgrade[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.HamUpgrade[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoHam++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(3, 10, PlayerData.cocidoHam, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
            case ShopItems.CocidoHamPlate:
                if (upgrades.HamPlateUpgrade[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.HamPlateUpgrade[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoHamPlate++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(3, 11, PlayerData.cocidoHamPlate, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
            #endregion

            #region Drink
            // Drink and drink machine are paid for and raised separately here, even though
            // ItemBlock unlocks them together.
            case ShopItems.CocidoDrink:
                if (upgrades.DrinkUpgrade[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.DrinkUpgrade[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoDrink++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(3, 12, PlayerData.cocidoDrink, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }

                break;
            case ShopItems.CocidoDrinkMachine:
                if (upgrades.DrinkMachineUpgrade[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.DrinkMachineUpgrade[ItemLevel(shopItems) - 1]);
                    PlayerData.cocidoDrinkMachine++;

                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(3, 13, PlayerData.cocidoDrinkMachine, upgradeCoins, upgradeRollers, clickRecommended);
                    upgraded = true;
                }
                break;
                #endregion
        }

        // The result is false when the player cannot afford the upgrade or the item is not a
        // cocido upgrade. In that case no coins or levels change.
        return upgraded;
    }

    /// <summary>
    /// Allows an upgrade while the level is at most the length of the item's cost table, since
    /// UpgradeItem reads index level - 1. Example: with four costs, levels 1 to 4 can upgrade, and
    /// level 5 is the cap. Coins are not checked here; UpgradeItem does that. Items not listed
    /// return true.
    /// </summary>
    public override bool CanUpgradeItem(ShopItems shopItems)
    {
        bool canUpdade = true;

        switch (shopItems)
        {
            case ShopItems.CocidoPot:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeCocidoPot.Length + 1;
                break;

            case ShopItems.CocidoPlates:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeCocidoPlate.Length + 1;
                break;

            case ShopItems.CocidoIngredients:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeIngredients.Length + 1;
                break;

            case ShopItems.CocidoChickpeas:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeChickpeas.Length + 1;
                break;

            case ShopItems.CocidoFryer:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeFryer.Length + 1;
                break;

            case ShopItems.CocidoFryerPlate:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeFryerPlate.Length + 1;
                break;

            case ShopItems.CocidoBread:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeBread.Length + 1;
                break;

            case ShopItems.CocidoSquid:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeSquid.Length + 1;
                break;

            case ShopItems.CocidoAlioli:
                canUpdade = ItemLevel(shopItems) < upgrades.CostUpgradeAlioli.Length + 1;
                break;

            case ShopItems.CocidoHam:
                canUpdade = ItemLevel(shopItems) < upgrades.HamUpgrade.Length + 1;
                break;
            case ShopItems.CocidoHamPlate:
                canUpdade = ItemLevel(shopItems) < upgrades.HamPlateUpgrade.Length + 1;
                break;

            case ShopItems.CocidoDrink:
                canUpdade = ItemLevel(shopItems) < upgrades.DrinkUpgrade.Length + 1;
                break;
            case ShopItems.CocidoDrinkMachine:
                canUpdade = ItemLevel(shopItems) < upgrades.DrinkMachineUpgrade.Length + 1;
                break;
        }

        return canUpdade;
    }
    #endregion
}
