/*
 * Supplies the per-item data and actions for a shop of paella-menu ingredients and equipment,
 * answering the lookups that the ShopManager base class declares. Each method switches on a
 * ShopItems value and reads one of three sources: an upgrade level stored on PlayerData, a
 * sell-price table in the menu asset, or a cost or time table in the upgrades asset. A stored
 * level of L reads table entry L - 1. Awake casts both assets from the inherited gameController,
 * so every table lookup depends on Awake having run. ItemBlock also grants items once the player's
 * last unlocked level reaches a threshold, and UpgradeItem spends coins, raises the stored level
 * and reports the change through firebaseManager.
 */
using UnityEngine;

/// <summary>
/// Subclass of ShopManager whose overrides map each shop item onto its own PlayerData level field
/// and its own asset tables. An item with no case in a given switch gets that method's initial
/// value.
/// </summary>
public class PaellaShopManager : ShopManager
{
    /// <summary>
    /// Sell-price tables indexed by level minus one. Assigned once in Awake and read only by
    /// ItemSell.
    /// </summary>
    private PaellaMenuSO menu;
    /// <summary>
    /// Cost tables and cook or refill time tables, indexed by level minus one. Assigned in Awake
    /// and read by ItemTime, ItemCost, UpgradeItem and CanUpgradeItem.
    /// </summary>
    private PaellaUpgradeSO upgrades;

    /// <summary>
    /// Resolves the two asset tables, then runs the Rice unlock check once, so a qualifying player
    /// already holds rice and the grill when the shop is first queried.
    /// </summary>
    protected override void Awake()
    {
        // Base setup runs before the casts below read the inherited gameController.
        base.Awake();
        // Explicit casts, so a current menu or upgrade asset of another type throws
        // InvalidCastException here instead of failing later at a table lookup.
        menu = (PaellaMenuSO)gameController.CurrentMenu;
        upgrades = (PaellaUpgradeSO)gameController.CurrentUpgrades;

        // Called only for its side effect; the returned unlock value is discarded. If the last
        // unlocked level is 40 or more and paellaRice is still 0, both paellaGrill and paellaRice
        // become 1 at startup.
        ItemBlock(ShopItems.Rice);
    }

    /// <summary>
    /// Maps an item to its string key. For example, ShopItems.Fideua gives
    /// "Shop_Ingredient_Fideua", and an item with no case keeps the initial value set below.
    /// </summary>
    protected override string ItemName(ShopItems shopItems)
    {
        string itemName = string.Empty;

        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                itemName = "Shop_Ingredient_PaellaPan";
                break;
            case ShopItems.Rice:
                itemName = "Shop_Ingredient_Rice";
                break;
            case ShopItems.Fideua:
                itemName = "Shop_Ingredient_Fideua";
                break;
            case ShopItems.PaellaChicken:
                itemName = "Shop_Ingredient_PaellaChicken";
                break;
            case ShopItems.PaellaShellfish:
                itemName = "Shop_Ingredient_PaellaShellfish";
                break;
            case ShopItems.PaellaVegetables:
                itemName = "Shop_Ingredient_PaellaVegetables";
                break;
            // PaellaRabbit's key ends in Meat, so keys cannot be built from the enum names and
            // must be looked up case by case.
            case ShopItems.PaellaRabbit:
                itemName = "Shop_Ingredient_PaellaMeat";
                break;
            case ShopItems.OllaValencianaPot:
                itemName = "Shop_Ingredient_ValencianPot";
                break;
            case ShopItems.OllaValencianaIngredients:
                itemName = "Shop_Ingredient_ValencianPotIngredients";
                break;
            case ShopItems.OllaValencianaPotatoes:
                itemName = "Shop_Ingredient_ValencianPotPotatoes";
                break;
            case ShopItems.OllaValencianaCarrot:
                itemName = "Shop_Ingredient_ValencianPotCarrot";
                break;
            case ShopItems.CocaDeLlandaFurnace:
                itemName = "Shop_Ingredient_Oven";
                break;
            case ShopItems.CocaDeLlanda:
                itemName = "Shop_Ingredient_CocaLlanda";
                break;
            case ShopItems.PaellaDrink:
                itemName = "Shop_Ingredient_Juice";
                break;
            case ShopItems.PaellaDrinkMachine:
                itemName = "Shop_Ingredient_Squeezer";
                break;
        }

        return itemName;
    }

    /// <summary>
    /// Returns the menu sell price of an ingredient at a level. Only ingredient items have a case;
    /// the grill, pot, furnace and drink machine fall through and return 0.
    /// </summary>
    protected override int ItemSell(ShopItems shopItems, int level)
    {
        int itemSell = 0;

        // Levels below 1 are raised to 1 so the index below is never negative: level 0 becomes 1
        // and reads entry 0, while level 3 reads entry 2. The caller must keep level at or below
        // the table length, or the index is out of range.
        level = (level - 1) < 0 ? 1 : level;

        // Each ingredient reads its own table on the menu asset, all indexed the same way.
        switch (shopItems)
        {
            case ShopItems.Rice:
                itemSell = menu.Rice[level - 1];
                break;
            case ShopItems.Fideua:
                itemSell = menu.Fideua[level - 1];
                break;
            case ShopItems.PaellaChicken:
                itemSell = menu.Chicken[level - 1];
                break;
            case ShopItems.PaellaShellfish:
                itemSell = menu.Shellfish[level - 1];
                break;
            case ShopItems.PaellaVegetables:
                itemSell = menu.Vegetables[level - 1];
                break;
            case ShopItems.PaellaRabbit:
                itemSell = menu.Rabbit[level - 1];
                break;
            case ShopItems.OllaValencianaIngredients:
                itemSell = menu.Ingredients[level - 1];
                break;
            case ShopItems.OllaValencianaPotatoes:
                itemSell = menu.Potatoes[level - 1];
                break;
            case ShopItems.OllaValencianaCarrot:
                itemSell = menu.Carrot[level - 1];
                break;
            case ShopItems.CocaDeLlanda:
                itemSell = menu.CocaDeLlanda[level - 1];
                break;
            case ShopItems.PaellaDrink:
                itemSell = menu.Drink[level - 1];
                break;
        }

        return itemSell;
    }

    /// <summary>
    /// For the four equipment items, the quantity equals the level passed in; for example, a
    /// level-3 grill yields 3. Every other item yields 0.
    /// </summary>
    protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        int quantity = 0;

        // Ingredients have no case here, so only equipment reports a nonzero quantity.
        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                quantity = level;
                break;

            case ShopItems.OllaValencianaPot:
                quantity = level;
                break;

            case ShopItems.CocaDeLlandaFurnace:
                quantity = level;
                break;

            case ShopItems.PaellaDrinkMachine:
                quantity = level;
                break;
        }

        return quantity;
    }

    /// <summary>
    /// Returns the cook or refill time of an equipment item at a level, read from the matching
    /// upgrades table. Ingredient items have no case and return 0.
    /// </summary>
    protected override int ItemTime(ShopItems shopItems, int level)
    {
        int time = 0;

        // Same clamp as ItemSell: level 0 or below reads entry 0, and level 2 reads entry 1.
        level = (level - 1) < 0 ? 1 : level;

        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                time = upgrades.CookTimePaella[level - 1];
                break;

            case ShopItems.OllaValencianaPot:
                time = upgrades.CookTimeOllaValenciana[level - 1];
                break;

            case ShopItems.CocaDeLlandaFurnace:
                time = upgrades.CookTimeCocaDeLlanda[level - 1];
                break;

            case ShopItems.PaellaDrinkMachine:
                // The drink machine reads a refill table; the other three equipment items read
                // cook-time tables.
                time = upgrades.RefillTimeDrink[level - 1];
                break;
        }

        return time;
    }


    /// <summary>
    /// Returns the unlock requirement for an item that is still locked (stored level 0), or 0 once
    /// it is owned. As a side effect, it grants the item at level 1 when
    /// PlayerData.GetLastLevelUnlock() has reached that item's threshold. A grant therefore happens
    /// only when this method is called for that particular item.
    /// </summary>
    public override int ItemBlock(ShopItems shopItems)
    {
        // PaellaGrill has no case, so it always reports 0 here; its only grant in this method is
        // inside the Rice branch.
        int itemBlock = 0;

        switch (shopItems)
        {
            case ShopItems.Rice:
                // The return value is fixed before the grant below, so the call that grants rice
                // still returns UNLOCK_PAELLA_RICE, and only later calls return 0.
                itemBlock = PlayerData.paellaRice == 0 ? GameConstants.UNLOCK_PAELLA_RICE : 0;
                // Worked case: with a last unlocked level of 40 and paellaRice at 0, both fields
                // below become 1. The == 0 test keeps an already raised rice level from being
                // reset.
                if (PlayerData.GetLastLevelUnlock() >= 40 && PlayerData.paellaRice == 0)
                {
                    // This is the only place in this class that sets paellaGrill outside
                    // UpgradeItem.
                    PlayerData.paellaGrill = 1;
                    PlayerData.paellaRice = 1;
                }
                break;
            // Each remaining branch follows the Rice pattern with its own threshold on the last
            // unlocked level. The thresholds are 43 for fideua, 40 for chicken, rabbit and both
            // drink items, 64 for shellfish, 45 for vegetables, 41 for the pot and its
            // ingredients, 47 for potatoes, 55 for carrot, and 51 for coca de llanda and its
            // furnace.
            case ShopItems.Fideua:
                itemBlock = PlayerData.paellaFideua == 0 ? GameConstants.UNLOCK_PAELLA_FIDEUA : 0;
                if (PlayerData.GetLastLevelUnlock() >= 43 && PlayerData.paellaFideua == 0)
                    PlayerData.paellaFideua = 1;
                break;
            case ShopItems.PaellaChicken:
                itemBlock = PlayerData.paellaChicken == 0 ? GameConstants.UNLOCK_PAELLA_CHICKEN : 0;

                if (PlayerData.GetLastLevelUnlock() >= 40 && PlayerData.paellaChicken == 0)
                    PlayerData.paellaChicken = 1;
                break;
            case ShopItems.PaellaShellfish:
                itemBlock = PlayerData.paellaShellfish == 0 ? GameConstants.UNLOCK_PAELLA_SHELLFISH : 0;
                if (PlayerData.GetLastLevelUnlock() >= 64 && PlayerData.paellaShellfish == 0)
                    PlayerData.paellaShellfish = 1;
                break;
            case ShopItems.PaellaVegetables:
                itemBlock = PlayerData.paellaVegetables == 0 ? GameConstants.UNLOCK_PAELLA_VEGETABLES : 0;
                if (PlayerData.GetLastLevelUnlock() >= 45 && PlayerData.paellaVegetables == 0)
                    PlayerData.paellaVegetables = 1;
                break;
            case ShopItems.PaellaRabbit:
                itemBlock = PlayerData.paellaRabbit == 0 ? GameConstants.UNLOCK_PAELLA_RABBIT : 0;
                if (PlayerData.GetLastLevelUnlock() >= 40 && PlayerData.paellaRabbit == 0)
                    PlayerData.paellaRabbit = 1;
                break;
            case ShopItems.OllaValencianaPot:
                // The pot and its ingredients share UNLOCK_PAELLA_OLLAVALENCIANA and threshold 41,
                // but each field is granted only when ItemBlock is called for that item.
                itemBlock = PlayerData.ollaValencianaPot == 0 ? GameConstants.UNLOCK_PAELLA_OLLAVALENCIANA : 0;
                if (PlayerData.GetLastLevelUnlock() >= 41 && PlayerData.ollaValencianaPot == 0)
                    PlayerData.ollaValencianaPot = 1;
                break;
            case ShopItems.OllaValencianaIngredients:
                itemBlock = PlayerData.ollaValencianaIngredientes == 0 ? GameConstants.UNLOCK_PAELLA_OLLAVALENCIANA : 0;
                if (PlayerData.GetLastLevelUnlock() >= 41 && PlayerData.ollaValencianaIngredientes == 0)
                    PlayerData.ollaValencianaIngredientes = 1;
                break;
            case ShopItems.OllaValencianaPotatoes:
                itemBlock = PlayerData.ollaValencianaPotatoes == 0 ? GameConstants.UNLOCK_PAELLA_OLLAVALENCIANA_POTATOES : 0;
                if (PlayerData.GetLastLevelUnlock() >= 47 && PlayerData.ollaValencianaPotatoes == 0)
                    PlayerData.ollaValencianaPotatoes = 1;
                break;
            case ShopItems.OllaValencianaCarrot:
                itemBlock = PlayerData.ollaValencianaCarrot == 0 ? GameConstants.UNLOCK_PAELLA_OLLAVALENCIANA_CARROT : 0;
                if (PlayerData.GetLastLevelUnlock() >= 55 && PlayerData.ollaValencianaCarrot == 0)
                    PlayerData.ollaValencianaCarrot = 1;
                break;
            case ShopItems.CocaDeLlanda:
                itemBlock = PlayerData.cocaDeLlanda == 0 ? GameConstants.UNLOCK_PAELLA_COCADELLANDA : 0;
                if (PlayerData.GetLastLevelUnlock() >= 51 && PlayerData.cocaDeLlanda == 0)
                    PlayerData.cocaDeLlanda = 1;
                break;
            case ShopItems.CocaDeLlandaFurnace:
                // The furnace shares the coca de llanda constant and threshold 51, so both report
                // the same requirement while locked.
                itemBlock = PlayerData.cocaDeLlandaFurnace == 0 ? GameConstants.UNLOCK_PAELLA_COCADELLANDA : 0;
                if (PlayerData.GetLastLevelUnlock() >= 51 && PlayerData.cocaDeLlandaFurnace == 0)
                    PlayerData.cocaDeLlandaFurnace = 1;
                break;
            case ShopItems.PaellaDrink:
                itemBlock = PlayerData.paellaDrink == 0 ? GameConstants.UNLOCK_PAELLA_DRINK : 0;
                if (PlayerData.GetLastLevelUnlock() >= 40 && PlayerData.paellaDrink == 0)
                    PlayerData.paellaDrink = 1;
                break;
            case ShopItems.PaellaDrinkMachine:
                // The drink machine shares UNLOCK_PAELLA_DRINK and threshold 40 with the drink
                // itself.
                itemBlock = PlayerData.paellaDrinkMachine == 0 ? GameConstants.UNLOCK_PAELLA_DRINK : 0;
                if (PlayerData.GetLastLevelUnlock() >= 40 && PlayerData.paellaDrinkMachine == 0)
                    PlayerData.paellaDrinkMachine = 1;
                break;
        }

        return itemBlock;
    }

    /// <summary>
    /// Returns the coin cost to go from the given level to the next, read at entry level - 1 of
    /// that item's cost table; for example, level 1 reads entry 0. Level is not clamped here, so it
    /// must be between 1 and the table length; items with no case cost 0.
    /// </summary>
    public override int ItemCost(ShopItems shopItems, int level)
    {
        int itemCost = 0;

        // The table chosen for each item matches the one used by UpgradeItem and CanUpgradeItem,
        // so a displayed cost, the amount charged and the max-level check all agree.
        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                itemCost = upgrades.CostUpgradePaellaGrill[level - 1];
                break;
            case ShopItems.Rice:
                itemCost = upgrades.CostUpgradeRice[level - 1];
                break;
            case ShopItems.Fideua:
                itemCost = upgrades.CostUpgradeFideua[level - 1];
                break;
            case ShopItems.PaellaChicken:
                itemCost = upgrades.CostUpgradeChicken[level - 1];
                break;
            case ShopItems.PaellaShellfish:
                itemCost = upgrades.CostUpgradeShellfish[level - 1];
                break;
            case ShopItems.PaellaVegetables:
                itemCost = upgrades.CostUpgradeVegetables[level - 1];
                break;
            case ShopItems.PaellaRabbit:
                itemCost = upgrades.CostUpgradeRabbit[level - 1];
                break;
            case ShopItems.OllaValencianaPot:
                itemCost = upgrades.CostUpgradeOllaValencianaPot[level - 1];
                break;
            case ShopItems.OllaValencianaIngredients:
                itemCost = upgrades.CostUpgradeOllaValencianaIngredients[level - 1];
                break;
            case ShopItems.OllaValencianaPotatoes:
                itemCost = upgrades.CostUpgradeOllaValencianaPotatoes[level - 1];
                break;
            case ShopItems.OllaValencianaCarrot:
                itemCost = upgrades.CostUpgradeOllaValencianaCarrot[level - 1];
                break;
            case ShopItems.CocaDeLlandaFurnace:
                itemCost = upgrades.CostUpgradeCocaDeLlandaFurnace[level - 1];
                break;
            case ShopItems.CocaDeLlanda:
                itemCost = upgrades.CostUpgradeCocaDeLlanda[level - 1];
                break;
            case ShopItems.PaellaDrink:
                itemCost = upgrades.CostUpgradePaellaDrink[level - 1];
                break;
            case ShopItems.PaellaDrinkMachine:
                itemCost = upgrades.CostUpgradePaellaDrinkMachine[level - 1];
                break;
        }

        return itemCost;
    }

    /// <summary>
    /// Reads the stored level directly from PlayerData. A value of 0 means the item is not yet
    /// owned, since ItemBlock treats 0 as locked and grants at 1.
    /// </summary>
    public override int ItemLevel(ShopItems shopItems)
    {
        int itemLevel = 0;

        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                itemLevel = PlayerData.paellaGrill;
                break;
            case ShopItems.Rice:
                itemLevel = PlayerData.paellaRice;
                break;
            case ShopItems.Fideua:
                itemLevel = PlayerData.paellaFideua;
                break;
            case ShopItems.PaellaChicken:
                itemLevel = PlayerData.paellaChicken;
                break;
            case ShopItems.PaellaShellfish:
                itemLevel = PlayerData.paellaShellfish;
                break;
            case ShopItems.PaellaVegetables:
                itemLevel = PlayerData.paellaVegetables;
                break;
            case ShopItems.PaellaRabbit:
                itemLevel = PlayerData.paellaRabbit;
                break;
            case ShopItems.OllaValencianaPot:
                itemLevel = PlayerData.ollaValencianaPot;
                break;
            case ShopItems.OllaValencianaIngredients:
                itemLevel = PlayerData.ollaValencianaIngredientes;
                break;
            case ShopItems.OllaValencianaPotatoes:
                itemLevel = PlayerData.ollaValencianaPotatoes;
                break;
            case ShopItems.OllaValencianaCarrot:
                itemLevel = PlayerData.ollaValencianaCarrot;
                break;
            case ShopItems.CocaDeLlandaFurnace:
                itemLevel = PlayerData.cocaDeLlandaFurnace;
                break;
            case ShopItems.CocaDeLlanda:
                itemLevel = PlayerData.cocaDeLlanda;
                break;
            case ShopItems.PaellaDrink:
                itemLevel = PlayerData.paellaDrink;
                break;
            case ShopItems.PaellaDrinkMachine:
                itemLevel = PlayerData.paellaDrinkMachine;
                break;
        }

        return itemLevel;
    }

    /// <summary>
    /// Attempts one level-up. If the cost at entry level - 1 is no more than the player's coins, it
    /// deducts that cost, increments the stored level, hides upgradePanel, calls UpgradeProduct,
    /// logs the new level and returns true; otherwise nothing changes and it returns false. Above
    /// the cost table's length the lookup is out of range, a state that CanUpgradeItem returning
    /// true rules out.
    /// </summary>
    public override bool UpgradeItem(ShopItems shopItems)
    {
        // Stays false when coins are short or the item has no case.
        bool upgrade = false;

        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                // Worked case: a grill at level 2 whose cost entry 1 is 500 passes with 600 coins
                // (500 <= 600), and the branch is skipped with 400 coins.
                if (upgrades.CostUpgradePaellaGrill[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    // ItemLevel still returns the old level here, so the amount deducted is the
                    // same entry that was just checked.
                    PlayerData.RemoveCoins(upgrades.CostUpgradePaellaGrill[ItemLevel(shopItems) - 1]);
                    // The increment comes after the deduction and before UpgradeProduct and the
                    // log, so both of those run with PlayerData already at the new level.
                    PlayerData.paellaGrill++;
                    // The panel is hidden only on a successful upgrade; a failed attempt leaves it
                    // open.
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    // Reports the new level along with the inherited upgradeCoins, upgradeRollers
                    // and clickRecommended values. The first argument is 2 in every branch, and
                    // the second is a distinct per-item number from 1 to 15 in case order.
                    firebaseManager.UpgradeShopItem(2, 1, PlayerData.paellaGrill, upgradeCoins, upgradeRollers, clickRecommended);

                    // Each later branch repeats these steps with its own cost table, PlayerData
                    // field and second log argument.
                    upgrade = true;
                }
                break;
            case ShopItems.Rice:
                if (upgrades.CostUpgradeRice[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeRice[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaRice++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 2, PlayerData.paellaRice, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.Fideua:
                if (upgrades.CostUpgradeFideua[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeFideua[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaFideua++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 3, PlayerData.paellaFideua, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.PaellaChicken:
                if (upgrades.CostUpgradeChicken[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeChicken[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaChicken++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 4, PlayerData.paellaChicken, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.PaellaShellfish:
                if (upgrades.CostUpgradeShellfish[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeShellfish[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaShellfish++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 5, PlayerData.paellaShellfish, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.PaellaVegetables:
                if (upgrades.CostUpgradeVegetables[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeVegetables[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaVegetables++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 6, PlayerData.paellaVegetables, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.PaellaRabbit:
                if (upgrades.CostUpgradeRabbit[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeRabbit[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaRabbit++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 7, PlayerData.paellaRabbit, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.OllaValencianaPot:
                if (upgrades.CostUpgradeOllaValencianaPot[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeOllaValencianaPot[ItemLevel(shopItems) - 1]);
                    PlayerData.ollaValencianaPot++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 8, PlayerData.ollaValencianaPot, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.OllaValencianaIngredients:
                if (upgrades.CostUpgradeOllaValencianaIngredients[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeOllaValencianaIngredients[ItemLevel(shopItems) - 1]);
                    PlayerData.ollaValencianaIngredientes++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 9, PlayerData.ollaValencianaIngredientes, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.OllaValencianaPotatoes:
                if (upgrades.CostUpgradeOllaValencianaPotatoes[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeOllaValencianaPotatoes[ItemLevel(shopItems) - 1]);
                    PlayerData.ollaValencianaPotatoes++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 10, PlayerData.ollaValencianaPotatoes, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.OllaValencianaCarrot:
                if (upgrades.CostUpgradeOllaValencianaCarrot[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeOllaValencianaCarrot[ItemLevel(shopItems) - 1]);
                    PlayerData.ollaValencianaCarrot++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 11, PlayerData.ollaValencianaCarrot, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.CocaDeLlandaFurnace:
                if (upgrades.CostUpgradeCocaDeLlandaFurnace[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeCocaDeLlandaFurnace[ItemLevel(shopItems) - 1]);
                    PlayerData.cocaDeLlandaFurnace++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 12, PlayerData.cocaDeLlandaFurnace, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.CocaDeLlanda:
                if (upgrades.CostUpgradeCocaDeLlanda[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradeCocaDeLlanda[ItemLevel(shopItems) - 1]);
                    PlayerData.cocaDeLlanda++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 13, PlayerData.cocaDeLlanda, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.PaellaDrink:
                if (upgrades.CostUpgradePaellaDrink[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradePaellaDrink[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaDrink++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 14, PlayerData.paellaDrink, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
            case ShopItems.PaellaDrinkMachine:
                if (upgrades.CostUpgradePaellaDrinkMachine[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
                {
                    PlayerData.RemoveCoins(upgrades.CostUpgradePaellaDrinkMachine[ItemLevel(shopItems) - 1]);
                    PlayerData.paellaDrinkMachine++;
                    upgradePanel.gameObject.SetActive(false);
                    UpgradeProduct(shopItems);

                    firebaseManager.UpgradeShopItem(2, 15, PlayerData.paellaDrinkMachine, upgradeCoins, upgradeRollers, clickRecommended);

                    upgrade = true;
                }
                break;
        }

        // True only after a branch has deducted coins and raised the level.
        return upgrade;
    }

    /// <summary>
    /// True while the stored level is at most the cost table's length, meaning a next-level cost
    /// entry exists. With a four-entry table, levels 1 to 4 can upgrade (reading entries 0 to 3)
    /// and level 5 cannot. Only the upper bound is tested, so level 0 also passes.
    /// </summary>
    public override bool CanUpgradeItem(ShopItems shopItems)
    {
        // Starts true, so an item with no case counts as upgradable; each of the fifteen items
        // handled in UpgradeItem has a case below.
        bool canUpgrade = true;

        switch (shopItems)
        {
            case ShopItems.PaellaGrill:
                // Length + 1 is the top level: the last cost entry pays for the step from level
                // Length to Length + 1.
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePaellaGrill.Length + 1;
                break;
            case ShopItems.Rice:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeRice.Length + 1;
                break;
            case ShopItems.Fideua:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeFideua.Length + 1;
                break;
            case ShopItems.PaellaChicken:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeChicken.Length + 1;
                break;
            case ShopItems.PaellaShellfish:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeShellfish.Length + 1;
                break;
            case ShopItems.PaellaVegetables:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeVegetables.Length + 1;
                break;
            case ShopItems.PaellaRabbit:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeRabbit.Length + 1;
                break;
            case ShopItems.OllaValencianaPot:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeOllaValencianaPot.Length + 1;
                break;
            case ShopItems.OllaValencianaIngredients:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeOllaValencianaIngredients.Length + 1;
                break;
            case ShopItems.OllaValencianaPotatoes:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeOllaValencianaPotatoes.Length + 1;
                break;
            case ShopItems.OllaValencianaCarrot:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeOllaValencianaCarrot.Length + 1;
                break;
            case ShopItems.CocaDeLlandaFurnace:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeCocaDeLlandaFurnace.Length + 1;
                break;
            case ShopItems.CocaDeLlanda:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradeCocaDeLlanda.Length + 1;
                break;
            case ShopItems.PaellaDrink:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePaellaDrink.Length + 1;
                break;
            case ShopItems.PaellaDrinkMachine:
                canUpgrade = ItemLevel(shopItems) < upgrades.CostUpgradePaellaDrinkMachine.Length + 1;
                break;
        }

        return canUpgrade;
    }
}
