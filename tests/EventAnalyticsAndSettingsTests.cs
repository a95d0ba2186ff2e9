/*
 * Drives the game from a saved map or from the first session through the shared level-test
 * helpers. It checks what reaches the recording doubles for Firebase, Facebook and Tenjin, and it
 * covers the seasonal event, the rate-me prompt, the settings panel and the debug panel. Each test
 * sets up progress inside Enter, acts through the panels' own click handlers, then reads recorded
 * events, PlayerData fields and private fields taken out with Host.Get. The static helpers below
 * turn the recorded lists into name arrays in recording order, so a whole sequence can be compared
 * at once.
 */
using System;
using System.Linq;
using Engine;
using Facebook.Unity;
using Firebase.Analytics;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using static WorldScene;

/// <summary>The seasonal event, analytics, settings and rating, and the debug tools.</summary>
public class EventAnalyticsAndSettingsTests : LevelTest
{
    /// <summary>
    /// User-property records share this list and are filtered out, so the Sessions property never
    /// shows up in an event sequence.
    /// </summary>
    static string[] Events => FirebaseAnalytics.Recorded.Where(r => !r.IsUserProperty).Select(r => r.Name).ToArray();

    /// <summary>
    /// Single throws when the name was recorded zero times or more than once, so each use also
    /// asserts the event fired exactly once.
    /// </summary>
    static AnalyticsRecord Event(string name) => FirebaseAnalytics.Recorded.Single(r => r.Name == name);

    static string[] FacebookEvents => FB.LoggedEvents.Select(e => e.Name).ToArray();

    /// <summary>
    /// Reads the EventsManager's private gameEvents array and takes its first entry, which these
    /// tests treat as the seasonal event.
    /// </summary>
    static EventsManager.GameEvent Christmas => Host.Get<EventsManager.GameEvent[]>(Host.Find<EventsManager>(), "gameEvents")[0];

    [Fact]
    public void TheSeasonalEventIsOverSoItsButtonAndPanelStayHidden()
    {
        Enter(() => Progress(12, 20));
        EventsManager.GameEvent christmas = Christmas;
        Assert.False(christmas.eventButton.activeSelf);
        Assert.False(christmas.EventPanel.activeSelf);
        // The button's label is empty as well as hidden.
        Assert.Equal("", christmas.eventButtonText.text);
        // The second session's first map opens the event panel once: the flag is spent, the end date keeps it shut.
        Assert.True(PlayerData.firstTimeWorldLoad);
        // Three seconds on the map, after which the panel and the present panel must still be
        // closed and PlayerData must list no event levels.
        Host.Run(3f);
        Assert.False(christmas.EventPanel.activeSelf);
        Assert.False(Host.Get<GameObject>(Host.Find<EventsManager>(), "presentPanel").activeSelf);
        Assert.Empty(PlayerData.currentEvent.eventLevels);

        // The event's levels get their listeners only behind the date check.
        christmas.LevelsButtons[0].GetComponent<Button>().onClick.Invoke();
        // The click on an event level button opens nothing, so no level-select panel appears.
        Assert.False(Panel<GameObject>("selectLevelPanel").activeSelf);
        // CurrentLevel may be null when no level was chosen; the null-conditional with false makes
        // that case pass as not an event level.
        Assert.False(GameController.Instance.CurrentLevel?.EventLevel ?? false);
    }

    [Fact]
    public void TheFirstSessionLogsItsTutorialStepsAndItsWin()
    {
        // From the title through loading into the first-session level; by then the Sessions user
        // property reads 1 and Tenjin is opted in with one connect.
        PlayFirstSession();
        Assert.Equal("1", FirebaseAnalytics.Recorded.Single(r => r.IsUserProperty && r.Name == "Sessions").PropertyValue);
        BaseTenjin tenjin = Tenjin.Instances.Values.Single();
        Assert.True(tenjin.OptedIn);
        Assert.Equal(1, tenjin.ConnectCount);
        // Three serves clear the first-session level, whose banner starts at 3 clients.
        for (int i = 0; i < 3; i++)
            ServeNext();
        // RunUntil returns false if the win panel is not shown within 20 seconds, which fails the
        // assert.
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 20f));
        Host.Frame();
        // Back from the background twice: the first session's furthest level is logged once, each return reconnects Tenjin.
        for (int i = 0; i < 2; i++)
        {
            Host.Pause(true);
            Host.Pause(false);
        }
        // One connect at start plus one for each of the two returns gives 3.
        Assert.Equal(3, tenjin.ConnectCount);
        // The first session's furthest level is logged once, with maxLevel 1.
        Assert.Equal(1, FB.LoggedEvents.Single(e => e.Name == "MaxLevel_FirstSession").Parameters["maxLevel"]);
        Host.Find<WinPanel>().OnBackWorld();
        // The event lists are compared only after the world scene is active, so everything logged
        // on the way back is included.
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 5f));
        Assert.Equal(new[] { "Step08", "Step09", "Step14" }, Events);
        Assert.Equal(new[] { "Completed_Tutorial", "MaxLevel_FirstSession" }, FacebookEvents);
    }

    [Fact]
    public void AMapLevelWonLogsItsLevelAndDifficultyAndTheFacebookMilestone()
    {
        // The setup lambda runs inside Enter, and the test then starts level 30 in the burger
        // scene.
        Enter(() => Progress(31, 40, 3));
        PlayLevel(30, "Game_Burger");
        GameDebug debug = Host.Find<GameDebug>();
        // Inside a level the debug button's label is Win Game; two presses and a frame give the
        // win.
        Assert.Equal("Win Game", Host.Get<Text>(debug, "debugButtonText").text);
        debug.OnDebugButton();
        debug.OnDebugButton();
        Host.Frame();
        AnalyticsRecord win = Event("LevelComplete_01_031_3");
        // The single win event's first parameter is NumIntentos, with the value 1 as a long, while
        // the level's saved try counter is back to 0.
        Assert.Equal(("NumIntentos", 1L), (win.Parameters[0].Name, win.Parameters[0].Value));
        Assert.Equal(0, PlayerData.GetLevel(30).levelTrys);
        // The only Facebook event for this win is the content-view one.
        Assert.Equal(new[] { "fb_mobile_content_view" }, FacebookEvents);
    }

    [Fact]
    public void ARefusedPurchaseLogsOnlyItsRefusalAndABoosterBoughtWithRollersLogsItsEvent()
    {
        Enter(() => Progress(12, 20));
        // The Reporter and its GUI are added so the game's log lines can be read from
        // reporter.Logs.
        Reporter reporter = Host.Add<Reporter>("Reporter");
        Host.Add<ReporterGUI>(reporter.gameObject);
        Interface.OnOpenHardCurrencyShop();
        // With payments going through, the game still refuses the content. The log holds the
        // receipt message, only OpenShop is recorded, the purchaser flag stays false, and neither
        // Facebook nor Tenjin records anything.
        UnityPurchasing.TestPaysPurchases = true;
        Host.FindAll<HardCurrencyProduct>()[0].OnBuyProduct();
        Host.Frame();
        Assert.Contains(reporter.Logs, log => log.Condition == "Invalid receipt, not unlocking content");
        Assert.Equal(new[] { "OpenShop" }, Events);
        Assert.False(PlayerData.firebasePurchaser);
        Assert.Empty(FB.LoggedEvents);
        Assert.Empty(Tenjin.Instances.Values.Single().Transactions);

        // With 100 rollers, buying the MoreTime item from the boost tab records CompraTiempo as
        // the last event.
        PlayerData.totalRollers = 100;
        HardCurrencyShop shop = Panel<HardCurrencyShop>("hardCurrencyShopPanel");
        shop.OnClickBoost();
        Item(HardCurrencyItemType.MoreTime).OnClickItem();
        Assert.Equal("CompraTiempo", Events.Last());
    }

    [Fact]
    public void OnlyTheTenthRewardedVideoIsLoggedToFacebook()
    {
        Enter(() =>
        {
            Progress(12, 20);
            // Starting from 8 views, three more reach 9, 10 and 11; only the step that reaches ten
            // logs the single Facebook event.
            PlayerData.videoRewardViewed = 8;
        });
        for (int i = 0; i < 3; i++)
        {
            // Each round opens the video reward panel and clicks it, counting one view.
            Interface.OnRollerVideoReward();
            Host.Find<VideoRewardPanel>().OnVideoRewardClick();
        }
        Assert.Equal(11, PlayerData.videoRewardViewed);
        Assert.Equal(new[] { "fb_mobile_tutorial_completion" }, FacebookEvents);
    }

    /// <summary>
    /// GetFloat returns false when the mixer has no such parameter; NaN then fails any equality
    /// assert instead of passing on a default 0.
    /// </summary>
    static float Volume(AudioMixer mixer, string name) => mixer.GetFloat(name, out float volume) ? volume : float.NaN;

    [Fact]
    public void RateMeShowsOnceAndTheSettingsMuteThroughTheMixerCycleTheLanguageAndOpenTheLogin()
    {
        Enter(() => Progress(6, 10));
        RateMe rate = Host.Find<RateMe>();
        Panel ratePanel = Panel<GameObject>("rateMePanel").GetComponent<Panel>();
        // The rate-me panel opens by itself within three seconds of the map loading.
        Assert.True(Host.RunUntil(() => ratePanel.gameObject.activeInHierarchy, 3f));
        TextMeshProUGUI question = Host.Get<TextMeshProUGUI>(rate, "question");
        Assert.Equal("Do you like the game?", question.text);
        // The first Yes turns the question into the store prompt and shows winChef.
        rate.OnYesClick();
        Assert.Equal("Would you rate it in the store?", question.text);
        Assert.True(Host.Get<GameObject>(rate, "winChef").activeSelf);
        // The second Yes opens one URL, logs Rate as "Yes, Yes", blocks later prompts and triggers
        // PanelOut.
        rate.OnYesClick();
        Assert.Equal("market://details?id=com.example.cooking", Application.openedURLs.Single());
        Assert.Equal("Yes, Yes", Event("Rate").Parameters[0].Value);
        Assert.True(PlayerData.rateMeBlock);
        Assert.Contains("PanelOut", ratePanel.GetComponent<Animator>().triggers);
        ratePanel.OnDisablePanel();

        Interface.OnSettingsButton();
        SettingsPanel settings = Host.Find<SettingsPanel>();
        Assert.True(settings.gameObject.activeSelf);
        AudioMixer mixer = Host.Get<AudioMixer>(settings, "audioMixer");
        // Each button toggles. One press of each sets all three mixer groups to -80, so the UI
        // group moves with them, while PlayerData keeps only the music and sfx values.
        settings.OnMusicButton();
        settings.OnSfxButton();
        Assert.Equal((-80f, -80f, -80f), (Volume(mixer, "VolumeMusic"), Volume(mixer, "VolumeSfx"), Volume(mixer, "VolumeUI")));
        Assert.Equal((-80f, -80f), (PlayerData.volumeMusic, PlayerData.volumeSfx));
        Assert.Equal("SettingsOffTrans", Host.Get<Animator>(settings, "soundButton").state);
        // A second press of each restores 0 everywhere.
        settings.OnMusicButton();
        settings.OnSfxButton();
        Assert.Equal((0f, 0f, 0f), (Volume(mixer, "VolumeMusic"), Volume(mixer, "VolumeSfx"), Volume(mixer, "VolumeUI")));
        Assert.Equal((0f, 0f), (PlayerData.volumeMusic, PlayerData.volumeSfx));
        Assert.Equal("SettingsOnTrans", Host.Get<Animator>(settings, "musicButton").state);

        int changes = 0;
        // A static event; the handler stays subscribed for the rest of the test.
        SettingsPanel.OnLanguageChange += () => changes++;
        // From English, each call steps once through Spanish, German, French, Japanese, Korean and
        // back to English, showing the new language's icon. That makes 6 raised events, with the
        // Korean icon hidden again at the end.
        foreach (string language in new[] { "Spanish", "German", "French", "Japanese", "Korean", "English" })
        {
            settings.OnChangeLanguage();
            Assert.Equal(language, PlayerData.gameLanguage);
            Assert.True(Host.Get<GameObject>(settings, language.ToLower() + "Icon").activeSelf);
        }
        Assert.Equal(6, changes);
        Assert.False(Host.Get<GameObject>(settings, "koreanIcon").activeSelf);

        // Login opens the reward panel, whose login pays the reward and takes the game back to its start.
        settings.OnFacebookButton();
        FacebookReward reward = Host.Get<GameObject>(settings, "facebookReward").GetComponent<FacebookReward>();
        Assert.True(reward.gameObject.activeSelf);
        int rollers = PlayerData.totalRollers;
        // With a test user set, OnLogin succeeds: 25 rollers are added and the game returns to the
        // title within three seconds.
        FB.SetTestUser("Ana Cook", null);
        reward.OnLogin();
        Host.Frame();
        Assert.Equal(rollers + 25, PlayerData.totalRollers);
        Assert.True(Host.RunUntil(() => Active == Scenes.Title, 3f));
    }

    [Fact]
    public void AMutedSoundAndARateMeAnswerAreKeptForTheNextLaunch()
    {
        Enter(() => Progress(6, 10));
        GameObject ratePanel = Panel<GameObject>("rateMePanel");
        Assert.True(Host.RunUntil(() => ratePanel.activeInHierarchy, 3f));
        // Answering No logs Rate with "No" and opens no URL.
        Host.Find<RateMe>().OnNoClick();
        Assert.Equal("No", Event("Rate").Parameters[0].Value);
        Assert.Empty(Application.openedURLs);
        ratePanel.GetComponent<Panel>().OnDisablePanel();
        Interface.OnSettingsButton();
        Host.Find<SettingsPanel>().OnMusicButton();

        // After the restart the mixer already holds the saved mute: music at -80, sfx and UI at 0.
        Restart();
        AudioMixer mixer = Host.Get<AudioMixer>(AudioManager.Instance, "audioMixer");
        Assert.Equal((-80f, 0f, 0f), (Volume(mixer, "VolumeMusic"), Volume(mixer, "VolumeSfx"), Volume(mixer, "VolumeUI")));
        PlayToMap();
        Host.Run(3f);
        // After the No answer, no prompt appears on the map within three seconds.
        Assert.False(Panel<GameObject>("rateMe").activeSelf);
        Interface.OnSettingsButton();
        SettingsPanel settings = Host.Find<SettingsPanel>();
        // The button animators start in the states that match the saved volumes.
        Assert.Equal(("SettingsOff", "SettingsOn"), (Host.Get<Animator>(settings, "musicButton").state, Host.Get<Animator>(settings, "soundButton").state));
        settings.OnMusicButton();
        Assert.Equal(0f, Volume(mixer, "VolumeMusic"));
    }

    [Fact]
    public void DebugCheatsGiveCoinsAndRollersUnlockLevelsTakeAScreenshotAndTurnTheDay()
    {
        Enter(() => Progress(12, 20));
        GameDebug debug = Host.Find<GameDebug>();
        GameObject panel = Host.Get<GameObject>(debug, "debugPanel");
        // The first press opens the debug panel, and the last press closes it again.
        debug.OnDebugButton();
        Assert.True(panel.activeSelf);
        int coins = PlayerData.GetCoins(), rollers = PlayerData.totalRollers;
        debug.OnAddCoins();
        debug.OnAddRollers();
        Host.Get<Text>(debug, "inputText").text = "-500";
        debug.OnModifyCoins();
        // Add coins, add rollers, then modify coins by the typed -500 give a combined +9500 coins
        // and +1000 rollers. The state bar texts show the new totals at once.
        Assert.Equal((coins + 9500, rollers + 1000), (PlayerData.GetCoins(), PlayerData.totalRollers));
        Assert.Equal((coins + 9500).ToString(), Host.Get<Text>(Interface.StateBar, "coinsText").text);
        Assert.Equal((rollers + 1000).ToString(), Host.Get<Text>(Interface.StateBar, "rollersText").text);
        debug.OnDebugButton();
        Assert.False(panel.activeSelf);

        // One frame after F9, a single capture exists whose name starts with Screenshot and the
        // current year.
        Host.Press(KeyCode.F9);
        Host.Frame();
        Assert.StartsWith("Screenshot" + DateTime.Now.Year, ScreenCapture.captures.Single());

        Host.Get<Text>(debug, "levelText").text = "5";
        // Unlocking with 5 typed gives, two frames later, last unlock 4, stars 4, last click 4 and
        // last unblock 10. Difficulty is 2 for indexes 0–3, 1 for index 4 and 0 for index 5, and
        // only buttons up to 4 are interactable.
        debug.OnUnlockLevels();
        Host.Frame();
        Host.Frame();
        Assert.Equal((4, 4, 4, 10), (PlayerData.GetLastLevelUnlock(), PlayerData.GetStars(), PlayerData.GetLastLevelClick(), PlayerData.GetLastLevelUnblock()));
        Assert.Equal(new[] { 2, 2, 2, 2, 1, 0 }, Enumerable.Range(0, 6).Select(i => PlayerData.GetLevel(i).levelDifficulty));
        Assert.True(LevelButton(4).interactable);
        Assert.False(LevelButton(5).interactable);

        long day = PlayerData.lastDayLogin;
        // OnNextDay moves the saved login one day back. A frame later the consent scene loads,
        // then the title, and the next map entry shows the daily reward panel.
        Host.Find<GameDebug>().OnNextDay();
        Assert.Equal(DateTime.FromBinary(day).AddDays(-1), DateTime.FromBinary(PlayerData.lastDayLogin));
        Host.Frame();
        Assert.Equal(Scenes.Consent, Active);
        Assert.True(Host.RunUntil(() => Active == Scenes.Title, 3f));
        Host.Frame();
        PlayToMap();
        Assert.True(Panel<GameObject>("dailyRewardPanel").activeSelf);
    }
}
