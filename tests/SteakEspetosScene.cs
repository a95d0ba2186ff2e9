using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The steakhouse's and the beach bar's levels, built as their scene files would hold them (the
/// restaurant's GameManager holds the restaurant's menu asset, the one the map hands over), entered
/// as the map enters a level, and the player's hands at their stations.
/// </summary>
public abstract class SteakEspetosTest : LevelTest
{
    public const string SteakhouseScene = "Game_Steakhouse", EspetosScene = "Game_Espetos";

    /// <summary>The title screen, with the two restaurants' level scenes in the build.</summary>
    protected static new void Title()
    {
        LevelTest.Title();
        Register();
    }

    static void Register()
    {
        Host.RegisterScene(SteakhouseScene, BuildSteakhouse);
        Host.RegisterScene(EspetosScene, BuildEspetos);
    }

    /// <summary>A steakhouse level with these fields (pairs of name and value) is chosen as the map chooses one, and starts.</summary>
    protected static void PlaySteakhouse(params object[] levelFields) =>
        EnterLevel(Title, SteakhouseScene, Host.Fill(ScriptableObject.CreateInstance<SteakhouseLevelSO>(), Level(levelFields)), SteakUpgrades(), SteakMenu());

    /// <summary>From the title, the second world made current as the world select makes it (its save set up once).</summary>
    protected static void Spain()
    {
        if (GameController.Instance == null)
            Title();
        PlayerData.currentWorld = 1;
        PlayerData.InitWorldSpain();
    }

    /// <summary>In the second world, a beach-bar level with these fields (pairs of name and value) is chosen as the map chooses one, and starts.</summary>
    protected static void PlayEspetos(params object[] levelFields)
    {
        Spain();
        EnterLevel(Title, EspetosScene, Host.Fill(ScriptableObject.CreateInstance<EspetosLevelSO>(), Level(levelFields)), EspetosUpgrades(), EspetosMenu());
    }

    /// <summary>On the map (scene built by the map's builder), the restaurant's data filled as its assets hold it; the level's button tapped and Play pressed.</summary>
    protected static void PlayFromMap(int level, string scene, object[] levelFields, object[] upgrades, object[] menu)
    {
        Register();
        Host.Fill(WorldScene.Map.GetLevel(level), Level(levelFields));
        Host.Fill(WorldScene.Map.GetUpgrades(level), upgrades);
        Host.Fill(WorldScene.Map.GetMenu(level), menu);
        WorldScene.PlayLevel(level, scene);
    }

    /// <summary>No clock, two clients (two at most at once), 60 s of patience, one dish each, 10 coins to win, unless the fields say otherwise.</summary>
    static object[] Level(object[] fields) => new object[] {
        "time", 0f, "levelStartTime", 1f, "numberClients", 2, "maxConcurrentClients", 2, "clientMovementSpeed", 20f, "clientWaitTime", 60f,
        "tipPercent", 20f, "increaseTimePercent", 10f, "queueTime", 1f, "coins", 10, "onePlate", 1f }.Concat(fields).ToArray();

    /// <summary>The steakhouse's prices, one per upgrade level (the first at level 1).</summary>
    public static readonly object[] SteakPrices = { "beefs", new[] { 10, 12 }, "beefsMashedPod", new[] { 3, 4 }, "beefsAsparagus", new[] { 4, 5 },
        "lobster", new[] { 20, 24 }, "lobsterGarrison", new[] { 5, 6 }, "soup", new[] { 6, 7 }, "soupGarrison", new[] { 2, 3 },
        "coffee", new[] { 1, 2 }, "cheesecakes", new[] { 8, 9 } };

    /// <summary>The steakhouse's cooking, burning and refill seconds, one per station level.</summary>
    public static readonly object[] SteakTimes = { "cookTimeBeefGrill", new[] { 3, 2 }, "overcookTimeBeefGrill", new[] { 6, 5 },
        "cookTimeSoup", new[] { 3, 2 }, "cookTimeLobster", new[] { 4, 3 }, "overcookTimeLobster", new[] { 6, 5 },
        "refillTimeCoffee", new[] { 3, 2 }, "cookTimeCheesecake", new[] { 4, 3 }, "overcookTimeCheesecake", new[] { 6, 5 } };

    /// <summary>The beach bar's prices, one per upgrade level, each dish and side its own.</summary>
    public static readonly object[] EspetosPrices = { "fish", new[] { 9, 10 }, "fishPotatoes", new[] { 2, 3 }, "fishOnions", new[] { 3, 4 },
        "espetos", new[] { 4, 5 }, "espetosLemon", new[] { 1, 2 }, "boquerones", new[] { 7, 8 }, "boqueronesSalad", new[] { 6, 7 },
        "gazpacho", new[] { 11, 12 }, "gazpachoGarrison", new[] { 13, 14 } };

    /// <summary>The beach bar's cooking, burning and refill seconds, one per station level.</summary>
    public static readonly object[] EspetosTimes = { "cookTimeFishGrill", new[] { 3, 2 }, "overcookTimeFishGrill", new[] { 6, 5 },
        "cookTimeEspetos", new[] { 3, 2 }, "overcookTimeEspetosBoat", new[] { 6, 5 }, "cookTimeBoquerones", new[] { 3, 2 },
        "overcookTimeBoquerones", new[] { 6, 5 }, "refillTimeGazpacho", new[] { 3, 2 } };

    static SteakhouseMenuSO SteakMenu() => Host.Fill(ScriptableObject.CreateInstance<SteakhouseMenuSO>(), SteakPrices);
    static SteakhouseUpgradeSO SteakUpgrades() => Host.Fill(ScriptableObject.CreateInstance<SteakhouseUpgradeSO>(), SteakTimes);
    static EspetosMenuSO EspetosMenu() => Host.Fill(ScriptableObject.CreateInstance<EspetosMenuSO>(), EspetosPrices);
    static EspetosUpgradeSO EspetosUpgrades() => Host.Fill(ScriptableObject.CreateInstance<EspetosUpgradeSO>(), EspetosTimes);

    /// <summary>
    /// The steakhouse's level: three beef grills (with padlocks) and three plates with the mashed
    /// potato and asparagus; two lobster pots and plates with the garnish; the soup pot with three
    /// bowls and the garnish; three coffee cups; the cheesecake oven with three cakes on its counter
    /// (the kitchen's upgrade levels show as many as bought).
    /// </summary>
    static void BuildSteakhouse()
    {
        SteakhouseGameManager gameManager = Host.Add<SteakhouseGameManager>("SteakhouseGameManager", "menu", GameController.Instance.CurrentMenu);
        GameObject kitchen = Host.New("Kitchen");
        MenuBeef menuBeef = Host.Add<MenuBeef>(Host.Prefab("MenuBeef"));
        GameObject beef = Host.New("BeefZone", kitchen);
        BeefZone beefZone = Host.Add<BeefZone>(beef, "beefAsparagous", Scenes.Animated("Asparagus", beef), "beefMashedPod", Scenes.Animated("MashedPotato", beef),
            "padlocks", Scenes.Children(beef, "Padlock", 3), "beefGrills", Row<BeefGrill>(beef, "BeefGrill", 3, Timers),
            "beefPlates", Row<BeefPlate>(beef, "BeefPlate", 3, plate => new object[] { "menuBeefPrefab", menuBeef }));
        Host.Add<SteakhouseBeefButton>(Host.New("RawBeef", beef), "beefZone", beefZone);

        MenuLobster menuLobster = Host.Add<MenuLobster>(Host.Prefab("MenuLobster"));
        GameObject lobster = Host.New("LobsterZone", kitchen);
        LobsterZone lobsterZone = Host.Add<LobsterZone>(lobster, "lobsterGarrison", Scenes.Animated("LobsterGarnish", lobster), "lobsterPots", Row<LobsterPot>(lobster, "LobsterPot", 2, Timers),
            "lobsterPlates", Row<LobsterPlate>(lobster, "LobsterPlate", 2, plate => new object[] { "menuLobsterPrefab", menuLobster }));
        Host.Add<SteakhouseLobsterButton>(Host.New("Lobsters", lobster), "lobsterZone", lobsterZone);

        GameObject soupIcon = Host.Prefab("MenuSoup");
        soupIcon.AddComponent<Image>();
        MenuSoup menuSoup = Host.Add<MenuSoup>(soupIcon);
        GameObject soup = Host.New("SoupZone", kitchen);
        SoupZone soupZone = Host.Add<SoupZone>(soup, "cookTimer", Scenes.Countdown<CookTimer>(soup), "soupGarrison", Scenes.Animated("SoupGarnish", soup),
            "soups", Row<SoupPlate>(soup, "SoupPlate", 3, bowl => new object[] { "menuSoupPrefab", menuSoup }));
        Host.Add<SteakhouseSoupButton>(Host.New("SoupIngredients", soup), "soupZone", soupZone);

        GameObject coffee = Host.New("CoffeeZone", kitchen);
        Host.Add<CoffeeZone>(coffee, "coffees", Row<Coffee>(coffee, "Coffee", 3, cup => new object[] { "cookTimer", Scenes.Countdown<CookTimer>(cup) }));

        MenuCheesecake menuCheesecake = Host.Add<MenuCheesecake>(Host.Prefab("MenuCheesecake"));
        GameObject oven = Host.New("CheesecakeFurnace", kitchen);
        Host.Add<CheeseCakeFurnace>(oven, "cheesecakes", Row<Cheesecake>(Host.New("Counter", oven), "Cheesecake", 3, cake => new object[] { "menuCheesecakePrefab", menuCheesecake })
            .Select(cake => cake.gameObject).ToArray(), "cookTimer", Scenes.Countdown<CookTimer>(oven), "overcookTimer", Scenes.Countdown<OvercookTimer>(oven));

        Scenes.LevelCommon(gameManager, Scenes.ClientPrefabs<SteakhouseClient>("beefPrefab", menuBeef, "soupPrefab", menuSoup, "lobsterPrefab", menuLobster));
    }

    /// <summary>
    /// The beach bar's level: three squid grills and plates with the potatoes and onions; two
    /// boats for the sardine skewers (three sardines each) with two plates and the lemon; the
    /// boquerones fryer with two plates and the salad; the gazpacho bowl with three plates and the
    /// garnish (the kitchen's upgrade levels show as many as bought).
    /// </summary>
    static void BuildEspetos()
    {
        EspetosGameManager gameManager = Host.Add<EspetosGameManager>("EspetosGameManager", "menu", GameController.Instance.CurrentMenu);
        GameObject kitchen = Host.New("Kitchen");
        MenuFish menuFish = Host.Add<MenuFish>(Host.Prefab("MenuFish"));
        GameObject fish = Host.New("FishZone", kitchen);
        FishZone fishZone = Host.Add<FishZone>(fish, "fishPotatoes", Scenes.Animated("Potatoes", fish), "fishOnions", Scenes.Animated("Onions", fish),
            "fishGrills", Row<FishGrill>(fish, "FishGrill", 3, Timers), "fishPlates", Row<FishPlate>(fish, "FishPlate", 3, plate => new object[] { "menuFishPrefab", menuFish }));
        Host.Add<SquidButton>(Host.New("RawSquid", fish), "fishZone", fishZone);

        GameObject skewerIcon = Host.Prefab("MenuEspetos");
        MenuEspetos menuEspetos = Host.Add<MenuEspetos>(skewerIcon, "sardine", Scenes.Children(skewerIcon, "Sardine", 3));
        GameObject boats = Host.New("EspetoZone", kitchen);
        Host.Add<EspetoZone>(boats, "lemon", Scenes.Animated("Lemon", boats),
            "espetos", Row<Espeto>(boats, "Espeto", 2, boat => Timers(boat).Concat(new object[] { "clickTime", 1f, "clickTimer", Scenes.Countdown<Timer>(boat),
                "sardines", Row<Sardine>(boat, "Sardine", 3, sardine => new object[0]) }).ToArray()),
            "espetoPlates", Row<EspetoPlate>(boats, "EspetoPlate", 2, plate => new object[] { "sardines", Scenes.Children(plate, "Sardine", 3), "menuEspetosPrefab", menuEspetos }));

        MenuBoquerones menuBoquerones = Host.Add<MenuBoquerones>(Host.Prefab("MenuBoquerones"));
        GameObject fryer = Host.New("BoqueronesFryer", kitchen);
        fryer.AddComponent<Image>();
        BoqueronesFryer boqueronesFryer = Host.Add<BoqueronesFryer>(fryer, Timers(fryer).Concat(new object[] {
            "boqueronesPlates", Row<BoqueronesPlate>(fryer, "BoqueronesPlate", 2, plate => new object[] { "menuBoqueronesPrefab", menuBoquerones }) }).ToArray());
        Host.Add<BoquerronesButton>(Host.New("Boquerones", fryer), "boqueronesFryer", boqueronesFryer);

        MenuGazpacho menuGazpacho = Host.Add<MenuGazpacho>(Host.Prefab("MenuGazpacho"));
        GameObject bowl = Host.New("GazpachoBowl", kitchen);
        Host.Add<GazpachoBowl>(bowl, "gazpachoBowlTimer", Scenes.Countdown<CookTimer>(bowl),
            "gazpachoPlates", Row<GazpachoPlate>(bowl, "GazpachoPlate", 3, plate => new object[] { "menuGazpachoPrefab", menuGazpacho }));

        Scenes.LevelCommon(gameManager, Scenes.ClientPrefabs<EspetosClient>("fishPrefab", menuFish, "espetosPrefab", menuEspetos,
            "boqueronesPrefab", menuBoquerones, "gazpachoPrefab", menuGazpacho));
    }

    /// <summary>A station's cooking stage and burning stage, switched off until it starts them.</summary>
    static object[] Timers(GameObject station) => new object[] { "cookTimer", Scenes.Countdown<CookTimer>(station), "overcookTimer", Scenes.Countdown<OvercookTimer>(station) };

    /// <summary>A row of stations or plates (each with its animator and image), their fields made per object.</summary>
    static T[] Row<T>(GameObject parent, string name, int count, Func<GameObject, object[]> fields) where T : Component =>
        Scenes.Children(parent, name, count, typeof(Animator), typeof(Image)).Select(item => Host.Add<T>(item, fields(item))).ToArray();

    /// <summary>The order of the client (a list of dishes, each a list of its elements) held in this field.</summary>
    protected static List<List<T>> Order<T>(Client client, string field) => Host.Get<List<List<T>>>(client, field);

    /// <summary>Whether the object held in this field of a station or plate is shown.</summary>
    protected static bool On(Component owner, string field) => Host.Get<GameObject>(owner, field).activeSelf;
}
