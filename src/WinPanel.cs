/*
 * Fills the level-complete screen once in Start. It shows progress against each nonzero goal of
 * the current level, the coins, combo, roller and star rewards, and a coin-doubling video button
 * when conditions allow. Video results arrive through static VideoRewardPanel events subscribed
 * while enabled. OnBackWorld returns to the world once and ends the first session when only level
 * 1 is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
public class WinPanel : MonoBehaviour {

    [Header ("Rewards")]
    [Space]

    [Header ("Coins")]
    [SerializeField] private Text coinsText;

    [Header ("Star")]
    [SerializeField] private GameObject star;

    [Header ("Rollers")]
    [SerializeField] private GameObject roller;
    [SerializeField] private Text rollersText;

    [Header ("Combo")]
    [SerializeField] private GameObject combo;
    [SerializeField] private TextMeshProUGUI comboText;

    [Header ("Objetives")]
    [Space]

    [Header ("Coins")]
    [SerializeField] private GameObject coinsObjetive;
    [SerializeField] private GameObject coinsTime;
    [SerializeField] private Text coinsObjetiveText;
    [SerializeField] private Text coinsTimeObjetiveText;

    [Header ("Dish")]
    [SerializeField] private GameObject dishObjetive;
    [SerializeField] private GameObject dishTime;
    [SerializeField] private Text dishText;
    [SerializeField] private Text dishTimeObjetiveText;

    [Header ("Tips")]
    [SerializeField] private GameObject tipObjetive;
    [SerializeField] private GameObject tipTime;
    [SerializeField] private Text tipText;
    [SerializeField] private Text tipTimeObjetiveText;

    [Header ("Combos")]
    [SerializeField] private GameObject combosObjetive;
    [SerializeField] private GameObject combosTime;
    [SerializeField] private Text combosObjetiveText;
    [SerializeField] private Text combosTimeObjetiveText;

    [Space]

    [Header ("VideoReward")]
    [SerializeField] private VideoRewardPanel videoRewardPanel;
    [SerializeField] private GameObject coinsVideoRewardButton;

    [Header ("Audio")]
    [SerializeField] private AudioClip levelCompleteSound;
    [SerializeField] private AudioClip clickStarLevelSound;

    private GameInterfaceManager gameInterfaceManager;
    private GameController gameController;
    private AudioManager audioManager;
    private GameManager gameManager;
    private LevelSO currentLevel;
    /// <summary>
    /// Blocks repeated OnBackWorld clicks so the world is loaded only once.
    /// </summary>
    private bool goWorldClick;

    private void Start () {

        gameInterfaceManager = GameInterfaceManager.Instance;
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;
        gameManager = GameManager.Instance;

        goWorldClick = false;

        // The level is cached once here. The video button then needs a non-event level, a
        // completed-game count that is a multiple of LEVELS_BETWEEN_COINS_VIDEOS (zero counts,
        // since 0 % n is 0), daily coin videos under the cap, a network connection and a loaded
        // rewarded ad.
        currentLevel = gameController.CurrentLevel;

        // Init Video Reward
        coinsVideoRewardButton.SetActive (
            !currentLevel.EventLevel &&
            PlayerData.gameComplete % GameConstants.LEVELS_BETWEEN_COINS_VIDEOS == 0 &&
            PlayerData.dailyVideoCoins < GameConstants.DAILY_VIDEOS_COINS &&
            Application.internetReachability != NetworkReachability.NotReachable &&
            AdmobMananger.Instance.RewardedReady (VideoRewardedType.Coins)
        );

        // Update Objetivos
        UpdateObjetives ();

        // Update Rewards
        UpdateRewards ();

        audioManager.PlayUiClip (levelCompleteSound);
    }

    private void OnEnable () {
        VideoRewardPanel.OnCompleteVideoReward += OnCompleteVideoReward;
        VideoRewardPanel.OnIncompleteVideoReward += OnIncompleteVideoReward;
    }

    private void OnDisable () {
        VideoRewardPanel.OnCompleteVideoReward -= OnCompleteVideoReward;
        VideoRewardPanel.OnIncompleteVideoReward -= OnIncompleteVideoReward;
    }

    private void UpdateObjetives () {

        // COINS
        coinsObjetive.SetActive (currentLevel.Coins != 0);
        // Each goal's timer badge shows whenever the level has a time limit, even if that goal's
        // count is zero; the timer text is the seconds followed by two quotes.
        coinsTime.SetActive (currentLevel.Time != 0f);
        // Texts read achieved over target, so 80 coins earned on a 100-coin goal show "80/100".
        coinsObjetiveText.text = gameManager.LevelCoins + "/" + currentLevel.Coins;
        coinsTimeObjetiveText.text = currentLevel.Time + "''";

        // DISH
        dishObjetive.SetActive (currentLevel.Dishes != 0);
        dishTime.SetActive (currentLevel.Time != 0f);
        dishText.text = gameManager.FinishDishes + "/" + currentLevel.Dishes;
        dishTimeObjetiveText.text = currentLevel.Time + "''";

        // TIPS
        tipObjetive.SetActive (currentLevel.Tips != 0);
        tipTime.SetActive (currentLevel.Time != 0f);
        tipText.text = gameManager.FinishTips + "/" + currentLevel.Tips;
        tipTimeObjetiveText.text = currentLevel.Time + "''";

        // COMBOS
        if (combosObjetive != null) {
            // Combo rows are optional in the layout, so they are filled only when assigned.
            combosObjetive.SetActive (currentLevel.Combos != 0);
            combosTime.SetActive (currentLevel.Time != 0f);
            combosObjetiveText.text = gameManager.ComboCoins + "/" + currentLevel.Combos;
            combosTimeObjetiveText.text = currentLevel.Time + "''";
        }
    }

    private void UpdateRewards () {

        // COINS
        coinsText.text = gameManager.LevelCoins.ToString ();

        // COMBO
        comboText.text = "+" + gameManager.ComboCoins;
        // The combo reward hides when no combo coins were earned, though its text is still set.
        combo.SetActive (gameManager.ComboCoins != 0);

        // ROLLER - STAR
        if (!currentLevel.EventLevel &&
            PlayerData.GetLevel (PlayerData.GetLastLevelClick ()).levelDifficulty <= 4 &&
            !gameController.LastLevelFarmeable
        ) {

            // Rollers pay difficulty minus one: difficulty 3 gives 2, and difficulty 1 gives 0 and
            // hides the roller. Difficulty above 4, event levels and a set LastLevelFarmeable take
            // the else branch, which shows neither roller nor star.
            int rollers = PlayerData.GetLevel (PlayerData.GetLastLevelClick ()).levelDifficulty - 1;
            rollersText.text = rollers.ToString ();
            roller.SetActive (rollers != 0);

            // The star follows the level's TicketLevel flag, and only inside this branch.
            star.SetActive (gameController.CurrentLevel.TicketLevel);

        } else {

            roller.SetActive (false);
            star.SetActive (false);
        }
    }

    public void OnBackWorld () {
        if (!goWorldClick) {

            // Leaving the first level in the first session reports tutorial step 14 and clears
            // firstSession, so InitScene stops routing to the first-session scene.
            if (PlayerData.firstSession && PlayerData.GetLastLevelUnlock () == 1) {
                FirebaseManager.Instance.InitTutorialSteps (14);
                PlayerData.firstSession = false;
            }

            goWorldClick = true;
            Time.timeScale = 1f;

            audioManager.PlayUiClip (clickStarLevelSound);
            gameInterfaceManager.LoadWorld ();
        }
    }

    public void OnEnableVideoRewardPanel () {

        videoRewardPanel.gameObject.SetActive (true);
        audioManager.PlayUiClip (clickStarLevelSound);
        // The panel gets the current level coins as the amount at stake, with the "Global_Coins"
        // key.
        videoRewardPanel.InitPanel (VideoRewardedType.Coins, gameManager.LevelCoins, "Global_Coins");
    }

    private void OnCompleteVideoReward () {
        coinsVideoRewardButton.SetActive (false);
        // Success doubles the coins on both GameManager and GameController and hides the button,
        // so the offer applies once per win screen; 120 coins become 240.
        gameManager.LevelCoins *= 2;
        gameController.LevelCoins *= 2;
        coinsText.text = gameManager.LevelCoins.ToString ();
    }

    private void OnIncompleteVideoReward () {
        // A skipped or failed video also hides the button, with no coins granted.
        coinsVideoRewardButton.SetActive (false);
    }
}
