/*
 * Checks the game's start: consent once per save, the title screen's buttons, the save file round
 * trip on pause and quit, the first language, the audio channels, and the loading panel's scene
 * switch. Each test runs scenes through the host's simulated time. Relaunch restarts the game
 * while keeping what was saved.
 */
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using Engine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The start: consent, title screen, save, sound and the loading screen.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void ConsentIsAskedOnceThenSkipped()
    {
        // The scenes are registered before loading, as each launch needs them in the build.
        Scenes.Register();
        Host.LoadScene(Scenes.Consent);
        // Two seconds pass without input, and the consent scene stays up.
        Host.Run(2f);
        Assert.Equal(Scenes.Consent, Active);
        GDPRScene consent = Host.Find<GDPRScene>();
        // The policy button opens exactly one external page.
        consent.OnClickURL();
        Assert.Equal("https://example.com/privacy", Application.openedURLs.Single());
        consent.OnAcceptTerms();
        Assert.Contains("Click", Host.Get<Animator>(consent, "okButton").triggers);
        // Accepting plays the button's Click trigger, then moves to the title within 3 s.
        Assert.True(Host.RunUntil(() => Active == Scenes.Title, 3f));

        // After a relaunch the stored consent skips straight to the title.
        Relaunch();
        Scenes.Register();
        Host.LoadScene(Scenes.Consent);
        Assert.True(Host.RunUntil(() => Active == Scenes.Title, 2f));
    }

    [Fact]
    public void PlayStartsTheFirstSessionLevelThenTheWorld()
    {
        WorldScene.Launch();
        InitScene title = Host.Find<InitScene>();
        // The title shows the application version after "v: ".
        Assert.Equal("v: " + Application.version, Host.Get<TMPro.TextMeshProUGUI>(title, "gameData").text);
        Assert.True(Host.Get<GameObject>(title, "loginFacebook").activeSelf);
        title.OnFacebookLogin();
        // Logging in with Facebook swaps in the reward object.
        Assert.True(Host.Get<GameObject>(title, "facebookReward").activeSelf);

        title.OnInitGame();
        // Play is pressed twice in a row, and the scene still reaches the first-session level.
        title.OnInitGame();
        Assert.True(Host.RunUntil(() => Active == Scenes.FirstSession, 3f));
        // The first run plays the title's own first-session level asset.
        Assert.Same(Host.Get<LevelSO>(title, "firstSessionLevel"), GameController.Instance.CurrentLevel);

        Relaunch();
        WorldScene.Launch();
        // The first session is recorded in the save, so a relaunch sends Play to the current world
        // instead.
        Assert.False(PlayerData.firstSession);
        Host.Find<InitScene>().OnInitGame();
        Assert.True(Host.RunUntil(() => Active == Scenes.Worlds[PlayerData.currentWorld], 3f));
    }

    [Fact]
    public void TheSaveIsWrittenEncodedAndReadBack()
    {
        WorldScene.Launch();
        string player = Directory.GetFiles(saveFolder).Single(f => Path.GetFileName(f).StartsWith("Player"));
        // The player save file does not hold the plain key "tr", so it is written encoded. It
        // still loads through SaveGame.
        Assert.DoesNotContain("\"tr\"", File.ReadAllText(player));
        Assert.NotNull(SaveGame.Load<SerializablePlayerData>("Player"));
        // A new save starts with 5 hearts.
        Assert.Equal(5, PlayerData.GetCurrentHearts());

        PlayerData.totalRollers = 42;
        Host.Pause(true);
        // Pausing saves 42 rollers. The later 7 is never saved, so the relaunch reads 42.
        PlayerData.totalRollers = 7;
        Relaunch();
        WorldScene.Launch();
        Assert.Equal(42, PlayerData.totalRollers);
        Assert.False(PlayerData.firstSession);

        PlayerData.totalRollers = 9;
        // Quitting saves as well.
        Host.Quit();
        Relaunch();
        WorldScene.Launch();
        Assert.Equal(9, PlayerData.totalRollers);
    }

    [Fact]
    public void TheFirstRunTakesTheSystemLanguage()
    {
        // On a first run the game language is taken from the system language's name.
        Application.systemLanguage = SystemLanguage.German;
        WorldScene.Launch();
        Assert.Equal("German", PlayerData.gameLanguage);
    }

    [Fact]
    public void SoundPlaysOverlapsAndPauses()
    {
        WorldScene.Launch();
        AudioManager audio = AudioManager.Instance;
        AudioSource music = Host.Get<AudioSource>(audio, "musicSource");
        // The title's music clip is loaded into the music source and is playing.
        Assert.Same(Host.Get<AudioClip>(Host.Find<InitScene>(), "initSceneMusic"), music.clip);
        Assert.True(music.isPlaying);

        AudioManagerUnitTest unitTest = Host.Add<AudioManagerUnitTest>("AudioManagerUnitTest");
        // One frame lets the added component start before it is used.
        Host.Frame();
        AudioClip clip = new AudioClip();
        unitTest.PlaySfxSound(clip);
        // One call of the helper plays the clip 12 times as one-shots on the UI source.
        Assert.Equal(12, Host.Get<AudioSource>(audio, "uiSource").oneShots.Count(c => c == clip));

        audio.PauseMusic();
        audio.PauseSfx();
        Assert.False(music.isPlaying);
        Assert.True(Host.Get<AudioSource>(audio, "sfxSource").isPaused);
        audio.ResumeMusic();
        audio.ResumeSfx();
        Assert.True(music.isPlaying);

        Time.timeScale = 0f;
        // With the time scale at 0, music still stops within 1.5 s of a 1 s disable.
        audio.DisableMusic(1f);
        Host.Run(1.5f);
        Assert.False(music.isPlaying);
    }

    [Fact]
    public void TheLoadingScreenLoadsARegisteredScene()
    {
        bool built = false;
        Host.RegisterScene("Start", () => { });
        Host.RegisterScene("Next", () => built = true);
        Host.LoadScene("Start");
        // The panel is added inside a loaded scene and given a frame to start.
        LoadingPanel loading = Host.Add<LoadingPanel>("LoadingPanel");
        Host.Frame();
        Time.timeScale = 0f;
        loading.LoadScene("Next");
        // With the time scale at 0, the next scene is built after 0.4 s but within 0.7 s. Loading
        // also restores the time scale to 1.
        Host.Run(0.4f);
        Assert.False(built);
        Host.Run(0.3f);
        Assert.True(built);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal("Next", Active);
    }
}
