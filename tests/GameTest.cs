using System;
using System.IO;
using Engine;
using UnityEngine;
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

    /// <summary>The game is closed; the next launch starts from a clean engine on the same saves.</summary>
    public static void Relaunch()
    {
        string saves = Application.persistentDataPath;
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
