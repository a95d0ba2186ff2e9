/*
 * Drives each restaurant's upgrade shop through the game host. A test places the player on the map
 * or at the title with a level reached and some coins, then enters a shop scene. The item data is
 * filled from name and value pairs, with sale prices given after them when needed. The test then
 * taps or buys items and checks the upgrade panel, the PlayerData levels and coins, the price
 * labels, the recommended marker, the analytics event and the save. The shop reads PlayerData when
 * it is entered, so levels and unlocks are set before Enter, and a test enters again to see a
 * change.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using Engine;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static ShopScene;

/// <summary>Upgrading the kitchen: each restaurant's shop.</summary>
public class ShopTests : GameTest
{
    [Fact]
    public void PancakePansAreBoughtWithCoinsAndTheShopSavesOnLeaving()
    {
        ToMap(5, 10);
        PlayerData.AddCoins(250);
        // Prices and cook seconds are indexed by the pan level. The starting level shows 2 pans
        // and a price of 200, so the 250 coins can pay for one upgrade.
        Enter("Shop_Pancake", new object[] { "costUpgradePancakePan", new[] { 100, 200, 300, 400 }, "cookTimePancakePan", new[] { 30, 25, 20, 15 } });
        Assert.Equal("200", Price(ShopItems.PancakePan));
        // The recommended marker starts on the pans. After the purchase it moves to the smoothie
        // machine.
        Assert.True(Host.Get<Animator>(Item(ShopItems.PancakePan), "iconAnimator").GetBool("Recommended"));

        Tap(ShopItems.PancakePan);
        Assert.True(Upgrade.gameObject.activeSelf);
        // The panel shows the current and the upgraded pan count and cook seconds: 2 pans at 25 s
        // now, 4 pans at 20 s after the upgrade.
        Assert.Equal(new[] { "2", "4", "25", "20" }, new[] { "currentQuantity", "upgradeQuantity", "currentTime", "upgradeTime" }.Select(f => Host.Get<Text>(Upgrade, f).text));
        Assert.Equal("Pancake Pans", Host.Get<TextMeshProUGUI>(Upgrade, "itemName").text);
        Upgrade.OnUpdateClick();
        // One upgrade ends at level 4, leaving 250 − 200 = 50 coins, and the next price shown
        // becomes 400.
        Assert.Equal(4, PlayerData.pancakePansLevel);
        Assert.Equal(50, PlayerData.GetCoins());
        Assert.False(Upgrade.gameObject.activeSelf);
        // The state bar's coin label is refreshed by the purchase itself, not only when the scene
        // is reloaded.
        Assert.Equal("50", Host.Get<Text>(Host.Find<StateBar>(), "coinsText").text);
        Assert.Equal("400", Price(ShopItems.PancakePan));
        AnalyticsRecord upgrade = FirebaseAnalytics.Recorded.Last();
        // The upgrade event carries the new level, 4, as its second parameter.
        Assert.Equal(("Cocina_01_01", "03", 4L), (upgrade.Name, upgrade.Parameters[0].Value, upgrade.Parameters[1].Value));
        Assert.True(Host.Get<Animator>(Item(ShopItems.SmoothieMachine), "iconAnimator").GetBool("Recommended"));
        Assert.False(Host.Get<Animator>(Item(ShopItems.PancakePan), "iconAnimator").GetBool("Recommended"));
        // The single recommended GameObject is reparented under the item it marks rather than
        // duplicated.
        Assert.Same(Item(ShopItems.SmoothieMachine).transform, Host.Get<GameObject>(ShopManager.Instance, "recommendedGameObject").transform.parent);

        ShopManager.Instance.OnBackMenu();
        // Leaving the shop returns to the first world's map.
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
        // The new level is in the "World" save after leaving, without any explicit save call by
        // the test.
        Assert.Equal(4, SaveGame.Load<SerializableWorldData>("World").w1r1[0]);
    }

    [Fact]
    public void BurgerMeatIsBoughtWithCoins()
    {
        ToMap(12, 20);
        PlayerData.AddCoins(150);
        // The last pair gives the dish's sale price per level. The panel compares the current
        // price, 10, with the upgraded price, 12.
        Enter("Shop_Burger", new object[] { "costUpgradeBurgerMeat", new[] { 150, 300 } }, "burgerMeat", new[] { 10, 12, 15 });
        Tap(ShopItems.BurgerMeat);
        Assert.Equal(("10", "12"), (Host.Get<Text>(Upgrade, "currentCost").text, Host.Get<Text>(Upgrade, "upgradeCost").text));
        Upgrade.OnUpdateClick();
        // Costing exactly the coins held, 150, the upgrade goes through and leaves 0 coins.
        Assert.Equal((2, 0), (PlayerData.burgerMeatLevel, PlayerData.GetCoins()));
    }

    [Fact]
    public void PizzaTomatoIsBoughtWithCoins()
    {
        ToMap(32, 40);
        PlayerData.AddCoins(100);
        // The cost field name is used exactly as it stands. The tomato starts unbought, so its
        // first price, 80, is shown.
        Enter("Shop_Pizza", new object[] { "costUpdadeTomato", new[] { 80, 160 } }, "pizzaTomato", new[] { 5, 7, 9 });
        Assert.Equal("80", Price(ShopItems.Tomato));
        Buy(ShopItems.Tomato);
        // After buying, the level is 1 and 100 − 80 = 20 coins are left, with the next price 160.
        Assert.Equal((1, 20, "160"), (PlayerData.pizzaTomatoLevel, PlayerData.GetCoins(), Price(ShopItems.Tomato)));
    }

    [Fact]
    public void SteakhouseGrillIsBoughtWithCoins()
    {
        ToMap(71, 80);
        PlayerData.AddCoins(600);
        // A single cost entry of 500 moves the grill to level 2, leaving 100 coins.
        Enter("Shop_Steakhouse", new object[] { "costUpgradeBeefGrill", new[] { 500 }, "cookTimeBeefGrill", new[] { 20, 15 } });
        Buy(ShopItems.BeefGrill);
        Assert.Equal((2, 100), (PlayerData.beefGrillLevel, PlayerData.GetCoins()));
    }

    /// <summary>The second world's shops: its map is not built yet, so they open after the title screen.</summary>
    static void ToSecondWorld(int lastLevelUnlock, int coins)
    {
        // Starts from the title screen instead of the map, then switches the current world to the
        // second one and sets up its save before the unlock level and coins are applied.
        Launch();
        PlayerData.currentWorld = 1;
        PlayerData.InitWorldSpain();
        PlayerData.SetLastLevelUnlock(lastLevelUnlock);
        PlayerData.AddCoins(coins);
    }

    [Fact]
    public void EspetosGrillIsBoughtWithCoins()
    {
        ToSecondWorld(0, 200);
        Enter("Shop_Espetos", new object[] { "costUpgradeFishGrill", new[] { 120, 240 }, "cookTimeFishGrill", new[] { 12, 10, 8 } });
        Buy(ShopItems.FishGrill);
        // 200 − 120 leaves 80 coins, with the grill at level 2.
        Assert.Equal((2, 80), (PlayerData.fishGrillLevel, PlayerData.GetCoins()));
    }

    [Fact]
    public void PaellaRiceIsBoughtWithCoins()
    {
        ToSecondWorld(40, 100);
        Enter("Shop_Paella", new object[] { "costUpgradeRice", new[] { 90 } }, "rice", new[] { 8, 11 });
        Buy(ShopItems.Rice);
        // 100 − 90 leaves 10 coins, with the rice at level 2.
        Assert.Equal((2, 10), (PlayerData.paellaRice, PlayerData.GetCoins()));
    }

    [Fact]
    public void CocidoPotIsBoughtWithCoins()
    {
        ToSecondWorld(80, 400);
        Enter("Shop_Cocido", new object[] { "costUpgradeCocidoPot", new[] { 300, 600 }, "cookTimeCocido", new[] { 40, 35, 30 } });
        Buy(ShopItems.CocidoPot);
        Assert.Equal((2, 100), (PlayerData.cocidoPot, PlayerData.GetCoins()));
        // Second-world shops log their upgrade under the second world's event name.
        Assert.Equal("Cocina_02_03", FirebaseAnalytics.Recorded.Last().Name);
    }

    [Fact]
    public void ShortCoinsArePaidInRollersOrTheQuickRollersShopOpens()
    {
        ToMap(5, 10);
        // 183 coins fall 67 short of the 250 price. The player also holds 5 rollers, which is not
        // enough to cover the gap.
        PlayerData.AddCoins(183);
        PlayerData.totalRollers = 5;
        Enter("Shop_Pancake", new object[] { "costUpgradePancake", new[] { 250, 500 } }, "pancake", new[] { 10, 12, 14 });
        Buy(ShopItems.Pancake);
        // Buy does nothing when coins are short. It shows the rollers panel instead.
        Assert.Equal((1, 183), (PlayerData.pancakeLevel, PlayerData.GetCoins()));
        Assert.True(Host.Get<GameObject>(Upgrade, "rollersPanel").activeSelf);
        Assert.Equal("183 of 250 coins", Host.Get<TextMeshProUGUI>(Upgrade, "coinsText").text);
        // The panel offers to pay with all 183 coins plus 7 rollers.
        Assert.Equal("183 coins and 7 rollers", Host.Get<TextMeshProUGUI>(Upgrade, "costText").text);

        // With only 5 of the 7 rollers, paying with rollers opens the quick rollers shop, tagged
        // with this panel as its source, and changes nothing.
        Upgrade.OnUpdateRollersClick();
        QuickRollersShop quick = ShopManager.Instance.QuickRollersShop;
        Assert.True(quick.gameObject.activeSelf);
        Assert.Equal("UpgradeShopItem", Host.Get<string>(quick, "source"));
        Assert.Equal((1, 183, 5), (PlayerData.pancakeLevel, PlayerData.GetCoins(), PlayerData.totalRollers));

        PlayerData.totalRollers = 10;
        Upgrade.OnUpdateRollersClick();
        // With 10 rollers, the upgrade spends all 183 coins and 7 rollers, leaving 3 rollers.
        Assert.Equal((2, 0, 3), (PlayerData.pancakeLevel, PlayerData.GetCoins(), PlayerData.totalRollers));
        Assert.Equal("3", Host.Get<Text>(Host.Find<StateBar>(), "rollersText").text);
        // The event's third and fourth parameters record the coins and rollers spent.
        Assert.Equal(new object[] { 183L, 7L }, FirebaseAnalytics.Recorded.Last().Parameters.Skip(2).Take(2).Select(p => p.Value));
    }

    [Fact]
    public void TheLastUpgradeCompletesTheRestaurantOnce()
    {
        ToMap(8, 10);
        // Twenty blank achievement assets are filled in so that the restaurant achievement at
        // index 17 exists.
        Host.Fill(AchievementController.Instance, "achievements", Enumerable.Range(0, 20).Select(i => ScriptableObject.CreateInstance<AchievementSO>()).ToArray());
        // Every pancake item except the smoothie is set to the level it needs, so buying the
        // smoothie is the last step.
        PlayerData.pancakePansLevel = PlayerData.pancakePanDishLevel = 4;
        PlayerData.smoothieMachineLevel = 3;
        PlayerData.pancakeLevel = PlayerData.pancakeChocolateLevel = PlayerData.pancakeCreamLevel = PlayerData.pancakeBananaLevel = PlayerData.pancakeStrawberriesLevel = 2;
        PlayerData.AddCoins(200);
        int completed = 0;
        // Counts the static completion event. The handler is added before Enter so nothing is
        // missed.
        ShopManager.OnShopComplete += () => completed++;
        Enter("Shop_Pancake", new object[] { "costUpgradeSmoothie", new[] { 70, 90 } }, "smoothie", new[] { 5, 6, 7 });
        Assert.True(Host.Get<Animator>(Item(ShopItems.Smoothie), "iconAnimator").GetBool("Recommended"));
        Assert.Equal(0, completed);

        Buy(ShopItems.Smoothie);
        // The completion event fires once, sets the restaurant flag and advances achievement 17 by
        // one.
        Assert.Equal(1, completed);
        Assert.True(PlayerData.completePancakeRestaurant);
        Assert.Equal(1, AchievementController.Instance.Achievements[17].CurrentComplete);
        Buy(ShopItems.Smoothie);
        // A second Buy leaves the smoothie at 3 and the event count at 1, so completion is not
        // signalled again.
        Assert.Equal((3, 1), (PlayerData.smoothieLevel, completed));
    }

    [Fact]
    public void TheBurgerShopSteersToTheSauceBeforeItCompletes()
    {
        ToMap(30, 31);
        // All burger items are at 3 except the hotdog sauce, which is at 2.
        PlayerData.burgerGrillLevel = PlayerData.hotdogGrillLevel = PlayerData.burgerMeatLevel = PlayerData.burgerDishLevel = PlayerData.milkshakeMachineLevel = 3;
        PlayerData.hotdogDishLevel = PlayerData.burgerBunsLevel = PlayerData.hotdogSausageLevel = PlayerData.fryerPotatoLevel = PlayerData.burgerLettuceLevel = 3;
        PlayerData.burgerCheeseLevel = PlayerData.hotdogBunsLevel = PlayerData.milkshakeLevel = PlayerData.potatoLevel = 3;
        PlayerData.hotdogSauceLevel = 2;
        Enter("Shop_Burger", new object[0]);
        // The recommendation falls on the one item short of its goal, and entering alone does not
        // complete the restaurant.
        Assert.True(Host.Get<Animator>(Item(ShopItems.HotdogSauce), "iconAnimator").GetBool("Recommended"));
        Assert.False(PlayerData.completeBurgerRestaurant);
    }

    [Fact]
    public void ItemsOpenAtTheLevelTheirPadlockNames()
    {
        Launch();
        PlayerData.SetLastLevelUnlock(31);
        Enter("Shop_Pizza", new object[] { "costUpdadeJam", new[] { 60, 120 } }, "pizzaJam", new[] { 4, 6, 8 });
        // With last unlock 31, the jam is padlocked and has no price label.
        Assert.True(Host.Get<GameObject>(Item(ShopItems.Jam), "padlock").activeSelf);
        Assert.Null(Price(ShopItems.Jam));
        Tap(ShopItems.Jam);
        // Tapping a locked item opens the unlock panel instead of the upgrade panel.
        Assert.False(Upgrade.gameObject.activeSelf);
        ShopUnlockPanel unlock = Host.Find<ShopUnlockPanel>();
        Assert.True(unlock.gameObject.activeSelf);
        // The panel names level 33, and setting the last unlock to 32 is enough to open the item.
        // The shown level is one above the value passed.
        Assert.Equal("The shop unlocks at level 33", Host.Get<TextMeshProUGUI>(unlock, "panelText").text);

        PlayerData.SetLastLevelUnlock(32);
        // Entering again rebuilds the items with the new unlock value.
        Enter("Shop_Pizza", new object[] { "costUpdadeJam", new[] { 60, 120 } }, "pizzaJam", new[] { 4, 6, 8 });
        Assert.False(Host.Get<GameObject>(Item(ShopItems.Jam), "padlock").activeSelf);
        Assert.Equal("60", Price(ShopItems.Jam));
        Tap(ShopItems.Jam);
        Assert.True(Upgrade.gameObject.activeSelf);
        Assert.False(Host.Find<ShopUnlockPanel>().gameObject.activeSelf);

        PlayerData.SetLastLevelUnlock(1);
        Enter("Shop_Pancake", new object[] { "costUpgradeCream", new[] { 40 } }, "cream", new[] { 3, 4 });
        // The cream is locked at last unlock 1 and opens at 2.
        Assert.Null(Price(ShopItems.PancakeCream));
        PlayerData.SetLastLevelUnlock(2);
        Enter("Shop_Pancake", new object[] { "costUpgradeCream", new[] { 40 } }, "cream", new[] { 3, 4 });
        // Entering the shop with the cream open sets its level to 1 and shows the first price, 40.
        Assert.Equal((1, "40"), (PlayerData.pancakeCreamLevel, Price(ShopItems.PancakeCream)));
    }

    [Fact]
    public void PricesFollowTheLevelUntilTheItemIsComplete()
    {
        Launch();
        PlayerData.AddCoins(100);
        // A fresh launch starts the beef at level 1, priced at the first cost, 100.
        Enter("Shop_Steakhouse", new object[] { "costUpgradeBeef", new[] { 100, 200 } }, "beefs", new[] { 20, 25, 30 });
        Assert.Equal("100", Price(ShopItems.BeefMeat));
        Buy(ShopItems.BeefMeat);
        // After buying, the level is 2, no coins are left, and the price follows the level to 200.
        Assert.Equal((2, 0, "200"), (PlayerData.beefMeatLevel, PlayerData.GetCoins(), Price(ShopItems.BeefMeat)));

        PlayerData.AddCoins(200);
        Buy(ShopItems.BeefMeat);
        // Level 3 is the last level, as there are three sale prices. The price label is removed
        // and the complete stars are shown.
        Assert.Null(Price(ShopItems.BeefMeat));
        Assert.True(Host.Get<GameObject>(Item(ShopItems.BeefMeat), "completeStars").activeSelf);
        Tap(ShopItems.BeefMeat);
        // A complete item no longer opens the upgrade panel, and its level stays 3.
        Assert.False(Upgrade.gameObject.activeSelf);
        Assert.Equal(3, PlayerData.beefMeatLevel);
    }
}
