using System;
using System.Linq;
using System.Reflection;
using Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The kitchen shops as code: one scene per restaurant, named as the map's restaurants name
/// them, holding the restaurant's ShopManager, a ShopItem per item, the upgrade, unlock and quick
/// rollers panels, the state bar and the loading screen. The first world's shops are entered from
/// the map (WorldInterfaceManager.OnClickShop); the second world has no map scene yet, so its shops
/// are loaded after the title screen with the restaurant's upgrades and menu set as OnClickShop sets
/// them.
/// </summary>
static class ShopScene
{
    static readonly (string name, Action build, Func<UpgradesSO> upgrades, Func<MenuSO> menu)[] Shops =
    {
        ("Shop_Pancake", Build<PancakeShopManager>, New<PancakeUpgradesSO>, New<PancakeMenuSO>),
        ("Shop_Burger", Build<BurgerShopManager>, New<BurgerUpgradesSO>, New<BurgerMenuSO>),
        ("Shop_Pizza", Build<PizzaShopManager>, New<PizzaUpgradesSO>, New<PizzaMenuSO>),
        ("Shop_Steakhouse", Build<SteakhouseShopManager>, New<SteakhouseUpgradeSO>, New<SteakhouseMenuSO>),
        ("Shop_Espetos", () => Build<EspetosShopManager>(ShopItems.Fish, ShopItems.GazpachoBowl), New<EspetosUpgradeSO>, New<EspetosMenuSO>),
        ("Shop_Paella", () => Build<PaellaShopManager>(ShopItems.PaellaGrill, ShopItems.PaellaDrinkMachine), New<PaellaUpgradeSO>, New<PaellaMenuSO>),
        ("Shop_Cocido", () => Build<CocidoShopManager>(ShopItems.CocidoPot, ShopItems.CocidoDrinkMachine), New<CocidoUpgradeSO>, New<CocidoMenuSO>),
    };

    static T New<T>() where T : ScriptableObject => ScriptableObject.CreateInstance<T>();

    /// <summary>The engine starts the game; the title screen shows.</summary>
    public static void Launch()
    {
        Scenes.Register();
        foreach (var shop in Shops)
            Host.RegisterScene(shop.name, shop.build);
        Host.LoadScene(Scenes.Title);
        Host.Frame();
    }

    /// <summary>A player with the first <paramref name="won"/> levels won plays on from the title screen to the map.</summary>
    public static void ToMap(int won, int unblock) => WorldScene.Enter(() => WorldScene.Progress(won, unblock), Launch);

    /// <summary>
    /// Opens a shop: from the map when it shows (its restaurant's assets filled with these prices
    /// and sell values), else loaded with new assets of the restaurant holding them.
    /// </summary>
    public static ShopManager Enter(string shop, object[] upgrades, params object[] menu)
    {
        var entry = Shops.Single(s => s.name == shop);
        if (WorldManager.Instance != null)
        {
            Host.Fill(WorldManager.Instance.GetUpgrades(shop), upgrades);
            Host.Fill(WorldManager.Instance.GetMenu(shop), menu);
            WorldInterfaceManager.Instance.OnClickShop(shop);
            Assert.True(Host.RunUntil(() => GameTest.Active == shop, 3f));
        }
        else
        {
            GameController.Instance.CurrentUpgrades = Host.Fill(entry.upgrades(), upgrades);
            GameController.Instance.CurrentMenu = Host.Fill(entry.menu(), menu);
            Host.LoadScene(shop);
        }
        Host.Frame();
        return ShopManager.Instance;
    }

    public static ShopItem Item(ShopItems item) => Host.FindAll<ShopItem>().Single(i => Host.Get<ShopItems>(i, "shopItems") == item);

    public static UpgradePanel Upgrade => Host.Find<UpgradePanel>();

    /// <summary>Taps an item; the panel it opens runs its first frame.</summary>
    public static void Tap(ShopItems item)
    {
        Item(item).OnItemClick();
        Host.Frame();
    }

    /// <summary>Taps an item and its panel's Update button.</summary>
    public static void Buy(ShopItems item)
    {
        Tap(item);
        Upgrade.OnUpdateClick();
        Host.Frame();
    }

    /// <summary>The item's price as its banner shows it, or null when it shows complete.</summary>
    public static string Price(ShopItems item) => Host.Get<GameObject>(Item(item), "priceBanner").activeSelf ? Host.Get<Text>(Item(item), "costText").text : null;

    /// <summary>
    /// The shop scene: its items (the ones the manager refers to, or the range given), the panels,
    /// and the manager whose items and menu fields are wired as the scene file wires them.
    /// </summary>
    static void Build<T>() where T : ShopManager => Build<T>(ShopItems.None, ShopItems.None);

    static void Build<T>(ShopItems first, ShopItems last) where T : ShopManager
    {
        GameObject items = Host.New("Items");
        Func<ShopItems, ShopItem> item = id => Host.Add<ShopItem>(Host.New(id.ToString(), items), "shopItems", id);
        for (ShopItems id = first; id != ShopItems.None && id <= last; id++)
            item(id);
        object[] fields = typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
            .Where(f => f.FieldType == typeof(ShopItem)).SelectMany(f => new object[] { f.Name, item(ItemOf(f.Name)) })
            .Concat(typeof(T).GetField("menu", BindingFlags.Instance | BindingFlags.NonPublic) != null ? new object[] { "menu", GameController.Instance.CurrentMenu } : new object[0])
            .ToArray();

        GameObject quickRollers = Scenes.Off("QuickRollersShop");
        Host.Add<T>("ShopManager", fields.Concat(new object[] {
            "stateBar", Host.Add<StateBar>("StateBar"),
            "upgradePanel", Host.Add<UpgradePanel>("UpgradePanel", "coinsText", Label("[X] of [Y] coins"), "costText", Label("[X] coins and [Y] rollers"),
                "padlockIcon", Scenes.Sprites(10)),
            "unlockPanel", Host.Add<ShopUnlockPanel>("ShopUnlockPanel", "panelText", Label("Shop_Unlock")),
            "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"),
            "quickRollersShop", Host.Add<QuickRollersShop>(quickRollers, "quickRollersOffer", Host.Add<QuickRollersOffer>(Host.Prefab("QuickRollersOffer"))),
            "recommendedPrefab", Host.Prefab("Recommended") }).ToArray());
    }

    /// <summary>The item a manager's field refers to: the field's name, but for four the scene names otherwise.</summary>
    static ShopItems ItemOf(string field)
    {
        switch (field)
        {
            case "soda": return ShopItems.SodaQuality;
            case "sodaMachine": return ShopItems.Soda;
            case "burgerCheeese": return ShopItems.BurgerCheese;
            case "hotdogSausage": return ShopItems.HotdogSausace;
            default: return (ShopItems)Enum.Parse(typeof(ShopItems), field, true);
        }
    }

    static TextMeshProUGUI Label(string text)
    {
        TextMeshProUGUI label = Host.New("Label").AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }
}
