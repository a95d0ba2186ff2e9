/*
 * Supplies the burger shop's per-item data to the ShopManager base class. It gives text keys, sell
 * values from the menu asset, upgrade costs and cook times from the upgrades asset taken from
 * gameController in Awake, and current levels stored on PlayerData. Each query is a switch over
 * ShopItems that indexes a per-level array with level - 1, so level 1 reads the first entry.
 * ItemBlock and ItemCost also write levels to PlayerData as a side effect. UpgradeItem spends
 * coins, raises a level, reports to firebaseManager and then calls UpdateRecommened, which
 * highlights one ShopItem or, when none qualify, flags the burger restaurant as complete.
 */
using UnityEngine;

/// <summary>
/// ESta clase de infoma al gameController
/// sobre que tienda tiene configurada e informa a los ShopItem
/// sobre lo que tienen que mostrar.
/// </summary>
public class BurgerShopManager : ShopManager
{
    /// <summary>
    /// Menu asset whose per-level arrays give the sell values read by ItemSell; no other method in
    /// this class reads it.
    /// </summary>
    [Space]
    [Header("Burger Shop")]
    [SerializeField] private BurgerMenuSO menu;   //SciptablesObjetc para el menú   

    /// <summary>
    /// Shop entries for the burger line; UpdateRecommened is the only code here that uses these
    /// references, and it calls SetRecommended on at most one of them per call.
    /// </summary>
    [Space] [SerializeField] private ShopItem burgerGrill;
    [SerializeField] private ShopItem burgerMeat;
    [SerializeField] private ShopItem burgerDish;
    [SerializeField] private ShopItem burgerBuns;
    [SerializeField] private ShopItem burgerLettuce;

    /// <summary>
    /// Hotdog line entries, also read only by UpdateRecommened.
    /// </summary>
    [SerializeField] private ShopItem hotdogGrill;
    [SerializeField] private ShopItem hotdogSausage;
    [SerializeField] private ShopItem hotdogDish;
    [SerializeField] private ShopItem hotdogBuns;
    [SerializeField] private ShopItem hotdogSauce;

    /// <summary>
    /// Milkshake, cheese and fryer entries follow the same rule: only UpdateRecommened uses them,
    /// and burgerCheeese is referenced there with that spelling.
    /// </summary>
    [SerializeField] private ShopItem milkshakeMachine;
    [SerializeField] private ShopItem milkshake;

    [SerializeField] private ShopItem burgerCheeese;

    [SerializeField] private ShopItem potatoesFryer;
    [SerializeField] private ShopItem potatoes;


    /// <summary>
    /// Upgrade tables for this shop, cast from gameController.CurrentUpgrades in Awake; ItemTime,
    /// ItemCost, UpgradeItem and CanUpgradeItem all index it, so they rely on Awake having run
    /// first.
    /// </summary>
    private BurgerUpgradesSO upgrades;
    protected override void Awake()
    {
        base.Awake();
        // base.Awake runs before this line. The explicit cast throws InvalidCastException if the
        // controller's current upgrades object is not a BurgerUpgradesSO.
        upgrades = (BurgerUpgradesSO)gameController.CurrentUpgrades;
    }

    /// <summary>
    /// Maps an item to its text key, each built as Shop_Ingredient_ followed by the enum member
    /// name as spelled, HotdogSausace included. Items with no case get string.Empty, so a new
    /// ShopItems value needs its own case here.
    /// </summary>
    protected override string ItemName(ShopItems shopItems)
    {
        string nameID = string.Empty;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                nameID = "Shop_Ingredient_BurgerGrill";
                break;
            case ShopItems.BurgerMeat:
                nameID = "Shop_Ingredient_BurgerMeat";
                break;
            case ShopItems.BurgerDish:
                nameID = "Shop_Ingredient_BurgerDish";
                break;
            case ShopItems.BurgerBuns:
                nameID = "Shop_Ingredient_BurgerBuns";
                break;
            case ShopItems.BurgerLettuce:
                nameID = "Shop_Ingredient_BurgerLettuce";
                break;
            case ShopItems.BurgerCheese:
                nameID = "Shop_Ingredient_BurgerCheese";
                break;
            case ShopItems.HotdogGrill:
                nameID = "Shop_Ingredient_HotdogGrill";
                break;
            case ShopItems.HotdogSausace:
                nameID = "Shop_Ingredient_HotdogSausace";
                break;
            case ShopItems.HotdogDish:
                nameID = "Shop_Ingredient_HotdogDish";
                break;
            case ShopItems.HotdogBuns:
                nameID = "Shop_Ingredient_HotdogBuns";
                break;
            case ShopItems.HotdogSauce:
                nameID = "Shop_Ingredient_HotdogSauce";
                break;
            case ShopItems.MilkshakeMachine:
                nameID = "Shop_Ingredient_MilkshakeMachine";
                break;
            case ShopItems.Milkshake:
                nameID = "Shop_Ingredient_Milkshake";
                break;
            case ShopItems.PotatoesFryer:
                nameID = "Shop_Ingredient_PotatoesFryer";
                break;
            case ShopItems.Potatoes:
                nameID = "Shop_Ingredient_Potatoes";
                break;
        }

        return nameID;
    }
    /// <summary>
    /// Sell value of an ingredient at a given level, read from the menu asset. Only the nine
    /// ingredients have cases; grills, dishes, the milkshake machine and the fryer fall through and
    /// sell for 0.
    /// </summary>
    protected override int ItemSell(ShopItems shopItems, int level)
    {
        int coste = 0;
        // Clamps only the low end so the index is never negative: 0 or any negative level becomes
        // 1 and reads index 0, while level 3 reads index 2. The caller must keep level within the
        // array length, since the high end is not clamped.
        level = level - 1 < 0 ? 1 : level;
        switch (shopItems)
        {
            case ShopItems.BurgerMeat:
                coste = menu.BurgerMeat[level - 1];
                break;
            case ShopItems.BurgerBuns:
                coste = menu.BurgerBuns[level - 1];
                break;
            case ShopItems.BurgerLettuce:
                coste = menu.BurgerLettuce[level - 1];
                break;
            case ShopItems.BurgerCheese:
                coste = menu.BurgerCheese[level - 1];
                break;
            case ShopItems.HotdogSausace:
                coste = menu.HotdogSausace[level - 1];
                break;
            case ShopItems.HotdogBuns:
                coste = menu.HotdogBuns[level - 1];
                break;
            case ShopItems.HotdogSauce:
                coste = menu.HotdogSauce[level - 1];
                break;
            case ShopItems.Milkshake:
                coste = menu.Milkshake[level - 1];
                break;
            case ShopItems.Potatoes:
                coste = menu.Potatoes[level - 1];
                break;
        }
        return coste;
    }
    /// <summary>
    /// Quantity for equipment equals its level, so a level 3 burger grill gives 3. Every other item
    /// has no case and returns 0; level is not clamped here, so a level of 0 also gives 0.
    /// </summary>
    protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        int quantity = 0;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                quantity = level;
                break;
            case ShopItems.BurgerDish:
                quantity = level;
                break;
            case ShopItems.HotdogGrill:
                quantity = level;
                break;
            case ShopItems.HotdogDish:
                quantity = level;
                break;
            case ShopItems.MilkshakeMachine:
                quantity = level;
                break;
            case ShopItems.PotatoesFryer:
                quantity = level;
                break;
        }
        return quantity;
    }

    /// <summary>
    /// Cook or refill time for the four timed machines, read from the upgrades tables at index
    /// level - 1 after the same low-end clamp as ItemSell; every other item returns 0.
    /// </summary>
    protected override int ItemTime(ShopItems shopItems, int level)
    {
        int time = 0;
        level = level - 1 < 0 ? 1 : level;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                time = upgrades.CookTimeBurgerGrill[level - 1];
                break;
            case ShopItems.HotdogGrill:
                time = upgrades.CookTimeHotdogGrill[level - 1];
                break;
            case ShopItems.MilkshakeMachine:
                time = upgrades.RefillTimeMilkshake[level - 1];
                break;
            case ShopItems.PotatoesFryer:
                time = upgrades.CookTimePotatoesFryer[level - 1];
                break;

        }
        return time;
    }

    /// <summary>
    /// Returns the unlock threshold from GameConstants while an item is still at level 0, or 0 once
    /// it has a level. Items without a case here, namely the first four burger items, the milkshake
    /// machine and the milkshake, always return 0. As a side effect, an item at level 0 is moved to
    /// level 1 when the player's last unlocked level reaches the threshold minus one.
    /// </summary>
    public override int ItemBlock(ShopItems shopItems)
    {
        int value = 0;
        switch (shopItems)
        {
            case ShopItems.BurgerLettuce:
                // value is taken before the unlock check below, so the call that moves the level
                // to 1 still returns the threshold, and only the next call returns 0.
                value = PlayerData.burgerLettuceLevel == 0 ? GameConstants.UNLOCK_BURGER_BURGERLETTUCE : 0;
                // Example: with a threshold of 5, a last unlocked level of 4 or more sets the
                // level to 1, while 3 leaves it at 0. The level == 0 test keeps an already bought
                // level from being reset to 1.
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_BURGERLETTUCE - 1 && PlayerData.burgerLettuceLevel == 0)
                {
                    PlayerData.burgerLettuceLevel = 1;
                }
                break;
            // Same pattern as lettuce: the threshold is returned while locked, and the item is
            // unlocked to level 1 once the last unlocked level is at least the threshold minus
            // one.
            case ShopItems.HotdogGrill:
                // The hotdog grill, sausage, dish and buns all share threshold 12.
                value = PlayerData.hotdogGrillLevel == 0 ? GameConstants.UNLOCK_BURGER_HOTDOGGRILL : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_HOTDOGGRILL - 1 && PlayerData.hotdogGrillLevel == 0)
                {
                    PlayerData.hotdogGrillLevel = 1;
                }
                break;
            case ShopItems.HotdogSausace:
                value = PlayerData.hotdogSausageLevel == 0 ? GameConstants.UNLOCK_BURGER_HOTDOGSAUSACE : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_HOTDOGSAUSACE - 1 && PlayerData.hotdogSausageLevel == 0)
                {
                    PlayerData.hotdogSausageLevel = 1;
                }
                break;
            case ShopItems.HotdogDish:
                value = PlayerData.hotdogDishLevel == 0 ? GameConstants.UNLOCK_BURGER_HOTDOGDISH : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_HOTDOGDISH - 1 && PlayerData.hotdogDishLevel == 0)
                {
                    PlayerData.hotdogDishLevel = 1;
                }
                break;
            case ShopItems.HotdogBuns:
                value = PlayerData.hotdogBunsLevel == 0 ? GameConstants.UNLOCK_BURGER_HOTDOGBUNS : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_HOTDOGBUNS - 1 && PlayerData.hotdogBunsLevel == 0)
                {
                    PlayerData.hotdogBunsLevel = 1;
                }
                break;
            case ShopItems.HotdogSauce:
                value = PlayerData.hotdogSauceLevel == 0 ? GameConstants.UNLOCK_BURGER_HOTDOGSAUCE : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_HOTDOGSAUCE - 1 && PlayerData.hotdogSauceLevel == 0)
                {
                    PlayerData.hotdogSauceLevel = 1;
                }
                break;
            case ShopItems.BurgerCheese:
                value = PlayerData.burgerCheeseLevel == 0 ? GameConstants.UNLOCK_BURGER_BURGERCHEESE : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_BURGERCHEESE - 1 && PlayerData.burgerCheeseLevel == 0)
                {
                    PlayerData.burgerCheeseLevel = 1;
                }
                break;
            // This fryer check is also called from the last branch of UpdateRecommened, so
            // reaching that branch can move the fryer from level 0 to 1.
            case ShopItems.PotatoesFryer:
                value = PlayerData.fryerPotatoLevel == 0 ? GameConstants.UNLOCK_BURGER_POTATOESFRYER : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_POTATOESFRYER - 1 && PlayerData.fryerPotatoLevel == 0)
                {
                    PlayerData.fryerPotatoLevel = 1;
                }
                break;
            case ShopItems.Potatoes:
                value = PlayerData.potatoLevel == 0 ? GameConstants.UNLOCK_BURGER_POTATOES : 0;
                if (PlayerData.GetLastLevelUnlock() >= GameConstants.UNLOCK_BURGER_POTATOES - 1 && PlayerData.potatoLevel == 0)
                {
                    PlayerData.potatoLevel = 1;
                }
                break;
        }
        return value;
    }
    /// <summary>
    /// Returns the upgrade cost at a level from the upgrades tables, at index level - 1. For the
    /// first four burger items the level is used unclamped, so callers must pass at least 1. For
    /// the rest the level is clamped like ItemSell and then written to PlayerData, so this lookup
    /// also sets the stored level for that item.
    /// </summary>
    public override int ItemCost(ShopItems shopItems, int level)
    {
        int cost = 0;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                cost = upgrades.CostUpgradeBurgerGrill[level - 1];
                break;
            case ShopItems.BurgerMeat:
                cost = upgrades.CostUpgradeBurgerMeat[level - 1];
                break;
            case ShopItems.BurgerDish:
                cost = upgrades.CostUpgradeBurgerDish[level - 1];
                break;
            case ShopItems.BurgerBuns:
                cost = upgrades.CostUpgradeBurgerBuns[level - 1];
                break;
            case ShopItems.BurgerLettuce:
                // Because the clamped value is stored below, querying with level 0 leaves the
                // stored lettuce level at 1, which unlocks the item as a side effect of asking its
                // price.
                level = level - 1 < 0 ? 1 : level;
                PlayerData.burgerLettuceLevel = level;
                cost = upgrades.CostUpgradeBurgerLettuce[level - 1];
                break;
            case ShopItems.HotdogGrill:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.hotdogGrillLevel = level;
                cost = upgrades.CostUpgradeHotdogGrill[level - 1];
                break;
            case ShopItems.HotdogSausace:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.hotdogSausageLevel = level;
                cost = upgrades.CostUpgradeHotdogSausage[level - 1];
                break;
            case ShopItems.HotdogDish:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.hotdogDishLevel = level;
                cost = upgrades.CostUpgradeHotdogDish[level - 1];
                break;
            case ShopItems.HotdogBuns:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.hotdogBunsLevel = level;
                cost = upgrades.CostUpgradeHotdogBuns[level - 1];
                break;
            case ShopItems.HotdogSauce:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.hotdogSauceLevel = level;
                cost = upgrades.CostUpgradeHotdogSauce[level - 1];
                break;
            case ShopItems.MilkshakeMachine:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.milkshakeMachineLevel = level;
                cost = upgrades.CostUpgradeMilkshakeMachine[level - 1];
                break;
            case ShopItems.Milkshake:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.milkshakeLevel = level;
                cost = upgrades.CostUpgradeMilkshake[level - 1];
                break;
            case ShopItems.BurgerCheese:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.burgerCheeseLevel = level;
                cost = upgrades.CostUpgradeBurgerCheese[level - 1];
                break;
            case ShopItems.PotatoesFryer:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.fryerPotatoLevel = level;
                cost = upgrades.CostUpgradePotatoesFryer[level - 1];
                break;
            case ShopItems.Potatoes:
                level = level - 1 < 0 ? 1 : level;
                PlayerData.potatoLevel = level;
                cost = upgrades.CostUpgradePotatoes[level - 1];
                break;
        }
        return cost;
    }
    /// <summary>
    /// Reads the stored level for an item from PlayerData; values without a case return 0.
    /// </summary>
    public override int ItemLevel(ShopItems shopItems)
    {
        int level = 0;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                level = PlayerData.burgerGrillLevel;
                break;
            case ShopItems.BurgerMeat:
                level = PlayerData.burgerMeatLevel;
                break;
            case ShopItems.BurgerDish:
                level = PlayerData.burgerDishLevel;
                break;
            case ShopItems.BurgerBuns:
                level = PlayerData.burgerBunsLevel;
                break;
            case ShopItems.BurgerLettuce:
                level = PlayerData.burgerLettuceLevel;
                break;
            case ShopItems.HotdogGrill:
                level = PlayerData.hotdogGrillLevel;
                break;
            case ShopItems.HotdogSausace:
                level = PlayerData.hotdogSausageLevel;
                break;
            case ShopItems.HotdogDish:
                level = PlayerData.hotdogDishLevel;
                break;
            case ShopItems.HotdogBuns:
                level = PlayerData.hotdogBunsLevel;
                break;
            case ShopItems.HotdogSauce:
                level = PlayerData.hotdogSauceLevel;
                break;
            case ShopItems.MilkshakeMachine:
                level = PlayerData.milkshakeMachineLevel;
                break;
            case ShopItems.Milkshake:
                level = PlayerData.milkshakeLevel;
                break;
            case ShopItems.BurgerCheese:
                level = PlayerData.burgerCheeseLevel;
                break;
            case ShopItems.PotatoesFryer:
                level = PlayerData.fryerPotatoLevel;
                break;
            case ShopItems.Potatoes:
                level = PlayerData.potatoLevel;
                break;
        }
        return level;
    }

    /// <summary>
    /// Tries to buy the next level of an item. When coins cover the price, the steps run in this
    /// order: coins are removed, the level is incremented, the upgrade panel is hidden,
    /// UpgradeProduct runs, and the new level is reported to firebaseManager. Returns false when
    /// coins are short or the item has no case. The table index is not bounds-checked here, so
    /// callers rely on CanUpgradeItem and on the level being at least 1.
    /// </summary>
    public override bool UpgradeItem(ShopItems shopItems)
    {
        bool ok = false;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                // The price is the entry at the current level minus one: level 1 pays index 0 to
                // reach level 2. With a table of 3 costs, level 3 pays index 2, and level 4 would
                // need index 3, which CanUpgradeItem rules out.
                int costBurgerGrill = upgrades.CostUpgradeBurgerGrill[ItemLevel(shopItems) - 1];
                // Equal coins are enough, since the test is cost <= coins.
                if (costBurgerGrill <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costBurgerGrill);
                    // The level goes up after RemoveCoins, so the report below carries the new
                    // level, not the one that was paid from.
                    PlayerData.burgerGrillLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    // The first argument is 2 in every case here and the second is a per-item code
                    // running from 1 to 15 in case order; upgradeCoins, upgradeRollers and
                    // clickRecommended are passed through unchanged.
                    firebaseManager.UpgradeShopItem(2, 1, PlayerData.burgerGrillLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.BurgerMeat:
                int costBurgerMeat = upgrades.CostUpgradeBurgerMeat[ItemLevel(shopItems) - 1];
                if (costBurgerMeat <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costBurgerMeat);
                    PlayerData.burgerMeatLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 2, PlayerData.burgerMeatLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.BurgerDish:
                int costBurgerDish = upgrades.CostUpgradeBurgerDish[ItemLevel(shopItems) - 1];
                if (costBurgerDish <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costBurgerDish);
                    PlayerData.burgerDishLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 3, PlayerData.burgerDishLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.BurgerBuns:
                int costBurgerBuns = upgrades.CostUpgradeBurgerBuns[ItemLevel(shopItems) - 1];
                if (costBurgerBuns <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costBurgerBuns);
                    PlayerData.burgerBunsLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 4, PlayerData.burgerBunsLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.BurgerLettuce:
                int costBurgerLettuce = upgrades.CostUpgradeBurgerLettuce[ItemLevel(shopItems) - 1];
                if (costBurgerLettuce <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costBurgerLettuce);
                    PlayerData.burgerLettuceLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 5, PlayerData.burgerLettuceLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.HotdogGrill:
                int costHotdogGrill = upgrades.CostUpgradeHotdogGrill[ItemLevel(shopItems) - 1];
                if (costHotdogGrill <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costHotdogGrill);
                    PlayerData.hotdogGrillLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 6, PlayerData.hotdogGrillLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.HotdogSausace:
                int costHotdogSausage = upgrades.CostUpgradeHotdogSausage[ItemLevel(shopItems) - 1];
                if (costHotdogSausage <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costHotdogSausage);
                    PlayerData.hotdogSausageLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 7, PlayerData.hotdogSausageLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.HotdogDish:
                int costHotdogDish = upgrades.CostUpgradeHotdogDish[ItemLevel(shopItems) - 1];
                if (costHotdogDish <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costHotdogDish);
                    PlayerData.hotdogDishLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 8, PlayerData.hotdogDishLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.HotdogBuns:
                int costHotdogBuns = upgrades.CostUpgradeHotdogBuns[ItemLevel(shopItems) - 1];
                if (costHotdogBuns <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costHotdogBuns);
                    PlayerData.hotdogBunsLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 9, PlayerData.hotdogBunsLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.HotdogSauce:
                int costHotdogSauce = upgrades.CostUpgradeHotdogSauce[ItemLevel(shopItems) - 1];
                if (costHotdogSauce <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costHotdogSauce);
                    PlayerData.hotdogSauceLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 10, PlayerData.hotdogSauceLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.MilkshakeMachine:
                int costMilkshakeMachine = upgrades.CostUpgradeMilkshakeMachine[ItemLevel(shopItems) - 1];
                if (costMilkshakeMachine <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costMilkshakeMachine);
                    PlayerData.milkshakeMachineLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 11, PlayerData.milkshakeMachineLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.Milkshake:
                int costMilkshake = upgrades.CostUpgradeMilkshake[ItemLevel(shopItems) - 1];
                if (costMilkshake <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costMilkshake);
                    PlayerData.milkshakeLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 12, PlayerData.milkshakeLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.BurgerCheese:
                int costBurgerCheese = upgrades.CostUpgradeBurgerCheese[ItemLevel(shopItems) - 1];
                if (costBurgerCheese <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costBurgerCheese);
                    PlayerData.burgerCheeseLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 13, PlayerData.burgerCheeseLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.PotatoesFryer:
                int costPotatoesFryer = upgrades.CostUpgradePotatoesFryer[ItemLevel(shopItems) - 1];
                if (costPotatoesFryer <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costPotatoesFryer);
                    PlayerData.fryerPotatoLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 14, PlayerData.fryerPotatoLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
            case ShopItems.Potatoes:
                int costPotatoes = upgrades.CostUpgradePotatoes[ItemLevel(shopItems) - 1];
                if (costPotatoes <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(costPotatoes);
                    PlayerData.potatoLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(2, 15, PlayerData.potatoLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    ok = true;
                }
                break;
        }
        //Actualizamos la tienda
        UpdateRecommened();
        // UpdateRecommened above runs whether or not the purchase succeeded, so a failed attempt
        // still refreshes the highlight.
        return ok;
    }
    /// <summary>
    /// An item can be upgraded while its level is below its cost table length plus one, that is,
    /// while a cost entry exists at index level - 1. Coins are not checked here; UpgradeItem does
    /// that. Items with no case keep the default of true.
    /// </summary>
    public override bool CanUpgradeItem(ShopItems shopItems)
    {
        bool canUpgrade = true;
        switch (shopItems)
        {
            case ShopItems.BurgerGrill:
                // Example: with 4 costs, levels 1 to 4 give true and level 5 gives false.
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBurgerGrill.Length + 1;
                break;
            case ShopItems.BurgerMeat:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBurgerMeat.Length + 1;
                break;
            case ShopItems.BurgerDish:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBurgerDish.Length + 1;
                break;
            case ShopItems.BurgerBuns:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBurgerBuns.Length + 1;
                break;
            case ShopItems.BurgerLettuce:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBurgerLettuce.Length + 1;
                break;
            case ShopItems.HotdogGrill:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeHotdogGrill.Length + 1;
                break;
            case ShopItems.HotdogSausace:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeHotdogSausage.Length + 1;
                break;
            case ShopItems.HotdogDish:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeHotdogDish.Length + 1;
                break;
            case ShopItems.HotdogBuns:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeHotdogBuns.Length + 1;
                break;
            case ShopItems.HotdogSauce:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeHotdogSauce.Length + 1;
                break;
            case ShopItems.MilkshakeMachine:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeMilkshakeMachine.Length + 1;
                break;
            case ShopItems.Milkshake:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeMilkshake.Length + 1;
                break;
            case ShopItems.BurgerCheese:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBurgerCheese.Length + 1;
                break;
            case ShopItems.PotatoesFryer:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePotatoesFryer.Length + 1;
                break;
            case ShopItems.Potatoes:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePotatoes.Length + 1;
                break;
        }
        return canUpgrade;
    }
    /// <summary>
    /// Chooses one item to highlight. A single else-if chain checks every item for level 1 in a
    /// fixed priority order, then every item for level 2 in the same order, and calls
    /// SetRecommended on the first match only. Items at level 0 never match, so locked items are
    /// skipped. When no item sits at level 1 or 2, the last branch may mark the burger restaurant
    /// complete.
    /// </summary>
    protected override void UpdateRecommened()
    {
        // Example: if the burger grill is at level 3 and the hotdog grill at level 1, this test
        // fails and the hotdog grill is recommended, even if items later in the order are also at
        // level 1.
        if (PlayerData.burgerGrillLevel == 1)
        {
            burgerGrill.SetRecommended();
        }
        else if (PlayerData.hotdogGrillLevel == 1)
        {
            hotdogGrill.SetRecommended();
        }
        else if (PlayerData.burgerMeatLevel == 1)
        {
            burgerMeat.SetRecommended();
        }
        else if (PlayerData.burgerDishLevel == 1)
        {
            burgerDish.SetRecommended();
        }
        else if (PlayerData.milkshakeMachineLevel == 1)
        {
            milkshakeMachine.SetRecommended();
        }
        else if (PlayerData.hotdogDishLevel == 1)
        {
            hotdogDish.SetRecommended();
        }
        else if (PlayerData.burgerBunsLevel == 1)
        {
            burgerBuns.SetRecommended();
        }
        else if (PlayerData.hotdogSausageLevel == 1)
        {
            hotdogSausage.SetRecommended();
        }
        else if (PlayerData.fryerPotatoLevel == 1)
        {
            potatoesFryer.SetRecommended();
        }
        else if (PlayerData.burgerLettuceLevel == 1)
        {
            burgerLettuce.SetRecommended();
        }
        else if (PlayerData.burgerCheeseLevel == 1)
        {
            burgerCheeese.SetRecommended();
        }
        else if (PlayerData.hotdogBunsLevel == 1)
        {
            hotdogBuns.SetRecommended();
        }
        else if (PlayerData.hotdogSauceLevel == 1)
        {
            hotdogSauce.SetRecommended();
        }
        else if (PlayerData.milkshakeLevel == 1)
        {
            milkshake.SetRecommended();
        }
        else if (PlayerData.potatoLevel == 1)
        {
            potatoes.SetRecommended();
        }

        //=== SECOND LEVEL
        else if (PlayerData.burgerGrillLevel == 2)
        {
            // This pass is reached only when no item at all is at level 1, so a level 2 item is
            // recommended only after every unlocked item has reached level 2 or more.
            burgerGrill.SetRecommended();
        }
        else if (PlayerData.hotdogGrillLevel == 2)
        {
            hotdogGrill.SetRecommended();
        }
        else if (PlayerData.burgerMeatLevel == 2)
        {
            burgerMeat.SetRecommended();
        }
        else if (PlayerData.burgerDishLevel == 2)
        {
            burgerDish.SetRecommended();
        }
        else if (PlayerData.milkshakeMachineLevel == 2)
        {
            milkshakeMachine.SetRecommended();
        }
        else if (PlayerData.hotdogDishLevel == 2)
        {
            hotdogDish.SetRecommended();
        }
        else if (PlayerData.burgerBunsLevel == 2)
        {
            burgerBuns.SetRecommended();
        }
        else if (PlayerData.hotdogSausageLevel == 2)
        {
            hotdogSausage.SetRecommended();
        }
        else if (PlayerData.fryerPotatoLevel == 2)
        {
            potatoesFryer.SetRecommended();
        }
        else if (PlayerData.burgerLettuceLevel == 2)
        {
            burgerLettuce.SetRecommended();
        }
        else if (PlayerData.burgerCheeseLevel == 2)
        {
            burgerCheeese.SetRecommended();
        }
        else if (PlayerData.hotdogBunsLevel == 2)
        {
            hotdogBuns.SetRecommended();
        }
        else if (PlayerData.hotdogSauceLevel == 2)
        {
            hotdogSauce.SetRecommended();
        }
        else if (PlayerData.milkshakeLevel == 2)
        {
            milkshake.SetRecommended();
        }
        else if (PlayerData.potatoLevel == 2)
        {
            potatoes.SetRecommended();
        }
        else if (ItemBlock(ShopItems.PotatoesFryer) < PlayerData.GetLastLevelUnlock() && !PlayerData.completeBurgerRestaurant)
        {
            // Reached only when no item is at level 1 or 2. ItemBlock(PotatoesFryer) returns 0
            // once the fryer has a level, so then any last unlocked level above 0 passes; while
            // the fryer is locked, its threshold must be below the last unlocked level. That
            // ItemBlock call can also move the fryer from 0 to 1.
            Debug.Log("UNLOCK RESTAURANT");
            // The flag is set before ShopComplete runs, so any later call to UpdateRecommened
            // skips this branch while the flag stays true.
            PlayerData.completeBurgerRestaurant = true;
            ShopComplete();
        }
    }
}
