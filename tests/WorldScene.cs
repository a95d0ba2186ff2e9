using System;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The way to the world map as the start goes there: a first launch through the consent
/// and title screens leaves a save, the progress of earlier play is put in it, and on the next launch
/// the title screen's Play loads the map. Also the scenes the map loads that the start does not hold:
/// a burger level without its kitchen (it starts, and the debug tool's Win Game wins it) and the shops.
/// </summary>
static class WorldScene
{
    public const int MapLevels = 120;

    public static void Enter(Action progress, Action launch = null)
    {
        launch = launch ?? Launch;
        launch();
        progress();
        Restart(launch);
        PlayToMap();
    }

    /// <summary>The game is closed and started again on the same saves; the title screen shows.</summary>
    public static void Restart(Action launch = null)
    {
        Host.Quit();
        GameTest.Relaunch();
        (launch ?? Launch)();
    }

    /// <summary>The title screen's Play loads the map.</summary>
    public static void PlayToMap()
    {
        Host.Find<InitScene>().OnInitGame();
        Assert.True(Host.RunUntil(() => GameTest.Active == Scenes.Worlds[0], 3f));
        Host.Frame();
    }

    /// <summary>The engine starts the game and the title screen shows.</summary>
    public static void Launch()
    {
        Scenes.Register();
        Host.RegisterScene("Game_Burger", BuildBurgerLevel);
        Host.RegisterScene("Shop_Burger", () => { });
        Host.LoadScene(Scenes.Consent);
        if (!Host.RunUntil(() => GameTest.Active == Scenes.Title, 2f))
        {
            Host.Find<GDPRScene>().OnAcceptTerms();
            Assert.True(Host.RunUntil(() => GameTest.Active == Scenes.Title, 3f));
        }
        Host.Frame();
    }

    /// <summary>
    /// The save of a player who won each of the first <paramref name="won"/> levels once (a star
    /// each; the next level is the current one) and opened the levels up to <paramref name="unblock"/>,
    /// who did the shop tutorial, and who already took today's daily reward and saw the starter pack.
    /// </summary>
    public static void Progress(int won, int unblock, int difficulty = 2)
    {
        while (PlayerData.GetLevelsCount() < Math.Min(won + 1, MapLevels))
            PlayerData.AddNewLevel(new PlayerData.Level());
        for (int i = 0; i < PlayerData.GetLevelsCount(); i++)
            PlayerData.GetLevel(i).levelDifficulty = i < won ? difficulty : i == won ? 1 : 0;
        PlayerData.AddStars(won - PlayerData.GetStars());
        PlayerData.SetLastLevelUnlock(won);
        PlayerData.SetLastLevelUnblock(unblock);
        PlayerData.SetLastLevelClick(Math.Max(won - 1, 0));
        PlayerData.firstTimeShop = won >= 3;
        PlayerData.lastDayLogin = DateTime.UtcNow.ToBinary();
        PlayerData.starterPackFirstDay = DateTime.UtcNow;
    }

    /// <summary>Progress at level 12 with no hearts left, the next back at <paramref name="next"/> and the rest 30 minutes apart.</summary>
    public static void NoHearts(int rollers, DateTime next)
    {
        Progress(12, 20);
        PlayerData.totalRollers = rollers;
        PlayerData.SetCurrentHearts(0);
        PlayerData.heartTime = next;
        for (int i = 0; i < GameConstants.MAXHEARTS; i++)
            PlayerData.heartTimeStamps.Add(next.AddMinutes(30 * i));
    }

    public static WorldManager Map => WorldManager.Instance;

    public static WorldInterfaceManager Interface => WorldInterfaceManager.Instance;

    public static T Panel<T>(string field) => Host.Get<T>(Interface, field);

    public static HardCurrencyItem Item(HardCurrencyItemType type) => Host.FindAll<HardCurrencyItem>().Single(item => Host.Get<HardCurrencyItemType>(item, "hardCurrencyItemType") == type);

    /// <summary>The map's level button tapped and Play pressed; the level's scene starts.</summary>
    public static void PlayLevel(int level, string scene)
    {
        LevelButton(level).onClick.Invoke();
        Host.Find<SelectLevelPanel>().OnPlayLevel();
        Assert.True(Host.RunUntil(() => GameTest.Active == scene, 3f));
        Host.Frame();
    }

    /// <summary>The map is left for the world select screen, and this world's map entered.</summary>
    public static void ToWorld(int world)
    {
        Interface.OnOpenWorldSelect();
        Assert.True(Host.RunUntil(() => GameTest.Active == GameConstants.SELECTWORLD_SCENE, 3f));
        Host.Frame();
        Host.Find<WorldSelectManager>().LoadWorld(world);
        Assert.True(Host.RunUntil(() => GameTest.Active == Scenes.Worlds[world], 3f));
        Host.Frame();
    }

    public static Button LevelButton(int level) => Map.GetWorldLevel(level).GetComponent<Button>();

    static void BuildBurgerLevel()
    {
        Host.Add<AdmobMananger>("AdmobMananger");
        Host.Add<GameManager>("GameManager", "tutorial", Scenes.Off<Tutorial>("Tutorial"));
        Host.Add<GameInterfaceManager>("GameInterfaceManager", "topBanner", Host.Add<TopBanner>("TopBanner"),
            "winPanel", Scenes.Off<WinPanel>("WinPanel"), "inGameShop", Scenes.Off<InGameShop>("InGameShop"),
            "quickRollersShop", Scenes.Off<QuickRollersShop>("QuickRollersShop"), "loadingPanel", Host.Add<LoadingPanel>("LoadingPanel"));
        Host.Add<GameDebug>("GameDebug");
    }
}
