using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The cocido and paella restaurants of the second world and the Christmas event's restaurant as
/// level scenes, entered as the map (or the event panel) enters them, with each restaurant's data.
/// </summary>
public abstract class CocidoPaellaLevelTest : LevelTest
{
    protected const string Cocido = "Game_Cocido", Paella = "Game_Paella", Christmas = "Game_Christmas";

    /// <summary>The title screen, with the three restaurants' level scenes in the build.</summary>
    protected static new void Title()
    {
        LevelTest.Title();
        Host.RegisterScene(Cocido, BuildCocido);
        Host.RegisterScene(Paella, BuildPaella);
        Host.RegisterScene(Christmas, BuildChristmas);
    }

    /// <summary>
    /// A cocido level: one client who wants four dishes (a stew, squid with bread and alioli, ham
    /// and a beer), then the fields given as pairs of name and value.
    /// </summary>
    protected void PlayCocido(params object[] levelFields) => EnterLevel(Title, Cocido, Level<CocidoLevelSO>(new object[] { "levelDish", 4,
        "maxClientCocido", 1, "maxClientFryer", 1, "maxClientDrink", 1, "maxClientHam", 1, "fryerIngredients", new[] { FryerElements.Element2 } }, levelFields),
        Host.Fill(ScriptableObject.CreateInstance<CocidoUpgradeSO>(), "cookTimeCocido", new[] { 3, 2 }, "overcookTimeCocido", new[] { 5, 5 }, "cookTimeFryer", new[] { 2 },
            "overcookTimeFryer", new[] { 5 }, "cookTimeBread", new[] { 2 }, "refillTime", new[] { 3 }, "cookTimeHam", new[] { 2 }),
        Host.Fill(ScriptableObject.CreateInstance<CocidoMenuSO>(), "cocidoIngredients", new[] { 2, 3 }, "chickpeas", new[] { 3, 4 }, "squid", new[] { 5 },
            "bread", new[] { 1 }, "alioli", new[] { 2 }, "drink", new[] { 4 }, "ham", new[] { 6 }));

    /// <summary>A paella level: one client who wants a chicken paella with rice, an olla (with or without potatoes), a coca and a sangria.</summary>
    protected void PlayPaella(params object[] levelFields) => EnterLevel(Title, Paella, Level<PaellaLevelSO>(new object[] { "levelDish", 4,
        "maxClientPaella", 1, "maxClientOllasValenciana", 1, "maxClientDrink", 1, "maxClientCoca", 1,
        "paellaIngredients", new[] { PaellaElements.Rice, PaellaElements.Chicken }, "ollaValencianaIngredients", new[] { StewpotElements.Stew, StewpotElements.Garrison1 } }, levelFields),
        Host.Fill(ScriptableObject.CreateInstance<PaellaUpgradeSO>(), "cookTimePaella", new[] { 3 }, "overcookTimePaella", new[] { 5 }, "cookTimeOllaValenciana", new[] { 2, 2 },
            "cookTimeCocaDeLlanda", new[] { 2, 2 }, "overcookTimeCocaDeLlanda", new[] { 5, 5 }, "refillTimeDrink", new[] { 3 }),
        Host.Fill(ScriptableObject.CreateInstance<PaellaMenuSO>(), "rice", new[] { 3 }, "fideua", new[] { 3 }, "chicken", new[] { 4 }, "shellfish", new[] { 5 },
            "vegetables", new[] { 2 }, "rabbit", new[] { 4 }, "ingredients", new[] { 5 }, "potatoes", new[] { 2 }, "carrot", new[] { 2 }, "cocaDeLlanda", new[] { 4 }, "drink", new[] { 3 }));

    /// <summary>
    /// The first Christmas event level, started as the event panel starts it (the event's end date
    /// has passed, so its panel never opens: the test starts behind it): one client who wants a
    /// chocolate pancake, milk with cookie and a cupcake with white cream; two pans and plates, two
    /// glasses, two ovens of one cupcake each.
    /// </summary>
    protected void PlayChristmas(params object[] levelFields)
    {
        LevelSO level = Level<ChristmasLevelSO>(new object[] { "eventLevel", true, "levelDish", 3, "maxClientPancake", 1, "maxClientMilk", 1, "maxClientCupcakes", 1,
            "pancakeElements", new[] { PancakeElements.Chocolate }, "milkElements", new[] { DrinkElements.Topping1 }, "cupcakesElements", new[] { DessertElements.Topping1 },
            "pancakePanLevel", 2, "pancakePlateLevel", 2, "drinkLevel", 2, "ovenLevel", 1, "ovenQuantity", 2 }, levelFields);
        if (GameController.Instance == null)
            Title();
        PlayerData.InitEvent(10);
        GameController.Instance.SetCurrentLevel(level,
            Host.Fill(ScriptableObject.CreateInstance<ChristmasUpgradesSO>(), "cookTimePancakePan", new[] { 3, 2 }, "overCookTimePancakePan", new[] { 5, 5 },
                "refillTimeMilk", new[] { 3, 3 }, "cookTimeCupcake", new[] { 2 }, "overcookTimeCupcake", new[] { 5 }),
            Host.Fill(ScriptableObject.CreateInstance<ChristmasMenuSO>(), "pancake", 5, "chocolate", 3, "cream", 3, "banana", 4, "strawberries", 4,
                "milk", 4, "cookie", 2, "candy", 2, "cupcakes", 5, "whiteCream", 2, "greenCream", 2, "balls", 1));
        PlayerData.currentEvent.currentEventLevel = 0;
        SceneManager.LoadScene(Christmas);
        Host.Frame();
        Host.Frame();
    }

    static LevelSO Level<T>(object[] restaurantFields, object[] levelFields) where T : LevelSO => Host.Fill(ScriptableObject.CreateInstance<T>(), new object[] {
        "levelStartTime", 1f, "numberClients", 1, "maxConcurrentClients", 2, "clientMovementSpeed", 20f, "clientWaitTime", 60f, "queueTime", 3f, "onePlate", 1f }
        .Concat(restaurantFields).Concat(levelFields).ToArray());

    /// <summary>Runs frames until a station's private flag is set.</summary>
    protected static bool Until(object station, string flag, float seconds = 10f) => Host.RunUntil(() => Host.Get<bool>(station, flag), seconds);

    /// <summary>Runs frames until one of a station's graphics shows.</summary>
    protected static bool Shows(object station, string graphic, float seconds = 10f) => Host.RunUntil(() => Host.Get<GameObject>(station, graphic).activeSelf, seconds);

    /// <summary>Chickpeas in, fire on, vegetables in once they cooked, then the cooked pot tapped: the trays fill and the plates show.</summary>
    protected static void CookPot()
    {
        CocidoZone pot = Host.Find<CocidoZone>();
        pot.OnAddChickpeas();
        pot.OnEnableFire();
        Assert.True(Until(pot, "chickpeasCooked", 4f));
        pot.OnAddVegetables();
        Assert.True(Shows(pot, "cookedPot", 4f));
        pot.OnClickPot();
        Host.Frame();
    }

    protected static List<List<T>> Ordered<T>(Client client, string order) => Host.Get<List<List<T>>>(client, order);

    /// <summary>
    /// The cocido restaurant: the pot with two plates and four trays of portions (soup, meat,
    /// vegetables, chickpeas), the squid fryer (two fryers, two plates, alioli) with the bread basket,
    /// the ham station and the beer taps.
    /// </summary>
    static void BuildCocido()
    {
        CocidoGameManager game = Host.Add<CocidoGameManager>("CocidoGameManager");
        GameObject kitchen = Host.New("Kitchen");
        MenuCocido menuCocido = Menu<MenuCocido>("MenuCocido", "ingredients", 4);
        Cocido[] plates = Scenes.Children(kitchen, "Cocido", 2, typeof(Animator)).Select(plate =>
            Host.Add<Cocido>(plate, "ingredients", Scenes.Children(plate, "Ingredient", 4), "menuCocidoPrefab", menuCocido)).ToArray();
        CocidoIngredientPlate[] trays = Scenes.Children(kitchen, "Tray", 4, typeof(Animator)).Select(tray =>
            Host.Add<CocidoIngredientPlate>(tray, "ingredients", Scenes.Children(tray, "Portion", 3))).ToArray();
        GameObject pot = Host.New("CocidoZone", kitchen);
        CocidoZone zone = Host.Add<CocidoZone>(pot, "cookTimer", Scenes.Countdown<CookTimer>(pot), "overcookTimer", Scenes.Countdown<OvercookTimer>(pot),
            "ingredientPlates", trays, "cocidos", plates);
        foreach (CocidoIngredientPlate tray in trays)
            Host.Fill(tray, "cocidoZone", zone);

        GameObject fryers = Host.New("FryerZone", kitchen);
        MenuFryer menuFryer = Menu<MenuFryer>("MenuFryer", "ingredients", 3);
        FryerZone fryerZone = Host.Add<FryerZone>(fryers, "elements", Scenes.Children(fryers, "Button", 3, typeof(Animator)),
            "fryers", Scenes.Children(fryers, "Fryer", 2).Select(fryer => Host.Add<Fryer>(fryer, "cookTimer", Scenes.Countdown<CookTimer>(fryer), "overcookTimer", Scenes.Countdown<OvercookTimer>(fryer))).ToArray(),
            "padlock", Scenes.Children(fryers, "Padlock", 2),
            "fryerPlates", Scenes.Children(fryers, "FryerPlate", 2, typeof(Animator)).Select(plate => Host.Add<FryerPlate>(plate, "ingredients", Scenes.Children(plate, "Part", 3), "menuFryerPrefab", menuFryer)).ToArray());
        GameObject bread = Host.New("BreadZone", kitchen);
        BreadZone breadZone = Host.Add<BreadZone>(bread, "fryerZone", fryerZone, "breads", Scenes.Children(bread, "Bread", 3), "cookTimer", Scenes.Countdown<CookTimer>(bread));
        Host.Add<BasketButton>(Host.New("Basket", bread), "breadZone", breadZone);

        GameObject ham = Host.New("BasicZone", kitchen);
        MovementProduct hamIcon = Host.Add<MovementProduct>(Host.Prefab("MenuHam"));
        BasicZone basicZone = Host.Add<BasicZone>(ham, "cookTimer", Scenes.Countdown<CookTimer>(ham),
            "plates", Scenes.Children(ham, "HamPlate", 2, typeof(Animator)).Select(plate => Host.Add<BasicPlate>(plate, "menuPrefab", hamIcon)).ToArray());

        Host.Fill(game, "fryerZone", fryerZone, "breadZone", breadZone, "drinkZone", Drinks(kitchen), "basicZone", basicZone);
        Scenes.LevelCommon(game, Scenes.ClientPrefabs<CocidoClient>("cocidoPrefab", menuCocido, "fryerPrefab", menuFryer));
    }

    /// <summary>
    /// The paella restaurant: three pans that go between the worktop and two grills, the olla with
    /// two plates and its potatoes and carrot, the coca oven with two cocas, and the sangria taps.
    /// </summary>
    static void BuildPaella()
    {
        PaellaGameManager game = Host.Add<PaellaGameManager>("PaellaGameManager");
        GameObject kitchen = Host.New("Kitchen");
        GameObject zone = Host.New("PaellaZone", kitchen);
        GameObject main = Host.New("Worktop", zone);
        MenuPaella menuPaella = Host.Add<MenuPaella>(Host.Prefab("MenuPaella"));
        // The pans wait switched off on the worktop; their ingredients show a raw, cooked or burnt picture.
        Paella[] pans = Scenes.Children(main, "Paella", 3, typeof(Animator)).Select(pan =>
        {
            pan.SetActive(false);
            return Host.Add<Paella>(pan, new object[] { "cookTimer", Scenes.Countdown<CookTimer>(pan), "overcookTimer", Scenes.Countdown<OvercookTimer>(pan), "menuPaellaPrefab", menuPaella }
                .Concat(new[] { "rice", "fidegua", "chicken", "shellfish", "vegetables", "rabbit" }.SelectMany(part =>
                    new object[] { part, Host.Add<CookingProduct>(Scenes.Children(pan, part, 1, typeof(Image))[0]) })).ToArray());
        }).ToArray();
        // A free grill holds only its fire.
        GameObject[] grills = Scenes.Children(zone, "Grill", 2);
        foreach (GameObject grill in grills)
            Host.New("Fire", grill);
        Host.Add<PaellaZone>(zone, "paellas", pans, "grills", grills, "noBurn", Scenes.Children(zone, "NoBurn", 2), "mainPosition", main);

        GameObject pot = Host.New("Stewpot", kitchen);
        GameObject stewpotIcon = Host.Prefab("MenuStewpot");
        stewpotIcon.AddComponent<Image>();
        MenuStewpot menuOlla = Host.Add<MenuStewpot>(stewpotIcon, "stewpot", Scenes.Sprites(4));
        Stewpot stewpot = Host.Add<Stewpot>(pot, "cookTimer", Scenes.Countdown<CookTimer>(pot), "garrison", Scenes.Children(pot, "Garrison", 2),
            "stewpotPlates", Scenes.Children(pot, "StewpotPlate", 2, typeof(Animator)).Select(plate =>
            {
                Scenes.Children(plate, "Picture", 1, typeof(Image));
                return Host.Add<StewpotPlate>(plate, "garrisonPlate", Scenes.Sprites(2), "menuStewpotPrefab", menuOlla);
            }).ToArray());

        GameObject oven = Host.New("DessertOven", kitchen);
        MovementProduct cocaIcon = Host.Add<MovementProduct>(Host.Prefab("MenuCoca"));
        DessertOven dessertOven = Host.Add<DessertOven>(oven, "cookTimer", Scenes.Countdown<CookTimer>(oven), "overcookTimer", Scenes.Countdown<OvercookTimer>(oven),
            "desserts", Scenes.Children(oven, "Coca", 2).Select(coca => Host.Add<Dessert>(coca, "menuDessertPrefab", cocaIcon)).ToArray());

        Host.Fill(game, "dessertOven", dessertOven, "stewpotZone", stewpot, "drinkZone", Drinks(kitchen));
        Scenes.LevelCommon(game, Scenes.ClientPrefabs<PaellaClient>("paellaPrefab", menuPaella, "ollaValencinaPrefab", menuOlla));
    }

    /// <summary>
    /// The Christmas restaurant: three pans and three plates with the pancake toppings, three glasses
    /// of milk with two toppings, and two ovens of two cupcakes each with three toppings (the level
    /// data show as many as it has).
    /// </summary>
    static void BuildChristmas()
    {
        ChristmasGameManager game = Host.Add<ChristmasGameManager>("ChristmasGameManager");
        GameObject kitchen = Host.New("Kitchen");
        GameObject pancakes = Scenes.Children(kitchen, "PancakeZone", 1, typeof(AudioSource))[0];
        MenuPancake menuPancake = Host.Add<MenuPancake>(Host.Prefab("MenuPancake"));
        ChristmasPancakeZone pancakeZone = Host.Add<ChristmasPancakeZone>(pancakes, "panslocks", Scenes.Children(pancakes, "PanLock", 3),
            "pancakePans", Scenes.Children(pancakes, "Pan", 3, typeof(AudioSource)).Select(pan =>
                Host.Add<ChristmasPancakePan>(pan, "cookTimer", Scenes.Countdown<CookTimer>(pan), "overcookTimer", Scenes.Countdown<OvercookTimer>(pan))).ToArray(),
            "pancakePlates", Scenes.Children(pancakes, "Plate", 3).Select(plate => Host.Add<ChristmasPancakePlate>(plate, "menuPancakePrefab", menuPancake)).ToArray());

        GameObject bar = Host.New("MilkZone", kitchen);
        MenuDrinkWithTopping menuMilk = Menu<MenuDrinkWithTopping>("MenuMilk", "drinkMenuObjects", 3);
        DrinkZoneWithToppings milkZone = Host.Add<DrinkZoneWithToppings>(bar, "toppings", Scenes.Children(bar, "ToppingButton", 2),
            "drinks", Scenes.Children(bar, "Milk", 3, typeof(Animator)).Select(glass => Host.Add<DrinkWithTopping>(glass, "toppings", Scenes.Children(glass, "Topping", 2),
                "menuPrefab", menuMilk, "refillTimer", Scenes.Countdown<CookTimer>(glass))).ToArray());

        GameObject ovens = Host.New("MultiOvenZone", kitchen);
        MenuDessertWithTopping menuCupcake = Menu<MenuDessertWithTopping>("MenuCupcake", "cupkcakesMenuObjects", 5);
        List<DessertWithToppings> cupcakes = new List<DessertWithToppings>();
        DessertOven[] multiOvens = Scenes.Children(ovens, "Oven", 2).Select(oven =>
        {
            DessertWithToppings[] own = Scenes.Children(oven, "Cupcake", 2, typeof(Animator), typeof(AudioSource)).Select(cupcake => Host.Add<DessertWithToppings>(cupcake,
                "toppings", Scenes.Children(cupcake, "Topping", 4), "toppingAudios", new[] { new AudioClip(), new AudioClip(), new AudioClip() }, "menuDessertPrefab", menuCupcake)).ToArray();
            cupcakes.AddRange(own);
            return Host.Add<DessertOven>(oven, "cookTimer", Scenes.Countdown<CookTimer>(oven), "overcookTimer", Scenes.Countdown<OvercookTimer>(oven), "desserts", own);
        }).ToArray();
        MultiOvenZone ovenZone = Host.Add<MultiOvenZone>(ovens, "dessertOvens", multiOvens, "desserts", cupcakes, "dish", Scenes.Children(ovens, "Dish", 2),
            "toppings", Scenes.Children(ovens, "ToppingButton", 3), "lockOven", Scenes.Children(ovens, "OvenLock", 2), "noBurnOven", Scenes.Children(ovens, "NoBurn", 2));

        Host.Fill(game, "christmasPancakeZone", pancakeZone, "drinkZone", milkZone, "cupcakesZone", ovenZone);
        Scenes.LevelCommon(game, Scenes.ClientPrefabs<ChristmasClient>("pancakePrefab", menuPancake, "milkPrefab", menuMilk, "cupcakePrefab", menuCupcake));
    }

    /// <summary>Three drinks on their taps, each refilled after a sale (beer or sangria).</summary>
    static DrinkZone Drinks(GameObject kitchen)
    {
        GameObject bar = Host.New("DrinkZone", kitchen);
        MovementProduct glass = Host.Add<MovementProduct>(Host.Prefab("MenuDrink"));
        return Host.Add<DrinkZone>(bar, "taps", Scenes.Children(bar, "Tap", 3),
            "drinks", Scenes.Children(bar, "Drink", 3).Select(drink => Host.Add<Drink>(drink, "menuPrefab", glass, "refillTimer", Scenes.Countdown<CookTimer>(drink))).ToArray());
    }

    /// <summary>An order icon (a prefab) showing one child per element.</summary>
    static T Menu<T>(string name, string field, int count) where T : Component
    {
        GameObject menu = Host.Prefab(name);
        return Host.Add<T>(menu, field, Scenes.Children(menu, "Icon", count));
    }
}
