/*
 * Drives the in-game UI: the win, lose, pause, power-up, shop and no-internet panels, the top
 * banner texts, floating coin texts and UI sounds. Showing a win, lose or power-up panel freezes
 * play by setting Time.timeScale to 0, and PauseGame toggles between 0 and 1 and raises the pause
 * or unpause event. Power-up components report a missing power-up through static events, and the
 * matching handler opens the in-game shop preset to that item. LoadWorld decides whether a
 * rewarded video is requested and whether an interstitial plays before the world scene loads.
 */
using UnityEngine;
using TMPro;
using System;

///<summary>Manages UI elements in Game scene.</summary>
public class GameInterfaceManager : MonoBehaviour
{
    /// <summary>
    /// Records whether the last power-up panel was opened for a time-based level.
    /// EnablePowerUpPanel sets it.
    /// </summary>
    public bool LevelTypeTime { get { return levelTypeTime; } }
    public TopBanner TopBanner { get { return topBanner; } }
    public InGameShop InGameShop { get { return inGameShop; } }
    public QuickRollersShop QuickRollersShop { get { return quickRollersShop; } }

    [Header("Panels")]
    [SerializeField] private TopBanner topBanner;
    [SerializeField] private LoadingPanel loadingPanel;
    [SerializeField] private InGameShop inGameShop;

    [Space]
    [SerializeField] private GameObject winPanel;
    [SerializeField] private GameObject losePanel;
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private GameObject powerUpPanel;
    [SerializeField] private QuickRollersShop quickRollersShop;
    [SerializeField] private GameObject noInternetPanel;
    [SerializeField] private GameObject tutorial;
    [SerializeField] private GameObject closeBanner;

    [Header("Prefabs")]
    [SerializeField] private GameObject incomingText;
    [SerializeField] protected GameObject multiplieCoins;

    [Header("Audio")]
    [SerializeField] private AudioClip backgroundMusic;
    [SerializeField] private AudioClip winSound;
    [SerializeField] private AudioClip loseSound;
    [SerializeField] private AudioClip clickSound;
    [SerializeField] private AudioClip newElementSound;

    public static event Action OnLevelPause = delegate { };
    public static event Action OnLevelUnpause = delegate { };

    private bool levelTypeTime;
    private AudioManager audioManager;
    private AdmobMananger admobMananger;
    private GameController gameController;

    /// <summary>
    /// Set in Awake with no duplicate check, so the most recently awakened instance is the one
    /// referenced.
    /// </summary>
    public static GameInterfaceManager Instance;

    private void Awake()
    {
        // AudioManager is read in Awake, while the other singletons are read in Start, after they
        // have had their own Awake.
        audioManager = AudioManager.Instance;
        Instance = this;
    }

    private void Start()
    {
        gameController = GameController.Instance;
        admobMananger = AdmobMananger.Instance;

        audioManager.PlayMusic(backgroundMusic);

        winPanel.SetActive(false);
        losePanel.SetActive(false);
        pausePanel.SetActive(false);
        closeBanner.SetActive(false);

        inGameShop.gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        InstantCook.OnNoPowerUp += OnNoPowerUpInstantCook;
        MultiplieCost.OnNoPowerUp += OnNoPowerUpMultiplieCost;
        NoBurn.OnNoPowerUp += OnNoPowerUpNoBurn;
        QuickRollersOffer.OnNoInternet += OnNoInternet;
    }

    private void OnDisable()
    {
        InstantCook.OnNoPowerUp -= OnNoPowerUpInstantCook;
        MultiplieCost.OnNoPowerUp -= OnNoPowerUpMultiplieCost;
        NoBurn.OnNoPowerUp -= OnNoPowerUpNoBurn;
        QuickRollersOffer.OnNoInternet -= OnNoInternet;
    }

    /// <summary>
    /// Runs both when the app is paused and when it resumes. It opens the pause panel only while
    /// the game is running and no win, lose or tutorial screen is showing.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (Time.timeScale != 0 && !winPanel.activeInHierarchy && !losePanel.activeInHierarchy && !tutorial.activeInHierarchy)
        {
            pausePanel.SetActive(true);
        }
    }

    //INTERNAL METHODS
    private void InputText(Transform target, int coins, bool clientInput)
    {
        // Spawns a floating text under the target and destroys it after 2 seconds. For example, 15
        // coins shows "+15$".
        GameObject temp = Instantiate(incomingText, target);
        temp.GetComponent<TextMeshProUGUI>().text = "+" + coins + "$";

        // The multiplier effect is added only for coins earned from clients, and only while the
        // multiplied-cost power-up is active.
        if (clientInput && gameController.EnableMultiplieCost) { Instantiate(multiplieCoins, target); }

        Destroy(temp, 2);
    }

    /// <summary>
    /// Closes the overlays so that only the win or lose panel remains visible.
    /// </summary>
    private void DisablePanels()
    {
        inGameShop.gameObject.SetActive(false);
        quickRollersShop.gameObject.SetActive(false);
        powerUpPanel.SetActive(false);
        pausePanel.SetActive(false);
    }

    private void LoadScene()
    {
        loadingPanel.gameObject.SetActive(true);
        // The scene is chosen by the current world index from the controller's scene list.
        loadingPanel.LoadScene(gameController.WorldScenes[PlayerData.currentWorld]);
    }

    //EXTERNAL METHODS
    public void PlayClick()
    {
        audioManager.PlayUiClip(clickSound);
    }

    //Win the level -------------------

    public void WinLevel()
    {
        DisablePanels();
        winPanel.SetActive(true);
        // Freezes the game. PauseGame later sees a time scale that is not 1 and restores it to 1.
        Time.timeScale = 0;
    }

    //Lose the level -------------------

    public void LoseLevel()
    {
        DisablePanels();
        losePanel.SetActive(true);
        Time.timeScale = 0;
    }

    //No power ups during game -------------------

    public void EnablePowerUpPanel(bool time)
    {
        // The power-up panel opens only for combo or time losses. For any other reason, the time
        // scale is left unchanged.
        if(gameController.LoseReason == LoseReason.Combo || gameController.LoseReason == LoseReason.Time)
        {
            levelTypeTime = time;

            powerUpPanel.SetActive(true);
            Time.timeScale = 0;
        }
    }

    //Texts in the Top Section -------------------

    public void QueueText(int clients)
    {
        topBanner.QueueText(clients);
    }

    public void DishText(int dish)
    {
        topBanner.DishText(dish);
    }

    public void TipText(int tip)
    {
        topBanner.TipText(tip);
    }

    public void ComboText(int combo)
    {
        topBanner.ComboText(combo);
    }

    public void CoinsText(int coins)
    {
        topBanner.CoinsText(coins);
    }

    public void UpdateTimer(int time)
    {
        topBanner.UpdateTimer(time);
    }

    public void SetTimeAnimation(string stateName)
    {
        topBanner.SetTimeAnimation(stateName);
    }

    //New coins earn (Client / Multiplie Cost)
    public void InputCoins(Transform target, int coins, bool clientInput)
    {
        InputText(target, coins, clientInput);
    }

    public void ComboCoins(int coins)
    {
        InputText(topBanner.ComboHolder.transform, coins, false);
    }

    //Play sounds -------------------

    public void PlayWinSound()
    {
        audioManager.PlayUiClip(winSound);
    }

    public void PlayLoseSound()
    {
        audioManager.PlayUiClip(loseSound);
    }

    public void PlayNewElementSound()
    {
        audioManager.PlayUiClip(newElementSound);
    }

    public void DisableGameMusic()
    {
        audioManager.DisableMusic(1f);
    }

    //Others -------------------

    public void LoadWorld()
    {
        // Preloads a hearts video when the player is out of hearts, still has daily hearts videos
        // left, and is online.
        if(PlayerData.GetCurrentHearts() <= 0 && PlayerData.dailyVideoHeart < GameConstants.DAILY_VIDEOS_HEARTS && Application.internetReachability != NetworkReachability.NotReachable)
        { AdmobMananger.Instance.RequestRewarded(VideoRewardedType.Hearts); }

        // When a coins video is due and ready on a try that would also show an interstitial,
        // gameTrys is decremented. With an interval above 1, this moves the count off the
        // interstitial turn checked below.
        if(PlayerData.gameComplete % GameConstants.LEVELS_BETWEEN_COINS_VIDEOS == 0 && PlayerData.dailyVideoCoins < GameConstants.DAILY_VIDEOS_COINS && Application.internetReachability != NetworkReachability.NotReachable && AdmobMananger.Instance.RewardedReady(VideoRewardedType.Coins) && PlayerData.gameTrys % GameConstants.LEVELS_BETWEEN_INTERSTICIAL_VIDEOS == 0 ) { PlayerData.gameTrys--; }

        // Interstitials are only considered after a minimum number of sessions or when rateMeBlock
        // is set. Every branch ends by loading the scene, either directly or as the callback after
        // the ad.
        if (PlayerData.firebaseSessions >= GameConstants.INTERSTICIAL_MININAL_SESSION || PlayerData.rateMeBlock)
        {
            if (PlayerData.gameTrys % GameConstants.LEVELS_BETWEEN_INTERSTICIAL_VIDEOS == 0 && admobMananger.InterstitialReady() && Application.internetReachability != NetworkReachability.NotReachable)
            { admobMananger.ShowInterstitialWithCallback(VideoInterstitialType.GameOver, LoadScene); }
            else { LoadScene(); }
        }
        else { LoadScene(); }
    }

    public void PauseGame()
    {
        // Toggles on the exact value 1. Any other scale, including 0 set by win or lose, takes the
        // resume branch and becomes 1.
        if(Time.timeScale == 1)
        {
            Time.timeScale = 0;
            audioManager.PauseMusic();
            audioManager.PauseSfx();

            OnLevelPause();
        }
        else
        {
            Time.timeScale = 1;
            audioManager.ResumeMusic();
            audioManager.ResumeSfx();

            OnLevelUnpause();
        }
    }

    public void CloseRestaurant(bool close)
    {
        closeBanner.SetActive(close);
    }

    public void OnPauseButton()
    {
        audioManager.PlayUiClip(clickSound);
        // Only shows the panel. Time is not changed here.
        pausePanel.SetActive(true);
    }

    private void OnNoPowerUpInstantCook()
    {
        // Opens the shop preset to the power-up that ran out. The other two handlers do the same
        // for their own item.
        inGameShop.gameObject.SetActive(true);
        inGameShop.SetRewardType(HardCurrencyItemType.InstantCook);
    }

    private void OnNoPowerUpMultiplieCost()
    {
        inGameShop.gameObject.SetActive(true);
        inGameShop.SetRewardType(HardCurrencyItemType.MultiplieCoins);
    }

    private void OnNoPowerUpNoBurn()
    {
        inGameShop.gameObject.SetActive(true);
        inGameShop.SetRewardType(HardCurrencyItemType.NoBurn);
    }

    private void OnNoInternet()
    {
        noInternetPanel.SetActive(true);
    }
}
