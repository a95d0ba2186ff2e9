using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static WorldScene;
using Quest = DailyQuestManager.DailyQuestSaveData;

/// <summary>
/// The map's extras as the player meets them: the world map entered as WorldScene enters
/// it, a pancake level of the map played and won through the level's stations, today's quests as a
/// save holds them, and the tutorials the scenes hold that the start does not: the kitchen's (the
/// shop scenes of ShopScene, each with its TutorialShop) and the first-session level's.
/// </summary>
public abstract class MapTest : LevelTest
{
    /// <summary>Today's quests in the order they open, the first one open.</summary>
    protected static List<Quest> Today(params Quest[] quests)
    {
        quests[0].enable = true;
        return PlayerData.currentDailyQuest = quests.ToList();
    }

    /// <summary>A quest of the day: its kind, its goal, the combo size of a combo quest; a quest of serving a dish serves pancakes.</summary>
    protected static Quest Quest(DailyQuestType type, int total, int size = 0) =>
        new Quest { dailyQuestType = type, totalQuantity = total, specificQuestData = size, productType = ProductType.Pancake };

    /// <summary>
    /// A won pancake level of the map, made a one-client level: tapped, played, its client served two
    /// pancakes and a smoothie in a row (a combo of three), won, and the map back.
    /// The rewards of what went before fly to the state bar first, as the map waits for them.
    /// </summary>
    protected static void WinPancakeLevel(int level)
    {
        Host.Fill(Map.GetLevel(level), "time", 0f, "numberClients", 1, "coins", 5, "clientsTip", 0,
            "fisrtClientPancakeIngredients", new[] { PancakeElements.Pancake, PancakeElements.Pancake }, "firstClientSmoothies", 1);
        Assert.True(Host.RunUntil(() => Host.Find<WorldCoin>() == null && Host.Find<WorldRoller>() == null && Host.Find<WorldStar>() == null, 30f));
        PlayLevel(level, Scenes.FirstSession);
        Waiting();
        PancakePlate one = Cook(), two = Cook();
        one.OnClickProduct();
        two.OnClickProduct();
        Host.Find<SmoothieZone>().OnSellSmoothie();
        Assert.True(Host.RunUntil(() => Shown("winPanel"), 10f));
        Host.Frame();
        Host.Find<WinPanel>().OnBackWorld();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
        Host.Frame();
    }

    /// <summary>
    /// The kitchens hold their tutorial: the first visit points at the pans and waits for an upgrade,
    /// the second is a tap. (The shop scenes of ShopScene, with the TutorialShop their scene holds.)
    /// </summary>
    protected static void KitchenTutorial() => SceneManager.sceneLoaded += (scene, mode) =>
    {
        if (!scene.name.StartsWith("Shop_"))
            return;
        GameObject tutorial = Host.New("TutorialShop");
        tutorial.AddComponent<Animator>();
        Host.Add<TutorialShop>(tutorial, "firstTimeShop", new[] { Scenes.Step(StepType.UpgradePancakeGrill, "Tutorial_Shop_Pans"), Scenes.Step(StepType.UpgradeItem, "Tutorial_Shop_Upgrade") },
            "secondTimeShop", new[] { Scenes.Step(StepType.None, "Tutorial_Shop_Again") });
    };

    protected static string Bubble(Component tutorial) => Host.Get<TMPro.TextMeshProUGUI>(tutorial, "bubbleText").text;

    /// <summary>
    /// The first-session level holds its tutorial: a tap to begin, then the first client, the dough,
    /// the wait, the pan and the sale, after which the level starts.
    /// </summary>
    protected static void FirstSessionTutorial() => Host.Fill(Host.Get<LevelSO>(Host.Find<InitScene>(), "firstSessionLevel"), "levelTutorial", true, "tutorialSteps", new[] {
        Scenes.Step(StepType.Firebase_Step1, "Tutorial_Level_Welcome"), Scenes.Step(StepType.InitClient, "Tutorial_Level_Client"),
        Scenes.Step(StepType.PancakeDough, "Tutorial_Level_Dough"), Scenes.Step(StepType.PancakeWait, "Tutorial_Level_Wait"),
        Scenes.Step(StepType.Pancake, "Tutorial_Level_Pan"), Scenes.Step(StepType.SellPancake, "Tutorial_Level_Sell"), Scenes.Step(StepType.StartLevel, "", 2) });

    /// <summary>A pancake level of the map is started, then left from the pause panel (a loss), and the map is back.</summary>
    protected static void LeavePancakeLevel(int level)
    {
        PlayLevel(level, Scenes.FirstSession);
        Ui.OnPauseButton();
        Host.Find<PausePanel>().OnBackWorld();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[0], 3f));
        Host.Frame();
    }
}
