/*
 * Supplies the steakhouse data that the ShopManager base class asks for: display keys, sell prices
 * from the menu asset, cook and refill times and upgrade costs from the upgrade asset, and item
 * levels kept in PlayerData. Every query is a switch over ShopItems. Levels are 1-based indices
 * into those arrays, so level n reads element n - 1. UpgradeItem spends coins and raises a
 * PlayerData level, then UpdateRecommened picks one item to highlight and, once no item sits at
 * level 1 or 2, marks the restaurant complete. ItemBlock also writes PlayerData, unlocking items
 * whose progress threshold has been reached.
 */
using UnityEngine;

public class SteakhouseShopManager : ShopManager
{

	/// <summary>
	/// Per-level sell price arrays, read only by ItemSell and indexed by level - 1.
	/// </summary>
	[Space, Header("Steakhouse Shop"), SerializeField] SteakhouseMenuSO menu;
	/// <summary>
	/// These ShopItem references are read only by UpdateRecommened, which calls SetRecommended on
	/// the one it picks.
	/// </summary>
	[Space, SerializeField] ShopItem beefGrill, beefDish, beefMeat, beefAsparagus, beefMashedPotatoes, soupPot, soupIngredients, soupGarrison;
	[SerializeField] ShopItem lobsterPot, lobster, lobsterGarrison, coffeeMachine, coffeeCup, cheesecakeFurnace, cheesecake;

	/// <summary>
	/// Set once in Awake. Until then it is null, so ItemTime, ItemCost, UpgradeItem and
	/// CanUpgradeItem need Awake to have run first.
	/// </summary>
	private SteakhouseUpgradeSO upgrades;

	protected override void Awake()
	{
		base.Awake();
		// The cast is checked at runtime. If CurrentUpgrades holds a different upgrade asset, it
		// throws InvalidCastException here. base.Awake runs first, before gameController is read.
		this.upgrades = (SteakhouseUpgradeSO)gameController.CurrentUpgrades;
	}

	protected override string ItemName(ShopItems shopItems)
	{
		// Items with no case here return this initial value unchanged.
		string name = string.Empty;

		switch (shopItems)
		{
			case ShopItems.BeefGrill:
				name = "Shop_Ingredient_BeefGrill";
				break;
			case ShopItems.BeefDish:
				name = "Shop_Ingredient_BeefDish";
				break;
			case ShopItems.BeefMeat:
				name = "Shop_Ingredient_Beef";
				break;
			case ShopItems.BeefAsparagus:
				name = "Shop_Ingredient_BeefAsparagus";
				break;
			case ShopItems.BeefMashedPotatoes:
				name = "Shop_Ingredient_BeefMashedPotatoes";
				break;
			case ShopItems.SoupPot:
				name = "Shop_Ingredient_SoupPot";
				break;
			case ShopItems.SoupIngredients:
				name = "Shop_Ingredient_SoupIngredients";
				break;
			case ShopItems.SoupGarrison:
				name = "Shop_Ingredient_SoupGarrison";
				break;
			case ShopItems.LobsterPot:
				name = "Shop_Ingredient_LobsterPot";
				break;
			case ShopItems.Lobster:
				name = "Shop_Ingredient_Lobster";
				break;
			case ShopItems.LobsterGarrison:
				name = "Shop_Ingredient_LobsterGarrison";
				break;
			case ShopItems.CoffeeMachine:
				name = "Shop_Ingredient_CoffeeMachine";
				break;
			case ShopItems.CoffeeCup:
				name = "Shop_Ingredient_Coffee";
				break;
			case ShopItems.CheesecakeFurnace:
				name = "Shop_Ingredient_CheesecakeMachine";
				break;
			case ShopItems.Cheesecake:
				name = "Shop_Ingredient_Cheesecake";
				break;
		}

		return name;
	}

	/// <summary>
	/// Only food items have a sell price. Machines and unlisted items give 0.
	/// </summary>
	protected override int ItemSell(ShopItems shopItems, int level)
	{
		int price = 0;
		// Levels of 0 or below become 1, so they read element 0. For example, level 0 becomes 1
		// and reads index 0, and level 3 reads index 2. Levels above the array length are not
		// clamped and throw IndexOutOfRangeException.
		level = (level - 1) < 0 ? 1 : level;

		switch (shopItems)
		{
			case ShopItems.BeefMeat:
				price = menu.Beefs[level - 1];
				break;
			case ShopItems.BeefAsparagus:
				price = menu.BeefsAsparagus[level - 1];
				break;
			case ShopItems.BeefMashedPotatoes:
				price = menu.BeefsMashedPod[level - 1];
				break;
			case ShopItems.SoupIngredients:
				price = menu.Soup[level - 1];
				break;
			case ShopItems.SoupGarrison:
				price = menu.SoupGarrison[level - 1];
				break;
			case ShopItems.Lobster:
				price = menu.Lobster[level - 1];
				break;
			case ShopItems.LobsterGarrison:
				price = menu.LobsterGarrison[level - 1];
				break;
			case ShopItems.CoffeeCup:
				price = menu.Coffee[level - 1];
				break;
			case ShopItems.Cheesecake:
				price = menu.Cheesecakes[level - 1];
				break;
		}

		return price;
	}

	/// <summary>
	/// For the six cooking and serving stations (grill, dish, soup pot, lobster pot, coffee
	/// machine, cheesecake furnace), the current quantity equals the level itself, so level 3 gives
	/// 3. Ingredients and any other item give 0. The level is used as given, without the clamp that
	/// ItemSell and ItemTime apply.
	/// </summary>
	protected override int ItemCurrentQuantity(ShopItems shopItems, int level)
	{
		int quantity = 0;

		switch (shopItems)
		{
			case ShopItems.BeefDish:
				quantity = level;
				break;
			case ShopItems.BeefGrill:
				quantity = level;
				break;
			case ShopItems.SoupPot:
				quantity = level;
				break;
			case ShopItems.LobsterPot:
				quantity = level;
				break;
			case ShopItems.CoffeeMachine:
				quantity = level;
				break;
			case ShopItems.CheesecakeFurnace:
				quantity = level;
				break;
		}

		return quantity;
	}

	protected override int ItemTime(ShopItems shopItems, int level)
	{
		int time = 0;
		// Same clamp as ItemSell: a level of 0 or below is read as level 1, so it uses the first
		// timing entry.
		level = (level - 1) < 0 ? 1 : level;

		// Only the five machines with a timer have entries here. BeefDish and all ingredients fall
		// through to 0.
		switch (shopItems)
		{
			case ShopItems.BeefGrill:
				time = this.upgrades.CookTimeBeefGrill[level - 1];
				break;
			case ShopItems.SoupPot:
				time = this.upgrades.CookTimeSoup[level - 1];
				break;
			case ShopItems.LobsterPot:
				time = this.upgrades.CookTimeLobster[level - 1];
				break;
			case ShopItems.CoffeeMachine:
				time = this.upgrades.RefillTimeCoffee[level - 1];
				break;
			case ShopItems.CheesecakeFurnace:
				time = this.upgrades.CookTimeCheesecake[level - 1];
				break;
		}

		return time;
	}

	/// <summary>
	/// Returns an UNLOCK constant from GameConstants while the item's level is still 0, and 0 once
	/// it is above 0. Items without a case (beef meat, dish and grill, coffee machine and cup)
	/// always return 0. The method also has a side effect: when GetLastLevelUnlock reaches the
	/// item's threshold, it raises a level of 0 to 1. Calling it for display therefore changes
	/// saved progress.
	/// </summary>
	public override int ItemBlock(ShopItems shopItems)
	{
		int block = 0;

		switch (shopItems)
		{
			case ShopItems.BeefAsparagus:
				// The return value is computed before the unlock below. So the call that unlocks
				// the item still returns the constant, and only the next call returns 0.
				block = (PlayerData.beefAsparagusLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_BEEFASPARAGUS : 0;

				// For example, with GetLastLevelUnlock at 83 and beefAsparagusLevel at 0, this
				// call returns the asparagus constant and sets the level to 1. A later call then
				// returns 0.
				if (PlayerData.GetLastLevelUnlock() >= 83 && PlayerData.beefAsparagusLevel == 0)
					PlayerData.beefAsparagusLevel = 1;

				break;
			case ShopItems.BeefMashedPotatoes:
				block = (PlayerData.beefMashedPodLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_BEEFAMASHEDPOTATOES : 0;

				if (PlayerData.GetLastLevelUnlock() >= 80 && PlayerData.beefMashedPodLevel == 0)
					PlayerData.beefMashedPodLevel = 1;

				break;
			case ShopItems.SoupPot:
				block = (PlayerData.soupPotLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_SOUPPOT : 0;

				if (PlayerData.GetLastLevelUnlock() >= 70 && PlayerData.soupPotLevel == 0)
					PlayerData.soupPotLevel = 1;

				break;
			case ShopItems.SoupIngredients:
				block = (PlayerData.soupIngredientsLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_SOUPINGREDIENTS : 0;

				if (PlayerData.GetLastLevelUnlock() >= 70 && PlayerData.soupIngredientsLevel == 0)
					PlayerData.soupIngredientsLevel = 1;

				break;
			case ShopItems.SoupGarrison:
				block = (PlayerData.soupGarrisonLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_SOUPGARRISON : 0;

				if (PlayerData.GetLastLevelUnlock() >= 71 && PlayerData.soupGarrisonLevel == 0)
					PlayerData.soupGarrisonLevel = 1;

				break;
			case ShopItems.LobsterPot:
				block = (PlayerData.lobsterPotLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_LOBSTERPOT : 0;

				if (PlayerData.GetLastLevelUnlock() >= 84 && PlayerData.lobsterPotLevel == 0)
				{
					// Unlocking the pot also raises lobsterDishLevel to 1. UpgradeItem keeps the
					// two levels moving together.
					PlayerData.lobsterPotLevel = 1;
					PlayerData.lobsterDishLevel = 1;
				}

				break;
			case ShopItems.Lobster:
				block = (PlayerData.lobsterLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_LOBSTER : 0;

				if (PlayerData.GetLastLevelUnlock() >= 84 && PlayerData.lobsterLevel == 0)
					PlayerData.lobsterLevel = 1;

				break;
			case ShopItems.LobsterGarrison:
				block = (PlayerData.lobsterGarrisonLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_LOBSTERGARRISON : 0;

				if (PlayerData.GetLastLevelUnlock() >= 100 && PlayerData.lobsterGarrisonLevel == 0)
					PlayerData.lobsterGarrisonLevel = 1;

				break;
			case ShopItems.CheesecakeFurnace:
				block = (PlayerData.cheesecakeFurnaceLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_CHEESECAKEFURNACE : 0;

				if (PlayerData.GetLastLevelUnlock() >= 71 && PlayerData.cheesecakeFurnaceLevel == 0)
					PlayerData.cheesecakeFurnaceLevel = 1;

				break;
			case ShopItems.Cheesecake:
				block = (PlayerData.cheesecakeLevel == 0) ? GameConstants.UNLOCK_STEAKHOUSE_CHEESECAKE : 0;

				if (PlayerData.GetLastLevelUnlock() >= 71 && PlayerData.cheesecakeLevel == 0)
					PlayerData.cheesecakeLevel = 1;

				break;
		}

		return block;
	}

	/// <summary>
	/// Unlike ItemSell and ItemTime, the level is not clamped. Level 0 indexes -1, and a level past
	/// the last cost entry (the maximum level) indexes beyond the array. Both throw
	/// IndexOutOfRangeException, so callers should gate on CanUpgradeItem and an unlocked level.
	/// </summary>
	public override int ItemCost(ShopItems shopItems, int level)
	{
		int cost = 0;

		switch (shopItems)
		{
			case ShopItems.BeefMeat:
				cost = this.upgrades.CostUpgradeBeef[level - 1];
				break;
			case ShopItems.BeefDish:
				cost = this.upgrades.CostUpgradeBeefDish[level - 1];
				break;
			case ShopItems.BeefGrill:
				cost = this.upgrades.CostUpgradeBeefGrill[level - 1];
				break;
			case ShopItems.BeefAsparagus:
				cost = this.upgrades.CostUpgradeBeefAsparagus[level - 1];
				break;
			case ShopItems.BeefMashedPotatoes:
				cost = this.upgrades.CostUpgradeBeefMashedPod[level - 1];
				break;
			case ShopItems.SoupIngredients:
				cost = this.upgrades.CostUpgradeSoupIngredients[level - 1];
				break;
			case ShopItems.SoupPot:
				cost = this.upgrades.CostUpgradeSoup[level - 1];
				break;
			case ShopItems.SoupGarrison:
				cost = this.upgrades.CostUpgradeSoupIngredients[level - 1];
				break;
			case ShopItems.Lobster:
				cost = this.upgrades.CostUpgradeLobster[level - 1];
				break;
			case ShopItems.LobsterPot:
				cost = this.upgrades.CostUpgradeLobsterPot[level - 1];
				break;
			case ShopItems.LobsterGarrison:
				cost = this.upgrades.CostUpgradeLobsterGarrison[level - 1];
				break;
			case ShopItems.CoffeeMachine:
				cost = this.upgrades.CostUpgradeCoffeeMachine[level - 1];
				break;
			case ShopItems.CoffeeCup:
				cost = this.upgrades.CostUpgradeCoffee[level - 1];
				break;
			case ShopItems.CheesecakeFurnace:
				cost = this.upgrades.CostUpgradeCheesecakeFurnace[level - 1];
				break;
			case ShopItems.Cheesecake:
				cost = this.upgrades.CostUpgradeCheesecake[level - 1];
				break;
		}

		return cost;
	}

	/// <summary>
	/// Reads the saved level straight from PlayerData. Items without a case report 0, the same
	/// value ItemBlock treats as locked.
	/// </summary>
	public override int ItemLevel(ShopItems shopItems)
	{
		int level = 0;

		switch (shopItems)
		{
			case ShopItems.BeefMeat:
				level = PlayerData.beefMeatLevel;
				break;
			case ShopItems.BeefDish:
				level = PlayerData.beefDishLevel;
				break;
			case ShopItems.BeefGrill:
				level = PlayerData.beefGrillLevel;
				break;
			case ShopItems.BeefAsparagus:
				level = PlayerData.beefAsparagusLevel;
				break;
			case ShopItems.BeefMashedPotatoes:
				level = PlayerData.beefMashedPodLevel;
				break;
			case ShopItems.SoupIngredients:
				level = PlayerData.soupIngredientsLevel;
				break;
			case ShopItems.SoupPot:
				level = PlayerData.soupPotLevel;
				break;
			case ShopItems.SoupGarrison:
				level = PlayerData.soupGarrisonLevel;
				break;
			case ShopItems.Lobster:
				level = PlayerData.lobsterLevel;
				break;
			case ShopItems.LobsterPot:
				level = PlayerData.lobsterPotLevel;
				break;
			case ShopItems.LobsterGarrison:
				level = PlayerData.lobsterGarrisonLevel;
				break;
			case ShopItems.CoffeeMachine:
				level = PlayerData.coffeeMachineLevel;
				break;
			case ShopItems.CoffeeCup:
				level = PlayerData.coffeeCupLevel;
				break;
			case ShopItems.CheesecakeFurnace:
				level = PlayerData.cheesecakeFurnaceLevel;
				break;
			case ShopItems.Cheesecake:
				level = PlayerData.cheesecakeLevel;
				break;
		}

		return level;
	}

	/// <summary>
	/// Every case follows the same order: check the price for the current level, charge it, raise
	/// the level, hide the panel, call UpgradeProduct, then report. It returns false when coins are
	/// short or the item has no case, and in that case nothing is charged or changed.
	/// </summary>
	public override bool UpgradeItem(ShopItems shopItems)
	{
		bool upgraded = false;

		switch (shopItems)
		{
			case ShopItems.BeefMeat:
				// The price is read at index ItemLevel - 1, so it is the price of the next level.
				// For example, at level 2 this reads element 1. A player with exactly that many
				// coins passes, because the test is <=.
				if (this.upgrades.CostUpgradeBeef[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					// Coins are removed before the level is raised. ItemLevel is read again here
					// and still gives the same index as the check. If the increment came first, a
					// different entry would be charged.
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeBeef[ItemLevel(shopItems) - 1]);
					PlayerData.beefMeatLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					// Reports to firebaseManager the constant 4, a per-item number (1 to 15, in
					// the order of these cases), the new level, and the base-class fields
					// upgradeCoins, upgradeRollers and clickRecommended. The level is read after
					// the increment, so it is the level just reached.
					firebaseManager.UpgradeShopItem(4, 1, PlayerData.beefMeatLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.BeefDish:
				if (this.upgrades.CostUpgradeBeefDish[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeBeefDish[ItemLevel(shopItems) - 1]);
					PlayerData.beefDishLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 2, PlayerData.beefDishLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.BeefGrill:
				if (this.upgrades.CostUpgradeBeefGrill[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeBeefGrill[ItemLevel(shopItems) - 1]);
					PlayerData.beefGrillLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 3, PlayerData.beefGrillLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.BeefAsparagus:
				if (this.upgrades.CostUpgradeBeefAsparagus[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeBeefAsparagus[ItemLevel(shopItems) - 1]);
					PlayerData.beefAsparagusLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 4, PlayerData.beefAsparagusLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.BeefMashedPotatoes:
				if (this.upgrades.CostUpgradeBeefMashedPod[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeBeefMashedPod[ItemLevel(shopItems) - 1]);
					PlayerData.beefMashedPodLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 5, PlayerData.beefMashedPodLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.SoupIngredients:
				if (this.upgrades.CostUpgradeSoupIngredients[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeSoupIngredients[ItemLevel(shopItems) - 1]);
					PlayerData.soupIngredientsLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 6, PlayerData.soupIngredientsLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.SoupPot:
				if (this.upgrades.CostUpgradeSoup[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeSoup[ItemLevel(shopItems) - 1]);
					PlayerData.soupPotLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 7,PlayerData.soupPotLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.SoupGarrison:
				if (this.upgrades.CostUpgradeSoupIngredients[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeSoupIngredients[ItemLevel(shopItems) - 1]);
					PlayerData.soupGarrisonLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 8, PlayerData.soupGarrisonLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.Lobster:
				if (this.upgrades.CostUpgradeLobster[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeLobster[ItemLevel(shopItems) - 1]);
					PlayerData.lobsterLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 9, PlayerData.lobsterLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.LobsterPot:
				if (this.upgrades.CostUpgradeLobsterPot[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeLobsterPot[ItemLevel(shopItems) - 1]);
					PlayerData.lobsterPotLevel++;
					// The pot and the dish level rise together, so after every pot upgrade
					// lobsterDishLevel matches lobsterPotLevel (both start at 1 when unlocked).
					PlayerData.lobsterDishLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					// This case reports lobsterDishLevel rather than lobsterPotLevel. The two are
					// equal after the paired increment above.
					firebaseManager.UpgradeShopItem(4, 10, PlayerData.lobsterDishLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.LobsterGarrison:
				if (this.upgrades.CostUpgradeLobsterGarrison[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeLobsterGarrison[ItemLevel(shopItems) - 1]);
					PlayerData.lobsterGarrisonLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 11, PlayerData.lobsterGarrisonLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.CoffeeMachine:
				if (this.upgrades.CostUpgradeCoffeeMachine[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeCoffeeMachine[ItemLevel(shopItems) - 1]);
					PlayerData.coffeeMachineLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 12, PlayerData.coffeeMachineLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.CoffeeCup:
				if (this.upgrades.CostUpgradeCoffee[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeCoffee[ItemLevel(shopItems) - 1]);
					PlayerData.coffeeCupLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 13, PlayerData.coffeeCupLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.CheesecakeFurnace:
				if (this.upgrades.CostUpgradeCheesecakeFurnace[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeCheesecakeFurnace[ItemLevel(shopItems) - 1]);
					PlayerData.cheesecakeFurnaceLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 14, PlayerData.cheesecakeFurnaceLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
			case ShopItems.Cheesecake:
				if (this.upgrades.CostUpgradeCheesecake[ItemLevel(shopItems) - 1] <= PlayerData.GetCoins())
				{
					PlayerData.RemoveCoins(this.upgrades.CostUpgradeCheesecake[ItemLevel(shopItems) - 1]);
					PlayerData.cheesecakeLevel++;
					upgradePanel.gameObject.SetActive(false);
					UpgradeProduct(shopItems);
					firebaseManager.UpgradeShopItem(4, 15, PlayerData.cheesecakeLevel, upgradeCoins, upgradeRollers, clickRecommended);
					upgraded = true;
				}
				break;
		}

		// Runs whether or not an upgrade happened, so the highlight and the completion check are
		// refreshed after every attempt.
		UpdateRecommened();

		return upgraded;
	}

	/// <summary>
	/// Items without a case default to true. The test compares the level with the number of cost
	/// entries, not with coins. Affordability is checked only inside UpgradeItem.
	/// </summary>
	public override bool CanUpgradeItem(ShopItems shopItems)
	{
		bool canUpdate = true;

		switch (shopItems)
		{
			case ShopItems.BeefMeat:
				// A level can be upgraded while it is at most the cost array length. For example,
				// with 5 entries, levels 1 to 5 pass (each reads element level - 1). Level 6 fails
				// and is the maximum.
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeBeef.Length + 1);
				break;
			case ShopItems.BeefDish:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeBeefDish.Length + 1);
				break;
			case ShopItems.BeefGrill:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeBeefGrill.Length + 1);
				break;
			case ShopItems.BeefAsparagus:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeBeefAsparagus.Length + 1);
				break;
			case ShopItems.BeefMashedPotatoes:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeBeefMashedPod.Length + 1);
				break;
			case ShopItems.SoupIngredients:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeSoupIngredients.Length + 1);
				break;
			case ShopItems.SoupPot:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeSoup.Length + 1);
				break;
			case ShopItems.SoupGarrison:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeSoupIngredients.Length + 1);
				break;
			case ShopItems.Lobster:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeLobster.Length + 1);
				break;
			case ShopItems.LobsterPot:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeLobsterPot.Length + 1);
				break;
			case ShopItems.LobsterGarrison:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeLobsterGarrison.Length + 1);
				break;
			case ShopItems.CoffeeMachine:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeCoffeeMachine.Length + 1);
				break;
			case ShopItems.CoffeeCup:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeCoffee.Length + 1);
				break;
			case ShopItems.CheesecakeFurnace:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeCheesecakeFurnace.Length + 1);
				break;
			case ShopItems.Cheesecake:
				canUpdate = ItemLevel(shopItems) < (this.upgrades.CostUpgradeCheesecake.Length + 1);
				break;
		}

		return canUpdate;
	}

	/// <summary>
	/// An else-if chain that marks at most one item per call. It first looks for the first item at
	/// level 1, in a fixed order: grill, coffee machine, cheesecake furnace, soup pot, dish, meat,
	/// sides, coffee cup, soup items, cheesecake, then lobster items. If none is found, it repeats
	/// the same order for level 2. Reordering the branches changes which item is highlighted when
	/// several share a level.
	/// </summary>
	protected override void UpdateRecommened()
	{
		if (PlayerData.beefGrillLevel == 1)
		{
			beefGrill.SetRecommended();
		}
		else if (PlayerData.coffeeMachineLevel == 1)
		{
			coffeeMachine.SetRecommended();
		}
		else if (PlayerData.cheesecakeFurnaceLevel == 1)
		{
			cheesecakeFurnace.SetRecommended();
		}
		else if (PlayerData.soupPotLevel == 1)
		{
			soupPot.SetRecommended();
		}
		else if (PlayerData.beefDishLevel == 1)
		{
			beefDish.SetRecommended();
		}
		else if (PlayerData.beefMeatLevel == 1)
		{
			beefMeat.SetRecommended();
		}
		else if (PlayerData.beefMashedPodLevel == 1)
		{
			beefMashedPotatoes.SetRecommended();
		}
		else if (PlayerData.beefAsparagusLevel == 1)
		{
			beefAsparagus.SetRecommended();
		}
		else if (PlayerData.coffeeCupLevel == 1)
		{
			coffeeCup.SetRecommended();
		}
		else if (PlayerData.soupIngredientsLevel == 1)
		{
			soupIngredients.SetRecommended();
		}
		else if (PlayerData.soupGarrisonLevel == 1)
		{
			soupGarrison.SetRecommended();
		}
		else if (PlayerData.cheesecakeLevel == 1)
		{
			cheesecake.SetRecommended();
		}
		else if (PlayerData.lobsterPotLevel == 1)
		{
			lobsterPot.SetRecommended();
		}
		else if (PlayerData.lobsterLevel == 1)
		{
			lobster.SetRecommended();
		}
		else if (PlayerData.lobsterGarrisonLevel == 1)
		{
			lobsterGarrison.SetRecommended();
		}
		else if (PlayerData.beefGrillLevel == 2)
		{
			beefGrill.SetRecommended();
		}
		else if (PlayerData.coffeeMachineLevel == 2)
		{
			coffeeMachine.SetRecommended();
		}
		else if (PlayerData.cheesecakeFurnaceLevel == 2)
		{
			cheesecakeFurnace.SetRecommended();
		}
		else if (PlayerData.soupPotLevel == 2)
		{
			soupPot.SetRecommended();
		}
		else if (PlayerData.beefDishLevel == 2)
		{
			beefDish.SetRecommended();
		}
		else if (PlayerData.beefMeatLevel == 2)
		{
			beefMeat.SetRecommended();
		}
		else if (PlayerData.beefMashedPodLevel == 2)
		{
			beefMashedPotatoes.SetRecommended();
		}
		else if (PlayerData.beefAsparagusLevel == 2)
		{
			beefAsparagus.SetRecommended();
		}
		else if (PlayerData.coffeeCupLevel == 2)
		{
			coffeeCup.SetRecommended();
		}
		else if (PlayerData.soupIngredientsLevel == 2)
		{
			soupIngredients.SetRecommended();
		}
		else if (PlayerData.soupGarrisonLevel == 2)
		{
			soupGarrison.SetRecommended();
		}
		else if (PlayerData.cheesecakeLevel == 2)
		{
			cheesecake.SetRecommended();
		}
		else if (PlayerData.lobsterPotLevel == 2)
		{
			lobsterPot.SetRecommended();
		}
		else if (PlayerData.lobsterLevel == 2)
		{
			lobster.SetRecommended();
		}
		else if (PlayerData.lobsterGarrisonLevel == 2)
		{
			lobsterGarrison.SetRecommended();
		}
		else if(ItemBlock(ShopItems.LobsterGarrison) < PlayerData.GetLastLevelUnlock() && !PlayerData.completeSteakhouseRestaurant)
		{
			Debug.Log("UNLOCK RESTAURANT");
			// The flag is set before ShopComplete runs, so anything ShopComplete triggers already
			// sees the restaurant as complete.
			PlayerData.completeSteakhouseRestaurant = true;
			ShopComplete();
		}
	}
}
