/*
 * Plays a burger-joint level and a pizzeria level through the same handlers a player's clicks
 * would call, then checks cooking, burning, plate and pizza building, selling, coin totals and the
 * ingredient bags each level fills. Each test starts a level with PlayBurger or PlayPizza and
 * name/value pairs, waits for clients with Host.RunUntil under a time limit, then asserts on
 * ClientService counts, Game.LevelCoins and animator triggers. Tests that depend on upgrades call
 * Title first and only then set PlayerData levels, so the asserted prices and plate counts follow
 * from those levels. Burn counts come from a handler added to GameManager.OnProductBurn after the
 * level starts.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using B = BurgerIngredients;
using H = HotdogIngredients;
using I = Ingredients;

/// <summary>Playing a level at the burger joint and at the pizzeria, then the rules they rest on.</summary>
public class BurgerPizzaTests : BurgerPizzaTest
{
    [Fact]
    public void MeatOnAGrillCooksThenBurnsAndGoesToTheBin()
    {
        // With noBurn on, the single burn expected below is also expected to set the level's lose
        // reason to NoBurn.
        PlayBurger("maxClientBurger", 1, "burgerIngredients", new[] { B.Meat }, "noBurn", true);
        int burnt = 0;
        // The counter is attached after the level starts, so it only sees burns from this test;
        // exactly one is expected.
        GameManager.OnProductBurn += () => burnt++;
        Grill grill = Grilled(GrillType.Burger);
        Image food = Host.Get<Image>(grill, "grillFood");
        Assert.Same(Host.Get<Sprite>(grill, "cookFood"), food.sprite);
        grill.OnClickGrill();
        Assert.True(grill.Enable);
        // The grill keeps going past done; within 6 seconds the overcooked flag is expected to set
        // and the food sprite to swap to the burnt one.
        Assert.True(Host.RunUntil(() => Host.Get<bool>(grill, "overcooked"), 6f));
        Assert.Same(Host.Get<Sprite>(grill, "overcookFood"), food.sprite);
        Assert.Equal(1, burnt);
        Assert.Equal(LoseReason.NoBurn, GameController.Instance.LoseReason);
        // Clicking a burnt grill is expected to clear it: the grill is disabled, its food hidden
        // and the garbage lid opened once.
        grill.OnClickGrill();
        Assert.False(grill.Enable);
        Assert.False(food.gameObject.activeSelf);
        Assert.Equal(new[] { "OpenGarbage" }, Host.Find<Garbage>().GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ABurgerIsBuiltOnAPlateAndSoldToTheClientWhoseOrderMatches()
    {
        Title();
        PlayerData.burgerLettuceLevel = 1;
        // The first client orders the lettuce burger and later ones the cheese burger; a 0.5
        // second queue time lets the second client arrive within the 10 second wait.
        PlayBurger("maxClientBurger", 1, "fisrtClientBurgerIngredients", new[] { B.Lettuce }, "burgerIngredients", new[] { B.Cheese }, "queueTime", 0.5f);
        Client first = Waiting();
        Assert.True(Host.RunUntil(() => Host.FindAll<Client>().Count(c => c.ClientReady) == 2, 10f));
        Client second = Host.FindAll<Client>().Single(c => c != first);
        Assert.Equal("Buns+Meat+Lettuce", Recipe(BurgerOrder(first).Single()));
        Assert.Equal("Buns+Meat+Cheese", Recipe(BurgerOrder(second).Single()));

        Burger plate = MakeBurger(B.Cheese);
        Assert.Equal("Buns+Meat+Cheese", Recipe(plate.ProductElements));
        // The cheese burger goes to the second client, whose order matches, even though the first
        // client came earlier; its three parts pay 2 + 5 + 3 = 10 coins.
        plate.OnClickProduct();
        Assert.Equal(0, second.ClientService);
        Assert.Equal(1, first.ClientService);
        Assert.Empty(plate.ProductElements);
        Assert.Equal(2 + 5 + 3, Game.LevelCoins);
        MakeBurger(B.Lettuce).OnClickProduct();
        Assert.Equal(0, first.ClientService);
        // The lettuce burger then serves the first client, adding 2 + 5 + 2 to reach 19.
        Assert.Equal(10 + 2 + 5 + 2, Game.LevelCoins);
    }

    [Fact]
    public void HotdogsFriesAndMilkshakesAreMadeSoldAndRefilled()
    {
        // A 30 second queue time keeps a single client in play, ordering one hotdog with sauce,
        // one milkshake and one portion of fries.
        PlayBurger("queueTime", 30f, "maxClientHotdog", 1, "hotdogIngredients", new[] { H.Sauce }, "maxClientMilkshake", 1, "maxClientPotatoes", 1,
            "onePlate", 0f, "threePlate", 1f);
        Client client = Waiting();
        // Three items are expected in the one client's order.
        Assert.Equal(3, client.ClientService);

        // Pointer handlers are called with null event data; the hotdog is built bun first, then
        // the grilled sausage, then sauce.
        Host.Find<HotdogBunButton>().OnPointerDown(null);
        Grilled(GrillType.Hotdog).OnClickGrill();
        Host.Find<HotdogHolder>().OnHotdogSauceClick();
        Hotdog hotdog = Host.Find<Hotdog>();
        Assert.Equal("Buns+Sausage+Sauce", Recipe(hotdog.ProductElements));
        hotdog.OnClickProduct();
        Assert.Empty(hotdog.ProductElements);
        // Selling the hotdog empties it and pays 1 + 4 + 1 = 6 coins for its three parts.
        Assert.Equal(1 + 4 + 1, Game.LevelCoins);

        Potatoes portion = Host.Find<Potatoes>();
        Assert.False(portion.gameObject.activeSelf);
        Host.Find<FryerButton>().OnPointerDown(null);
        // The fryer shows the hidden portion within 4 seconds; a frame is advanced before it is
        // clicked.
        Assert.True(Host.RunUntil(() => portion.gameObject.activeSelf, 4f));
        Host.Frame();
        portion.OnClickProduct();
        Assert.False(portion.gameObject.activeSelf);
        // Fries add 3, for 9.
        Assert.Equal(6 + 3, Game.LevelCoins);

        Milkshake glass = Host.Find<Milkshake>();
        // Clicking the machine sells the full glass at once: it empties, the client's last item is
        // served and 6 coins raise the total to 15, after which the glass refills within 5
        // seconds.
        Host.Find<MilkshakeMachine>().OnMilkshakeClick();
        Assert.False(glass.GlassFull);
        Assert.Equal(0, client.ClientService);
        Assert.Equal(9 + 6, Game.LevelCoins);
        Assert.True(Host.RunUntil(() => glass.GlassFull, 5f));
        Assert.True(Host.Get<GameObject>(glass, "fullMilkshake").activeSelf);
    }

    [Fact]
    public void BurgerClientsOrderFromTheLevelsBagsAtTheUpgradedPrices()
    {
        Title();
        PlayerData.burgerMeatLevel = 2;
        PlayBurger("maxClientBurger", 2, "maxClientHotdog", 1, "burgerIngredients", new[] { B.Meat, B.Cheese, B.Lettuce }, "hotdogIngredients", new[] { H.Sausage },
            "onePlate", 0f, "threePlate", 1f);
        // Only meat was raised to level 2 here, yet cheese, lettuce and hotdog dish are expected
        // at level 1 once the level starts.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerData.burgerCheeseLevel, PlayerData.burgerLettuceLevel, PlayerData.hotdogDishLevel });
        // The bag holds 80 burgers of four kinds: buns and meat always, with cheese, lettuce, both
        // or neither.
        Assert.Equal(80, Burgers.LevelBurgerBag.Count);
        Assert.Equal(new[] { "Buns+Meat", "Buns+Meat+Cheese", "Buns+Meat+Lettuce", "Buns+Meat+Cheese+Lettuce" }, Burgers.LevelBurgerBag.Distinct().Select(Recipe));
        Assert.Equal(new[] { "Buns+Sausage" }, Burgers.LevelHotdogBag.Distinct().Select(Recipe));

        Client client = Waiting();
        List<List<B>> burgers = BurgerOrder(client);
        Assert.All(burgers, burger => Assert.Contains(burger, Burgers.LevelBurgerBag));
        Assert.Same(Burgers.LevelHotdogBag[0], Host.Get<List<List<H>>>(client, "clientHotdogs").Single());
        // Prices are indexed by the ingredient's enum value; the menu price is expected to be the
        // sum over every ordered burger plus 1 + 4 for the buns-and-sausage hotdog.
        int[] price = { 2, 7, 2, 3 };
        Assert.Equal(burgers.Sum(burger => burger.Sum(ingredient => price[(int)ingredient])) + 1 + 4, Host.Get<float>(client, "menuPrice"));
    }

    [Fact]
    public void BurgerAndHotdogIngredientsGoOnlyWhereTheyFit()
    {
        Title();
        // With dish level 2 the third plate stays hidden, as the next check expects.
        PlayerData.burgerDishLevel = 2;
        PlayerData.burgerLettuceLevel = 1;
        PlayBurger("numberClients", 1, "maxClientBurger", 1, "burgerIngredients", new[] { B.Meat }, "maxClientHotdog", 1, "hotdogIngredients", new[] { H.Sauce });
        Client client = Waiting();
        BurgerHolder holder = Host.Find<BurgerHolder>();
        Burger[] plates = Host.FindAll<Burger>().ToArray();
        Assert.False(plates[2].gameObject.activeSelf);
        // Lettuce with no bun on any plate adds nothing but still plays the Click trigger.
        holder.OnLettuceClick();
        Assert.All(plates, plate => Assert.Empty(plate.ProductElements));
        Assert.Contains("Click", Host.Get<GameObject>(holder, "lettuce").GetComponent<Animator>().triggers);
        Grill grill = Grilled(GrillType.Burger);
        grill.OnClickGrill();
        Assert.True(grill.Enable);

        // Three presses are made with two plates showing; only one Click trigger is expected on
        // the buns animator.
        for (int i = 0; i < 3; i++)
            Host.Find<BurgerBunButton>().OnPointerDown(null);
        Assert.Equal(new[] { "Click" }, Host.Get<Animator>(holder, "bunsAnimator").triggers);
        // The second grill click moves the meat onto the first plate and frees the grill.
        grill.OnClickGrill();
        Assert.False(grill.Enable);
        holder.OnLettuceClick();
        holder.OnLettuceClick();
        // Two lettuce clicks put one lettuce on the plate with meat and none on the plate that
        // only has buns.
        Assert.Equal("Buns+Meat+Lettuce", Recipe(plates[0].ProductElements));
        Assert.Equal("Buns", Recipe(plates[1].ProductElements));
        // The client wants plain buns and meat, so the lettuce burger is refused and keeps its
        // three parts until the garbage clears it.
        plates[0].OnClickProduct();
        Assert.Equal(1, client.ClientService);
        Assert.Equal(3, plates[0].ProductElements.Count);
        Host.Find<Garbage>().OnClickGarbage();
        Assert.Empty(plates[0].ProductElements);

        // Sauce on a hotdog bun with no sausage is refused.
        Host.Find<HotdogBunButton>().OnPointerDown(null);
        Host.Find<HotdogHolder>().OnHotdogSauceClick();
        Assert.Equal("Buns", Recipe(Host.Find<Hotdog>().ProductElements));
    }

    [Fact]
    public void APizzaIsKneadedToppedBakedBoxedAndSoldToTheClientWhoseRecipeMatches()
    {
        // The first client takes the scripted tomato-and-cheese pizza and later clients the bacon
        // recipe.
        PlayPizza("tutorialPizza", new[] { I.Tomato, I.Cheese }, "ingredients", new[] { I.Bacon }, "maxClientPizza", 1, "queueTime", 0.5f);
        ClientPizza first = (ClientPizza)Waiting();
        Assert.True(Host.RunUntil(() => Host.FindAll<Client>().Count(c => c.ClientReady) == 2, 10f));
        ClientPizza second = Host.FindAll<ClientPizza>().Single(c => c != first);
        Assert.Equal("Tomato+Cheese", Recipe(first.ClientIngredient.Single().IngredientsList));
        Assert.Equal("Tomato+Cheese+Bacon", Recipe(second.ClientIngredient.Single().IngredientsList));

        Pizza pizza = Knead();
        Top(I.Tomato, I.Cheese, I.Bacon);
        Assert.Equal("Tomato+Cheese+Bacon", Recipe(pizza.GetIngredients().IngredientsList));
        // Each click moves the pizza one step: into furnace slot 0, then, once cooked, into box
        // slot 0 with the furnace freed, then to the client whose recipe matches.
        pizza.ClickPizza();
        Assert.Same(Pizzas.Furnace.FurnaceHolder.HolderElements[0], pizza.transform.parent);
        Assert.True(Host.RunUntil(() => pizza.IsCooked, 4f));
        pizza.ClickPizza();
        Assert.Same(Pizzas.PizzaBox.PizzaBoxHolder.HolderElements[0], pizza.transform.parent);
        Assert.True(Pizzas.Furnace.EmptySlot());
        pizza.ClickPizza();
        Assert.Equal(0, second.ClientService);
        Assert.Equal(1, first.ClientService);
        // The bacon pizza pays 5 + 1 + 2 + 3 = 11 coins.
        Assert.Equal(5 + 1 + 2 + 3, Game.LevelCoins);
        Host.Frame();
        // The destroyed pizza compares false through Unity's object check after a frame.
        Assert.False(pizza);

        // The plain pizza then serves the first client for 5 + 1 + 2 more, reaching 19.
        Bake(I.Tomato, I.Cheese).ClickPizza();
        Assert.Equal(0, first.ClientService);
        Assert.Equal(11 + 5 + 1 + 2, Game.LevelCoins);
    }

    [Fact]
    public void ABurntPizzaAndAThrownAwayPizzaGoToTheBin()
    {
        // The pizza must burn within 8 seconds, raising one burn event.
        PlayPizza("ingredients", new[] { I.Cheese }, "canMargherita", true);
        int burnt = 0;
        GameManager.OnProductBurn += () => burnt++;
        Animator lid = Host.Find<Garbage>().GetComponent<Animator>();
        Pizza pizza = Knead();
        Top(I.Tomato, I.Cheese);
        pizza.ClickPizza();
        Assert.True(Host.RunUntil(() => pizza.IsOvercook, 8f));
        Assert.Equal(1, burnt);
        // Clicking the burnt pizza destroys it, frees the furnace slot and opens the lid once.
        pizza.ClickPizza();
        Host.Frame();
        Assert.False(pizza);
        Assert.True(Pizzas.Furnace.EmptySlot());
        Assert.Equal(new[] { "OpenGarbage" }, lid.triggers);

        Pizza raw = Knead();
        Top(I.Tomato);
        // A pizza with only tomato is not accepted into the furnace; the garbage click then
        // destroys it, opening the lid a second time.
        raw.ClickPizza();
        Assert.False(raw.InFurnace);
        Host.Find<Garbage>().OnClickGarbage();
        Host.Frame();
        Assert.False(raw);
        Assert.Equal(2, lid.triggers.Count);
    }

    [Fact]
    public void SodasAndChickenWingsWithOrWithoutSauceAreSoldAndMadeAgain()
    {
        Title();
        // Fryer level 1 is set so the wings asserted below can be made.
        PlayerData.fryerLevel = 1;
        PlayPizza("numberClients", 1, "ingredients", new[] { I.Bacon }, "maxClientPizza", 1, "maxClientSoda", 1, "maxClientChickenWings", 1, "onePlate", 0f, "threePlate", 1f);
        ClientPizza client = (ClientPizza)Waiting();
        Assert.Equal(3, client.ClientService);

        Soda soda = Host.Find<Soda>();
        // The soda sells at once for 3 coins, empties and refills within 4 seconds.
        Host.Find<SodaZone>().OnClickSodaZone();
        Assert.False(soda.IsFull);
        Assert.Equal(3, Game.LevelCoins);
        Assert.True(Host.RunUntil(() => soda.IsFull, 4f));

        PizzaFryer fryer = Host.Find<PizzaFryer>();
        ChickenWing[] wings = Host.FindAll<ChickenWing>().ToArray();
        fryer.OnPointerDown(null);
        // All wings are expected within 3 seconds; after one frame, sauce goes on the first wing
        // only.
        Assert.True(Host.RunUntil(() => wings.All(wing => wing.gameObject.activeSelf), 3f));
        Host.Frame();
        fryer.OnClickSauce();
        Assert.Equal(new[] { ChickenWingType.Sauce, ChickenWingType.Normal }, wings.Select(wing => wing.ChickenWingType));
        ChickenWingType wanted = Host.Get<List<ChickenWingType>>(client, "clientChickenWing").Single();
        // Selling hands over the wing matching the client's choice and leaves the other type
        // showing; wings pay 4 plus 2 when sauced.
        fryer.OnSellWings();
        Assert.NotEqual(wanted, wings.Single(wing => wing.gameObject.activeSelf).ChickenWingType);
        Assert.Equal(3 + 4 + (wanted == ChickenWingType.Sauce ? 2 : 0), Game.LevelCoins);

        Bake(I.Tomato, I.Cheese, I.Bacon).ClickPizza();
        Assert.Equal(0, client.ClientService);
    }

    [Fact]
    public void ToppingsGoOnByTheRulesOfIngredient()
    {
        Title();
        // Dough level 2 allows two pizzas kneaded side by side.
        PlayerData.doughLevel = 2;
        PlayPizza("ingredients", new[] { I.Jam, I.Mushroom, I.Bacon, I.Olives });
        Pizza one = Knead(), two = Knead();
        Top(I.Cheese, I.Tomato);
        // With the toppings so far, the first pizza is not yet accepted into the furnace.
        one.ClickPizza();
        Assert.False(one.InFurnace);
        Top(I.Tomato, I.Cheese, I.Bacon, I.Jam);
        Animator jam = Host.FindAll<Ingredient>().Single(button => Host.Get<I>(button, "ingredient") == I.Jam).GetComponent<Animator>();
        // The Jam button is expected to stay in its Jam_Click animation state.
        Assert.Equal("Jam_Click", jam.state);
        Top(I.Cheese, I.Jam, I.Mushroom, I.Olives, I.Olives);
        // The final lists show each pizza keeps one olive at most and jam ends on only the second
        // one.
        Assert.Equal("Tomato+Cheese+Bacon+Olives", Recipe(one.GetIngredients().IngredientsList));
        Assert.Equal("Tomato+Cheese+Jam+Mushroom", Recipe(two.GetIngredients().IngredientsList));
    }

    [Fact]
    public void TheLevelsRecipesFillTheBagAndAPizzaSellsOnlyToItsExactRecipe()
    {
        PlayPizza("numberClients", 1, "ingredients", new[] { I.Cheese, I.Jam, I.Mushroom }, "maxClientPizza", 1);
        // The bag holds 40 pizzas of two recipes, both starting with tomato, cheese and jam.
        Assert.Equal(40, Pizzas.LevelPizzasBag.Count);
        Assert.Equal(new[] { "Tomato+Cheese+Jam", "Tomato+Cheese+Jam+Mushroom" }, Pizzas.LevelPizzasBag.Distinct().Select(pizza => Recipe(pizza.IngredientsList)).OrderBy(r => r));
        ClientPizza client = (ClientPizza)Waiting();
        PizzaIngredients wanted = client.ClientIngredient.Single();
        Pizza other = Bake(Pizzas.LevelPizzasBag.First(pizza => pizza != wanted).IngredientsList.ToArray());
        // A pizza of the other recipe is refused and stays alive; only the exact recipe is sold,
        // paying its listed price.
        other.ClickPizza();
        Assert.Equal(1, client.ClientService);
        Assert.True(other);
        Bake(wanted.IngredientsList.ToArray()).ClickPizza();
        Assert.Equal(0, client.ClientService);
        Assert.Equal(wanted.Price, Game.LevelCoins);
    }

    [Fact]
    public void TheScriptedPizzaIsWhatTheFirstClientPaysAndTipsFor()
    {
        Title();
        // At these upgrade levels the menu price is 5 + 2 + 3 + 4 = 14: 10 for the scripted pizza
        // and 4 for the soda.
        PlayerData.pizzaTomatoLevel = PlayerData.pizzaCheeseLevel = PlayerData.sodaQualityLevel = 1;
        PlayPizza("numberClients", 1, "tutorialPizza", new[] { I.Tomato, I.Cheese }, "ingredients", new[] { I.Bacon }, "maxClientPizza", 2, "maxClientSoda", 1,
            "firstClientTip", true, "onePlate", 0f, "threePlate", 1f);
        ClientPizza client = (ClientPizza)Waiting();
        Assert.Equal("Tomato+Cheese", Recipe(client.ClientIngredient.Single().IngredientsList));
        Assert.Equal(2, client.ClientService);
        Assert.Equal(5 + 2 + 3 + 4, Host.Get<float>(client, "menuPrice"));
        Bake(I.Tomato, I.Cheese).ClickPizza();
        Assert.Equal(10, Game.LevelCoins);
        Host.Find<SodaZone>().OnClickSodaZone();
        Assert.Equal(14, Game.LevelCoins);
        ClientTip tip = null;
        // After both sales a tip with 3 coins is expected within 5 seconds.
        Assert.True(Host.RunUntil(() => (tip = Host.Find<ClientTip>()) != null, 5f));
        Assert.Equal(3, Host.Get<int>(tip, "tipCoins"));

        // A tutorial client made from the first prefab in holder slot 3 is expected to want one
        // more item than its current pizza count.
        ClientPizza tutorialClient = Object.Instantiate((ClientPizza)Host.Get<Client[]>(Pizzas, "clientPrefab")[0], Host.Get<Holder>(Pizzas, "clientHolder").HolderElements[3]);
        tutorialClient.TutorialClient(Vector3.zero, 0, 0);
        Assert.Equal(tutorialClient.CurrentPizzas + 1, tutorialClient.ClientService);
    }
}
