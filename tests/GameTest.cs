using System;
using System.IO;
using Engine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins from a clean host: no objects or scenes, the game's static state as at start,
/// and a save folder of its own. A test fails when a script threw in a message or coroutine.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset(typeof(GameController).Assembly);
        Application.persistentDataPath = saveFolder;
    }

    public static string Active => SceneManager.GetActiveScene().name;

    /// <summary>The title screen, with the persistent singletons and the saved game loaded, one frame in.</summary>
    protected static InitScene Title()
    {
        Scenes.Register();
        Host.LoadScene(Scenes.Title);
        Host.Frame();
        return Host.Find<InitScene>();
    }

    /// <summary>
    /// The game is closed; the next launch starts from a clean engine on the same saves, or on those
    /// of another device's folder.
    /// </summary>
    public static void Relaunch(string saves = null)
    {
        saves = saves ?? Application.persistentDataPath;
        Host.Reset(typeof(GameController).Assembly);
        Application.persistentDataPath = saves;
    }

    public void Dispose()
    {
        if (Directory.Exists(saveFolder))
            Directory.Delete(saveFolder, true);
        Assert.Empty(Host.Errors);
    }
}
