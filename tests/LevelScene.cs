using System.Collections.Generic;
using System.Linq;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The pancake level (example/Scenes.cs) entered as the game enters it, and the player's hands at
/// its stations.
/// </summary>
public abstract class LevelTest : GameTest
{
    protected static GameManager Game => GameManager.Instance;
    protected static GameInterfaceManager Ui => GameInterfaceManager.Instance;

    /// <summary>Title, Play, the loading screen, then the first-session level starts.</summary>
    protected static void PlayFirstSession()
    {
        Title();
        Host.Find<InitScene>().OnInitGame();
        Assert.True(Host.RunUntil(() => Active == Scenes.FirstSession, 3f));
        Host.Frame();
    }

    /// <summary>From the title, the first-session level with other values is chosen as the map chooses a level, and starts.</summary>
    protected static void Play(params object[] levelFields) =>
        EnterLevel(() => Title(), Scenes.FirstSession, Host.Fill(Scenes.FirstSessionLevel(), levelFields), Scenes.PancakeUpgrades(), Scenes.PancakeMenu());

    /// <summary>From the title (shown first if the game is not running), the level is chosen as the map chooses one, and its scene starts.</summary>
    protected static void EnterLevel(System.Action title, string scene, LevelSO level, UpgradesSO upgrades, MenuSO menu)
    {
        if (GameController.Instance == null)
            title();
        GameController.Instance.SetCurrentLevel(0, level, upgrades, menu);
        SceneManager.LoadScene(scene);
        Host.Frame();
        Host.Frame();
    }

    protected static bool Shown(string panel) => Host.Get<GameObject>(Ui, panel).activeSelf;

    /// <summary>The next client that has walked in and still waits for something.</summary>
    protected static Client Waiting()
    {
        Client client = null;
        Assert.True(Host.RunUntil(() => (client = Host.FindAll<Client>().FirstOrDefault(c => c.ClientReady && c.ClientService > 0)) != null, 30f));
        return client;
    }

    protected static List<List<PancakeElements>> Order(Client client) => Host.Get<List<List<PancakeElements>>>(client, "clientPancakes");

    /// <summary>Dough on a pan, the cooked pancake onto a plate, then the toppings: the plate that took the pancake.</summary>
    protected static PancakePlate Cook(params PancakeElements[] toppings)
    {
        List<PancakePlate> empty = Host.FindAll<PancakePlate>().Where(p => p.ProductElements.Count == 0).ToList();
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        PancakePan pan = null;
        Assert.True(Host.RunUntil(() => (pan = Host.FindAll<PancakePan>().FirstOrDefault(p => Host.Get<bool>(p, "cooked"))) != null, 10f));
        pan.OnClickPancakePan();
        PancakeZone zone = Host.Find<PancakeZone>();
        foreach (PancakeElements topping in toppings)
            typeof(PancakeZone).GetMethod("OnAdd" + topping).Invoke(zone, null);
        return empty.First(p => p.ProductElements.Count > 0);
    }

    /// <summary>Cooks and serves each pancake the next waiting client ordered.</summary>
    protected static Client ServeNext()
    {
        Client client = Waiting();
        foreach (List<PancakeElements> pancake in Order(client).ToList())
            Cook(pancake.Skip(1).ToArray()).OnClickProduct();
        return client;
    }
}
