/*
 * Drives the world map through the helpers of MapTest and checks what the player's taps leave
 * behind. Most facts seed the save inside Enter; the kitchen fact starts from ShopScene and the
 * first-session fact from the title. Each then calls the same handlers that the map's buttons,
 * eggs, panels, characters and animation events call. It reads back PlayerData, the achievement
 * counters, the recorded analytics events and the on-screen texts. Dates are set relative to the
 * current clock, and Host.Pause is toggled to make the daily checks run again without leaving the
 * map.
 */
using System;
using System.Linq;
using Engine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static WorldScene;

/// <summary>The map's daily reward, quests, achievements, present, characters and tutorials, then the rules they rest on.</summary>
public class MapTests : MapTest
{
    /// <summary>
    /// A login one day after the last keeps the streak going: the stored count of 1 becomes 2 on
    /// entering, while the panel reads Day 3, one past the stored count.
    /// </summary>
    [Fact]
    public void ANewDayContinuesTheStreakAndItsEggsArePaid()
    {
        // The lambda seeds the save, and the assertion right after Enter shows the daily check has
        // already run on that seeded state.
        Enter(() =>
        {
            Progress(12, 20);
            PlayerData.concatenateDayReward = 1;
            // lastDayLogin holds a DateTime as ToBinary of UTC, so a value one day back stands for
            // yesterday's login.
            PlayerData.lastDayLogin = DateTime.UtcNow.AddDays(-1).ToBinary();
        });
        Assert.Equal(2, PlayerData.concatenateDayReward);
        DailyReward daily = Host.Find<DailyReward>();
        Assert.True(daily.gameObject.activeSelf);
        // The panel texts are read only after a frame has run, not straight after entering.
        Host.Frame();
        Assert.Equal("Day 3", Host.Get<TextMeshProUGUI>(daily, "dayText").text);
        Assert.Equal("2 Eggs", Host.Get<Text>(daily, "eggText").text);
        // A count of 2 turns on the first two day checks and leaves the next ones off; only the
        // first four checks are compared.
        Assert.Equal(new[] { true, true, false, false }, Host.Get<GameObject[]>(daily, "dailyCheckHolder").Take(4).Select(check => check.activeSelf));

        daily.OnBoxClick();
        Host.Frame();
        EggReward[] eggs = Host.Get<EggReward[]>(daily, "eggReward");
        // Two of the three eggs are shown, matching the "2 Eggs" text.
        Assert.Equal(new[] { true, true, false }, eggs.Select(egg => egg.gameObject.activeSelf));
        // Both boosters are summed because the check below fixes only that their total rises by
        // one, not which of the two grows.
        int boosters = PlayerData.addTime + PlayerData.addClients;
        daily.OnBackgroundEggClick();
        daily.OnBackgroundEggClick();
        // Each egg goes through break, tap and despawn in that order; together the two eggs leave
        // 10 rollers and one more booster.
        foreach (EggReward egg in eggs.Take(2))
        {
            egg.EggBreak();
            egg.OnEggClick();
            egg.EggDespawn();
        }
        Assert.Equal(10, PlayerData.totalRollers);
        Assert.Equal(boosters + 1, PlayerData.addTime + PlayerData.addClients);
        Assert.False(daily.gameObject.activeSelf);
        // The flying rollers and power-ups must all be gone before the state bar is read, so its
        // text shows the paid total of 10.
        Assert.True(Host.RunUntil(() => Host.Find<WorldRoller>() == null && Host.Find<WorldPowerUps>() == null, 10f));
        Assert.Equal("10", Host.Get<Text>(Interface.StateBar, "rollersText").text);
    }

    [Fact]
    public void TodaysQuestsCountALevelsClientsCombosAndSalesThenPayRollers()
    {
        Enter(() =>
        {
            Progress(12, 20);
            // Serve one client, make one combo of three, serve two pancake plates; Today opens
            // only the first quest.
            Today(Quest(DailyQuestType.ServeClients, 1), Quest(DailyQuestType.Combo, 1, 3), Quest(DailyQuestType.ServePlates, 2));
        });
        Assert.True(Panel<GameObject>("dailyQuestButton").activeSelf);
        var quests = PlayerData.currentDailyQuest;
        // The rollers each quest pays, in the order the quests open.
        int[] rewards = { 2, 2, 4 };
        for (int i = 0; i < 3; i++)
        {
            // Each pass wins level 2, 3 or 4, and each level has one client served two pancakes
            // and a smoothie. That client finishes quest 0 in the first pass, the three-item combo
            // finishes quest 1 in the second, and the two plates finish quest 2 in the third.
            WinPancakeLevel(2 + i);
            Interface.OnDailyQuestButton();
            DailyQuestPanel panel = Host.Find<DailyQuestPanel>();
            DailyQuestElement[] rows = Host.Get<DailyQuestElement[]>(panel, "dailyQuestElements");
            Assert.True(panel.gameObject.activeSelf);
            Assert.Equal("Completed", Host.Get<TextMeshProUGUI>(rows[i], "progressText").text);
            int rollers = PlayerData.totalRollers;
            // Redeem is called twice, but the rollers rise by the reward only once.
            rows[i].OnRedeemQuest();
            rows[i].OnRedeemQuest();
            Assert.Equal(rollers + rewards[i], PlayerData.totalRollers);
            // A redeemed quest is complete and opens the next one, except the last, which has none
            // to open.
            Assert.Equal(new[] { true, i < 2 }, new[] { quests[i].complete, i < 2 && quests[i + 1].enable });
            panel.OnDisablePanel();
        }
        // Each quest counted only the level in which it was open, so the plate quest holds 2, its
        // goal, and the others hold 1.
        Assert.Equal(new[] { 1, 1, 2 }, quests.Select(quest => quest.currentQuantity));
    }

    [Fact]
    public void ALevelMovesAnAchievementOnItsPopUpShowsOnTheMapAndItsMedalPaysRollers()
    {
        Enter(() =>
        {
            Progress(12, 20);
            // Index 10 starts one short of its first goal of 10; its row below reads "Serve 10
            // clients".
            AchievementController.Instance.Achievements[10].CurrentComplete = 9;
        });
        AchievementSO served = AchievementController.Instance.Achievements[10];
        Assert.Equal(0, Interface.AchievementHolder.childCount);
        // A one-client level lifts index 10 to its goal and leaves index 27 at 12.
        WinPancakeLevel(3);
        Assert.Equal(10, served.CurrentComplete);
        Assert.Equal(12, AchievementController.Instance.Achievements[27].CurrentComplete);
        Assert.Equal(1, Interface.AchievementHolder.childCount);
        // The pop-up's title comes from key Achievement_11_Tittle, so array index 10 maps to key
        // number 11.
        Assert.Equal(Localization.GetString("English", "Achievement_11_Tittle"), Interface.AchievementHolder.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.True(Interface.AchievementAlert.activeSelf);

        Interface.OnAchivementsButton();
        Host.Frame();
        AchievementElement row = Host.FindAll<AchievementElement>()[10];
        Assert.Equal("Serve clients", Host.Get<TextMeshProUGUI>(row, "achievementTittle").text);
        Assert.Equal("Serve 10 clients", Host.Get<TextMeshProUGUI>(row, "achievementDescription").text);
        Assert.True(Host.Get<Button>(row, "redeemButton").gameObject.activeSelf);
        int rollers = PlayerData.totalRollers;
        // Redeeming pays one roller, raises the level to 1 and clears ShowPanel; the count is then
        // shown against the next goal of 100.
        row.OnRedeemButton();
        Assert.Equal(rollers + 1, PlayerData.totalRollers);
        Assert.Equal((1, false), (served.CurrentLevel, served.ShowPanel));
        Assert.Equal("10/100", Host.Get<TextMeshProUGUI>(row, "achievementCount").text);
    }

    [Fact]
    public void ThePresentCountsDownIsBoughtSoonerAndBiggerThenGivesCocktailsForALevel()
    {
        Enter(() =>
        {
            Progress(15, 20);
            PlayerData.presentUnlock = PlayerData.cocktailUnlock = true;
            // 61 minutes, minus the moments spent entering, shows as 01:00 in hours and whole
            // minutes on both the banner and the panel.
            PlayerData.shotReward = DateTime.Now.AddMinutes(61).ToBinary();
            PlayerData.totalRollers = 100;
            PlayerData.cooktail = 3;
        });
        Assert.False(Interface.Tutorial.gameObject.activeSelf);
        CocktailsBanner banner = Interface.CocktailsBanner;
        Assert.Equal("01:00", Host.Get<Text>(banner, "cocktailsTimerText").text);
        Present present = Host.Find<Present>();
        present.OnClickPresent();
        PresentPanel panel = Host.Find<PresentPanel>();
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(("01:00", "15", "+2"), (Host.Get<TextMeshProUGUI>(panel, "timeText").text, Host.Get<TextMeshProUGUI>(panel, "buttonCostText").text, Host.Get<TextMeshProUGUI>(panel, "barIncreaseText").text));

        // The two taps buy one upgrade: 100 rollers become 90, the level becomes 1 and
        // spawnCocktails becomes 7.
        panel.OnIncreaseCocktailsQuantity();
        panel.OnIncreaseCocktailsQuantity();
        Assert.Equal((90, 1, 7), (PlayerData.totalRollers, PlayerData.cocktailQuantityLevel, PlayerData.spawnCocktails));
        Assert.Equal("90", Host.Get<Text>(Interface.StateBar, "rollersText").text);
        // The next upgrade price of 20 is read only after the bar animation's finish event has
        // been called.
        Host.Find<PresentPanelBarAnimation>().OnBarAnimationFinish();
        Assert.Equal("20", Host.Get<TextMeshProUGUI>(panel, "buttonCostIncreaseText").text);
        // Resetting the timer costs the 15 shown at first (90 to 75) and zeroes shotReward, so the
        // present is ready on the next tap.
        panel.OnResetPresentTime();
        Assert.Equal((75, 0L), (PlayerData.totalRollers, PlayerData.shotReward));
        panel.OnDisablePanel();

        // A ready present fires the Open trigger; the PresentOpen animation event adds the 7 from
        // spawnCocktails to the 3 held, giving 10.
        present.OnClickPresent();
        Assert.Contains("Open", present.GetComponent<Animator>().triggers);
        present.GetComponent<WorldEvents>().PresentOpen();
        Assert.Equal(10, PlayerData.cooktail);
        Assert.True(Host.RunUntil(() => Host.Find<WorldCooktail>() == null, 15f));
        Assert.Equal("10/25", banner.CocktailsText.text);
        Assert.Equal("23:59", Host.Get<Text>(banner, "cocktailsTimerText").text);
        Assert.Equal(1, AchievementController.Instance.Achievements[20].CurrentComplete);
        Interface.OnCooktailClick();
        // The cocktail banner scrolls the map until the content offset plus the present's x comes
        // within 5 of -540.
        Assert.True(Host.RunUntil(() => Mathf.Abs(Panel<RectTransform>("backgroundContent").anchoredPosition.x + present.GetComponent<RectTransform>().anchoredPosition.x + 540f) < 5f, 5f));

        // A one-client level; after 5 seconds a shot is used, leaving 9 cocktails and counting
        // achievement 18 once.
        Play("numberClients", 1);
        Waiting();
        Host.Run(5f);
        Host.Find<Cooktail>().OnEnableShot();
        Assert.Equal(9, PlayerData.cooktail);
        Assert.Equal(1, AchievementController.Instance.Achievements[18].CurrentComplete);
    }

    [Fact]
    public void TappingAMapCharacterOnceItsLevelIsReachedUnlocksItsPowerUpAndPaysThree()
    {
        Enter(() => Progress(27, 31));
        int noBurn = PlayerData.noBurn, freeze = PlayerData.freezeClients;
        // A character whose level is reached pays 3 on the tap itself, and three WorldPowerUps fly
        // to the bar.
        Host.Find<NoBurnCharacter>().OnClickCharacter();
        Assert.True(PlayerData.noBurnUnlock);
        Assert.Equal(noBurn + 3, PlayerData.noBurn);
        Assert.Equal(3, Host.FindAll<WorldPowerUps>().Count);

        Snowman snowman = Host.Find<Snowman>();
        // The snowman only starts its Increase animation on the tap; the unlock and the payment of
        // 3 wait for the IncreaseAnimationFinish event.
        snowman.OnClick();
        Assert.Equal("Increase", snowman.GetComponent<Animator>().state);
        Assert.False(PlayerData.freezeUnlock);
        snowman.GetComponent<WorldEvents>().IncreaseAnimationFinish();
        Assert.True(PlayerData.freezeUnlock);
        Assert.Equal(freeze + 3, PlayerData.freezeClients);
        Assert.True(Host.RunUntil(() => Host.Find<WorldPowerUps>() == null, 10f));
    }

    [Fact]
    public void TheMapTutorialLeadsToTheKitchenWhoseTutorialRunsOnTheFirstAndSecondVisit()
    {
        ShopScene.ToMap(2, 10);
        // The handler is registered before any shop scene loads, so Shop_Pancake gets its
        // TutorialShop each time it loads.
        KitchenTutorial();
        // Pan prices start at 100, against 250 coins in hand.
        Host.Fill(Map.GetUpgrades("Shop_Pancake"), "costUpgradePancakePan", new[] { 100, 200, 300, 400 });
        PlayerData.AddCoins(250);
        LevelButton(2).onClick.Invoke();
        TutorialWorld map = Interface.Tutorial;
        Assert.True(map.gameObject.activeSelf);
        Assert.Equal("Upgrade your kitchen in its shop to cook faster.", Bubble(map));
        // Choosing the shop from the level panel sets firstTimeShop and closes the map tutorial
        // before the kitchen scene loads.
        Host.Find<SelectLevelPanel>().OnClickShop();
        Assert.True(PlayerData.firstTimeShop);
        Assert.False(map.gameObject.activeSelf);

        Assert.True(Host.RunUntil(() => Active == "Shop_Pancake", 3f));
        Host.Frame();
        TutorialShop kitchen = Host.Find<TutorialShop>();
        Assert.Equal("Tutorial_Shop_Pans", Bubble(kitchen));
        // Tapping the pan moves the bubble to the upgrade step; the upgrade then closes the
        // tutorial and sets noneUpgrade.
        ShopScene.Tap(ShopItems.PancakePan);
        Assert.Equal("Tutorial_Shop_Upgrade", Bubble(kitchen));
        ShopScene.Upgrade.OnUpdateClick();
        Assert.False(kitchen.gameObject.activeSelf);
        Assert.True(PlayerData.noneUpgrade);

        ShopManager.Instance.OnBackMenu();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
        Host.Frame();
        // On the second visit the kitchen shows its single secondTimeShop step, which waits for a
        // screen tap and closes 0.3 seconds later.
        Interface.OnClickShop("Shop_Pancake");
        Assert.True(Host.RunUntil(() => Active == "Shop_Pancake", 3f));
        Host.Frame();
        kitchen = Host.Find<TutorialShop>();
        Assert.Equal("Tutorial_Shop_Again", Bubble(kitchen));
        Host.Click(0);
        Host.Run(0.3f);
        Assert.False(kitchen.gameObject.activeSelf);
        Assert.True(PlayerData.secondTimeShop);
    }

    [Fact]
    public void TheMapTutorialMovesToThePresentWaitsForItsTapThenForATap()
    {
        Enter(() => Progress(15, 20));
        TutorialWorld tutorial = Interface.Tutorial;
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal("A present for you!", Bubble(tutorial));
        // The first bubble changes on its own within 5 seconds, and by then the map has scrolled
        // to an x near -3640 while no other panel may open.
        Assert.True(Host.RunUntil(() => Bubble(tutorial) == "Tap the present to open it.", 5f));
        Present present = Host.Find<Present>();
        Assert.InRange(Panel<RectTransform>("backgroundContent").anchoredPosition.x, -3645f, -3635f);
        Assert.False(Interface.CanOpenPanel());

        // After the present tap the bubble stays up for more than a second and closes only on a
        // screen tap, leaving firebaseTutorialStep at 22.
        present.OnClickPresent();
        Assert.Equal("You got cocktails! In a level a cocktail gives your most impatient client more patience.", Bubble(tutorial));
        Host.Run(1f);
        Assert.True(tutorial.gameObject.activeSelf);
        Host.Click(0);
        Host.Run(0.3f);
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(22, PlayerData.firebaseTutorialStep);
    }

    [Fact]
    public void TheFirstSessionLevelTeachesTheFirstPancakeThenStarts()
    {
        Title();
        // The steps are filled into the InitScene's firstSessionLevel asset before OnInitGame, so
        // the level loads with its tutorial on.
        FirstSessionTutorial();
        Host.Find<InitScene>().OnInitGame();
        Assert.True(Host.RunUntil(() => Active == Scenes.FirstSession, 3f));
        Host.Run(3f);
        Tutorial tutorial = Host.Find<Tutorial>();
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.Equal("Tutorial_Level_Welcome", Bubble(tutorial));
        // No client exists until the welcome bubble is tapped; the client step then passes without
        // a bubble check and leads to the dough within 10 seconds.
        Assert.Null(Host.Find<Client>());
        Host.Click(0);
        Assert.True(Host.RunUntil(() => Bubble(tutorial) == "Tutorial_Level_Dough", 10f));
        // Pressing the dough moves to the wait bubble at once; the pan bubble comes only with
        // time.
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        Assert.Equal("Tutorial_Level_Wait", Bubble(tutorial));
        Assert.True(Host.RunUntil(() => Bubble(tutorial) == "Tutorial_Level_Pan", 10f));
        Host.Find<PancakePan>().OnClickPancakePan();
        Assert.Equal("Tutorial_Level_Sell", Bubble(tutorial));
        // Selling the plate closes the tutorial and the level runs on; two more serves win it.
        Host.Find<PancakePlate>().OnClickProduct();
        Assert.False(tutorial.gameObject.activeSelf);
        ServeNext();
        ServeNext();
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 20f));
    }

    [Fact]
    public void LockedEggRewardsPayRollersAndTheStreakWrapsAfterAWeekOrStartsOverAfterAMissedDay()
    {
        Enter(() =>
        {
            Progress(12, 20);
            PlayerData.concatenateDayReward = 2;
            PlayerData.lastDayLogin = DateTime.UtcNow.AddDays(-1).ToBinary();
            PlayerData.dailyVideoRoller = 5;
        });
        // Yesterday's login lifts the streak from 2 to 3, zeroes dailyVideoRoller and counts
        // achievement 11 once.
        Assert.Equal((3, 0), (PlayerData.concatenateDayReward, PlayerData.dailyVideoRoller));
        Assert.Equal(1, AchievementController.Instance.Achievements[11].CurrentComplete);
        DailyReward daily = Host.Find<DailyReward>();
        Host.Frame();
        daily.OnBoxClick();
        Host.Frame();
        EggReward[] eggs = Host.Get<EggReward[]>(daily, "eggReward");
        // Each egg is tapped twice before it breaks and once after it despawns. Its image ends on
        // the rollers sprite, and the two eggs pay 20 rollers in all.
        foreach (EggReward egg in eggs.Take(2))
        {
            egg.OnEggClick();
            egg.OnEggClick();
            egg.EggBreak();
            egg.EggDespawn();
            egg.OnEggClick();
            Assert.Same(Host.Get<Sprite>(egg, "rollersSprite"), Host.Get<Image>(egg, "powerUpImage").sprite);
        }
        Assert.Equal(20, PlayerData.totalRollers);
        Assert.False(daily.gameObject.activeSelf);

        // A login three days back resets the streak to 0 on pause and reopens the panel, without
        // adding to achievement 11.
        PlayerData.lastDayLogin = DateTime.UtcNow.AddDays(-3).ToBinary();
        Host.Pause(true);
        Assert.Equal(0, PlayerData.concatenateDayReward);
        Assert.Equal(1, AchievementController.Instance.Achievements[11].CurrentComplete);
        Assert.True(daily.gameObject.activeSelf);
        // A streak of 6 plus a new day wraps to 0 instead of going to 7; the next pause keeps it
        // at 0 and counts achievement 11 up to 2.
        PlayerData.concatenateDayReward = 6;
        PlayerData.lastDayLogin = DateTime.UtcNow.AddDays(-1).ToBinary();
        Host.Pause(false);
        Assert.Equal(0, PlayerData.concatenateDayReward);
        Host.Pause(true);
        Assert.Equal(0, PlayerData.concatenateDayReward);
        Assert.Equal(2, AchievementController.Instance.Achievements[11].CurrentComplete);
    }

    [Fact]
    public void ADoneDayCountsDownToMidnightAndANewDayRollsThreeDifferentQuests()
    {
        Enter(() =>
        {
            Progress(12, 20);
            Today(Quest(DailyQuestType.ServeClients, 5), Quest(DailyQuestType.PickUpTips, 5), Quest(DailyQuestType.Combo, 8, 5)).ForEach(quest => (quest.enable, quest.complete) = (false, true));
        });
        Interface.OnDailyQuestButton();
        DailyQuestPanel panel = Host.Find<DailyQuestPanel>();
        Assert.All(Host.Get<DailyQuestElement[]>(panel, "dailyQuestElements"), row => Assert.Equal("Completed", Host.Get<TextMeshProUGUI>(row, "progressText").text));
        // Hours to local midnight, truncated and zero-padded: 13.6 hours left gives "13".
        string hours = ((int)(DateTime.Now.AddDays(1).Date - DateTime.Now).TotalHours).ToString("00");
        Assert.StartsWith("New quests in " + hours + "<size=18>h</size> ", Host.Get<TextMeshProUGUI>(panel, "backText").text);
        panel.OnDisablePanel();

        PlayerData.lastDayLogin = DateTime.UtcNow.AddDays(-1).ToBinary();
        Host.Pause(true);
        var quests = PlayerData.currentDailyQuest;
        // A new day rolls three quests of distinct types, with only the first open.
        Assert.Equal(3, quests.Select(quest => quest.dailyQuestType).Distinct().Count());
        Assert.Equal(new[] { true, false, false }, quests.Select(quest => quest.enable));
        foreach (var quest in quests)
        {
            // Combo goals depend on combo size: size 3 falls in 15–19, size 4 in 10–14 and size 5
            // in 8–11. For example, size 4 gives index 1, so the range is 10 to 14.
            if (quest.dailyQuestType == DailyQuestType.Combo)
                Assert.InRange(quest.totalQuantity, new[] { 15, 10, 8 }[quest.specificQuestData - 3], new[] { 19, 14, 11 }[quest.specificQuestData - 3]);
            else
                Assert.InRange(quest.totalQuantity, 5, 8);
            if (quest.dailyQuestType == DailyQuestType.ServePlates)
                Assert.Contains(quest.productType, new[] { ProductType.Pancake, ProductType.Smoothie, ProductType.Burger, ProductType.Milkshake });
        }
    }

    [Fact]
    public void OnlyTheOpenQuestCountsAndLeavingALevelBreaksAWinningStreak()
    {
        Enter(() =>
        {
            Progress(12, 20);
            // The open quest stands at 2 of 3 wins in a row; the two locked quests show unlock
            // hints instead of goals.
            Today(Quest(DailyQuestType.WinConcatenatedGames, 3), Quest(DailyQuestType.ServeClients, 1), Quest(DailyQuestType.Combo, 1, 3))[0].currentQuantity = 2;
        });
        Interface.OnDailyQuestButton();
        DailyQuestElement[] rows = Host.Get<DailyQuestElement[]>(Host.Find<DailyQuestPanel>(), "dailyQuestElements");
        Assert.Equal(new[] { "Win 3 levels in a row", "Complete the first quest to unlock", "Complete the second quest to unlock" }, rows.Select(row => Host.Get<TextMeshProUGUI>(row, "description").text));
        Assert.Equal("2/3", Host.Get<TextMeshProUGUI>(rows[0], "progressText").text);
        Host.Find<DailyQuestPanel>().OnDisablePanel();

        // Leaving a level counts as a loss: it resets the open quest's streak to 0 and shows the
        // loss bubble, which needs a tap to close.
        LeavePancakeLevel(4);
        Assert.Equal(0, PlayerData.currentDailyQuest[0].currentQuantity);
        Assert.Equal("Don't give up! Upgrade your kitchen and try again.", Bubble(Interface.Tutorial));
        Host.Click(0);
        Host.Run(0.3f);
        WinPancakeLevel(3);
        // The following win adds 1 to the open quest only, even though it serves a client and a
        // combo that the locked quests ask for.
        Assert.Equal(new[] { 1, 0, 0 }, PlayerData.currentDailyQuest.Select(quest => quest.currentQuantity));
    }

    [Fact]
    public void OnlyTheFirstReadyAchievementPopsUpOnceUntilItsMedalIsTakenAndALossBreaksTheStreaks()
    {
        Enter(() =>
        {
            Progress(12, 20);
            AchievementSO[] saved = AchievementController.Instance.Achievements;
            (saved[10].CurrentComplete, saved[10].CurrentLevel, saved[15].CurrentComplete, saved[19].CurrentComplete) = (99, 1, 2, 2);
        });
        AchievementSO[] achievements = AchievementController.Instance.Achievements;
        WinPancakeLevel(3);
        // The win lifts all three by one, but only index 10 sets ShowPanel and pops up, and no
        // event starting with "Logro" is recorded yet.
        Assert.Equal((100, 3, 3), (achievements[10].CurrentComplete, achievements[15].CurrentComplete, achievements[19].CurrentComplete));
        Assert.Equal(new[] { true, false }, new[] { achievements[10].ShowPanel, achievements[15].ShowPanel });
        Assert.Equal(1, Interface.AchievementHolder.childCount);
        Assert.DoesNotContain(Firebase.Analytics.FirebaseAnalytics.Recorded, record => record.Name.StartsWith("Logro"));

        // Re-entering the map clears the pop-up holder, but the alert stays on while the medal
        // waits.
        ToWorld(0);
        Assert.Equal(0, Interface.AchievementHolder.childCount);
        Assert.True(Interface.AchievementAlert.activeSelf);
        Interface.OnAchivementsButton();
        Host.Frame();
        int rollers = PlayerData.totalRollers;
        // Redeeming index 10 at this level pays 3 rollers.
        Host.FindAll<AchievementElement>()[10].OnRedeemButton();
        Assert.Equal(rollers + 3, PlayerData.totalRollers);

        ToWorld(0);
        // With index 10's medal taken, the next entry pops index 15 (key 16) and records Logro7D.
        Assert.Equal(Localization.GetString("English", "Achievement_16_Tittle"), Interface.AchievementHolder.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Assert.Equal("Logro7D", Firebase.Analytics.FirebaseAnalytics.Recorded.Last(record => record.Name.StartsWith("Logro")).Name);
        // A loss resets indexes 15 and 19 to 0.
        LeavePancakeLevel(4);
        Assert.Equal((0, 0), (achievements[15].CurrentComplete, achievements[19].CurrentComplete));
    }

    [Fact]
    public void ShortOfRollersThePresentPanelOffersRollersItsLastUpgradeHidesTheBarAndTheFirstPresentIsLogged()
    {
        Enter(() =>
        {
            Progress(20, 20);
            PlayerData.cocktailQuantityLevel = 5;
            PlayerData.totalRollers = 4;
            PlayerData.shotReward = DateTime.Now.AddMinutes(10).ToBinary();
        });
        Present present = Host.Find<Present>();
        present.OnClickPresent();
        PresentPanel panel = Host.Find<PresentPanel>();
        QuickRollersShop quick = Host.Find<QuickRollersShop>();
        // At level 5 the upgrade costs 5, and 4 rollers is not enough.
        Assert.Equal("5", Host.Get<TextMeshProUGUI>(panel, "buttonCostText").text);
        // Both buttons open QuickRollersShop tagged with their own source and leave the 4 rollers
        // untouched.
        panel.OnIncreaseCocktailsQuantity();
        Assert.True(quick.gameObject.activeSelf);
        Assert.Equal("IncreaseCocktailsQuantity", Host.Get<string>(quick, "source"));
        panel.OnResetPresentTime();
        Assert.Equal("ResetPresentTime", Host.Get<string>(quick, "source"));
        Assert.Equal(4, PlayerData.totalRollers);

        PlayerData.totalRollers = 60;
        // At 60 rollers the last upgrade takes all 60 and leaves level 6 with 20 cocktails per
        // present; the bar's subPanel is hidden on the next opening.
        panel.OnIncreaseCocktailsQuantity();
        Assert.Equal((6, 20, 0), (PlayerData.cocktailQuantityLevel, PlayerData.spawnCocktails, PlayerData.totalRollers));
        panel.OnDisablePanel();
        present.OnClickPresent();
        Assert.False(Host.Get<GameObject>(panel, "subPanel").activeSelf);
        panel.OnDisablePanel();

        // Zeroing shotReward makes the present ready; opening it sets presentUnlock, gives 20
        // cocktails starting from none and records PrimerRegalo.
        PlayerData.shotReward = 0;
        present.OnClickPresent();
        present.GetComponent<WorldEvents>().PresentOpen();
        Assert.True(PlayerData.presentUnlock);
        Assert.Equal(20, PlayerData.cooktail);
        Assert.Contains(Firebase.Analytics.FirebaseAnalytics.Recorded, record => record.Name == "PrimerRegalo");
    }

    [Fact]
    public void ACharacterBelowItsLevelOnlyHintsAndOneUnlockedPaysNoMore()
    {
        Enter(() =>
        {
            Progress(38, 41);
            PlayerData.freezeUnlock = true;
        });
        // With freeze already unlocked, the snowman only plays Mov, and the hotdogman, whose level
        // is not reached, only shows its hint bubble.
        Host.Find<Snowman>().OnClick();
        Assert.Equal("Mov", Host.Find<Snowman>().GetComponent<Animator>().state);
        Hotdogman hotdogman = Host.Find<Hotdogman>();
        Animator hint = Host.Get<Animator>(hotdogman, "bubbleAnimator");
        Assert.True(hint.gameObject.activeSelf);
        hotdogman.OnClick();
        Assert.Equal("Bubbleman", hint.state);
        Host.Find<PlayAnimation>().OnClickElement();
        Assert.Empty(Host.Find<PlayAnimation>().GetComponent<Animator>().triggers);

        Salaryman salaryman = Host.Find<Salaryman>();
        salaryman.OnClick();
        Assert.Equal("Increase", salaryman.GetComponent<Animator>().state);
        // The Salaryman's event and the NoBurn tap each run twice, yet only six power-ups fly,
        // three for each character, so a repeat pays nothing.
        salaryman.GetComponent<WorldEvents>().IncreaseAnimationFinish();
        salaryman.GetComponent<WorldEvents>().IncreaseAnimationFinish();
        NoBurnCharacter noBurn = Host.Find<NoBurnCharacter>();
        noBurn.OnClickCharacter();
        noBurn.OnClickCharacter();
        Assert.Equal((true, false, true), (PlayerData.multiplieCoinsUnlock, PlayerData.instacookUnlock, PlayerData.noBurnUnlock));
        Assert.Equal(6, Host.FindAll<WorldPowerUps>().Count);
        Assert.True(Host.Get<Animator>(noBurn, "characterAnimator").GetBool("Unlock"));
        Assert.False(Host.Get<Animator>(noBurn, "bubbleAnimator").gameObject.activeSelf);
    }

    [Fact]
    public void AFinishedWorldsTutorialWaitsForTheHelicopter()
    {
        // Finishing every map level sets finishFirstWorld, and the tutorial then points to the
        // helicopter, whose tap fires Unlock and closes it.
        Enter(() => Progress(MapLevels, MapLevels));
        TutorialWorld tutorial = Interface.Tutorial;
        Assert.True(PlayerData.finishFirstWorld);
        Assert.True(Host.RunUntil(() => Bubble(tutorial) == "Tap the helicopter to fly to a new world.", 5f));
        PlayAnimation helicopter = Host.Find<PlayAnimation>();
        helicopter.OnClickElement();
        Assert.Contains("Unlock", helicopter.GetComponent<Animator>().triggers);
        Assert.False(tutorial.gameObject.activeSelf);
    }

    [Fact]
    public void StarsThatOpenARestaurantStartItsTutorialWhichEndsOnItsUnlockPanel()
    {
        Enter(() =>
        {
            Progress(10, 10);
            PlayerData.getStarsTutorial = true;
        });
        TutorialWorld tutorial = Interface.Tutorial;
        Assert.Equal("You have the stars to open a new restaurant!", Bubble(tutorial));
        Assert.True(Host.RunUntil(() => Bubble(tutorial) == "Tap the restaurant to open it.", 5f));
        // The map scrolls so that the content x lies within 5 of minus the burger shop's x minus
        // 540; tapping that shop closes the tutorial and opens the unlock panel.
        float burger = Map.GetShopButton(1).GetComponent<RectTransform>().anchoredPosition.x;
        Assert.InRange(Panel<RectTransform>("backgroundContent").anchoredPosition.x, -burger - 545f, -burger - 535f);
        Map.GetShopButton(1).onClick.Invoke();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.True(Panel<UnlockRestaurantPanel>("unrestaurantPanel").gameObject.activeSelf);
    }
}
