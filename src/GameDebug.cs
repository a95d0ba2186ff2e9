/*
 * Debug tool for changing saved progress and currency while the game runs. Start caches the three
 * singletons and picks a mode. With neither GameManager nor WorldManager, it shows the splash and
 * hides the debug button. Without WorldManager, which is the play scene, the button wins the
 * level. Otherwise the button toggles a debug panel. The panel handlers write straight into
 * PlayerData and raise static events so listeners refresh coins or rollers. Several of them reload
 * the current world scene so the change shows. F9 saves a screenshot at any time.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

/// <summary>
/// Clase para hacer cambios en el juego al instante para el Debug
/// </summary>
public class GameDebug : MonoBehaviour
{
    [Header("Debug")]
    [SerializeField] RectTransform debugButton;
    [SerializeField] Text debugButtonText;
    [SerializeField] GameObject splashScreen;

    [Header("World Debug")]
    [SerializeField] GameObject debugPanel;

    [SerializeField] Text inputText;
    [SerializeField] Text levelText;

    GameController gameController;
    WorldManager worldManager;
    GameManager gameManager;

    /// <summary>
    /// Guards OnDebugButton so WinGame runs at most once for this instance.
    /// </summary>
    bool winGame;

    /// <summary>
    /// Static events start with an empty lambda, so they can be invoked with no null check.
    /// </summary>
    public static event Action OnUpdateCoins = () => { };
    public static event Action OnUpdateRollers = () => { };

    public static GameDebug Instance;

    void Awake()
    {
        // Set in Awake so other components can already reach it in their Start.
        Instance = this;
    }

    void Start()
    {
        gameController = GameController.Instance;
        worldManager = WorldManager.Instance;
        gameManager = GameManager.Instance;
        debugPanel.SetActive(false);

        splashScreen.SetActive(false);

        // The early return leaves the splash showing and the button hidden.
        if (gameManager == null && worldManager == null)
        {
            splashScreen.SetActive(true);
            debugButton.gameObject.SetActive(false);
            return;
        }

        if (worldManager == null)
        {
            debugButton.anchoredPosition = new Vector2(102, -224);
            debugButtonText.text = "Win Game";
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.F9)) CaptureScreenshot();
    }

    /// <summary>
    /// Rewrites progress as if the first unlockLevel levels were completed. Each of those levels
    /// gets its star threshold + 2 unless it is already higher. Later levels are set to 0, and
    /// index unlockLevel is set to 1. E.g. with 10 levels and unlockLevel 3, levels 0–2 are raised,
    /// level 3 becomes 1, and levels 4–9 become 0.
    /// </summary>
    void UnlockLevels(int unlockLevel)
    {
        for (int i = 0; i < unlockLevel; i++)
        {
            int starLevel = (worldManager.GetDifficultyStar(i) + 2);

            if (starLevel > PlayerData.GetLevel(i).levelDifficulty)
            {
                PlayerData.SetLevel(new PlayerData.Level() {levelDifficulty = starLevel}, i);
            }
        }

        for (int i = unlockLevel; i < PlayerData.GetLevelsCount(); i++)
        {
            PlayerData.SetLevel(new PlayerData.Level() {levelDifficulty = 0}, i);
        }

        // When all levels are unlocked there is no next level to mark, so the last valid index is
        // stored as last clicked.
        if (unlockLevel < PlayerData.GetLevelsCount())
        {
            PlayerData.SetLevel(new PlayerData.Level() {levelDifficulty = 1}, unlockLevel);
            PlayerData.SetLastLevelClick(unlockLevel);
        }
        else
        {
            PlayerData.SetLastLevelClick(unlockLevel - 1);
        }

        PlayerData.SetClickShop(false);

        // Adding the difference sets the star total to exactly unlockLevel. E.g. 7 stars with
        // unlockLevel 4 adds -3.
        PlayerData.AddStars(unlockLevel - PlayerData.GetStars());

        PlayerData.SetLastLevelUnlock(unlockLevel);
        PlayerData.SetLastLevelUnblock(worldManager.GetNextStarUnlock(unlockLevel));

        // In world 0 the tutorial and feature flags follow the level thresholds; in any other
        // world every flag is set true.
        if (PlayerData.currentWorld == 0)
        {
            PlayerData.firstTimeShop = unlockLevel >= GameConstants.UNLOCK_LEVEL_SHOP;
            PlayerData.secondTimeShop = unlockLevel >= GameConstants.UNLOCK_LEVEL_SHOP;
            PlayerData.getStarsTutorial = unlockLevel >= 10;
            PlayerData.noneUpgrade = unlockLevel >= GameConstants.UNLOCK_LEVEL_SHOP;
            PlayerData.finishFirstWorld = unlockLevel >= PlayerData.GetLevelsCount();
            PlayerData.showFirstLostTutorial = true;
            PlayerData.showInstantCookTutorial = unlockLevel >= GameConstants.UNLOCK_LEVEL_INSTANTCOOK;
            PlayerData.showMultiplieCoinsTutorial = unlockLevel >= GameConstants.UNLOCK_LEVEL_MULTIPLIECOINS;
            PlayerData.showNoBurnTutorial = unlockLevel >= GameConstants.UNLOCK_LEVEL_NOBURN;
            PlayerData.presentUnlock = unlockLevel >= GameConstants.UNLOCK_LEVEL_COCKTAILS;
            PlayerData.freezeUnlock = unlockLevel >= GameConstants.UNLOCK_LEVEL_FREEZE;
            PlayerData.multiplieCoinsUnlock = unlockLevel >= GameConstants.UNLOCK_LEVEL_MULTIPLIECOINS;
            PlayerData.instacookUnlock = unlockLevel >= GameConstants.UNLOCK_LEVEL_INSTANTCOOK;
            PlayerData.cocktailUnlock = unlockLevel >= GameConstants.UNLOCK_LEVEL_COCKTAILS;
            PlayerData.noBurnUnlock = unlockLevel >= GameConstants.UNLOCK_LEVEL_NOBURN;
        }
        else
        {
            PlayerData.firstTimeShop = true;
            PlayerData.secondTimeShop = true;
            PlayerData.getStarsTutorial = true;
            PlayerData.noneUpgrade = true;
            PlayerData.finishFirstWorld = true;
            PlayerData.showFirstLostTutorial = true;
            PlayerData.showInstantCookTutorial = true;
            PlayerData.showMultiplieCoinsTutorial = true;
            PlayerData.showNoBurnTutorial = true;
            PlayerData.presentUnlock = true;
            PlayerData.freezeUnlock = true;
            PlayerData.multiplieCoinsUnlock = true;
            PlayerData.instacookUnlock = true;
            PlayerData.cocktailUnlock = true;
            PlayerData.noBurnUnlock = true;
        }

        // Reloads the current world scene so it reads the rewritten data.
        SceneManager.LoadScene(gameController.WorldScenes[PlayerData.currentWorld]);
    }

    void CaptureScreenshot()
    {
        // The file name joins the local date and time fields with no separators or zero padding.
        ScreenCapture.CaptureScreenshot("Screenshot" + DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day
                                        + DateTime.Now.Hour + DateTime.Now.Minute + DateTime.Now.Second + ".png");
    }

    internal void DebugPrint(string s)
    {
        Debug.Log(s);
    }

    // DEBUG ////////////////////////////////////////////////////////////////////////////
    
    public void OnDebugButton()
    {
        // if is Play Scene
        if (worldManager == null)
        {
            if (!winGame)
            {
                winGame = true;
                gameManager.LevelCoins = 1;
                gameManager.WinGame();
            }
        }
        else
        {
            if (debugPanel.activeInHierarchy)
            {
                debugPanel.SetActive(false);
            }
            else
            {
                debugPanel.SetActive(true);
            }
        }
    }

    public void OnAddCoins()
    {
        PlayerData.AddCoins(10000);
        OnUpdateCoins();
    }

    public void OnAddRollers()
    {
        PlayerData.totalRollers += 1000;
        OnUpdateRollers();
    }

    public void OnModifyCoins()
    {
        // TryParse's result is ignored; on non-numeric input inputValue stays 0, so AddCoins
        // receives 0.
        int.TryParse(inputText.text, out int inputValue);
        PlayerData.AddCoins(inputValue);

        OnUpdateCoins();
    }

    public void OnUnlockAllLevels()
    {
        UnlockLevels(PlayerData.GetLevelsCount());
    }

    public void OnUnlockLevels()
    {
        // The text is a 1-based level number. Typing 5 passes 4, which raises levels 0–3 and makes
        // index 4 current.
        int.TryParse(levelText.text, out int levelIndex);
        UnlockLevels(levelIndex - 1);
    }

    public void OnAddHeart()
    {
        // Reloads so the world scene shows the new heart count.
        gameController.AddHeart();
        SceneManager.LoadScene(gameController.WorldScenes[PlayerData.currentWorld]);
    }

    public void OnNextDay()
    {
        // Moves the stored login timestamp one day earlier through DateTime's binary form, then
        // reloads build index 0.
        PlayerData.lastDayLogin = DateTime.FromBinary(PlayerData.lastDayLogin).AddDays(-1).ToBinary();
        SceneManager.LoadScene(0);
    }
}
