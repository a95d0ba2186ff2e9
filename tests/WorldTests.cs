/*
 * Drives the world map and world select screens the way a player would, each test starting from a
 * save that WorldScene builds and then loading the map. Most tests call Enter, which launches
 * once, writes the save, relaunches and presses Play, so the map reads that progress only on its
 * fresh load. Taps are simulated by invoking button clicks or panel methods directly, and
 * Host.RunUntil or Host.Run then advances frames until a scene change or animation has finished.
 * Assertions read both PlayerData and the private UI fields fetched with Host.Get.
 */
using System;
using System.Linq;
using Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static WorldScene;

/// <summary>The world map: cities, levels, restaurants and hearts.</summary>
public class WorldTests : GameTest
{
    [Fact]
    public void ALevelTappedOnTheMapIsPlayedAndItsWinPaidOnReturn()
    {
        // Twelve levels won and twenty unblocked, so levels 0–19 are shown, level 12 is the
        // current one and level 13 is still locked.
        Enter(() => Progress(12, 20));
        Assert.Equal(20, Enumerable.Range(0, MapLevels).Count(i => Map.GetWorldLevel(i).gameObject.activeSelf));
        Assert.True(LevelButton(12).interactable);
        Assert.False(LevelButton(13).interactable);

        LevelButton(12).onClick.Invoke();
        SelectLevelPanel panel = Host.Find<SelectLevelPanel>();
        Assert.True(panel.gameObject.activeSelf);
        // The select panel shows the coin goal of the tapped level before Play is pressed.
        Assert.Equal("220", Host.Get<TextMeshProUGUI>(panel, "coinObjetiveText").text);
        LevelSO level = Map.GetLevel(12);
        panel.OnPlayLevel();
        Assert.True(Host.RunUntil(() => Active == "Game_Burger", 3f));
        Host.Frame();
        // Play hands the map's own level asset to the game scene.
        Assert.Same(level, GameController.Instance.CurrentLevel);
        Assert.Equal(4, PlayerData.GetCurrentHearts()); // the start spends a heart, the win gives it back

        // The debug button wins the level at once, so the win panel appears on the next frame.
        Host.Find<GameDebug>().OnDebugButton();
        Host.Frame();
        Host.Find<WinPanel>().OnBackWorld();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
        Host.Frame();
        Assert.Equal(5, PlayerData.GetCurrentHearts());
        // One star more than the twelve Progress set, for the first win of level 12.
        Assert.Equal(13, PlayerData.GetStars());
        Assert.Equal(1, PlayerData.totalRollers);
        Assert.NotNull(Host.Find<WorldStar>());
        // Coins, rollers and stars fly to the state bar as objects, and the counters are checked
        // only after all of them are gone, with up to 30 seconds allowed.
        Assert.True(Host.RunUntil(() => Host.Find<WorldCoin>() == null && Host.Find<WorldRoller>() == null && Host.Find<WorldStar>() == null, 30f));
        StateBar bar = Interface.StateBar;
        Assert.Equal("1", Host.Get<Text>(bar, "coinsText").text);
        Assert.Equal("1", Host.Get<Text>(bar, "rollersText").text);
        Assert.Equal(1, PlayerData.GetCoins());
    }

    [Fact]
    public void AtNoHeartsALevelOffersHeartsForRollers()
    {
        // 250.9 seconds until the next heart, with the heart timer read a frame or so later.
        Enter(() => NoHearts(15, DateTime.UtcNow.AddSeconds(250.9)));
        StateBar bar = Interface.StateBar;
        GameObject[] hearts = Host.Get<GameObject[]>(bar, "hearts");
        Assert.DoesNotContain(hearts, heart => heart.activeSelf);
        // 250.9 seconds shows as 04:10, or as 04:09 if a second boundary passes before the bar
        // updates.
        Assert.Matches("^04:(10|09)$", Host.Get<Text>(bar, "heartTime").text);

        // With no hearts, tapping a level opens the heart shop in place of the select panel.
        LevelButton(12).onClick.Invoke();
        BuyHeartPanel buy = Host.Find<BuyHeartPanel>();
        Assert.True(buy.gameObject.activeSelf);
        Assert.False(Host.Find<SelectLevelPanel>().gameObject.activeSelf);
        buy.OnBuyHeart();
        Host.Frame();
        Assert.Equal(5, PlayerData.GetCurrentHearts());
        // The purchase costs 10 of the 15 rollers and fills all five hearts.
        Assert.Equal(5, PlayerData.totalRollers);
        Assert.All(hearts, heart => Assert.True(heart.activeSelf));
        Assert.Equal("5", Host.Get<Text>(bar, "rollersText").text);
        // With hearts full there is nothing to count down.
        Assert.Equal("00:00", Host.Get<Text>(bar, "heartTime").text);
    }

    [Fact]
    public void AReachedRestaurantIsUnlockedAndItsButtonOpensItsShop()
    {
        // Ten levels won and ten unblocked: level 10 stays hidden until the burger restaurant is
        // opened.
        Enter(() => Progress(10, 10));
        Button burger = Map.GetShopButton(1), pizza = Map.GetShopButton(2);
        GameObject burgerOpen = Host.Get<GameObject>(burger.GetComponent<Restaurant>(), "openRestaurant");
        Assert.False(burgerOpen.activeSelf);
        Assert.False(Map.GetWorldLevel(10).gameObject.activeSelf);

        pizza.onClick.Invoke();
        LockRestaurantPanel locked = Panel<LockRestaurantPanel>("restaurantPanel");
        Assert.True(locked.gameObject.activeSelf);
        // Tapping the locked pizza restaurant shows its condition together with the ten levels
        // won.
        Assert.Contains("10/31", Host.Get<TextMeshProUGUI>(locked, "description").text);
        locked.OnClickDisable();
        // The panel is closed in two steps before the next tap, so it does not hide the burger
        // panel.
        locked.OnDisablePanel();

        burger.onClick.Invoke();
        UnlockRestaurantPanel unlock = Panel<UnlockRestaurantPanel>("unrestaurantPanel");
        Assert.True(unlock.gameObject.activeSelf);
        unlock.UnlockRestaurant();
        Assert.True(burgerOpen.activeSelf);
        // Eight seconds let the unlock animation show the next ten levels, 10–19, but not level
        // 20.
        Host.Run(8f);
        Assert.True(Enumerable.Range(10, 10).All(i => Map.GetWorldLevel(i).gameObject.activeSelf));
        Assert.False(Map.GetWorldLevel(20).gameObject.activeSelf);
        Assert.True(LevelButton(10).interactable);
        // Opening the restaurant also freezes the heart timer for about fifteen minutes.
        Assert.InRange((PlayerData.freezeHeartTime - DateTime.UtcNow).TotalMinutes, 14, 15);

        UpgradesSO upgrades = Map.GetUpgrades("Shop_Burger");
        // Once open, the same button loads the restaurant's shop scene with the map's upgrades for
        // it.
        burger.onClick.Invoke();
        Assert.True(Host.RunUntil(() => Active == "Shop_Burger", 3f));
        Assert.Same(upgrades, GameController.Instance.CurrentUpgrades);
    }

    [Fact]
    public void TheWorldSelectShowsTheCitiesAndLoadsOnlyAnOpenOne()
    {
        Enter(() => Progress(50, 51));
        Interface.OnOpenWorldSelect();
        Assert.True(Host.RunUntil(() => Active == GameConstants.SELECTWORLD_SCENE, 3f));
        Host.Frame();
        // One banner per city: the first counts the 50 won levels out of 120, the second has none.
        Assert.Equal(new[] { "50/120", "0/120" }, Host.FindAll<CityBanner>().Select(city => Host.Get<TextMeshProUGUI>(city, "levelsText").text));

        Parallax parallax = Host.Find<Parallax>();
        Host.Get<RectTransform>(parallax, "content").anchoredPosition = new Vector2(-600f, 0f);
        parallax.OnValueChange();
        // Scrolling the content to -600 moves the two layers to a quarter and half of that, -150
        // and -300.
        Assert.Equal(new[] { -150f, -300f }, Host.Get<Parallax.Layer[]>(parallax, "parallaxLayers").Select(layer => layer.transform.anchoredPosition.x));

        WorldSelectManager select = Host.Find<WorldSelectManager>();
        select.LoadWorld(1);
        Assert.True(Host.Get<Panel>(select, "lockWorldPanel").gameObject.activeSelf);
        Host.Run(1f);
        // A locked city shows its panel and stays on the select screen for a second, while the
        // open first city loads.
        Assert.Equal(GameConstants.SELECTWORLD_SCENE, Active);
        select.LoadWorld(0);
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
    }

    [Fact]
    public void ACityBannerRanksItsWorldByTheDifficultyOfAllItsLevels()
    {
        // Only Launch is used here, and world 0's level list is rewritten in memory, so each load
        // of the select screen reads the new difficulties.
        Launch();
        var levels = PlayerData.GetWorld()[0].levels;
        levels.Clear();
        // Thirty levels at difficulty 3 and ninety at 2 give one star, the first hat and 30/120.
        levels.AddRange(Enumerable.Range(0, MapLevels).Select(i => new PlayerData.Level { levelDifficulty = i < 30 ? 3 : 2 }));
        Host.LoadScene(GameConstants.SELECTWORLD_SCENE);
        Host.Frame();
        CityBanner usa = Host.Find<CityBanner>();
        Assert.Equal(new[] { true, false, false }, Host.Get<GameObject[]>(usa, "stars").Select(star => star.activeSelf));
        Assert.Same(Host.Get<Sprite[]>(usa, "hatLevels")[0], Host.Get<Image>(usa, "chefHat").sprite);
        Assert.Equal("30/120", Host.Get<TextMeshProUGUI>(usa, "levelsText").text);

        // All at 4 with one at 5 give three stars and the third hat; every level now counts.
        levels.ForEach(level => level.levelDifficulty = 4);
        levels[7].levelDifficulty = 5;
        Host.LoadScene(GameConstants.SELECTWORLD_SCENE);
        Host.Frame();
        usa = Host.Find<CityBanner>();
        Assert.All(Host.Get<GameObject[]>(usa, "stars"), star => Assert.True(star.activeSelf));
        Assert.Same(Host.Get<Sprite[]>(usa, "hatLevels")[2], Host.Get<Image>(usa, "chefHat").sprite);
        Assert.Equal("120/120", Host.Get<TextMeshProUGUI>(usa, "levelsText").text);

        levels.ForEach(level => level.levelDifficulty = 5);
        Host.LoadScene(GameConstants.SELECTWORLD_SCENE);
        Host.Frame();
        usa = Host.Find<CityBanner>();
        Assert.All(Host.Get<GameObject[]>(usa, "stars"), star => Assert.True(star.activeSelf));
        Assert.Equal("120/120", Host.Get<TextMeshProUGUI>(usa, "levelsText").text);
    }

    [Fact]
    public void StarsOpenTheNextGroupOfLevelsAndTheStarPanelCountsThem()
    {
        // Twenty levels won with twenty stars, which is enough to open the next group without a
        // restaurant.
        Enter(() => Progress(20, 20));
        Host.Run(4f);
        // After four seconds the map raises the unblock to 31 and plays Unlock on level 30.
        Assert.Equal(31, PlayerData.GetLastLevelUnblock());
        Assert.True(Enumerable.Range(0, 31).All(i => Map.GetWorldLevel(i).gameObject.activeSelf));
        Assert.False(Map.GetWorldLevel(31).gameObject.activeSelf);
        Assert.Contains("Unlock", Map.GetWorldLevel(30).GetComponent<Animator>().triggers);
        RectTransform signal = Host.Get<RectTransform>(Map, "starSignal");
        Assert.True(signal.gameObject.activeSelf);
        // The star sign sits on level 31, the first one still closed.
        Assert.Equal(Map.GetWorldLevel(31).GetComponent<RectTransform>().anchoredPosition, signal.anchoredPosition);

        signal.GetComponent<Button>().onClick.Invoke();
        StarPanel stars = Host.Find<StarPanel>();
        Assert.True(stars.gameObject.activeSelf);
        // The star panel compares the 20 stars held with the 31 levels opened.
        Assert.Contains("20/31", Host.Get<TextMeshProUGUI>(stars, "description").text);
    }

    [Fact]
    public void MasteredLevelsMakeARestaurantFarmableAndLeadToItsBonusLevel()
    {
        Enter(() =>
        {
            // Every won level at difficulty 4, and level 25 raised to 5 as the one mastered level
            // after the first ten.
            Progress(31, 31, 4);
            PlayerData.GetLevel(25).levelDifficulty = 5;
        });
        // Progress sets no level below 10 to 5, so the single one found there is the bonus level
        // the map marks on load.
        int[] bonus = Enumerable.Range(0, 10).Where(i => PlayerData.GetLevel(i).levelDifficulty == 5).ToArray();
        Assert.Single(bonus);
        WorldLevel bonusButton = Map.GetWorldLevel(bonus[0]);
        Assert.True(Host.Get<GameObject>(bonusButton, "star").activeSelf);
        // The bonus level shows its star with the coin sprite.
        Assert.Same(Host.Get<Sprite>(bonusButton, "coinSprite"), Host.Get<Image>(bonusButton, "starImage").sprite);
        Assert.Equal(1, Enumerable.Range(10, 21).Count(i => PlayerData.GetLevel(i).levelDifficulty == 5));

        // Level 10 is blocked, so the tap opens the block panel in place of the select panel.
        LevelButton(10).onClick.Invoke();
        BlockLevelPanel block = Panel<BlockLevelPanel>("blockLevelPanel");
        Assert.True(block.gameObject.activeSelf);
        Assert.False(Host.Find<SelectLevelPanel>().gameObject.activeSelf);
        block.OnFindFarmeableLevel();
        Host.Run(3f);
        // Finding a farmable level scrolls the map to level 25; the expected offset is the negated
        // x of level 25 plus 540, within five units.
        float centred = -(Map.GetWorldLevel(25).GetComponent<RectTransform>().anchoredPosition.x + 540f);
        Assert.InRange(Panel<RectTransform>("backgroundContent").anchoredPosition.x, centred - 5f, centred + 5f);
    }

    [Fact]
    public void HeartsComeBackOneAtATimeOnTheirStampsButNotWhileFrozen()
    {
        DateTime now = DateTime.UtcNow;
        Enter(() =>
        {
            Progress(12, 20);
            PlayerData.SetCurrentHearts(2);
            // Two stamps already passed and a third 610.9 seconds ahead.
            PlayerData.heartTimeStamps.AddRange(new[] { now.AddMinutes(-1), now.AddSeconds(-1), now.AddSeconds(610.9) });
            PlayerData.heartTime = PlayerData.heartTimeStamps[0];
        });
        Host.Frame();
        // Both past stamps return a heart each on the first frame, 2 to 4, and the timer moves on
        // to the third stamp.
        Assert.Equal(4, PlayerData.GetCurrentHearts());
        Assert.Equal(now.AddSeconds(610.9), PlayerData.heartTime);
        Assert.Matches("^10:(10|09)$", GameController.Instance.TimeString);
        GameObject[] hearts = Host.Get<GameObject[]>(Interface.StateBar, "hearts");
        Assert.Equal(new[] { true, true, true, true, false }, hearts.Select(heart => heart.activeSelf));

        // The next heart is now due, but the freeze that is still active keeps the count at 4.
        PlayerData.heartTime = DateTime.UtcNow.AddSeconds(-1);
        PlayerData.freezeHeartTime = DateTime.UtcNow.AddSeconds(50.9);
        Host.Frame();
        Assert.Equal(4, PlayerData.GetCurrentHearts());
        // While frozen, the timer shows the 50 seconds left on the freeze, and the heart icons
        // give way to the infinite icon.
        Assert.Equal("00:50", GameController.Instance.TimeString);
        Assert.True(Host.Get<GameObject>(Interface.StateBar, "infiniteIcon").activeSelf);
        Assert.DoesNotContain(hearts, heart => heart.activeSelf);
    }

    [Fact]
    public void TouchingTheHeartsAtNoneOpensTheirShopAndTooFewRollersTheQuickOne()
    {
        // Five rollers, fewer than the ten that the refill in the heart shop cost above.
        Enter(() => NoHearts(5, DateTime.UtcNow.AddMinutes(10)));
        Interface.StateBar.OnHeartTouch();
        BuyHeartPanel buy = Host.Find<BuyHeartPanel>();
        Assert.True(buy.gameObject.activeSelf);
        buy.OnBuyHeart();
        QuickRollersShop quick = Host.Find<QuickRollersShop>();
        Assert.True(quick.gameObject.activeSelf);
        // With too few rollers, Buy opens the quick rollers shop with two offers and spends
        // nothing.
        Assert.Equal(2, Host.FindAll<QuickRollersOffer>().Count);
        Assert.Equal(0, PlayerData.GetCurrentHearts());
        Assert.Equal(5, PlayerData.totalRollers);
    }
}
