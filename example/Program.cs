/*
 * Plays the game's first session without a screen, printing one line per step. It resets the host
 * over the game's assembly, points saves at a folder and loads the consent scene from the scenes
 * built in code. It then calls the handlers a tap would reach, and between taps Host.RunUntil
 * waits on a condition up to a time limit. Accepting the terms is skipped when the title comes up
 * unaided. Only a first-session scene gets the pancake level played, and collected errors print
 * last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using BayatGames.SaveGameFree;
using Engine;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: the engine loads the first scene and the player taps through it. One line a step.
/// Usage: dotnet run --project example [save folder]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Host.Reset(typeof(GameController).Assembly);
        // A relative folder, "save" by default, is made absolute before any scene loads.
        Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "save");
        Console.WriteLine("Save folder: " + Application.persistentDataPath);
        Scenes.Register();

        Host.LoadScene(Scenes.Consent);
        // Two seconds is enough for a stored save to pass straight to the title, and that is taken
        // to mean a save exists.
        if (Host.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Title, 2f))
        {
            Console.WriteLine("A save exists: the consent screen went on to the title screen");
        }
        else
        {
            Console.WriteLine("Consent screen shown");
            Host.Find<GDPRScene>().OnAcceptTerms();
            Console.WriteLine("Terms accepted");
            Host.RunUntil(() => SceneManager.GetActiveScene().name == Scenes.Title, 10f);
        }
        // Lets the title scene run a fifth of a second so its text and saves are filled before
        // being read.
        Host.Run(0.2f);
        Console.WriteLine("Title screen: " + Host.Get<TextMeshProUGUI>(Host.Find<InitScene>(), "gameData").text);
        Console.WriteLine("Saves: Player " + (SaveGame.Exists("Player") ? "written" : "missing") + ", World " + (SaveGame.Exists("World") ? "written" : "missing")
            + "; first session " + PlayerData.firstSession + ", hearts " + PlayerData.GetCurrentHearts() + ", language " + PlayerData.gameLanguage);

        Host.Find<InitScene>().OnInitGame();
        Console.WriteLine("Play tapped: loading screen shown");
        // The scene that replaces the title shows which one Play chose.
        Host.RunUntil(() => SceneManager.GetActiveScene().name != Scenes.Title, 10f);
        Console.WriteLine("Scene loaded: " + SceneManager.GetActiveScene().name + ", level " + GameController.Instance.CurrentLevel?.name);
        if (SceneManager.GetActiveScene().name == Scenes.FirstSession)
            PlayFirstLevel();
        foreach (Exception error in Host.Errors)
            Console.WriteLine("Error: " + error.Message);
    }

    /// <summary>The level starts, the first client comes in and is served the pancake it ordered.</summary>
    static void PlayFirstLevel()
    {
        Host.Frame();
        Console.WriteLine("Level started: a heart spent, " + PlayerData.GetCurrentHearts() + " left; goal " + GameManager.Instance.CurrentLevel.Coins + " coins");
        // Comparing with true makes a missing client (null) count as not ready.
        Host.RunUntil(() => Host.Find<Client>()?.ClientReady == true, 10f);
        Client client = Host.Find<Client>();
        Console.WriteLine("A client came in and ordered: " + string.Join(", ", Host.Get<List<List<PancakeElements>>>(client, "clientPancakes").Select(p => string.Join("+", p))));
        PancakePan pan = Host.Find<PancakePan>();
        Host.Find<PancakeDoughButton>().OnPointerDown(null);
        Console.WriteLine("Dough poured on a pan");
        // Polls the pan's private field until cooking ends; only then does the tap move the
        // pancake to a plate.
        Host.RunUntil(() => Host.Get<bool>(pan, "cooked"), 10f);
        pan.OnClickPancakePan();
        Console.WriteLine("Pancake cooked and put on a plate");
        Host.Find<PancakePlate>().OnClickProduct();
        // Unity's destroyed-object test: the wait ends once the served client is destroyed.
        Host.RunUntil(() => !client, 10f);
        Console.WriteLine("Pancake served: the client paid and left; level coins " + GameManager.Instance.LevelCoins + ", dishes " + GameManager.Instance.FinishDishes);
        Host.Quit();
        Console.WriteLine("Game closed: saved with " + PlayerData.GetCurrentHearts() + " hearts");
    }
}
