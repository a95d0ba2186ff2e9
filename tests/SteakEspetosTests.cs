/*
 * Plays the steakhouse and the beach bar through the host. It shows what each station does with
 * taps and timers, which dishes a client accepts, how payment, tips and the win follow, and what a
 * burnt dish does in a no-burn level. Beef, Squid and Skewer run a station's full cycle and return
 * the plate or boat used, and the tests then serve from it. Times and prices come from the first
 * entry of each array in the scene setup unless a test raises an upgrade level. Waiting returns
 * the client that has sat down, and the served value is counted in LevelCoins.
 */
using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using B = BeefElements;
using E = EspetosElements;
using F = FishElements;

/// <summary>The steakhouse and the beach bar, then the rules they rest on.</summary>
public class SteakEspetosTests : SteakEspetosTest
{
    /// <summary>Beef on a free grill, cooked, then onto a free plate with the sides the dish lists: the plate.</summary>
    static BeefPlate Beef(List<B> dish)
    {
        // The free plate is chosen before cooking. The grill moves the beef to the first active
        // empty plate, and Beef returns that plate.
        BeefPlate plate = Host.FindAll<BeefPlate>().First(p => p.gameObject.activeSelf && p.ProductElements.Count == 0);
        Host.Find<SteakhouseBeefButton>().OnPointerDown(null);
        // The newly loaded grill is taken as the last enabled one.
        BeefGrill grill = Host.FindAll<BeefGrill>().Last(g => g.Enable);
        Assert.True(On(grill, "rawBeef"));
        // At level 1 the grill cooks in 3 s and burns at 6 s, so waiting 4 s reaches cooked but
        // not burnt.
        Assert.True(Host.RunUntil(() => On(grill, "cookedBeef"), 4f));
        // Tapping the cooked beef plates it and frees the grill.
        grill.OnClickBeefGrill();
        Assert.False(grill.Enable);
        BeefZone zone = Host.Find<BeefZone>();
        // Sides are added only after the beef is plated, because a side tapped onto an empty plate
        // is ignored.
        if (dish.Contains(B.MashedPod))
            zone.OnAddMashedPod();
        if (dish.Contains(B.Asparagus))
            zone.OnAddAsparagus();
        return plate;
    }

    /// <summary>Squid on a free grill, cooked, then onto a free plate with the sides the dish lists: the plate.</summary>
    static FishPlate Squid(List<F> dish)
    {
        // The squid cycle mirrors the beef one, using the fish grill's 3 s cook time.
        FishPlate plate = Host.FindAll<FishPlate>().First(p => p.gameObject.activeSelf && p.ProductElements.Count == 0);
        Host.Find<SquidButton>().OnPointerDown(null);
        FishGrill grill = Host.FindAll<FishGrill>().Last(g => g.Enable);
        Assert.True(On(grill, "rawFish"));
        Assert.True(Host.RunUntil(() => On(grill, "cookedFish"), 4f));
        grill.OnClickFishGrill();
        Assert.False(grill.Enable);
        FishZone zone = Host.Find<FishZone>();
        if (dish.Contains(F.Potatoes))
            zone.OnAddPotatoes();
        if (dish.Contains(F.Onions))
            zone.OnAddOnions();
        return plate;
    }

    /// <summary>Taps sardines onto a boat, waits out the tapping window and the cooking: the boat.</summary>
    static Espeto Skewer(Espeto boat, int sardines)
    {
        // Each tap adds one sardine, but only within the boat's 1 s tapping window.
        for (int i = 0; i < sardines; i++)
            boat.OnPointerDown(null);
        Sardine first = Host.Get<Sardine[]>(boat, "sardines")[0];
        // Cooking ends about 4 s after the first tap: the 1 s window plus the 3 s cook time.
        Assert.True(Host.RunUntil(() => On(first, "cookedSardine"), 5f));
        return boat;
    }

    [Fact]
    public void BeefIsGrilledThenPlatedWithMashedPotatoAndAsparagus()
    {
        Title();
        // Dish level 2 shows two plates, while the grill level keeps one grill.
        PlayerData.beefDishLevel = 2;
        PlaySteakhouse("numberClients", 1, "levelStartTime", 8f, "maxClientBeefs", 1, "beefIngredients", new[] { B.MashedPod, B.Asparagus });
        Assert.Equal((1, 1), (PlayerData.beefMashedPodLevel, PlayerData.beefAsparagusLevel));
        Assert.Equal(new[] { true, false, false }, Host.FindAll<BeefGrill>().Select(g => g.gameObject.activeSelf));
        Assert.Equal(new[] { true, true, false }, Host.FindAll<BeefPlate>().Select(p => p.gameObject.activeSelf));
        BeefZone zone = Host.Find<BeefZone>();
        BeefPlate plate = Host.Find<BeefPlate>();
        zone.OnAddMashedPod();
        // A side on an empty plate is dropped.
        Assert.Empty(plate.ProductElements);

        Assert.Same(plate, Beef(new List<B> { B.MashedPod, B.Asparagus }));
        zone.OnAddAsparagus();
        // Elements are kept in the order they were added, with the beef first.
        Assert.Equal(new[] { B.Beef, B.MashedPod, B.Asparagus }, plate.ProductElements.Cast<B>());
        Assert.Empty(Host.FindAll<BeefPlate>()[1].ProductElements);
        plate.OnClickProduct();
        Host.Find<Garbage>().OnClickGarbage();
        // Tapping the plate, then the bin, throws the dish away.
        Assert.Empty(plate.ProductElements);

        Client client = Waiting();
        List<B> dish = Order<B>(client, "clientBeefs").Single();
        Beef(dish).OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // The level-1 prices are beef 10, mash 3 and asparagus 4, counted for the sides the order
        // lists.
        Assert.Equal(10 + (dish.Contains(B.MashedPod) ? 3 : 0) + (dish.Contains(B.Asparagus) ? 4 : 0), Game.LevelCoins);
    }

    [Fact]
    public void LobstersCookInThePotsAndTakeTheirGarnishOnThePlate()
    {
        PlaySteakhouse("numberClients", 1, "maxClientLobster", 1, "lobsterIngredients", new[] { LobsterElements.Garrison });
        // Entering sets every lobster upgrade to at least level 1.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { PlayerData.lobsterLevel, PlayerData.lobsterPotLevel, PlayerData.lobsterDishLevel, PlayerData.lobsterGarrisonLevel });
        LobsterZone zone = Host.Find<LobsterZone>();
        LobsterPot pot = Host.Find<LobsterPot>();
        LobsterPlate plate = Host.Find<LobsterPlate>();
        Assert.False(Host.FindAll<LobsterPot>()[1].gameObject.activeSelf);
        zone.OnAddGarrison();
        Assert.Empty(plate.ProductElements);

        Host.Find<SteakhouseLobsterButton>().OnPointerDown(null);
        Assert.True(pot.Enable);
        // Tapping a pot that is still cooking does nothing.
        pot.OnClickLobsterPot();
        Assert.Empty(plate.ProductElements);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(pot, "cooked"), 5f));
        pot.OnClickLobsterPot();
        Assert.False(pot.Enable);
        // Cooked lobster lands as a plain plate, and the garnish turns it into the complete plate.
        Assert.True(On(plate, "simplePlate"));
        zone.OnAddGarrison();
        Assert.True(On(plate, "completePlate"));

        Client client = Waiting();
        plate.OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // A lobster at 20 plus the garnish at 5 pays 25. The plate then shows empty.
        Assert.Equal(20 + 5, Game.LevelCoins);
        Assert.True(On(plate, "emptyPlate"));
    }

    [Fact]
    public void TheSoupPotFillsItsBowlsThatTakeTheGarnish()
    {
        Title();
        // Pot level 2 fills two bowls. Raising the ingredient level also sets the garnish level to
        // 1.
        PlayerData.soupPotLevel = 2;
        PlayerData.soupIngredientsLevel = 1;
        PlaySteakhouse("numberClients", 1, "maxClientSoups", 1, "soupIngredients", new[] { SoupElements.Garrison });
        Assert.Equal(1, PlayerData.soupGarrisonLevel);
        SoupPlate[] bowls = Host.FindAll<SoupPlate>().ToArray();
        Assert.DoesNotContain(bowls, bowl => bowl.gameObject.activeSelf);

        SoupZone zone = Host.Find<SoupZone>();
        Host.Find<SteakhouseSoupButton>().OnPointerDown(null);
        Assert.True(On(zone, "fullPot"));
        // The pot shows full while cooking and fills the bowls after about 3 s, leaving the pot
        // empty.
        Assert.True(Host.RunUntil(() => bowls[0].gameObject.activeSelf, 3f));
        Assert.Equal(new[] { true, true, false }, bowls.Select(bowl => bowl.gameObject.activeSelf));
        Assert.True(On(zone, "emptyPot"));
        zone.OnAddGarrisonToSoup();
        Assert.Equal(new[] { SoupElements.Soup, SoupElements.Garrison }, bowls[0].ProductElements.Cast<SoupElements>());
        // The garnish goes to the first bowl only.
        Assert.Single(bowls[1].ProductElements);

        Client client = Waiting();
        bowls[0].OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // Soup 6 plus garnish 2 pays 8, and the served bowl is hidden.
        Assert.Equal(6 + 2, Game.LevelCoins);
        Assert.False(bowls[0].gameObject.activeSelf);
    }

    [Fact]
    public void ASoldCoffeeCupIsRefilled()
    {
        PlaySteakhouse("maxClientCoffees", 1);
        Coffee[] cups = Host.FindAll<Coffee>().ToArray();
        Assert.Equal(new[] { true, false, false }, cups.Select(cup => cup.gameObject.activeSelf));
        CoffeeZone zone = Host.Find<CoffeeZone>();
        // One cup is active and starts full. A tap on the zone with no client waiting sells
        // nothing.
        zone.OnClickCoffeeZone();
        Assert.True(cups[0].Enable);

        Client client = Waiting();
        zone.OnClickCoffeeZone();
        Assert.Equal(0, client.ClientService);
        // The coffee sells for 1, leaving the cup empty.
        Assert.Equal(1, Game.LevelCoins);
        Assert.True(On(cups[0], "emptyCup"));
        zone.OnClickCoffeeZone();
        // A tap on an empty cup earns nothing. The cup refills on its own within its 3 s refill
        // time.
        Assert.Equal(1, Game.LevelCoins);
        Assert.True(Host.RunUntil(() => cups[0].Enable, 3.5f));
        Assert.True(On(cups[0], "fullCup"));
    }

    [Fact]
    public void TheCheesecakeOvenBakesABatchForTheCounter()
    {
        PlaySteakhouse("numberClients", 1, "maxClientCheesecakes", 1);
        Assert.Equal((1, 1), (PlayerData.cheesecakeFurnaceLevel, PlayerData.cheesecakeLevel));
        CheeseCakeFurnace oven = Host.Find<CheeseCakeFurnace>();
        GameObject[] cakes = Host.Get<GameObject[]>(oven, "cheesecakes");
        oven.OnPointerDown(null);
        Assert.True(On(oven, "cookingCheesecake"));
        // A press while baking does nothing. The cakes appear only when the baked batch is taken
        // out.
        oven.OnPointerDown(null);
        Assert.DoesNotContain(cakes, cake => cake.activeSelf);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(oven, "cooked"), 5f));
        oven.OnPointerDown(null);
        // Cheesecake level 1 puts one cake on the counter.
        Assert.Equal(new[] { true, false, false }, cakes.Select(cake => cake.activeSelf));
        Assert.False(On(oven, "cookingCheesecake"));

        Client client = Waiting();
        cakes[0].GetComponent<Cheesecake>().OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // One cheesecake pays 8, and the cake is removed from the counter.
        Assert.Equal(8, Game.LevelCoins);
        Assert.False(cakes[0].activeSelf);
    }

    [Fact]
    public void ASteakhouseClientFromTheMapOrdersPaysAndTips()
    {
        // The map is entered with level 70 reached, and the steakhouse level is played from the
        // map's own assets.
        WorldScene.Enter(() => WorldScene.Progress(70, 80));
        PlayFromMap(70, SteakhouseScene, new object[] { "numberClients", 1, "firstClientTip", true, "coins", 20, "onePlate", 0f, "threePlate", 1f,
            "maxClientBeefs", 1, "beefIngredients", new[] { B.Beef }, "maxClientCoffees", 1, "maxClientCheesecakes", 1 }, SteakTimes, SteakPrices);
        Client client = Waiting();
        // With the chance for one plate at 0 and for three plates at 1, the client orders three
        // dishes: plain beef 10, coffee 1 and cheesecake 8, making 19.
        Assert.Equal(3, client.ClientService);
        Assert.Equal(3, Host.Get<Transform>(client, "menuHolder").childCount);
        Assert.Equal(10f + 1 + 8, Host.Get<float>(client, "menuPrice"));

        Host.Find<CoffeeZone>().OnClickCoffeeZone();
        Beef(new List<B>()).OnClickProduct();
        CheeseCakeFurnace oven = Host.Find<CheeseCakeFurnace>();
        oven.OnPointerDown(null);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(oven, "cooked"), 5f));
        oven.OnPointerDown(null);
        Host.Get<GameObject[]>(oven, "cheesecakes")[0].GetComponent<Cheesecake>().OnClickProduct();
        Assert.Equal(19, Game.LevelCoins);
        ClientTip tip = null;
        Assert.True(Host.RunUntil(() => (tip = Host.Find<ClientTip>()) != null, 5f));
        Host.Frame();
        // The first client's tip becomes tappable after a frame. At a 20 % tip rate, 19 gives 3.8,
        // which the game pays as 4.
        tip.OnTip();
        Assert.Equal(19 + 4, Game.LevelCoins);

        Assert.True(Host.RunUntil(() => Shown("winPanel"), 20f));
        // 23 coins pass the goal of 20, so the level is won and level 71 is unlocked.
        Assert.Equal(71, PlayerData.GetLastLevelUnlock());
        Host.Frame();
        Host.Find<WinPanel>().OnBackWorld();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 5f));
    }

    [Fact]
    public void BurntBeefLosesANoBurnLevelOnceTheHintIsTapped()
    {
        // In a no-burn level the beef is left on the grill past its 6 s burn time.
        PlaySteakhouse("noBurn", true, "maxClientBeefs", 1, "beefIngredients", new[] { B.Beef });
        Host.Find<SteakhouseBeefButton>().OnPointerDown(null);
        BeefGrill grill = Host.Find<BeefGrill>();
        Assert.True(Host.RunUntil(() => On(grill, "overcookedBeef"), 10f));
        // Burning the beef sets the lose reason and shows the tutorial hint first.
        Assert.Equal(LoseReason.NoBurn, GameController.Instance.LoseReason);
        Assert.True(Host.Find<Tutorial>().gameObject.activeSelf);
        grill.OnClickBeefGrill();
        Assert.False(grill.Enable);
        // Tapping the burnt beef clears the grill and opens the bin.
        Assert.Equal(new[] { "OpenGarbage" }, Host.Find<Garbage>().GetComponent<Animator>().triggers);
        Host.Run(1f);
        Assert.False(Shown("losePanel"));
        // The lose panel waits for a tap on the screen, and does not appear after 1 s without one.
        Host.Click(0);
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 1f));
    }

    [Fact]
    public void SquidIsGrilledThenPlatedWithPotatoesAndOnions()
    {
        // The squid level repeats the beef flow with its own sides, at prices fish 9, potatoes 2
        // and onions 3.
        PlayEspetos("numberClients", 1, "levelStartTime", 8f, "maxClientFish", 1, "fishIngredients", new[] { F.Potatoes, F.Onions });
        Assert.Equal((1, 1), (PlayerData.fishPotatoesLevel, PlayerData.fishOnionsLevel));
        Assert.Equal(new[] { true, false, false }, Host.FindAll<FishGrill>().Select(g => g.gameObject.activeSelf));
        FishZone zone = Host.Find<FishZone>();
        FishPlate plate = Host.Find<FishPlate>();
        zone.OnAddPotatoes();
        Assert.Empty(plate.ProductElements);

        Assert.Same(plate, Squid(new List<F> { F.Potatoes, F.Onions }));
        zone.OnAddOnions();
        Assert.Equal(new[] { F.Fish, F.Potatoes, F.Onions }, plate.ProductElements.Cast<F>());
        plate.OnClickProduct();
        Host.Find<Garbage>().OnClickGarbage();
        Assert.Empty(plate.ProductElements);

        Client client = Waiting();
        List<F> dish = Order<F>(client, "clientFishs").Single();
        Squid(dish).OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // The payment counts the sides listed in the order. A plain squid pays 9, and one with
        // both sides pays 14.
        Assert.Equal(9 + (dish.Contains(F.Potatoes) ? 2 : 0) + (dish.Contains(F.Onions) ? 3 : 0), Game.LevelCoins);
    }

    [Fact]
    public void SardinesTappedOntoTheBoatAreCookedAndPlatedWithLemon()
    {
        PlayEspetos("numberClients", 1, "maxClientEspetos", 1, "espetosIngredients", new[] { E.Lemon });
        // All four skewer upgrades start at level 1: one active boat.
        Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { PlayerData.espetoLevel, PlayerData.espetoBoatLevel, PlayerData.espetoDishLevel, PlayerData.espetoLemonLevel });
        Espeto boat = Host.Find<Espeto>();
        EspetoPlate plate = Host.Find<EspetoPlate>();
        EspetoZone zone = Host.Find<EspetoZone>();
        Assert.Equal(new[] { true, false }, Host.FindAll<Espeto>().Select(b => b.gameObject.activeSelf));
        Client client = Waiting();
        List<E> dish = Order<E>(client, "clientEspetos").Single();
        // The order lists one entry per sardine, plus the lemon.
        int sardines = dish.Count(e => e == E.Sardine);
        Sardine[] onBoat = Host.Get<Sardine[]>(boat, "sardines");

        for (int i = 0; i < sardines; i++)
            boat.OnPointerDown(null);
        Assert.Equal(sardines, onBoat.Count(s => On(s, "rawSardine")));
        // After the 1 s window closes, further taps add no sardines.
        Host.Run(1.1f);
        boat.OnPointerDown(null);
        Assert.Equal(sardines, onBoat.Count(s => On(s, "rawSardine")));
        Assert.True(Host.RunUntil(() => On(onBoat[0], "cookedSardine"), 4f));
        zone.AddLemonToPlate();
        // Lemon on an empty plate is ignored.
        Assert.Empty(plate.ProductElements);
        // A tap on the cooked boat moves all its sardines to the plate and empties the boat.
        boat.OnPointerDown(null);
        Assert.Equal(sardines, Host.Get<GameObject[]>(plate, "sardines").Count(s => s.activeSelf));
        Assert.DoesNotContain(onBoat, s => On(s, "cookedSardine"));
        zone.AddLemonToPlate();
        // A second lemon tap adds nothing, so the plate holds exactly the order.
        zone.AddLemonToPlate();
        Assert.Equal(dish, plate.ProductElements.Cast<E>());

        plate.OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // Each sardine pays 4 and the lemon 1: three sardines pay 13.
        Assert.Equal(4 * sardines + 1, Game.LevelCoins);
    }

    [Fact]
    public void TheBoqueronesFryerFillsItsPlatesThatTakeTheSalad()
    {
        PlayEspetos("numberClients", 1, "maxClientBoquerones", 1, "boqueronesIngredients", new[] { BoqueronesElements.Salad });
        Assert.Equal((1, 1, 1), (PlayerData.boqueronesLevel, PlayerData.boqueronesFryerLevel, PlayerData.boqueronesSaladLevel));
        BoqueronesFryer fryer = Host.Find<BoqueronesFryer>();
        BoqueronesPlate[] plates = Host.FindAll<BoqueronesPlate>().ToArray();
        Image look = fryer.GetComponent<Image>();
        Assert.Equal(new[] { true, false }, plates.Select(p => p.gameObject.activeSelf));
        fryer.OnSaladClick();
        Assert.Empty(plates[0].ProductElements);

        Host.Find<BoquerronesButton>().OnPointerDown(null);
        // Starting the fryer switches its sprite on. Taps while it cooks or before cooking leave
        // the plates empty.
        Assert.Same(Host.Get<Sprite>(fryer, "fryerOn"), look.sprite);
        fryer.OnFryerClick();
        Assert.Empty(plates[0].ProductElements);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(fryer, "cooked"), 4f));
        fryer.OnFryerClick();
        // Taking the boquerones out switches the fryer off and fills the first plate, which then
        // takes the salad.
        Assert.Same(Host.Get<Sprite>(fryer, "fryerOff"), look.sprite);
        fryer.OnSaladClick();
        Assert.Equal(new[] { BoqueronesElements.Boquerones, BoqueronesElements.Salad }, plates[0].ProductElements.Cast<BoqueronesElements>());

        Client client = Waiting();
        // Boquerones 7 plus salad 6 gives 13.
        Assert.Equal(7f + 6, Host.Get<float>(client, "menuPrice"));
        plates[0].OnClickProduct();
        Assert.Equal(0, client.ClientService);
        Assert.Equal(13, Game.LevelCoins);
        Host.Run(7f);
        // Seven seconds later the fryer is still off, so an empty fryer shows no burning.
        Assert.Same(Host.Get<Sprite>(fryer, "fryerOff"), look.sprite);
    }

    [Fact]
    public void TheGazpachoBowlFillsItsPlatesThatTakeTheGarnish()
    {
        PlayEspetos("numberClients", 1, "levelStartTime", 8f, "maxClientGazpacho", 1, "gazpachoIngredients", new[] { GazpachoElements.Garrison });
        Assert.Equal(1, PlayerData.gazpachoGarrisonLevel);
        GazpachoBowl bowl = Host.Find<GazpachoBowl>();
        GazpachoPlate plate = Host.Find<GazpachoPlate>();
        GameObject refill = Host.Get<CookTimer>(bowl, "gazpachoBowlTimer").gameObject;
        Assert.Equal(new[] { true, false, false }, Host.FindAll<GazpachoPlate>().Select(p => p.gameObject.activeSelf));
        bowl.OnGarrisonClick();
        Assert.Empty(plate.ProductElements);

        bowl.OnPointerDown(null);
        // A press starts the refill timer, and after about 3 s the first plate is full and the
        // timer is hidden again.
        Assert.True(refill.activeSelf);
        Assert.True(Host.RunUntil(() => On(plate, "gazpachoFull"), 4f));
        Assert.False(refill.activeSelf);
        bowl.OnPointerDown(null);
        // Pressing again while the plate is still full does not restart the refill.
        Assert.False(refill.activeSelf);
        bowl.OnGarrisonClick();
        Assert.True(On(plate, "garrison"));
        Assert.Equal(new[] { GazpachoElements.Gazpacho, GazpachoElements.Garrison }, plate.ProductElements.Cast<GazpachoElements>());
        // Tapping the serving zone with no client waiting keeps both elements on the plate.
        bowl.OnClickGazpachoZone();
        Assert.Equal(2, plate.ProductElements.Count);

        Client client = Waiting();
        // Gazpacho 11 plus garnish 13 gives 24, paid when the zone is tapped with the client
        // waiting.
        Assert.Equal(11f + 13, Host.Get<float>(client, "menuPrice"));
        bowl.OnClickGazpachoZone();
        Assert.Equal(0, client.ClientService);
        Assert.Equal(24, Game.LevelCoins);
        Assert.True(On(plate, "gazpachoEmpty"));
    }

    [Fact]
    public void ABeachBarClientInTheSecondWorldOrdersPaysAndTips()
    {
        // Finishing every map level makes the second world reachable. Moving there adds its entry
        // to the saved worlds.
        WorldScene.Enter(() => WorldScene.Progress(WorldScene.MapLevels, WorldScene.MapLevels));
        WorldScene.ToWorld(1);
        Assert.Equal(2, PlayerData.GetWorld().Count);
        PlayFromMap(0, EspetosScene, new object[] { "numberClients", 1, "firstClientTip", true, "coins", 20, "onePlate", 0f, "threePlate", 1f,
            "maxClientFish", 1, "fishIngredients", new[] { F.Fish }, "maxClientBoquerones", 1, "boqueronesIngredients", new[] { BoqueronesElements.Boquerones },
            "maxClientGazpacho", 1, "gazpachoIngredients", new[] { GazpachoElements.Gazpacho } }, EspetosTimes, EspetosPrices);
        Client client = Waiting();
        Assert.Equal(3, client.ClientService);
        Assert.Equal(3, Host.Get<Transform>(client, "menuHolder").childCount);
        // Squid 9, boquerones 7 and gazpacho 11 give 27.
        Assert.Equal(9f + 7 + 11, Host.Get<float>(client, "menuPrice"));

        Squid(new List<F>()).OnClickProduct();
        GazpachoBowl bowl = Host.Find<GazpachoBowl>();
        bowl.OnPointerDown(null);
        BoqueronesFryer fryer = Host.Find<BoqueronesFryer>();
        Host.Find<BoquerronesButton>().OnPointerDown(null);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(fryer, "cooked"), 4f));
        fryer.OnFryerClick();
        Host.Find<BoqueronesPlate>().OnClickProduct();
        bowl.OnClickGazpachoZone();
        Assert.Equal(27, Game.LevelCoins);
        ClientTip tip = null;
        Assert.True(Host.RunUntil(() => (tip = Host.Find<ClientTip>()) != null, 5f));
        Host.Frame();
        tip.OnTip();
        // The 20 % tip on 27 is 5.4, which the game pays as 6, rounding up as in the steakhouse
        // case.
        Assert.Equal(27 + 6, Game.LevelCoins);

        Assert.True(Host.RunUntil(() => Shown("winPanel"), 20f));
        Host.Frame();
        Host.Find<WinPanel>().OnBackWorld();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[1], 5f));
        // Winning returns to the second world's map and gives 1 star.
        Assert.Equal(1, PlayerData.GetStars());
    }

    [Fact]
    public void SteakDishesMatchOnlyWithAllTheirElementsAndArePricedAtTheUpgradeLevels()
    {
        Title();
        // Lobster level 2 prices it at 24 and its garnish at 6. Soup ingredient level 2 prices the
        // soup at 7, while its garnish keeps the level-1 price of 2.
        PlayerData.lobsterLevel = 2;
        PlayerData.lobsterGarrisonLevel = 2;
        PlayerData.lobsterPotLevel = PlayerData.lobsterDishLevel = 1;
        PlayerData.soupIngredientsLevel = 2;
        PlayerData.soupPotLevel = 1;
        PlaySteakhouse("numberClients", 1, "onePlate", 0f, "twoPlate", 1f, "maxClientLobster", 1, "lobsterIngredients", new[] { LobsterElements.Garrison },
            "maxClientSoups", 1, "soupIngredients", new[] { SoupElements.Garrison });
        Host.Find<SteakhouseSoupButton>().OnPointerDown(null);
        Host.Find<SteakhouseLobsterButton>().OnPointerDown(null);
        LobsterPot pot = Host.Find<LobsterPot>();
        Assert.True(Host.RunUntil(() => Host.Get<bool>(pot, "cooked"), 5f));
        pot.OnClickLobsterPot();
        LobsterPlate lobster = Host.Find<LobsterPlate>();
        SoupPlate soup = Host.Find<SoupPlate>();

        Client client = Waiting();
        // The two dishes add up to 24 + 6 + 7 + 2 = 39.
        Assert.Equal(24f + 6 + 7 + 2, Host.Get<float>(client, "menuPrice"));
        lobster.OnClickProduct();
        soup.OnClickProduct();
        // Dishes without their garnish do not match the order, so both stay unserved.
        Assert.Equal(2, client.ClientService);
        Host.Find<LobsterZone>().OnAddGarrison();
        lobster.OnClickProduct();
        Host.Find<SoupZone>().OnAddGarrisonToSoup();
        soup.OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // Once garnished, both dishes are served and pay the full 39.
        Assert.Equal(39, Game.LevelCoins);
    }

    [Fact]
    public void SkewersMatchByTheirSardineCount()
    {
        Spain();
        // Level 2 of both gives two boats and two plates.
        PlayerData.espetoBoatLevel = PlayerData.espetoDishLevel = 2;
        PlayEspetos("numberClients", 1, "maxClientEspetos", 1, "espetosIngredients", new[] { E.Sardine });
        Client client = Waiting();
        // The order is all sardines, so its length is the sardine count.
        int sardines = Order<E>(client, "clientEspetos").Single().Count;
        Espeto[] boats = Host.FindAll<Espeto>().ToArray();
        EspetoPlate[] plates = Host.FindAll<EspetoPlate>().ToArray();
        Skewer(boats[1], sardines);
        // The first boat gets a different count: 1 becomes 2, 2 becomes 3 and 3 becomes 1. It is
        // emptied first, onto the first plate, and the right boat then fills the second plate.
        Skewer(boats[0], sardines % 3 + 1).OnPointerDown(null);
        boats[1].OnPointerDown(null);
        plates[0].OnClickProduct();
        // The plate with the wrong count is refused, and only the matching one is served.
        Assert.Equal(1, client.ClientService);
        plates[1].OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // With no lemon, the pay is 4 per sardine.
        Assert.Equal(4 * sardines, Game.LevelCoins);
    }
}
