/*
 * Provides the per-item shop data for this restaurant mode: names, selling prices, quantities,
 * cook times, lock values, upgrade costs and current levels, each chosen by a switch on ShopItems.
 * Item levels live in PlayerData fields and selling prices in the serialized EspetosMenuSO. Times
 * and costs come from the EspetosUpgradeSO that Awake takes from gameController, so Awake must run
 * before any lookup that reads upgrades. A level L reads index L-1 of each table. UpgradeItem
 * spends coins, raises a PlayerData level, reports the purchase and refreshes the recommendation;
 * CanUpgradeItem caps each level at the length of its cost table.
 */
using UnityEngine;


public class EspetosShopManager : ShopManager
{
    [Space]
    [Header("Espetos Shop")]
    [SerializeField] private EspetosMenuSO menu;
    /// <summary>
    /// Cook-time, refill-time and upgrade-cost tables; null until Awake assigns them.
    /// </summary>
    private EspetosUpgradeSO upgrades;

    // Awake
    protected override void Awake()
    {
        base.Awake();
        // The cast throws if CurrentUpgrades is another type; a null value passes here and fails
        // later, at the first table read.
        upgrades = (EspetosUpgradeSO)gameController.CurrentUpgrades;        
    }

    // Item name
    protected override string ItemName(ShopItems shopItems)
    {
        // Items that match no case get this empty string.
        string name = string.Empty;

        // Several keys do not follow the enum names (the Fish items use Squid keys, and FishOnions
        // uses OnionsAndPeppers), so look keys up by their string, not by the item name.
        switch (shopItems) {
            case ShopItems.FishGrill:  name = "Shop_Ingredient_SquidGrill"; break;
            case ShopItems.FishDish:   name = "Shop_Ingredient_SquidDishes"; break;
            case ShopItems.Fish:       name = "Shop_Ingredient_Squid"; break;
            case ShopItems.FishPotatoes: name = "Shop_Ingredient_SquidPotatoes"; break;
            case ShopItems.FishOnions: name = "Shop_Ingredient_OnionsAndPeppers"; break;
            case ShopItems.EspetosBoat: name = "Shop_Ingredient_Boat"; break;
            case ShopItems.Espetos:    name = "Shop_Ingredient_Sardines"; break;
            case ShopItems.EspetosLemon: name = "Shop_Ingredient_Lemon"; break;
            case ShopItems.EspetosDish:  name = "Shop_Ingredient_SardinesDish";break;
            case ShopItems.BoqueronesFryer:name = "Shop_Ingredient_BoqueronesFryer";break;
            case ShopItems.Boquerones: name = "Shop_Ingredient_Boquerones";break;
            case ShopItems.BoqueronesSalad: name = "Shop_Ingredient_BoqueronesSalad";break;
            case ShopItems.GazpachoBowl:name = "Shop_Ingredient_GazpachoBowl";break;
            case ShopItems.Gazpacho: name = "Shop_Ingredient_Gazpacho";break;
            case ShopItems.GazpachoGarrison:name = "Shop_Ingredient_GazpachoGarrison";break;
        }

        return name;
    }

    // Item sell
    protected override int ItemSell(ShopItems shopItems, int level)
    {
        // Items without a price table, such as the grill, plates, boat, fryer and bowl, sell for
        // 0.
        int value = 0;
        // Clamps level 0 or below to 1, so the lookup reads index 0. Example: level 0 reads
        // Fish[0], and level 3 reads Fish[2]. Levels above the table length are not clamped, so
        // callers must stay within the table.
        level = (level - 1) < 0  ? 1 : level;
        switch (shopItems) {            
            case ShopItems.Fish:         value = menu.Fish[level - 1]; break;
            case ShopItems.FishPotatoes: value = menu.FishPotatoes[level - 1]; break;
            case ShopItems.FishOnions:   value = menu.FishOnions[level - 1]; break;
            case ShopItems.Espetos:     value = menu.Espetos[level - 1]; break;
            case ShopItems.EspetosLemon: value = menu.EspetosLemon[level - 1]; break;
            case ShopItems.Boquerones:   value = menu.Boquerones[level - 1];break;
            case ShopItems.BoqueronesSalad: value = menu.BoqueronesSalad[level - 1];break;
            case ShopItems.Gazpacho: value = menu.Gazpacho[level - 1];break;
            case ShopItems.GazpachoGarrison: value = menu.GazpachoGarrison[level - 1];break;
        }
        return value;
    }

    // Item current quantity
    protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        // Ingredient items and unlisted items report 0.
        int quantity = 0;

        switch (shopItems) {            
            // Only equipment items report a quantity, and it equals their level: a FishDish at
            // level 3 gives 3.
            case ShopItems.FishDish:     quantity = level; break;
            case ShopItems.FishGrill: quantity = level; break;
            case ShopItems.EspetosBoat: quantity = level; break;
            case ShopItems.EspetosDish:  quantity = level; break;
            case ShopItems.BoqueronesFryer: quantity = level;break;
            case ShopItems.GazpachoBowl: quantity = level;break;
        }

        return quantity;
    }

   
    // Item time
    protected override int ItemTime(ShopItems shopItems, int level)
    {
         int time = 0;
        // Same clamp as ItemSell: a level of 0 or below reads index 0.
        level = (level - 1) < 0 ? 1 : level;
        switch (shopItems) {            
            // Only the grill, boat, fryer and bowl have times; every other item gives 0. Example:
            // FishGrill at level 2 reads CookTimeFishGrill[1]. The gazpacho bowl reads a refill
            // table instead of a cook table.
            case ShopItems.FishGrill:  time = upgrades.CookTimeFishGrill[level - 1];break;
            case ShopItems.EspetosBoat: time = upgrades.CookTimeEspetos[level - 1];break;
            case ShopItems.BoqueronesFryer: time = upgrades.CookTimeBoquerones[level - 1];break;
            case ShopItems.GazpachoBowl: time = upgrades.RefillTimeGazpacho[level - 1];break;
            
        }
        
        return time;
    }

    // Item block
    public override int ItemBlock(ShopItems shopItems)
    {
        // Returns the GameConstants lock value while an item's level is 0, and 0 once it is owned;
        // items without a case are never locked.
        int block = 0;

        switch (shopItems) {            
            case ShopItems.FishPotatoes:
                // The lock value is read before the unlock check below, so the call that unlocks
                // an item still returns the lock value, and only the next call returns 0. This
                // query therefore writes PlayerData as a side effect.
                block = PlayerData.fishPotatoesLevel == 0 ? GameConstants.UNLOCK_MALAGA_FISHPOTATOES : 0;
                // Once the last unlocked level reaches 2, the item is granted at level 1 without
                // payment. The other thresholds below are 17 for onions, 7 for lemon, 12 for
                // boquerones and fryer, 22 for salad and 19 for garrison.
                if (PlayerData.GetLastLevelUnlock() >= 2 && PlayerData.fishPotatoesLevel == 0) {
                    PlayerData.fishPotatoesLevel = 1;
                }
                break;
            case ShopItems.FishOnions:
                block = PlayerData.fishOnionsLevel == 0 ? GameConstants.UNLOCK_MALAGA_FISHONIONS : 0;
                if (PlayerData.GetLastLevelUnlock() >= 17 && PlayerData.fishOnionsLevel == 0) {
                    PlayerData.fishOnionsLevel = 1;
                }
                break;
            case ShopItems.EspetosLemon:
                block = PlayerData.espetoLemonLevel == 0 ? GameConstants.UNLOCK_MALAGA_ESPETOSLEMON : 0;
                if (PlayerData.GetLastLevelUnlock() >= 7 && PlayerData.espetoLemonLevel == 0) {
                    PlayerData.espetoLemonLevel = 1;
                }
                break;            
            // Unlocking here sets only boqueronesLevel; the fryer has its own case and field.
            case ShopItems.Boquerones:
                block = PlayerData.boqueronesLevel == 0 ? GameConstants.UNLOCK_MALAGA_BOQUERONES : 0;
                if (PlayerData.GetLastLevelUnlock() >= 12 && PlayerData.boqueronesLevel == 0) {
                    PlayerData.boqueronesLevel = 1;
                }
                break;
            case ShopItems.BoqueronesSalad:
                block = PlayerData.boqueronesSaladLevel == 0 ? GameConstants.UNLOCK_MALAGA_BOQUERONESALAD : 0;
                if (PlayerData.GetLastLevelUnlock() >= 22 && PlayerData.boqueronesSaladLevel == 0) {
                    PlayerData.boqueronesSaladLevel = 1;
                }
                break;
            // Shares the threshold 12 with Boquerones but checks its own level field, so each item
            // is unlocked by its own call.
            case ShopItems.BoqueronesFryer:
                block = PlayerData.boqueronesFryerLevel == 0 ? GameConstants.UNLOCK_MALAGA_BOQUERONESFRYER : 0;
                if (PlayerData.GetLastLevelUnlock() >= 12 && PlayerData.boqueronesFryerLevel == 0) {
                    PlayerData.boqueronesFryerLevel = 1;
                }
                break;
            // The last locked item; Gazpacho and GazpachoBowl have no case and so are never locked
            // by this method.
            case ShopItems.GazpachoGarrison:
                block = PlayerData.gazpachoGarrisonLevel == 0 ? GameConstants.UNLOCK_MALAGA_GAZPACHOGARRISON : 0;
                if (PlayerData.GetLastLevelUnlock() >= 19 && PlayerData.gazpachoGarrisonLevel == 0) {
                    PlayerData.gazpachoGarrisonLevel = 1;
                }
                break;
        }

        return block;
    }

    // Item cost
    public override int ItemCost(ShopItems shopItems, int level)
    {
        // Index level-1 is the price of the step from level L to L+1. Unlike ItemSell, the level
        // is not clamped here, so callers must pass 1 or more. Example: CostUpgradeFish {50, 120}
        // makes level 1 cost 50 and level 2 cost 120. Unlisted items cost 0.
        int cost = 0;
        switch (shopItems) {
            case ShopItems.Fish:                cost = upgrades.CostUpgradeFish[level - 1]; break;
            case ShopItems.FishPotatoes:        cost = upgrades.CostUpgradeFishPotatoes[level - 1]; break;
            case ShopItems.FishOnions:          cost = upgrades.CostUpgradeFishOnions[level - 1]; break;
            case ShopItems.FishGrill:           cost = upgrades.CostUpgradeFishGrill[level - 1]; break;
            case ShopItems.FishDish:            cost = upgrades.CostUpgradeFishDish[level - 1]; break;
            case ShopItems.Espetos:             cost = upgrades.CostUpgradeEspetos[level - 1]; break;
            case ShopItems.EspetosLemon:        cost = upgrades.CostUpgradeEspetosLemon[level - 1]; break;
            case ShopItems.EspetosBoat:         cost = upgrades.CostUpgradeEspetosBoat[level - 1];break;
            case ShopItems.EspetosDish:         cost = upgrades.CostUpgradeEspetosDish[level - 1];break;
            case ShopItems.Boquerones:          cost = upgrades.CostUpgradeBoquerones[level - 1];break;
            case ShopItems.BoqueronesFryer:     cost = upgrades.CostUpgradeBoqueronesFryer[level - 1];break;
            case ShopItems.BoqueronesSalad:     cost = upgrades.CostUpgradeBoqueronesSalad[level -1]; break;
            case ShopItems.Gazpacho:            cost = upgrades.CostUpgradeGazpacho[level-1];break;
            case ShopItems.GazpachoBowl:        cost = upgrades.CostUpgradeGazpachoBowl[level-1];break;
            case ShopItems.GazpachoGarrison:    cost = upgrades.CostUpgradeGazpachoGarrison[level - 1];break; 
        }
        return cost;
    }

    // Item level
    public override int ItemLevel(ShopItems shopItems)
    {
        // Reads the stored PlayerData level, where 0 means not yet owned; unlisted items report 0.
        int itemLevel = 0;        
        switch (shopItems) {
            case ShopItems.Fish:                itemLevel = PlayerData.fishLevel; break;
            case ShopItems.FishPotatoes:        itemLevel = PlayerData.fishPotatoesLevel; break;
            case ShopItems.FishOnions:          itemLevel = PlayerData.fishOnionsLevel; break;
            case ShopItems.FishGrill:           itemLevel = PlayerData.fishGrillLevel; break;
            case ShopItems.FishDish:            itemLevel = PlayerData.fishDishLevel; break;
            case ShopItems.Espetos:             itemLevel = PlayerData.espetoLevel; break;
            case ShopItems.EspetosLemon:        itemLevel = PlayerData.espetoLemonLevel; break;
            case ShopItems.EspetosBoat:         itemLevel = PlayerData.espetoBoatLevel; break;
            case ShopItems.EspetosDish:         itemLevel = PlayerData.espetoDishLevel; break;
            case ShopItems.Boquerones:          itemLevel = PlayerData.boqueronesLevel; break;
            case ShopItems.BoqueronesFryer:     itemLevel = PlayerData.boqueronesFryerLevel; break;
            case ShopItems.BoqueronesSalad:     itemLevel = PlayerData.boqueronesSaladLevel; break;
            case ShopItems.Gazpacho:            itemLevel = PlayerData.gazpachoLevel; break;
            case ShopItems.GazpachoBowl:        itemLevel = PlayerData.gazpachoBowlLevel; break;
            case ShopItems.GazpachoGarrison:    itemLevel = PlayerData.gazpachoGarrisonLevel; break;

        }
        return itemLevel;
    }

    // Upgrade item
    public override bool UpgradeItem(ShopItems shopItems)
    {
        // Stays false when coins fall short or when the item has no case.
        bool upgrade = false;

        switch (shopItems) {
            case ShopItems.Fish:
                // The price is the cost table at index current level minus 1, read again for the
                // removal. This needs a level of at least 1 and no higher than the table length,
                // which CanUpgradeItem bounds from above. Example: fishLevel 2, CostUpgradeFish
                // {50, 120, 300}, 150 coins: 120 ≤ 150, so 120 is removed and fishLevel becomes 3.
                if (upgrades.CostUpgradeFish[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFish[ItemLevel(shopItems) - 1]);
                    // The level rises before UpgradeProduct and the report run, so both see the
                    // new level.
                    PlayerData.fishLevel++;
                    // The upgrade panel is hidden before UpgradeProduct runs.
                    upgradePanel.gameObject.SetActive(false);                    
                    UpgradeProduct(shopItems);
                    // Reports a fixed first argument of 1 and a second argument unique to each
                    // item, from 1 to 15, together with the new level and the shop's upgradeCoins,
                    // upgradeRollers and clickRecommended values.
                    firebaseManager.UpgradeShopItem(1, 1, PlayerData.fishLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.FishDish:
                // The remaining cases repeat the Fish steps with their own cost table, PlayerData
                // field and report number; keep all four steps in this order when adding an item.
                if (upgrades.CostUpgradeFishDish[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFishDish[ItemLevel(shopItems) - 1]);
                    PlayerData.fishDishLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 2, PlayerData.fishDishLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.FishGrill:
                // For equipment such as the grill, the new level also sets its ItemCurrentQuantity
                // and ItemTime index.
                if (upgrades.CostUpgradeFishGrill[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFishGrill[ItemLevel(shopItems) - 1]);
                    PlayerData.fishGrillLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 3, PlayerData.fishGrillLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.FishPotatoes:
                if (upgrades.CostUpgradeFishPotatoes[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFishPotatoes[ItemLevel(shopItems) - 1]);
                    PlayerData.fishPotatoesLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 4, PlayerData.fishPotatoesLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.FishOnions:
                if (upgrades.CostUpgradeFishOnions[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFishOnions[ItemLevel(shopItems) - 1]);
                    PlayerData.fishOnionsLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 5, PlayerData.fishOnionsLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.Espetos:
                // Raising espetoLevel here does not touch the boat or plate levels, even though
                // UnlockModules grants all three together.
                if (upgrades.CostUpgradeEspetos[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeEspetos[ItemLevel(shopItems) - 1]);
                    PlayerData.espetoLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 6, PlayerData.espetoLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.EspetosLemon:
                if (upgrades.CostUpgradeEspetosLemon[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeEspetosLemon[ItemLevel(shopItems) - 1]);
                    PlayerData.espetoLemonLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 7, PlayerData.espetoLemonLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.EspetosBoat:
                if (upgrades.CostUpgradeEspetosBoat[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeEspetosBoat[ItemLevel(shopItems) - 1]);
                    PlayerData.espetoBoatLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 8, PlayerData.espetoBoatLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.EspetosDish:
                if (upgrades.CostUpgradeEspetosDish[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeEspetosDish[ItemLevel(shopItems) - 1]);
                    PlayerData.espetoDishLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 9, PlayerData.espetoDishLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.BoqueronesFryer:
                if (upgrades.CostUpgradeBoqueronesFryer[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeBoqueronesFryer[ItemLevel(shopItems) - 1]);
                    PlayerData.boqueronesFryerLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 10, PlayerData.boqueronesFryerLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.Boquerones:
                // Spending and raising apply only to boqueronesLevel; the fryer is upgraded
                // through its own case.
                if (upgrades.CostUpgradeBoquerones[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeBoquerones[ItemLevel(shopItems) - 1]);
                    PlayerData.boqueronesLevel ++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 11, PlayerData.boqueronesLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.BoqueronesSalad:
                if (upgrades.CostUpgradeBoqueronesSalad[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeBoqueronesSalad[ItemLevel(shopItems) - 1]);
                    PlayerData.boqueronesSaladLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 12, PlayerData.boqueronesSaladLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.Gazpacho:
                if (upgrades.CostUpgradeGazpacho[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeGazpacho[ItemLevel(shopItems) - 1]);
                    PlayerData.gazpachoLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 13, PlayerData.gazpachoLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.GazpachoBowl:
                // The bowl level also drives RefillTimeGazpacho through ItemTime.
                if (upgrades.CostUpgradeGazpachoBowl[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeGazpachoBowl[ItemLevel(shopItems) - 1]);
                    PlayerData.gazpachoBowlLevel++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 14, PlayerData.gazpachoBowlLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
            case ShopItems.GazpachoGarrison:
                // Last case; its report number 15 is the highest used here.
                if (upgrades.CostUpgradeGazpachoGarrison[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins()) {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeGazpachoGarrison[ItemLevel(shopItems) - 1]);
                    PlayerData.gazpachoGarrisonLevel ++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);
                    firebaseManager.UpgradeShopItem(1, 15, PlayerData.gazpachoGarrisonLevel, upgradeCoins, upgradeRollers, clickRecommended);
                    upgrade = true;
                }
                break;
        }
        // Runs after every call, whether or not the upgrade went through.
        UpdateRecommened();
        return upgrade;
    }

    // Can upgrade item
    public override bool CanUpgradeItem(ShopItems shopItems)
    {
        // Items without a case pass this check.
        bool canUpgrade = true;

        switch (shopItems) {
            case ShopItems.Fish:
                // level < Length + 1 is the same as level ≤ Length: with three costs, levels 1 to
                // 3 can still buy, and level 4 is the cap. Level 0 also passes, so ownership is
                // not checked here.
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeFish.Length + 1;
                break;
            case ShopItems.FishDish:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeFishDish.Length + 1;
                break;
            case ShopItems.FishGrill:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeFishGrill.Length + 1;
                break;
            case ShopItems.FishPotatoes:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeFishPotatoes.Length + 1;
                break;
            case ShopItems.FishOnions:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeFishOnions.Length + 1;
                break;
            case ShopItems.Espetos:
                // Same cap rule; the espeto cap depends only on CostUpgradeEspetos, not on the
                // boat or plate tables.
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeEspetos.Length + 1;
                break;
            case ShopItems.EspetosBoat:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeEspetosBoat.Length + 1;
                break;
            case ShopItems.EspetosDish:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeEspetosDish.Length + 1;
                break;
            case ShopItems.EspetosLemon:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeEspetosLemon.Length + 1;
                break;
            case ShopItems.Boquerones:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBoquerones.Length + 1;
                break;
            case ShopItems.BoqueronesFryer:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBoqueronesFryer.Length + 1;
                break;
            case ShopItems.BoqueronesSalad:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeBoqueronesSalad.Length + 1;
                break;
            case ShopItems.Gazpacho:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeGazpacho.Length + 1;
                break;
            // Each cap uses the same cost table that UpgradeItem indexes for that item, so the two
            // methods stay consistent only while they read matching tables.
            case ShopItems.GazpachoGarrison:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeGazpachoGarrison.Length + 1;
                break;
            case ShopItems.GazpachoBowl:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeGazpachoBowl.Length + 1;
                break;
        }
        // This value only bounds the level; it does not check coins, which UpgradeItem does.
        return canUpgrade;
    }
}
