/*
 * Holds the persistent state around levels: the chosen level, menu and upgrades, the heart
 * economy, the power-up flags, saving and loading, and the language picked on first run. Awake
 * loads the save into PlayerData once. OnDisable, pausing, quitting, the end of each game and
 * closing the shop write it back locally, and also to PlayFab when the device is online and logged
 * in through Facebook and PlayFab. Hearts use a queue of recovery times in
 * PlayerData.heartTimeStamps: starting a game spends a heart and queues a time, Update counts down
 * to the head of the queue, and HeartRecovered removes it. While a freeze time in PlayerData is
 * running, hearts are neither spent nor counted down.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

using Assets.SimpleLocalization;

public class GameController : MonoBehaviour
{
    // Serializate fields
    [Header("HardCurrencyShop")]
    [SerializeField] HardCurrencyShopSO hardCurrencyShop = null;

    [Header("Hearths")]
    [SerializeField] int recoveryTime = 0;
    /// <summary>
    /// Raised whenever the heart count or the queue changes. It starts with an empty handler, so
    /// invoking it with no subscribers does not throw.
    /// </summary>
    internal static event System.Action OnHeartsUpdate = () => { };

    [Header("Worlds")]
    [SerializeField] List<string> worldScenes = null;


    // Properties
    #region Properties
    string timeString = null;
    LoseReason loseReason = LoseReason.None; // Guarda la falla del fracaso
    int levelCoins = 0; // Guarda las monedas ganadas del nivel

    bool lastLevelFarmeable = false; // El ultimo nivel se puede repetir? Se usa en los niveles de evento
    bool enableMultipleCost = false;
    bool enableInstantCook = false;
    bool enableNoBurn = false;
    /// <summary>
    /// The block flags copy the enable flags when a level starts or resumes, and FinishGame clears
    /// them. Outside code gets read-only access.
    /// </summary>
    bool blockMultipleCost = false;
    bool blockInstantCook = false;
    bool blockNoBurn = false;

    LevelSO currentLevel = null;
    MenuSO currentMenu = null;
    UpgradesSO currentUpgrades = null;
    #endregion

    internal HardCurrencyShopSO HardCurrencyShop { get => hardCurrencyShop; }
    internal List<string> WorldScenes { get => worldScenes; }
    internal string TimeString { get => timeString; }
    internal LoseReason LoseReason { get => loseReason; set => loseReason = value; }
    internal int LevelCoins { get => levelCoins; set => levelCoins = value; }
    internal bool LastLevelFarmeable { get => lastLevelFarmeable; set => lastLevelFarmeable = value; }
    internal bool EnableMultiplieCost { get => enableMultipleCost; set => enableMultipleCost = value; }
    internal bool EnableInstantCook { get => enableInstantCook; set => enableInstantCook = value; }
    internal bool EnableNoBurn { get => enableNoBurn; set => enableNoBurn = value; }
    internal bool BlockMultipleCost { get => blockMultipleCost; }
    internal bool BlockInstantCook { get => blockInstantCook; }
    internal bool BlockNoBurn { get => blockNoBurn; }
    internal LevelSO CurrentLevel { get => currentLevel; set => currentLevel = value; }
    internal MenuSO CurrentMenu { get => currentMenu; set => currentMenu = value; }
    internal UpgradesSO CurrentUpgrades { get => currentUpgrades; set => currentUpgrades = value; }



    // Declarete singleton
    internal static GameController Instance = null;



    /// <summary>
    /// The first instance becomes Instance and loads the save. Doing this in Awake, before any
    /// Start in the scene, lets components read a filled PlayerData from their Start.
    /// </summary>
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            // Encoding is switched on before LoadPlayerPrefs, so reads and writes of the save use
            // the same setting.
            SaveGame.Encode = true;
            SaveGame.EncodePassword = "YOUR_SAVE_ENCRYPTION_PASSWORD";

            LoadPlayerPrefs();
        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        GameManager.OnGameStart += OnGameStarted;
        GameManager.OnGameWin += OnGameWon;
        GameManager.OnGameLose += OnGameLost;
        GameInterfaceManager.OnLevelUnpause += OnLevelUnpaused;

        PausePanel.OnLeaveGame += OnGameLost;
        ShopManager.OnShopClose += OnShopClosed;
    }

    private void OnDisable()
    {
        GameManager.OnGameStart -= OnGameStarted;
        GameManager.OnGameWin -= OnGameWon;
        GameManager.OnGameLose -= OnGameLost;
        GameInterfaceManager.OnLevelUnpause -= OnLevelUnpaused;

        PausePanel.OnLeaveGame -= OnGameLost;
        ShopManager.OnShopClose -= OnShopClosed;

        // Saving here covers the object being disabled or destroyed.
        SavePlayerPrefs();
    }



    void OnApplicationPause(bool pause)
    {
        // Going to the background stores the time and saves. Coming back after 15 minutes or more,
        // in a scene with build index above 1, reloads scene 0; for example, pausing at 12:00 and
        // resuming at 12:16. timeScale is reset first because it carries over into the loaded
        // scene.
        if (pause)
        {
            PlayerData.lastTimePlay = System.DateTime.UtcNow;
            SavePlayerPrefs();
        }
        else
        {
            if (SceneManager.GetActiveScene().buildIndex > 1)
            {
                System.TimeSpan timer = (System.DateTime.UtcNow - PlayerData.lastTimePlay);
                if (timer.TotalMinutes >= 15f)
                {
                    Time.timeScale = 1;
                    SceneManager.LoadScene(0);
                }
            }
        }
    }

    void OnApplicationQuit()
    {
        SavePlayerPrefs();
    }

    private void Update()
    {
        // A running freeze takes priority: its remaining time is shown, and hearts neither recover
        // nor count down.
        System.TimeSpan freezeHeartTime = (PlayerData.freezeHeartTime - System.DateTime.UtcNow);
        if (freezeHeartTime.TotalSeconds <= 0)
        {
            // At full hearts the display reads "00:00". Otherwise it counts down to heartTime and
            // recovers a heart once that time passes. Since this runs every frame, after a long
            // absence the queued times are already past, and one heart comes back per frame.
            if (PlayerData.GetCurrentHearts() != GameConstants.MAXHEARTS)
            {
                System.TimeSpan heartTime = (PlayerData.heartTime - System.DateTime.UtcNow);

                // TotalMinutes is a fractional double and the "00" format rounds it, so it is cut
                // to whole minutes first, e.g. 4:10 left shows "04:10".
                timeString = ((int)heartTime.TotalMinutes).ToString("00") + ":" + heartTime.Seconds.ToString("00");

                if (heartTime.TotalSeconds <= 0)
                {
                    HeartRecovered();
                }
            }
            else
            {
                timeString = "00:00";
            }
        }
        else
        {
            timeString = ((int)freezeHeartTime.TotalMinutes).ToString("00") + ":" + freezeHeartTime.Seconds.ToString("00");
        }
    }

    #region CustomMethods
    void LoadPlayerPrefs()
    {
        // The "Player" key alone decides between loading and a fresh start. A null result for
        // either key is skipped instead of being deserialized.
        if (SaveGame.Exists("Player"))
        {
            SerializablePlayerData serializablePlayerData = SaveGame.Load<SerializablePlayerData>("Player");
            SerializableWorldData serializableWorldData = SaveGame.Load<SerializableWorldData>("World");
            if (serializablePlayerData != null)
                serializablePlayerData.Deserialize();

            if (serializableWorldData != null)
                serializableWorldData.Deserialize();

            PlayerData.firstSession = false;
        }
        else
        {
            // On a fresh start, the language comes from the device, player data starts with full
            // hearts, and both keys are written at once so the next launch takes the load branch.
            InitLocalization();
            PlayerData.InitPlayerData(GameConstants.MAXHEARTS);

            SaveGame.Save("Player", new SerializablePlayerData().Serialize());
            SaveGame.Save("World", new SerializableWorldData().Serialize());
        }

        Localization.Initialize();

        // This runs on every load. While the level at index 109 has difficulty 4 or more and stars
        // are at most 109, one star is added, so repeated launches raise the star count by one
        // each until it reaches 110.
        if (PlayerData.GetLevelsCount() >= 109)
        {
            if (PlayerData.GetLevel(109).levelDifficulty >= 4)
            {
                if (PlayerData.GetStars() <= 109)
                {
                    PlayerData.AddStars(1);
                }
            }
        }
    }

    void SavePlayerPrefs()
    {
        SerializablePlayerData serializablePlayerData = new SerializablePlayerData().Serialize();
        SerializableWorldData serializableWorldData = new SerializableWorldData().Serialize();

        // The cloud copy needs a network, the stored Facebook flag, a live Facebook session and a
        // PlayFab id, so PlayFabLoginHandler.Instance must exist by then. The same objects are
        // saved locally either way.
        if (Application.internetReachability != NetworkReachability.NotReachable && PlayerData.facebookLogin && Facebook.Unity.FB.IsLoggedIn && PlayFabLoginHandler.Instance.PlayFabId != null)
        {
            Dictionary<string, string> playerData = new Dictionary<string, string>();
            
            Debug.Log("Save Facebook PlayFabData");

            playerData.Add("Player", JsonUtility.ToJson(serializablePlayerData));
            playerData.Add("World", JsonUtility.ToJson(serializableWorldData));

            PlayFabManager.UpdatePublicPlayerData(playerData);
        }

        SaveGame.Save("Player", serializablePlayerData);
        SaveGame.Save("World", serializableWorldData);
    }

    void InitLocalization()
    {
        // Only five device languages are matched; any other falls back to English.
        if (Application.systemLanguage == SystemLanguage.Spanish)
        {
            PlayerData.gameLanguage = "Spanish";
        }
        else if (Application.systemLanguage == SystemLanguage.German)
        {
            PlayerData.gameLanguage = "German";
        }
        else if (Application.systemLanguage == SystemLanguage.French)
        {
            PlayerData.gameLanguage = "French";
        }
        else if (Application.systemLanguage == SystemLanguage.Japanese)
        {
            PlayerData.gameLanguage = "Japanese";
        }
        else if (Application.systemLanguage == SystemLanguage.Korean)
        {
            PlayerData.gameLanguage = "Korean";
        }
        else
        {
            PlayerData.gameLanguage = "English";
        }
    }

    void HeartRecovered()
    {
        // Removes the head of the queue and adds a heart. The next queued time becomes heartTime
        // only while hearts are still below full. At full, any leftover times are dropped.
        if (PlayerData.GetCurrentHearts() < GameConstants.MAXHEARTS)
        {
            PlayerData.heartTimeStamps.RemoveAt(0);
            PlayerData.SetCurrentHearts(PlayerData.GetCurrentHearts() + 1);
            if (PlayerData.GetCurrentHearts() < GameConstants.MAXHEARTS)
                PlayerData.heartTime = PlayerData.heartTimeStamps[0];

            OnHeartsUpdate();
        }
        else
        {
            PlayerData.heartTimeStamps.Clear();
        }
    }

    void FinishGame()
    {
        // Each power-up enabled for this game uses up one stored charge, whether the game was won
        // or lost. The flags are then reset for the next level.
        if (enableMultipleCost)
            PlayerData.multiplieCost--;

        if (enableNoBurn)
            PlayerData.noBurn--;

        if (enableInstantCook)
            PlayerData.instantCook--;

        enableMultipleCost = false;
        enableInstantCook = false;
        enableNoBurn = false;

        blockMultipleCost = false;
        blockInstantCook = false;
        blockNoBurn = false;


        SavePlayerPrefs();
    }

    void UpdateBlockPowerUps()
    {
        blockMultipleCost = enableMultipleCost;
        blockInstantCook = enableInstantCook;
        blockNoBurn = enableNoBurn;
    }

    internal void AddHeart()
    {
        // Needs a queued time, because heartTimeStamps[0] throws on an empty queue. Adds a heart
        // without removing anything from the queue.
        PlayerData.heartTime = PlayerData.heartTimeStamps[0];
        PlayerData.SetCurrentHearts(PlayerData.GetCurrentHearts() + 1);

        OnHeartsUpdate();
    }

    internal void ResetHeart()
    {
        // A full refill empties the queue, so no recovery is left pending.
        PlayerData.SetCurrentHearts(GameConstants.MAXHEARTS);
        PlayerData.heartTimeStamps.Clear();

        OnHeartsUpdate();
    }

	internal void SetCurrentLevel (LevelSO currentLevel, UpgradesSO currentUpgrades, MenuSO currentMenu)
	{
		this.currentLevel = currentLevel;
		this.currentUpgrades = currentUpgrades;
		this.currentMenu = currentMenu;
	}

	internal void SetCurrentLevel(int levelIndex, LevelSO currentLevel, UpgradesSO currentUpgrades, MenuSO currentMenu)
	{
		// Also records the level index as the last one clicked, which FirebaseManager reads for
		// its level events.
		PlayerData.SetLastLevelClick(levelIndex);

		this.currentLevel = currentLevel;
		this.currentUpgrades = currentUpgrades;
		this.currentMenu = currentMenu;
	}
	#endregion

	#region GameEvents
	void OnGameStarted()
    {
        // Esto es para que cuando la vida se este congelando, no se resten casas de recuperacion
        if ((PlayerData.freezeHeartTime - System.DateTime.UtcNow).TotalSeconds <= 0)
        {
            // Se le resta una vida y se guarda el tiempo de la ultima vida que se ha perdido. Este programa no asume en ningun momento el numero de vidas perdidas, si por alguna razon el jugador gasta 2 o 3 vidas en el juego, no se cometera ningun error y se le restará una vida sin importar cuantas llevaba perdidas
            if (PlayerData.GetCurrentHearts() == GameConstants.MAXHEARTS)
            {
                // From full hearts, the queue restarts at now plus recoveryTime; otherwise the new
                // time follows the last queued one. With 20 minutes, a start at 10:00 from full
                // queues 10:20, and another start at 10:05 queues 10:40, not 10:25.
                PlayerData.heartTimeStamps.Clear();
                PlayerData.heartTime = System.DateTime.UtcNow.AddMinutes(recoveryTime);
                PlayerData.heartTimeStamps.Add(PlayerData.heartTime);
            }
            else
            {
                PlayerData.heartTimeStamps.Add(PlayerData.heartTimeStamps[PlayerData.heartTimeStamps.Count - 1].AddMinutes(recoveryTime));
            }

            PlayerData.SetCurrentHearts(PlayerData.GetCurrentHearts() - 1);
            OnHeartsUpdate(); // EL evento para actualizar la informacion en la interfaz
        }

        // Locks in whichever power-ups are enabled at start, even while a freeze is running.
        UpdateBlockPowerUps();
    }

    void OnLevelUnpaused()
    {
        UpdateBlockPowerUps();
    }

    void OnGameWon()
    {
        // Coins are copied from GameManager on a win and set to zero on a loss; FirebaseManager
        // reads LevelCoins.
        levelCoins = GameManager.Instance.LevelCoins;

        // A win gives back the spent heart. heartTime is pointed at the head of the queue, which
        // must not be empty, and the queue itself is left as it is.
        if (PlayerData.GetCurrentHearts() < GameConstants.MAXHEARTS)
        {
            PlayerData.heartTime = PlayerData.heartTimeStamps[0];
            PlayerData.SetCurrentHearts(PlayerData.GetCurrentHearts() + 1);

            OnHeartsUpdate();
        }

        FinishGame();
    }

    void OnGameLost()
    {
        levelCoins = 0;
        // The first loss is only marked once the last unlocked level is 3 or more.
        if (!PlayerData.firstLostGame && PlayerData.GetLastLevelUnlock() >= 3)
            PlayerData.firstLostGame = true;

        // Losing an event level refunds a heart when a recovery is queued; a regular loss keeps
        // the heart spent. currentLevel must be set before a loss arrives.
        if (currentLevel.EventLevel)
        {
            if (PlayerData.heartTimeStamps.Count != 0)
            {
                PlayerData.heartTime = PlayerData.heartTimeStamps[0];
                PlayerData.SetCurrentHearts(PlayerData.GetCurrentHearts() + 1);

                OnHeartsUpdate();
            }

            PlayerData.LoseEvent();
        }

        FinishGame();
    }

    void OnShopClosed()
    {
        SavePlayerPrefs();
    }
    #endregion
}
