using System;
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The burger joint's and the pizzeria's levels, built as their scene files would hold them and
/// entered as the map enters a level, and the player's hands at their stations.
/// </summary>
public abstract class BurgerPizzaTest : LevelTest
{
    public const string BurgerScene = "Game_Burger", PizzaScene = "Game_Pizza";

    /// <summary>The title screen, with the two restaurants' level scenes in the build.</summary>
    protected static new void Title()
    {
        LevelTest.Title();
        Host.RegisterScene(BurgerScene, BuildBurgerLevel);
        Host.RegisterScene(PizzaScene, BuildPizzaLevel);
    }

    /// <summary>A burger level with these fields (pairs of name and value) is chosen as the map chooses one, and starts.</summary>
    protected static void PlayBurger(params object[] levelFields) => EnterLevel(Title, BurgerScene, Level<BurgerLevelSO>(levelFields), BurgerUpgrades(), BurgerMenu());

    /// <summary>A pizza level with these fields (pairs of name and value) is chosen as the map chooses one, and starts.</summary>
    protected static void PlayPizza(params object[] levelFields) => EnterLevel(Title, PizzaScene, Level<PizzaLevelSO>(levelFields), PizzaUpgrades(), PizzaMenu());

    /// <summary>Two clients at most at once, 40 s of patience, one dish each unless the fields say otherwise.</summary>
    static T Level<T>(object[] fields) where T : LevelSO => Host.Fill(ScriptableObject.CreateInstance<T>(), new object[] {
        "levelStartTime", 1f, "numberClients", 2, "maxConcurrentClients", 2, "clientMovementSpeed", 20f, "clientWaitTime", 40f,
        "tipPercent", 20f, "increaseTimePercent", 10f, "queueTime", 1f, "coins", 10, "onePlate", 1f }.Concat(fields).ToArray());

    /// <summary>The burger joint's prices, one per upgrade level (the first at level 1).</summary>
    public static BurgerMenuSO BurgerMenu() => Host.Fill(ScriptableObject.CreateInstance<BurgerMenuSO>(),
        "burgerBuns", new[] { 2, 3 }, "burgerMeat", new[] { 5, 7 }, "burgerLettuce", new[] { 2, 3 }, "burgerCheese", new[] { 3, 4 },
        "hotdogBuns", new[] { 1, 2 }, "hotdogSausace", new[] { 4, 5 }, "hotdogSauce", new[] { 1, 2 }, "milkshake", new[] { 6, 7 }, "potatoes", new[] { 3, 4 });

    /// <summary>The burger joint's cooking, burning, refill and frying seconds, one per station level.</summary>
    public static BurgerUpgradesSO BurgerUpgrades() => Host.Fill(ScriptableObject.CreateInstance<BurgerUpgradesSO>(),
        "cookTimeBurgerGrill", new[] { 3, 2 }, "overcookTimeBurgerGrill", new[] { 5, 6 }, "cookTimeHotdogGrill", new[] { 2, 2 },
        "overcookTimeHotdogGrill", new[] { 5, 6 }, "refillTimeMilkshake", new[] { 4, 3 }, "cookTimePotatoesFryer", new[] { 3, 2 });

    /// <summary>The pizzeria's prices: a base, then one per upgrade level from level 0.</summary>
    public static PizzaMenuSO PizzaMenu() => Host.Fill(ScriptableObject.CreateInstance<PizzaMenuSO>(), "pizzaBase", 5,
        "pizzaTomato", new[] { 1, 2 }, "pizzaCheese", new[] { 2, 3 }, "pizzaBacon", new[] { 3, 4 }, "pizzaOlives", new[] { 4, 5 },
        "pizzaMushrooms", new[] { 3, 4 }, "pizzaJam", new[] { 2, 3 }, "soda", new[] { 3, 4 }, "chickenWing", new[] { 4, 5 }, "sauceBbq", new[] { 2, 3 });

    /// <summary>The pizzeria's stations: up to three doughs and sodas, two oven doors and box places, kneading, baking, burning, refill and frying seconds.</summary>
    public static PizzaUpgradesSO PizzaUpgrades() => Host.Fill(ScriptableObject.CreateInstance<PizzaUpgradesSO>(),
        "maxDough", 3, "kneadTime", new[] { 2, 1, 1 }, "maxFurnacePizzas", 2, "furnaceCookTime", new[] { 3, 2 }, "furnaceOvercookTime", new[] { 4, 5 },
        "maxBoxPizzas", 2, "maxSodaLevel", 3, "sodaRefillTime", new[] { 3, 2, 1 }, "maxChickenWingLevel", 2, "fryerTime", new[] { 2, 1 });

    /// <summary>
    /// The burger joint's level: three burger plates with the bun stack, lettuce and cheese; a
    /// burger grill and a hotdog grill with three places each; two hotdog plates with their buns
    /// and sauce; a potato fryer with three portions; a milkshake machine with three glasses (the
    /// kitchen's upgrade levels show as many as bought). The interface is made before the kitchen:
    /// its stations find it when they wake.
    /// </summary>
    static void BuildBurgerLevel()
    {
        ClientBurger clientBurger = Host.Add<ClientBurger>(Host.Prefab("ClientBurger"));
        ClientHotdog clientHotdog = Host.Add<ClientHotdog>(Host.Prefab("ClientHotdog"));
        BurgerGameManager gameManager = Host.Add<BurgerGameManager>("BurgerGameManager", "menu", BurgerMenu());
        Scenes.LevelCommon(gameManager, Scenes.ClientPrefabs<BurgerClient>("burgerPrefab", clientBurger, "hotdogPrefab", clientHotdog));
        GameObject kitchen = Host.New("Kitchen");

        GameObject plates = Host.New("BurgerHolder", kitchen);
        BurgerHolder burgers = Host.Add<BurgerHolder>(plates, "burgers", Scenes.Children(plates, "Burger", 3, typeof(Animator)).Select(plate => Host.Add<Burger>(plate, "clientBurgerPrefab", clientBurger)).ToArray(),
            "lettuce", Scenes.Animated("Lettuce", plates), "cheese", Scenes.Animated("Cheese", plates));
        Host.Add<BurgerBunButton>(Host.New("BurgerBuns", kitchen), "burgerHolder", burgers);
        Grills(kitchen, GrillType.Burger);

        GameObject dishes = Host.New("HotdogHolder", kitchen);
        HotdogHolder hotdogs = Host.Add<HotdogHolder>(dishes, "hotdogs", Scenes.Children(dishes, "Hotdog", 2, typeof(Animator)).Select(dish => Host.Add<Hotdog>(dish, "clientHotdogPrefab", clientHotdog)).ToArray(),
            "sauce", Scenes.Animated("Sauce", dishes));
        Host.Add<HotdogBunButton>(Host.New("HotdogBuns", kitchen), "hotdogHolder", hotdogs);
        Grills(kitchen, GrillType.Hotdog);

        GameObject fryer = Host.New("PotatoFryer", kitchen);
        Holder portions = Row(fryer, "Potatoes", 3);
        MovePotatoes flyingPotatoes = Host.Add<MovePotatoes>(Host.Prefab("MovePotatoes"));
        foreach (Transform portion in portions.HolderElements)
            Host.Add<Potatoes>(portion.gameObject, "potatoesPrefab", flyingPotatoes);
        Host.Add<FryerButton>(Host.New("FryerButton", fryer), "potatoFryer", Host.Add<PotatoFryer>(fryer, "fryerTimer", Scenes.Countdown<CookTimer>(fryer), "potatoHolder", portions));

        GameObject machine = Host.New("MilkshakeMachine", kitchen);
        Host.Add<MilkshakeMachine>(machine, "milkshake", Scenes.Children(machine, "Milkshake", 3).Select(glass => Host.Add<Milkshake>(glass, "timer", Scenes.Countdown<CookTimer>(glass))).ToArray());
        Host.Fill(gameManager, "burgerDishHolder", burgers, "hotdogDishHolder", hotdogs);
    }

    /// <summary>A grill station: its meat (or sausage) button and three places, each cooking then burning.</summary>
    static void Grills(GameObject kitchen, GrillType type)
    {
        GameObject station = Host.New(type + "Grill", kitchen);
        Grill[] grills = Scenes.Children(station, "Grill", 3, typeof(Animator)).Select(grill =>
            Host.Add<Grill>(grill, "cookTimer", Scenes.Countdown<CookTimer>(grill), "overcookTimer", Scenes.Countdown<OvercookTimer>(grill))).ToArray();
        Host.Add<MeatButton>(Host.New(type + "Meat", station), "grillHolder", Host.Add<GrillHolder>(station, "grillType", type, "grillHolder", grills));
    }

    /// <summary>
    /// The pizzeria's level: three dough buttons and three places for pizzas, the toppings, the
    /// oven, the box, three sodas and the wing fryer with two wings (the kitchen's upgrade levels
    /// show as many as bought).
    /// </summary>
    static void BuildPizzaLevel()
    {
        PizzaGameManager gameManager = Host.Add<PizzaGameManager>("PizzaGameManager", "menu", PizzaMenu());
        Scenes.LevelCommon(gameManager, Scenes.ClientPrefabs<ClientPizza>());
        GameObject kitchen = Host.New("Kitchen");

        GameObject pizza = Scenes.Animated("Pizza");
        pizza.AddComponent<AudioSource>();
        GameObject graphics = Host.New("PizzaGraphics", pizza);
        graphics.AddComponent<Image>();
        Host.Add<Pizza>(pizza, "menuPizzaPrefab", Host.Add<MenuPizza>(Host.Prefab("MenuPizza")), "pizzaGraphics", graphics);
        Holder doughs = Row(kitchen, "Dough", 3);
        foreach (Transform dough in doughs.HolderElements)
        {
            dough.gameObject.AddComponent<Image>();
            dough.gameObject.AddComponent<Animator>();
            Host.Add<Dough>(dough.gameObject, "doughTimer", Scenes.Countdown<CookTimer>(dough.gameObject));
        }
        foreach (Ingredients topping in Enum.GetValues<Ingredients>())
            Host.Add<Ingredient>(Scenes.Animated(topping.ToString(), kitchen), "ingredient", topping);

        GameObject oven = Host.New("Furnace", kitchen);
        Furnace furnace = Host.Add<Furnace>(oven, "furnaceHolder", Row(oven, "Door", 2), "cookTimerUp", Scenes.Countdown<CookTimer>(oven),
            "overcookTimerUp", Scenes.Countdown<OvercookTimer>(oven), "cookTimerDown", Scenes.Countdown<CookTimer>(oven), "overcookTimerDown", Scenes.Countdown<OvercookTimer>(oven));
        GameObject box = Host.New("PizzaBox", kitchen);
        PizzaBox pizzaBox = Host.Add<PizzaBox>(box, "pizzaBoxHolder", Row(box, "Box", 2));

        GameObject sodaZone = Host.New("SodaZone", kitchen);
        Holder sodas = Row(sodaZone, "Soda", 3);
        Host.Add<SodaZone>(sodaZone, "sodas", sodas.HolderElements.Select(soda =>
        {
            soda.gameObject.AddComponent<Image>();
            return Host.Add<Soda>(soda.gameObject, "sodaTimer", Scenes.Countdown<CookTimer>(soda.gameObject));
        }).ToArray());

        GameObject fryerZone = Host.New("FryerZone", kitchen);
        Holder wings = Row(fryerZone, "Wing", 2);
        foreach (Transform wing in wings.HolderElements)
        {
            wing.gameObject.AddComponent<Image>();
            wing.gameObject.AddComponent<Animator>();
            Host.Add<ChickenWing>(wing.gameObject, "chickenWingPrefab", Host.Add<MoveChickenWing>(Host.Prefab("FlyingWing")),
                "chickenWingSaucePrefab", Host.Add<MoveChickenWing>(Host.Prefab("FlyingSauceWing")));
        }
        GameObject fryer = Scenes.Animated("PizzaFryer", fryerZone);
        Host.Add<PizzaFryer>(fryer, "fryerTimer", Scenes.Countdown<CookTimer>(fryer), "wingsHolder", wings);

        Host.Fill(gameManager, "sodaHolder", sodas, "doughHolder", doughs, "fryerZone", fryerZone, "furnace", furnace, "pizzaBox", pizzaBox,
            "pizzaHolder", Row(kitchen, "PizzaPlace", 3), "pizzaPlates", Scenes.Children(kitchen, "PizzaPlate", 2), "pizzaPrefab", pizza);
    }

    /// <summary>A row of places (a Holder) under the parent.</summary>
    static Holder Row(GameObject parent, string name, int count)
    {
        GameObject row = Host.New(name + "s", parent);
        return Host.Add<Holder>(row, "holderElements", Scenes.Children(row, name, count));
    }

    // The player's hands.

    protected static BurgerGameManager Burgers => (BurgerGameManager)GameManager.Instance;
    protected static PizzaGameManager Pizzas => (PizzaGameManager)GameManager.Instance;

    /// <summary>Presses a grill station's meat button and waits until the meat is cooked: the grill it went on.</summary>
    protected static Grill Grilled(GrillType type)
    {
        GrillHolder station = Host.FindAll<GrillHolder>().Single(holder => Host.Get<GrillType>(holder, "grillType") == type);
        Grill grill = Host.Get<Grill[]>(station, "grillHolder").First(g => g.gameObject.activeSelf && !g.Enable);
        Host.FindAll<MeatButton>().Single(button => Host.Get<GrillHolder>(button, "grillHolder") == station).OnPointerDown(null);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(grill, "cooked"), 5f));
        return grill;
    }

    /// <summary>Buns, cooked meat, then the toppings by their buttons: the plate that took the buns.</summary>
    protected static Burger MakeBurger(params BurgerIngredients[] toppings)
    {
        Burger plate = Host.FindAll<Burger>().First(b => b.gameObject.activeSelf && b.ProductElements.Count == 0);
        Host.Find<BurgerBunButton>().OnPointerDown(null);
        Grilled(GrillType.Burger).OnClickGrill();
        BurgerHolder holder = Host.Find<BurgerHolder>();
        foreach (BurgerIngredients topping in toppings)
        {
            if (topping == BurgerIngredients.Lettuce)
                holder.OnLettuceClick();
            else
                holder.OnCheeseClick();
        }
        return plate;
    }

    /// <summary>A recipe as its ingredients joined by "+".</summary>
    protected static string Recipe(System.Collections.IEnumerable ingredients) => string.Join("+", ingredients.Cast<object>());

    protected static List<List<BurgerIngredients>> BurgerOrder(Client client) => Host.Get<List<List<BurgerIngredients>>>(client, "clientBurgers");

    /// <summary>Presses the first dough button shown and waits for the kneaded pizza on its place and the button free again.</summary>
    protected static Pizza Knead()
    {
        List<Pizza> before = Counter();
        Host.FindAll<Dough>().First(d => d.gameObject.activeInHierarchy).OnPointerDown(null);
        Pizza pizza = null;
        Assert.True(Host.RunUntil(() => (pizza = Counter().Except(before).FirstOrDefault()) != null, 5f));
        Host.Run(0.25f);
        return pizza;
    }

    /// <summary>The pizzas on the counter's places.</summary>
    static List<Pizza> Counter() => Pizzas.PizzaHolder.HolderElements.Where(place => place.childCount != 0).Select(place => place.GetChild(0).GetComponent<Pizza>()).ToList();

    /// <summary>Presses the topping buttons in this order.</summary>
    protected static void Top(params Ingredients[] toppings)
    {
        foreach (Ingredients topping in toppings)
            Host.FindAll<Ingredient>().Single(button => Host.Get<Ingredients>(button, "ingredient") == topping).OnAddIngredient();
    }

    /// <summary>A kneaded and topped pizza into the oven, baked, then into the box.</summary>
    protected static Pizza Bake(params Ingredients[] toppings)
    {
        Pizza pizza = Knead();
        Top(toppings);
        pizza.ClickPizza();
        Assert.True(pizza.InFurnace);
        Assert.True(Host.RunUntil(() => pizza.IsCooked, 5f));
        pizza.ClickPizza();
        Assert.Contains(pizza.transform.parent, Pizzas.PizzaBox.PizzaBoxHolder.HolderElements);
        return pizza;
    }
}
