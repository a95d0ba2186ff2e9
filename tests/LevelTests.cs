/*
 * Plays short levels through the LevelTest helpers, mostly the first-session pancake level with
 * fields overridden through Play. It checks win and lose flow, client payment, power-ups, the bin,
 * hearts, and the timed and client-count endings. Tests act through the game's handlers, wait with
 * Host.RunUntil, then read GameManager counters, PlayerData and private fields through Host.Get.
 * Expected coin totals are written as sums of their parts, one per sale, tip or combo, so each
 * number shows how it was reached.
 */
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using P = PancakeElements;

/// <summary>Playing a level: its flow, clients, power-ups, the bin and the pancake house, then the rules they rest on.</summary>
public class LevelTests : LevelTest
{
    [Fact]
    public void TheFirstLevelStartsPausesAndIsWon()
    {
        PlayFirstSession();
        // Starting the level spends one heart: 4 now, back to 5 after the win.
        Assert.Equal(4, PlayerData.GetCurrentHearts());
        TopBanner banner = Ui.TopBanner;
        // The banner shows 3 clients and a 0 / 15 coin goal, matching the objective pop-up's "Earn
        // 15 coins".
        Assert.Equal("3", Host.Get<Text>(banner, "clientText").text);
        Assert.Equal("0 / 15", Host.Get<Text>(banner, "coinsText").text);
        Assert.False(Host.Find<GamePowerUpsPanel>().gameObject.activeSelf);
        PanelObjetive goal = Host.Find<PanelObjetive>();
        goal.OnClickPanelObjetive();
        Assert.True(Host.Get<GameObject>(goal, "popUp").activeSelf);
        Assert.Equal("Earn 15 coins", Host.Get<TMPro.TextMeshProUGUI>(goal, "popUpText").text);

        // Pausing stops time with timeScale 0; the pause panel's level text is read one frame
        // later.
        Ui.OnPauseButton();
        Assert.True(Shown("pausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Host.Frame();
        Assert.Equal("Level 1", Host.Get<TMPro.TextMeshProUGUI>(Host.Find<PausePanel>(), "levelText").text);
        // Instant cook is locked here. The first tap shows a pop-up whose text contains 66, and
        // the second tap hides it.
        InstantCook locked = Host.Find<InstantCook>();
        GameObject popUp = Host.Get<GameObject>(locked, "popUp");
        locked.OnEnableQuickCook();
        Assert.True(popUp.activeInHierarchy);
        Assert.Contains("66", Host.Get<TMPro.TextMeshProUGUI>(locked, "popUpText").text);
        locked.OnEnableQuickCook();
        Assert.False(popUp.activeSelf);
        Host.Find<PausePanel>().OnResumeGame();
        Assert.Equal(1f, Time.timeScale);
        // Host.Pause(true) also opens the pause panel, as the button does.
        Host.Pause(true);
        Assert.True(Shown("pausePanel"));
        Host.Find<PausePanel>().OnResumeGame();

        for (int i = 0; i < 3; i++)
            ServeNext();
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 20f));
        Assert.Equal(1, PlayerData.GetLastLevelUnlock());
        Assert.Equal(5, PlayerData.GetCurrentHearts());
        // At least 15, since tips and combos can push past the goal; GameController holds the same
        // total.
        Assert.True(Game.LevelCoins >= 15);
        Assert.Equal(Game.LevelCoins, GameController.Instance.LevelCoins);
        Host.Frame();
        Host.Find<WinPanel>().OnBackWorld();
        // Leaving through the win panel clears the first-session flag.
        Assert.False(PlayerData.firstSession);
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 5f));
    }

    [Fact]
    public void ClientsPayTipMakeCombosOrLeaveUnserved()
    {
        // Two clients with 20 seconds of patience; the first orders two plain pancakes and one
        // smoothie.
        Play("numberClients", 2, "clientWaitTime", 20f, "fisrtClientPancakeIngredients", new[] { P.Pancake, P.Pancake }, "firstClientSmoothies", 1);
        Client first = Waiting();
        PancakePlate one = Cook(), two = Cook();
        one.OnClickProduct();
        two.OnClickProduct();
        Host.Find<SmoothieZone>().OnSellSmoothie();
        Assert.Equal(10, Game.ComboCoins);
        // Two pancakes at 5, a smoothie at 4 and a combo of 10 give 24.
        Assert.Equal(5 + 5 + 4 + 10, Game.LevelCoins);
        ClientTip tip = null;
        Assert.True(Host.RunUntil(() => (tip = Host.Find<ClientTip>()) != null, 5f));
        Host.Frame();
        tip.OnTip();
        Assert.Equal(1, Game.FinishTips);
        // Tapping the tip adds 3 to reach 27; the three dishes are the two pancakes and the
        // smoothie.
        Assert.Equal(24 + 3, Game.LevelCoins);
        Assert.Equal(3, Game.FinishDishes);
        // !first uses Unity's destroyed-object check: the client leaves after tipping.
        Assert.True(Host.RunUntil(() => !first, 5f));

        Client second = Waiting();
        // Served nothing, the second client leaves within 25 seconds; dishes stay at 3 and the
        // banner's client count drops to 0.
        Assert.True(Host.RunUntil(() => !second, 25f));
        Assert.Equal(3, Game.FinishDishes);
        Assert.Equal("0", Host.Get<Text>(Ui.TopBanner, "clientText").text);
    }

    [Fact]
    public void PowerUpsDoWhatTheySayAndAreSpentAtTheEnd()
    {
        // EnterLevel shows the title only when no GameController exists, so the unlocks and counts
        // set here survive into the level.
        Title();
        PlayerData.freezeUnlock = PlayerData.presentUnlock = PlayerData.instacookUnlock = PlayerData.noBurnUnlock = PlayerData.multiplieCoinsUnlock = true;
        PlayerData.freezeClients = PlayerData.cooktail = PlayerData.instantCook = PlayerData.noBurn = PlayerData.multiplieCost = 1;
        Play("numberClients", 1, "coins", 5);
        Assert.True(Host.Find<GamePowerUpsPanel>().gameObject.activeSelf);
        Ui.OnPauseButton();
        // Toggled from the pause panel, the three power-ups are armed and their Block flags are
        // set.
        Host.Find<InstantCook>().OnEnableQuickCook();
        Host.Find<NoBurn>().OnEnableNoBurnPizza();
        Host.Find<MultiplieCost>().OnEnableMultiplieCost();
        Host.Find<PausePanel>().OnResumeGame();
        Assert.True(GameController.Instance.BlockInstantCook && GameController.Instance.BlockNoBurn && GameController.Instance.BlockMultipleCost);

        Client client = Waiting();
        Host.Run(5f);
        // After five seconds of waiting, the cocktail spends its one use, resets the client's
        // patience to 1 and shows the holder's places.
        Host.Find<Cooktail>().OnEnableShot();
        Assert.Equal(0, PlayerData.cooktail);
        Assert.Equal(1f, client.ClientPercentage());
        Assert.Contains(Game.CocktailHolder.HolderElements, place => place.gameObject.activeSelf);
        // Frozen, the client's patience is still 1 four seconds later.
        Host.Find<FreezeClients>().OnEnableFreezeClients();
        Host.Run(4f);
        Assert.Equal(1f, client.ClientPercentage());
        Assert.Equal(0, PlayerData.freezeClients);

        PancakePan pan = Host.Find<PancakePan>();
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        // With instant cook the pancake is cooked after two frames, and with no burn it is not
        // overcooked ten seconds later.
        Host.Frame();
        Host.Frame();
        Assert.True(Host.Get<bool>(pan, "cooked"));
        Host.Run(10f);
        Assert.False(Host.Get<bool>(pan, "overcooked"));
        pan.OnClickPancakePan();
        Host.Find<PancakePlate>().OnClickProduct();
        // One plain pancake earns 10 here, where other tests earn 5 for one.
        Assert.Equal(10, Game.LevelCoins);

        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        // The armed counts are spent at the end, and the Enable flags are off.
        Assert.Equal(0, PlayerData.instantCook + PlayerData.noBurn + PlayerData.multiplieCost);
        Assert.False(GameController.Instance.EnableInstantCook || GameController.Instance.EnableNoBurn || GameController.Instance.EnableMultiplieCost);
    }

    [Fact]
    public void TheBinThrowsAwayTheLastClickedProductAndBurntFood()
    {
        PlayFirstSession();
        Waiting();
        Garbage bin = Host.Find<Garbage>();
        Animator lid = bin.GetComponent<Animator>();
        PancakePlate plate = Cook(P.Chocolate);
        // Nothing is sold on this click: the plate keeps both elements and becomes the last
        // clicked product for the bin.
        plate.OnClickProduct();
        Assert.Equal(2, plate.ProductElements.Count);
        bin.OnClickGarbage();
        Assert.Empty(plate.ProductElements);
        // A second bin click with nothing left fires no second lid trigger.
        bin.OnClickGarbage();
        Assert.Single(lid.triggers);

        PancakePan pan = Host.Find<PancakePan>();
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        Assert.True(Host.RunUntil(() => Host.Get<bool>(pan, "overcooked"), 12f));
        // Clicking a burnt pancake throws it away: the pan is disabled and the lid opens a second
        // time.
        pan.OnClickPancakePan();
        Assert.False(pan.Enable);
        Assert.Equal(new[] { "OpenGarbage", "OpenGarbage" }, lid.triggers);
    }

    [Fact]
    public void PancakesAndSmoothiesAreMadeAndSoldToTheMatchingClient()
    {
        // Three clients arriving half a second apart; the first orders a chocolate pancake and one
        // smoothie.
        Play("numberClients", 3, "queueTime", 0.5f, "fisrtClientPancakeIngredients", new[] { P.Chocolate }, "firstClientSmoothies", 1);
        Client first = Waiting();
        Assert.True(Host.RunUntil(() => Host.FindAll<Client>().Count(c => c.ClientReady) == 2, 10f));
        Client second = Host.FindAll<Client>().Single(c => c != first);
        Assert.Equal(new[] { P.Pancake }, Order(second).Single());

        PancakePan pan = Host.Find<PancakePan>();
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        Assert.True(Host.Get<GameObject>(pan, "rawPancake").activeSelf);
        Assert.True(Host.RunUntil(() => Host.Get<GameObject>(pan, "cookedPancake").activeSelf, 5f));
        pan.OnClickPancakePan();
        PancakePlate plate = Host.Find<PancakePlate>();
        Assert.True(Host.Get<GameObject>(plate, "pancake").activeSelf);
        // The plain pancake goes to the second client, whose order it matches, and not to the
        // first, who still waits for 2 items.
        plate.OnClickProduct();
        Assert.Equal(0, second.ClientService);
        Assert.Equal(2, first.ClientService);
        Cook(P.Chocolate).OnClickProduct();
        Smoothie cup = Host.Find<Smoothie>();
        Host.Find<SmoothieZone>().OnSellSmoothie();
        Assert.Equal(0, first.ClientService + second.ClientService);
        // A plain pancake at 5, a chocolate pancake at 5 + 3 and a smoothie at 4 give 17.
        Assert.Equal(5 + 5 + 3 + 4, Game.LevelCoins);
        Assert.True(Host.Get<GameObject>(cup, "emptySmoothie").activeSelf);
        // The sold cup shows empty, then refills within seven seconds.
        Assert.True(Host.RunUntil(() => Host.Get<GameObject>(cup, "fullSmoothie").activeSelf, 7f));

        int burnt = 0;
        PancakePan.OnBurnPancakePan += () => burnt++;
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        Assert.True(Host.RunUntil(() => Host.Get<GameObject>(pan, "overcookedPancake").activeSelf, 12f));
        Assert.Equal(1, burnt);
    }

    [Fact]
    public void OrdersMatchByTheirToppings()
    {
        Play("fisrtClientPancakeIngredients", new[] { P.Chocolate });
        Client client = Waiting();
        PancakeZone zone = Host.Find<PancakeZone>();
        PancakePlate plate = Host.Find<PancakePlate>();
        // Chocolate tapped before any pancake is on a plate adds nothing.
        zone.OnAddChocolate();
        Assert.Empty(plate.ProductElements);
        Cook(P.Banana, P.Strawberries);
        // Banana and strawberries are not added to this plate.
        Assert.Equal(new[] { P.Pancake }, plate.ProductElements.Cast<P>());
        // A plain pancake does not match the chocolate order, so the click sells nothing; the
        // smoothie then sells, leaving 1 item.
        plate.OnClickProduct();
        Host.Find<SmoothieZone>().OnSellSmoothie();
        Assert.Equal(1, client.ClientService);
        Assert.True(Host.Get<bool>(Host.Find<Smoothie>(), "enable"));

        zone.OnAddChocolate();
        zone.OnAddCream();
        // Toppings go only to the clicked plate: one chocolate, no cream and no second chocolate,
        // and the other plates stay empty.
        zone.OnAddChocolate();
        Assert.Equal(new[] { P.Pancake, P.Chocolate }, plate.ProductElements.Cast<P>());
        Assert.All(Host.FindAll<PancakePlate>().Skip(1), other => Assert.Empty(other.ProductElements));
        plate.OnClickProduct();
        Assert.Equal(0, client.ClientService);
        // Five for the pancake plus 3 for the chocolate.
        Assert.Equal(5 + 3, Game.LevelCoins);
    }

    [Fact]
    public void TheScriptedFirstClientOrdersOnePancakePerEntryPricedByUpgrades()
    {
        Title();
        // The upgrade levels are set after the title and before Play, which does not reload the
        // title.
        PlayerData.pancakeLevel = 2;
        PlayerData.pancakeChocolateLevel = 3;
        Play("numberClients", 1, "fisrtClientPancakeIngredients", new[] { P.Pancake, P.Banana }, "pancakeElements", new[] { P.Pancake, P.Banana });
        Client client = Waiting();
        Assert.Equal(1, PlayerData.pancakeBananaLevel);
        // Two ingredient entries give two pancakes: a plain one, then one with chocolate and
        // banana, and the banana level is raised to 1.
        Assert.Equal(new[] { "Pancake", "Pancake+Chocolate+Banana" }, Order(client).Select(pancake => string.Join("+", pancake)));
        // Plain at upgrade level 2 costs 6; the second pancake costs 6 + chocolate 5 + banana 4,
        // for 21 in all.
        Assert.Equal(6f + 6 + 5 + 4, Host.Get<float>(client, "menuPrice"));
        Cook().OnClickProduct();
        Assert.Equal(6, Game.LevelCoins);
        Cook(P.Chocolate, P.Banana).OnClickProduct();
        Assert.Equal(21, Game.LevelCoins);
        ClientTip tip = null;
        Assert.True(Host.RunUntil(() => (tip = Host.Find<ClientTip>()) != null, 5f));
        // The tip after the full order is 5 coins.
        Assert.Equal(5, Host.Get<int>(tip, "tipCoins"));
    }

    [Fact]
    public void AStartSpendsAHeartThatOnlyAWinGivesBack()
    {
        Title();
        Play("numberClients", 1, "coins", 5);
        Assert.Equal(4, PlayerData.GetCurrentHearts());
        System.DateTime first = PlayerData.heartTimeStamps.Single();
        // A spent heart's refill stamp lies 30 minutes ahead.
        Assert.InRange((first - System.DateTime.UtcNow).TotalMinutes, 29.9, 30);
        Ui.OnPauseButton();
        Host.Find<PausePanel>().OnBackWorld();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 5f));
        // Leaving through the pause panel gives no heart back.
        Assert.Equal(4, PlayerData.GetCurrentHearts());

        Play("numberClients", 1, "coins", 5);
        Assert.Equal(3, PlayerData.GetCurrentHearts());
        // The second start queues its refill 30 minutes after the first one.
        Assert.Equal(new[] { first, first.AddMinutes(30) }, PlayerData.heartTimeStamps);
        ServeNext();
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        Assert.Equal(4, PlayerData.GetCurrentHearts());
        // The win returns one heart, 3 to 4, and heartTime falls back to the first stamp.
        Assert.Equal(first, PlayerData.heartTime);

        PlayerData.freezeHeartTime = System.DateTime.UtcNow.AddHours(1);
        Play("numberClients", 1, "coins", 5);
        // While hearts are frozen an hour ahead, starting a level spends none.
        Assert.Equal(4, PlayerData.GetCurrentHearts());
    }

    [Fact]
    public void TheClockEndingWithAGoalUnmetOffersMoreTimeThenLoses()
    {
        // A 10-second clock with 60 seconds of patience, so no client leaves before time runs out.
        Play("time", 10f, "clientWaitTime", 60f);
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 11f));
        Assert.Equal(LoseReason.Time, GameController.Instance.LoseReason);
        Assert.True(Ui.LevelTypeTime);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("000", Host.Get<Text>(Ui.TopBanner, "timeText").text);
        // Using the offer closes the panel, and addTime then reads 2.
        Host.Find<FinishGamePowerUpsPanel>().OnUsePowerUp();
        Assert.Equal(2, PlayerData.addTime);
        Assert.False(Shown("powerUpPanel"));
        Host.Run(20f);
        // Twenty seconds on the clock reads 010, and within 11 more it ends again.
        Assert.Equal("010", Host.Get<Text>(Ui.TopBanner, "timeText").text);
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 11f));
        Host.Find<FinishGamePowerUpsPanel>().OnDontUsePowerUp();
        // Declining leads to the lose panel with the time icon, and the heart spent at start is
        // not returned.
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 1f));
        Host.Frame();
        LosePanel lose = Host.Find<LosePanel>();
        Assert.Same(Host.Get<Sprite>(lose, "timeSprite"), Host.Get<Image>(lose, "loseIcon").sprite);
        Assert.Equal(4, PlayerData.GetCurrentHearts());
    }

    [Fact]
    public void ATimedLevelIsWonWhenTheClockEndsWithItsGoalsMet()
    {
        Play("time", 10f, "coins", 5);
        // Meeting the goal early does not end a timed level; the win comes when the clock ends,
        // and the heart comes back.
        ServeNext();
        Assert.False(Shown("winPanel"));
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        Assert.Equal(5, PlayerData.GetCurrentHearts());
    }

    [Fact]
    public void AnUntimedLevelOutOfClientsOffersMoreClientsThenLoses()
    {
        // One client, a goal of 2 dishes and 6 seconds of patience: one serve is not enough.
        Play("numberClients", 1, "coins", 5, "dishes", 2, "clientWaitTime", 6f);
        ServeNext();
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 10f));
        Assert.Equal(LoseReason.Combo, GameController.Instance.LoseReason);
        Assert.False(Ui.LevelTypeTime);
        int came = 0;
        Client.OnClientInit += () => came++;
        Host.Find<FinishGamePowerUpsPanel>().OnUsePowerUp();
        // Using the offer leaves addClients at 2 and raises the banner to 3 clients; all 3 arrive
        // before the offer returns.
        Assert.Equal(2, PlayerData.addClients);
        Assert.Equal("3", Host.Get<Text>(Ui.TopBanner, "clientText").text);
        Assert.True(Host.RunUntil(() => Shown("powerUpPanel"), 30f));
        Assert.Equal(3, came);
        Host.Find<FinishGamePowerUpsPanel>().OnDontUsePowerUp();
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 2f));
        Host.Frame();
        // The lose panel hides its reason for this ending.
        Assert.False(Host.Get<GameObject>(Host.Find<LosePanel>(), "loseReason").activeSelf);
    }

    [Fact]
    public void ThrowingAwayOnANoGarbageLevelLosesOnceTheHintIsTapped()
    {
        Play("noGarbage", true);
        Waiting();
        Cook(P.Chocolate).OnClickProduct();
        // On a no-garbage level the bin sets LoseReason.Garbage and shows the tutorial hint.
        Host.Find<Garbage>().OnClickGarbage();
        Assert.Equal(LoseReason.Garbage, GameController.Instance.LoseReason);
        Assert.True(Host.Find<Tutorial>().gameObject.activeSelf);
        Host.Run(1f);
        Assert.False(Shown("losePanel"));
        // The lose panel waits for the tap: none appears after a second, and it shows within one
        // second of Host.Click(0).
        Host.Click(0);
        Assert.True(Host.RunUntil(() => Shown("losePanel"), 1f));
    }
}
