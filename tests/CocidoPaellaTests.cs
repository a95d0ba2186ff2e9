/*
 * Tests that play the three restaurant scenes built by CocidoPaellaLevelTest. Each test enters a
 * level with PlayCocido, PlayPaella or PlayChristmas, passing any level fields to override as name
 * and value pairs, and usually gets the one client with Waiting. It then calls the stations' input
 * handlers directly and advances time with Host.Run, Host.RunUntil or Host.Frame, so the waits
 * depend on the cook and overcook times filled in by the base class. Expected coins are sums of
 * the prices in the menu data filled there. The first three tests serve a whole order up to the
 * win panel; the rest check station rules such as tutorial gating, burning, where portions and
 * toppings land, and that a wrong product does not sell.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using Xunit;

/// <summary>Playing the cocido, paella and Christmas restaurants, then the rules they rest on.</summary>
public class CocidoPaellaTests : CocidoPaellaLevelTest
{
    [Fact]
    public void CocidoSquidHamAndBeerAreMadeAndSoldToTheClient()
    {
        // The default cocido level has one client who orders four dishes, the stew being the only
        // part whose contents vary.
        PlayCocido();
        Client client = Waiting();
        List<CocidoElements> stew = Ordered<CocidoElements>(client, "clientCocidos").Single();
        // Menu data at upgrade level zero price chickpeas at 3 and every other stew portion at 2,
        // so a stew of chickpeas and soup costs 3 + 2 = 5.
        int stewPrice = stew.Sum(element => element == CocidoElements.Chickpeas ? 3 : 2);
        // The other dishes add squid 5, bread 1, alioli 2, ham 6 and beer 4, so the squid plate
        // alone is worth 8.
        Assert.Equal(stewPrice + 5 + 1 + 2 + 6 + 4, Host.Get<float>(client, "menuPrice"));

        CookPot();
        List<CocidoIngredientPlate> trays = Host.FindAll<CocidoIngredientPlate>();
        // The trays are indexed by the element's value, which relies on FindAll returning them in
        // the same order as the CocidoElements values.
        foreach (CocidoElements element in stew)
            trays[(int)element].OnAddIngredient((int)element);
        Cocido plate = Host.Find<Cocido>();
        // Both sides are sorted because the plate's element order need not match the order in
        // which the client listed them.
        Assert.Equal(stew.OrderBy(e => e), plate.ProductElements.Cast<CocidoElements>().OrderBy(e => e));
        plate.OnClickProduct();
        Assert.Empty(plate.ProductElements);
        MenuCocido served = Host.FindAll<MenuCocido>().Single(menu => menu.transform.parent == plate.transform);
        // The icon left under the sold plate shows exactly the ordered portions, read by taking
        // the indices of its active children as CocidoElements values.
        Assert.Equal(stew.OrderBy(e => e), Enumerable.Range(0, 4).Where(i => Host.Get<GameObject[]>(served, "ingredients")[i].activeSelf).Select(i => (CocidoElements)i));
        Assert.Equal(stewPrice, Game.LevelCoins);

        BreadZone bread = Host.Find<BreadZone>();
        bread.OnPointerDown(null);
        // Bread takes 2 seconds to bake, so the 3 second limit allows one frame of slack.
        Assert.True(Host.RunUntil(() => Host.Get<GameObject[]>(bread, "breads")[0].activeSelf, 3f));
        Host.Find<BasketButton>().OnPointerDown(null);
        FryerZone fryers = Host.Find<FryerZone>();
        fryers.OnPointerDown(null);
        Fryer fryer = Host.Find<Fryer>();
        Assert.True(Until(fryer, "cooked", 3f));
        fryer.OnFryerClick();
        // Index 2 adds the alioli; by this point bread and squid are already on the plate, which
        // gives the bread, squid, alioli order asserted next.
        fryers.OnAddIngredient(2);
        FryerPlate squid = Host.Find<FryerPlate>();
        Assert.Equal(new[] { FryerElements.Element1, FryerElements.MainElement, FryerElements.Element2 }, squid.ProductElements.Cast<FryerElements>());
        squid.OnClickProduct();
        Assert.Equal(stewPrice + 8, Game.LevelCoins);

        Host.Find<BasicZone>().OnPointerDown(null);
        BasicPlate ham = Host.Find<BasicPlate>();
        Assert.True(Host.RunUntil(() => ham.Enable, 3f));
        ham.OnClickProduct();
        Host.Find<DrinkZone>().OnClickDrinkZone();
        // A sold beer leaves its drink disabled while its refill timer runs.
        Assert.False(Host.Find<Drink>().Enable);
        // ClientService reaching 0 means all four ordered dishes have been served.
        Assert.Equal(0, client.ClientService);
        // Ham 6 and beer 4 come on top of the stew and the 8 for the squid plate, plus whatever
        // combo bonus the game awarded.
        Assert.Equal(stewPrice + 8 + 6 + 4 + Game.ComboCoins, Game.LevelCoins);
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        Assert.Equal(4, Game.FinishDishes);
    }

    [Fact]
    public void PaellaOllaCocaAndSangriaAreMadeAndSoldToTheClient()
    {
        PlayPaella();
        Client client = Waiting();
        List<StewpotElements> olla = Ordered<StewpotElements>(client, "clientOllas").Single();
        // An olla of stew alone costs 5; with the one extra side the level offers it costs 5 + 2 =
        // 7.
        int ollaPrice = olla.Count == 1 ? 5 : 5 + 2;
        Assert.Equal(new[] { PaellaElements.Chicken, PaellaElements.Rice }, Ordered<PaellaElements>(client, "clientPaellas").Single());
        // Chicken 4 and rice 3 make the paella 7, the same as the coins asserted after the paella
        // is sold; coca 4 and sangria 3 follow the olla.
        Assert.Equal(4 + 3 + ollaPrice + 4 + 3, Host.Get<float>(client, "menuPrice"));

        PaellaZone zone = Host.Find<PaellaZone>();
        zone.OnAddPaella();
        // The new pan is only active after a frame, so the test searches for it after that frame.
        Host.Frame();
        Paella pan = Host.FindAll<Paella>().Single(p => p.gameObject.activeSelf);
        zone.OnAddChickenToPaella();
        // With chicken in it, a tap on the pan moves it from the worktop to the first grill.
        pan.OnClickProduct();
        Transform grill = pan.transform.parent;
        Assert.Equal("Grill0", grill.gameObject.name);
        Assert.True(Until(pan, "mainIngredientCooked", 4f));
        // Once the first ingredient is cooked, a tap takes the pan off the grill so the second
        // ingredient can go in; the later tap puts it back on the same grill.
        pan.OnClickProduct();
        Assert.NotSame(grill, pan.transform.parent);
        zone.OnAddRiceToPaella();
        pan.OnClickProduct();
        Assert.Same(grill, pan.transform.parent);
        Assert.True(Until(pan, "secondIngredientCooked", 4f));
        pan.OnClickProduct();
        Assert.False(pan.gameObject.activeSelf);
        // Selling the paella hides its pan and earns its 7 coins.
        Assert.Equal(7, Game.LevelCoins);

        Stewpot pot = Host.Find<Stewpot>();
        pot.OnPointerDown(null);
        StewpotPlate plate = Host.Find<StewpotPlate>();
        Assert.True(Host.RunUntil(() => plate.gameObject.activeSelf, 3f));
        Host.Frame();
        foreach (StewpotElements side in olla.Skip(1))
            pot.OnAddGarrisonToPlate((int)side - 1);
        plate.OnClickProduct();
        Assert.False(plate.gameObject.activeSelf);

        DessertOven oven = Host.Find<DessertOven>();
        oven.OnPointerDown(null);
        Assert.True(Until(oven, "cooked", 3f));
        // The first tap starts the coca and the tap after cooking lays it out; the frame lets it
        // show before it is sold.
        oven.OnPointerDown(null);
        Host.Frame();
        Host.Find<Dessert>().OnClickProduct();
        Host.Find<DrinkZone>().OnClickDrinkZone();
        Assert.Equal(0, client.ClientService);
        Assert.Equal(7 + ollaPrice + 4 + 3 + Game.ComboCoins, Game.LevelCoins);
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
    }

    [Fact]
    public void ChristmasPancakesMilkAndCupcakesWithToppingsAreSoldAndTheEventLevelWon()
    {
        PlayChristmas();
        Client client = Waiting();
        // Pancake 5 with chocolate 3, milk 4 with cookie 2 and cupcake 5 with white cream 2 add up
        // to 21.
        Assert.Equal(5 + 3 + 4 + 2 + 5 + 2, Host.Get<float>(client, "menuPrice"));

        ChristmasPancakeZone pancakes = Host.Find<ChristmasPancakeZone>();
        pancakes.OnAddPancakeDough();
        ChristmasPancakePan pan = Host.Find<ChristmasPancakePan>();
        // The pancake takes 3 seconds to cook, inside the 4 second limit.
        Assert.True(Shows(pan, "cookedPancake", 4f));
        pan.OnClickPancakePan();
        pancakes.OnAddChocolate();
        ChristmasPancakePlate plate = Host.Find<ChristmasPancakePlate>();
        Assert.Equal(new[] { PancakeElements.Pancake, PancakeElements.Chocolate }, plate.ProductElements.Cast<PancakeElements>());
        plate.OnClickProduct();
        Assert.Empty(plate.ProductElements);

        // The glass already holds milk, so topping 0 only adds the cookie.
        Host.Find<DrinkZoneWithToppings>().OnAddTopping(0);
        DrinkWithTopping milk = Host.Find<DrinkWithTopping>();
        Assert.Equal(new[] { DrinkElements.Drink, DrinkElements.Topping1 }, milk.ProductElements.Cast<DrinkElements>());
        milk.OnClickProduct();

        MultiOvenZone ovens = Host.Find<MultiOvenZone>();
        ovens.OnEnableOven();
        DessertOven oven = Host.Find<DessertOven>();
        Assert.True(Until(oven, "cooked", 3f));
        // Tapping the cooked oven lays out its cupcake, and the frame lets it show before the
        // topping is added.
        oven.OnPointerDown(null);
        Host.Frame();
        ovens.OnAddTopping(0);
        DessertWithToppings cupcake = Host.Find<DessertWithToppings>();
        Assert.Equal(new[] { DessertElements.Dessert, DessertElements.Topping1 }, cupcake.ProductElements.Cast<DessertElements>());
        cupcake.OnClickProduct();
        Assert.Equal(0, client.ClientService);
        Assert.Equal(21 + Game.ComboCoins, Game.LevelCoins);
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        // After the win, the first three event levels' difficulty values read 2, 1 and 0.
        Assert.Equal(new[] { 2, 1, 0 }, PlayerData.currentEvent.eventLevels.Take(3).Select(level => level.levelDifficulty));
    }

    [Fact]
    public void ThePotFollowsTheTutorialStepsChickpeasFireThenVegetables()
    {
        // The tutorial allows only chickpeas, then fire, then vegetables, and the fourth step
        // starts the level.
        PlayCocido("levelTutorial", true, "tutorialSteps", new[] { StepType.AddCocidoChickpeas, StepType.EnableCocidoFire, StepType.AddCocidoVegetables, StepType.StartLevel }
            .Select(step => Host.Fill(ScriptableObject.CreateInstance<TutorialStepSO>(), "stepType", step)).ToArray());
        Tutorial tutorial = Host.Find<Tutorial>();
        CocidoZone pot = Host.Find<CocidoZone>();
        // The level starts after 1 second (levelStartTime), so by 1.5 seconds the tutorial is
        // running.
        Host.Run(1.5f);
        pot.OnEnableFire();
        pot.OnAddVegetables();
        // Fire and vegetables before the chickpeas are both refused.
        Assert.False(Host.Get<GameObject>(pot, "fire").activeSelf || Host.Get<GameObject>(pot, "vegetables").activeSelf);
        pot.OnAddChickpeas();
        pot.OnAddVegetables();
        // Vegetables are still refused after the chickpeas, because the fire step comes first.
        Assert.False(Host.Get<GameObject>(pot, "vegetables").activeSelf);
        pot.OnEnableFire();
        // currentStep is zero-based, so 2 is the vegetables step.
        Assert.Equal(2, Host.Get<int>(tutorial, "currentStep"));
        Assert.True(Until(pot, "chickpeasCooked", 4f));
        // No client arrives while the tutorial holds the level back.
        Assert.Empty(Host.FindAll<Client>());
        pot.OnAddVegetables();
        Assert.False(tutorial.gameObject.activeSelf);
        Waiting();
    }

    [Fact]
    public void ABurntPotLosesANoBurnLevelAndGoesToTheBin()
    {
        // noBurn makes any burnt product lose the level.
        PlayCocido("noBurn", true, "coins", 50);
        CocidoZone pot = Host.Find<CocidoZone>();
        pot.OnAddChickpeas();
        pot.OnEnableFire();
        // Chickpeas cook in 3 seconds and burn 5 seconds later, 8 seconds in all, inside the 9
        // second limit.
        Assert.True(Shows(pot, "overcookedPot", 9f));
        Assert.Equal(LoseReason.NoBurn, GameController.Instance.LoseReason);
        pot.OnAddVegetables();
        // A burnt pot refuses vegetables.
        Assert.False(Host.Get<GameObject>(pot, "vegetables").activeSelf);
        // Tapping the burnt pot empties it into the bin, which fires the single OpenGarbage
        // trigger, and the plates stay hidden.
        pot.OnClickPot();
        Assert.False(Host.Get<GameObject>(pot, "overcookedPot").activeSelf);
        Assert.Equal(new[] { "OpenGarbage" }, Host.Find<Garbage>().GetComponent<Animator>().triggers);
        Assert.All(Host.FindAll<Cocido>(), plate => Assert.False(plate.gameObject.activeSelf));
        Host.Click(0);
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 2f));
    }

    [Fact]
    public void PortionsGoToTheFirstPlateWithoutThemAndOnlyTheOrderedStewSells()
    {
        Title();
        // These upgrade levels are set on PlayerData after the title screen and before the level
        // is entered, so the scene is built with them.
        PlayerData.cocidoPot = PlayerData.cocidoPlates = 2;
        PlayerData.cocidoIngredients = PlayerData.cocidoChickpeas = 1;
        PlayCocido("maxClientDrink", 0, "levelDish", 3);
        Assert.False(Host.Find<DrinkZone>().gameObject.activeSelf);
        Client client = Waiting();
        Assert.DoesNotContain(ProductType.Beer, Host.Get<List<ProductType>>(client, "clientProducts"));
        List<CocidoElements> stew = Ordered<CocidoElements>(client, "clientCocidos").Single();
        // The test needs a portion that the ordered stew lacks. If the stew holds all four, a
        // plate holding one portion still differs from it, so stew[0] serves.
        CocidoElements other = stew.Count == 4 ? stew[0] : System.Enum.GetValues<CocidoElements>().First(e => !stew.Contains(e));
        List<CocidoIngredientPlate> trays = Host.FindAll<CocidoIngredientPlate>();
        List<Cocido> plates = Host.FindAll<Cocido>();
        CookPot();
        // At these upgrade levels every tray holds two portions after cooking.
        Assert.All(trays, tray => Assert.Equal(2, Host.Get<GameObject[]>(tray, "ingredients").Count(portion => portion.activeSelf)));
        for (int i = 0; i < 3; i++)
            trays[(int)other].OnAddIngredient((int)other);
        Assert.All(plates, plate => Assert.Equal(new[] { other }, plate.ProductElements.Cast<CocidoElements>()));
        plates[0].OnClickProduct();
        // A stew that does not match the order stays on its plate, and the client's remaining
        // count and the coins stay unchanged.
        Assert.Single(plates[0].ProductElements);
        Assert.Equal(3, client.ClientService);
        Assert.Equal(0, Game.LevelCoins);
    }

    [Fact]
    public void TheSquidPlateTakesBreadThenSquidThenAlioliAndBurntSquidGoesToTheBin()
    {
        PlayCocido();
        FryerZone fryers = Host.Find<FryerZone>();
        Animator[] buttons = Host.Get<Animator[]>(fryers, "elements");
        FryerPlate plate = Host.Find<FryerPlate>();
        Fryer fryer = Host.Find<Fryer>();
        // Alioli before bread and squid, and a second tap on the fryers, are refused; the refused
        // parts show up as one AddElement trigger each on the bread and alioli buttons.
        fryers.OnAddIngredient(2);
        fryers.OnPointerDown(null);
        fryers.OnPointerDown(null);
        Assert.Equal(new[] { "AddElement" }, buttons[0].triggers);
        Assert.Equal(new[] { "AddElement" }, buttons[2].triggers);
        Assert.True(Until(fryer, "cooked", 3f));
        fryer.OnFryerClick();
        // Cooked squid does not go onto a plate that has no bread yet.
        Assert.Empty(plate.ProductElements);

        BreadZone bread = Host.Find<BreadZone>();
        bread.OnPointerDown(null);
        Assert.True(Host.RunUntil(() => Host.Get<GameObject[]>(bread, "breads")[0].activeSelf, 3f));
        Host.Find<BasketButton>().OnPointerDown(null);
        // The second basket tap finds the plate already holding bread and adds nothing, as the
        // three elements asserted below show.
        Host.Find<BasketButton>().OnPointerDown(null);
        fryer.OnFryerClick();
        fryers.OnAddIngredient(2);
        Assert.Equal(new[] { FryerElements.Element1, FryerElements.MainElement, FryerElements.Element2 }, plate.ProductElements.Cast<FryerElements>());

        int burnt = 0;
        // This handler is added to a static event, so it counts every burn reported from now on.
        GameManager.OnProductBurn += () => burnt++;
        fryers.OnPointerDown(null);
        // Squid cooks in 2 seconds and burns 5 seconds later, inside the 8 second limit.
        Assert.True(Until(fryer, "overCooked", 8f));
        Assert.Equal(1, burnt);
        fryer.OnFryerClick();
        Assert.False(Host.Get<GameObject>(fryer, "overcookFryer").activeSelf);
        Assert.Equal(new[] { "OpenGarbage" }, Host.Find<Garbage>().GetComponent<Animator>().triggers);
    }

    [Fact]
    public void PansTakeToppingsBeforeTheFirstCookThenRiceOrFideuaAndOnlyTheOrderedPaellaSells()
    {
        PlayPaella("maxClientDrink", 0, "levelDish", 3, "paellaIngredients", new[] { PaellaElements.Rice, PaellaElements.Fideua, PaellaElements.Chicken });
        Assert.False(Host.Find<DrinkZone>().gameObject.activeSelf);
        Client client = Waiting();
        // The client's paella base is either rice or fideua; the test later puts the other one in
        // on purpose.
        bool rice = Ordered<PaellaElements>(client, "clientPaellas").Single().Contains(PaellaElements.Rice);
        PaellaZone zone = Host.Find<PaellaZone>();
        zone.OnAddPaella();
        Host.Frame();
        zone.OnAddPaella();
        // Single also checks that the second OnAddPaella did not bring out another pan.
        Paella pan = Host.FindAll<Paella>().Single(p => p.gameObject.activeSelf);
        Transform worktop = pan.transform.parent;
        pan.OnClickProduct();
        // An empty pan stays on the worktop when tapped.
        Assert.Same(worktop, pan.transform.parent);
        zone.OnAddRiceToPaella();
        zone.OnAddChickenToPaella();
        // The rice and the second chicken are refused, since the final elements hold only one
        // chicken and one base.
        zone.OnAddChickenToPaella();
        pan.OnClickProduct();
        Assert.True(Until(pan, "mainIngredientCooked", 4f));
        pan.OnClickProduct();
        // Shellfish after the first cook is refused; it is missing from the final elements.
        zone.OnAddShellFishToPaella();
        // Off the grill the pan does not burn, even after more than its 5 second overcook time.
        Host.Run(6f);
        Assert.False(Host.Get<bool>(pan, "overcooked"));
        if (rice)
            zone.OnAddFideguaToPaella();
        else
            zone.OnAddRiceToPaella();
        // These later base taps are refused, so the pan keeps the base the client did not order.
        zone.OnAddRiceToPaella();
        zone.OnAddFideguaToPaella();
        Assert.Equal(new[] { PaellaElements.Chicken, rice ? PaellaElements.Fideua : PaellaElements.Rice }, pan.ProductElements.Cast<PaellaElements>());
        pan.OnClickProduct();
        Assert.True(Until(pan, "secondIngredientCooked", 4f));
        pan.OnClickProduct();
        // The wrong paella is not sold, so three dishes are still owed.
        Assert.Equal(3, client.ClientService);

        int burnt = 0;
        GameManager.OnProductBurn += () => burnt++;
        // The unsold pan goes on burning and burns once, 5 seconds after cooking.
        Assert.True(Until(pan, "overcooked", 6f));
        Assert.Equal(1, burnt);
        pan.OnClickProduct();
        Assert.False(pan.gameObject.activeSelf);
        Assert.Equal(new[] { "OpenGarbage" }, Host.Find<Garbage>().GetComponent<Animator>().triggers);
    }

    [Fact]
    public void TheOllaLaysOutAPlatePerPotLevelAndTheOvenItsCocasWhenCooked()
    {
        Title();
        PlayerData.ollaValencianaPot = PlayerData.cocaDeLlandaFurnace = 2;
        PlayerData.ollaValencianaIngredientes = 1;
        PlayPaella();
        Stewpot pot = Host.Find<Stewpot>();
        // One ingredient level shows the first garrison button and hides the second.
        Assert.Equal(new[] { true, false }, Host.Get<GameObject[]>(pot, "garrison").Select(side => side.activeSelf));
        List<StewpotPlate> plates = Host.FindAll<StewpotPlate>();
        pot.OnPointerDown(null);
        Host.Run(1f);
        // The second tap, made while the pot is still cooking, is ignored; the 2 second cook
        // finishes within 1 + 1.5 seconds and both plates appear.
        pot.OnPointerDown(null);
        Assert.True(Host.RunUntil(() => plates.All(plate => plate.gameObject.activeSelf), 1.5f));
        Host.Frame();
        for (int i = 0; i < 3; i++)
            pot.OnAddGarrisonToPlate(0);
        Assert.All(plates, plate => Assert.Equal(new[] { StewpotElements.Stew, StewpotElements.Garrison1 }, plate.ProductElements.Cast<StewpotElements>()));

        DessertOven oven = Host.Find<DessertOven>();
        List<Dessert> cocas = Host.FindAll<Dessert>();
        oven.OnPointerDown(null);
        // Tapping again while the cocas are baking does not lay them out.
        oven.OnPointerDown(null);
        Assert.All(cocas, coca => Assert.False(coca.gameObject.activeSelf));
        Assert.True(Until(oven, "cooked", 3f));
        oven.OnPointerDown(null);
        Assert.All(cocas, coca => Assert.True(coca.gameObject.activeSelf));
        // This tap starts another bake, which is left to cook and then burn within 5 seconds,
        // after which a tap bins it and switches the oven off.
        oven.OnPointerDown(null);
        Assert.True(Until(oven, "cooked", 3f));
        Assert.True(Until(oven, "overcooked", 6f));
        oven.OnPointerDown(null);
        Assert.False(oven.Enable);
        Assert.Equal(new[] { "OpenGarbage" }, Host.Find<Garbage>().GetComponent<Animator>().triggers);
    }

    [Fact]
    public void ChristmasToppingsGoOnTheFirstItemThatTakesThem()
    {
        PlayChristmas();
        Client client = Waiting();
        ChristmasPancakeZone pancakes = Host.Find<ChristmasPancakeZone>();
        ChristmasPancakePlate plate = Host.Find<ChristmasPancakePlate>();
        // Chocolate before any pancake is refused, so it is not on the plate.
        pancakes.OnAddChocolate();
        pancakes.OnAddPancakeDough();
        ChristmasPancakePan pan = Host.Find<ChristmasPancakePan>();
        Assert.True(Shows(pan, "cookedPancake", 4f));
        pan.OnClickPancakePan();
        pancakes.OnAddChocolate();
        pancakes.OnAddCream();
        pancakes.OnAddBanana();
        pancakes.OnAddStrawberries();
        // Cream and banana are refused on this pancake, while strawberries go on it.
        Assert.Equal(new[] { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Strawberries }, plate.ProductElements.Cast<PancakeElements>());
        plate.OnClickProduct();
        // A pancake the client did not order stays on the plate.
        Assert.Equal(3, plate.ProductElements.Count);

        DrinkZoneWithToppings bar = Host.Find<DrinkZoneWithToppings>();
        List<DrinkWithTopping> glasses = Host.FindAll<DrinkWithTopping>();
        bar.OnAddTopping(0);
        bar.OnAddTopping(0);
        bar.OnAddTopping(1);
        // Each topping goes to the first glass without it: the first cookie to glass 0, the second
        // to glass 1, and topping 1 to glass 0, which gives counts of 3 and 2.
        Assert.Equal(new[] { 3, 2 }, glasses.Take(2).Select(glass => glass.ProductElements.Count));
        glasses[0].OnClickProduct();
        glasses[1].OnClickProduct();
        Assert.True(glasses[0].Enable);
        // Only glass 1 matches the order, so only it is sold; it then refills within 3 seconds
        // back to plain milk.
        Assert.False(glasses[1].Enable);
        Assert.True(Host.RunUntil(() => glasses[1].Enable, 4f));
        Assert.Equal(new[] { DrinkElements.Drink }, glasses[1].ProductElements.Cast<DrinkElements>());

        MultiOvenZone ovens = Host.Find<MultiOvenZone>();
        List<DessertOven> both = Host.FindAll<DessertOven>();
        ovens.OnEnableOven();
        // The second tap switches on the second oven, so both ovens cook.
        ovens.OnEnableOven();
        Assert.True(both.All(oven => oven.Enable));
        Assert.True(Until(both[1], "cooked", 3f));
        both[1].OnPointerDown(null);
        Host.Frame();
        ovens.OnAddTopping(2);
        ovens.OnAddTopping(1);
        // Topping 0 is refused and topping 2 is added only once, which leaves toppings 2 and 3.
        ovens.OnAddTopping(0);
        ovens.OnAddTopping(2);
        DessertWithToppings cupcake = Host.FindAll<DessertWithToppings>().Single(c => c.gameObject.activeSelf);
        Assert.Equal(new[] { DessertElements.Dessert, DessertElements.Topping2, DessertElements.Topping3 }, cupcake.ProductElements.Cast<DessertElements>());
        // Only the milk has been sold, so two dishes are still owed.
        Assert.Equal(2, client.ClientService);
    }

    [Fact]
    public void ABurntPancakeLosesTheEventLevelWhichGivesTheHeartBackAndRestartsTheEvent()
    {
        PlayChristmas("noBurn", true, "coins", 50);
        // Entering the event level takes one of its hearts, leaving 4.
        Assert.Equal(4, PlayerData.GetCurrentHearts());
        PlayerData.currentEvent.eventLevels[0].levelDifficulty = 2;
        PlayerData.currentEvent.eventLevels[1].levelDifficulty = 1;
        Host.Find<ChristmasPancakeZone>().OnAddPancakeDough();
        ChristmasPancakePan pan = Host.Find<ChristmasPancakePan>();
        // The pancake cooks in 3 seconds and burns 5 seconds later, inside 9 seconds.
        Assert.True(Shows(pan, "overcookedPancake", 9f));
        Assert.Equal(LoseReason.NoBurn, GameController.Instance.LoseReason);
        pan.OnClickPancakePan();
        Assert.False(pan.Enable);
        Host.Click(0);
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 2f));
        Assert.Equal(5, PlayerData.GetCurrentHearts());
        // Losing gives the heart back and lowers the two difficulties set above from 2 and 1 to 1
        // and 0.
        Assert.Equal(new[] { 1, 0 }, PlayerData.currentEvent.eventLevels.Take(2).Select(level => level.levelDifficulty));
    }
}
