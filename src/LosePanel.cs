/*
 * Fills the failure panel once at Start. For each objective the current level defines (coins,
 * dishes, tips, and combos when that row exists), it shows progress as a slider, a count and a
 * done or not-done mark. It then shows an icon and localized text for the reason the level was
 * lost. Progress counts come from the GameManager, while targets and the loss reason come from the
 * level and the GameController. The back button loads the world view, and only the first click
 * does so.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LosePanel : MonoBehaviour
{
    [Header("Coins")]
    [SerializeField] GameObject coinsObjetive;
    [SerializeField] GameObject coinsTime;
    [SerializeField] Text coinsTimeText;
    [SerializeField] Slider coinsSlider;
    [SerializeField] Text coinsText;
    [SerializeField] Image coinsCheck;
    [Header("Dish")]
    [SerializeField] GameObject dishObjetive;
    [SerializeField] GameObject dishTime;
    [SerializeField] Text dishTimeText;
    [SerializeField] Slider dishSlider;
    [SerializeField] Text dishText;
    [SerializeField] Image dishCheck;
    [Header("Tip")]
    [SerializeField] GameObject tipObjetive;
    [SerializeField] GameObject tipTime;
    [SerializeField] Text tipTimeText;
    [SerializeField] Slider tipSlider;
    [SerializeField] Text tipText;
    [SerializeField] Image tipCheck;
    [Header("Combos")]
    [SerializeField] GameObject combosObjetive;
    [SerializeField] GameObject combosTime;
    [SerializeField] Text combosTimeText;
    [SerializeField] Slider combosSlider;
    [SerializeField] Text combosText;
    [SerializeField] Image combosCheck;
    [Header("Lose Reason")]
    [SerializeField] GameObject loseReason;
    [SerializeField] Image loseIcon;
    [SerializeField] Text loseText;

    [Header("Art")]
    [SerializeField] Sprite completeSprite;
    [SerializeField] Sprite uncompleteSprite;
    [Space]
    [SerializeField] Sprite timeSprite;
    [SerializeField] Sprite clientCantGosprite;
    [SerializeField] Sprite noBurnSprite;
    [SerializeField] Sprite garbageSprite;
    
    [Header("Localization")]
    [SerializeField] string loseTime;
    [SerializeField] string loseClientCantGo;
    [SerializeField] string loseNoBurn;
    [SerializeField] string loseGarbage;

    [Header("Audio")]
    [SerializeField] AudioClip loseGameSound;
    [SerializeField] AudioClip clickStarLevelSound;

    private GameInterfaceManager gameInterfaceManager;
    private GameController gameController;
    private AudioManager audioManager;
    private GameManager gameManager;

    private LevelSO currentLevel;
    /// <summary>
    /// Set on the first back click, so repeated clicks do not start a second world load.
    /// </summary>
    private bool goWorldClick;

    private void Start()
    {
        gameInterfaceManager = GameInterfaceManager.Instance;
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;
        gameManager = GameManager.Instance;
        currentLevel = gameController.CurrentLevel;
        goWorldClick = false;

        UpdateObjetives();

        audioManager.PlayUiClip(loseGameSound);
    }

    private void UpdateObjetives()
    {
        // All three timer labels show the level time with an apostrophe suffix, so 90 shows as
        // 90'. The labels are set even when the objective they belong to stays hidden.
        coinsTimeText.text = tipTimeText.text = dishTimeText.text = currentLevel.Time + "'";

        // A target of zero hides the objective and also skips the division below, so the slider
        // ratio never divides by zero.
        coinsObjetive.SetActive(currentLevel.Coins != 0);
        if (currentLevel.Coins != 0)
        {
            coinsTime.SetActive(currentLevel.Time != 0);

            int c = gameManager.LevelCoins;
            int tc = currentLevel.Coins;
            // Example: 30 coins earned against a target of 50 gives a slider value of 0.6, the
            // text 30/50 and the uncomplete sprite; 50 or more coins gives the complete sprite.
            coinsSlider.value = ((float)c) / ((float)tc);
            coinsText.text = c + "/" + tc;
            if (c >= tc)
            {
                coinsCheck.sprite = completeSprite;
            }
            else
            {
                coinsCheck.sprite = uncompleteSprite;
            }
        }

        dishObjetive.SetActive(currentLevel.Dishes != 0);
        if (currentLevel.Dishes != 0)
        {
            dishTime.SetActive(currentLevel.Time != 0);

            int d = gameManager.FinishDishes;
            int td = currentLevel.Dishes;
            dishSlider.value = ((float)d) / ((float)td);
            dishText.text = d + "/" + td;
            if (d >= td)
            {
                dishCheck.sprite = completeSprite;
            }
            else
            {
                dishCheck.sprite = uncompleteSprite;
            }
        }

        tipObjetive.SetActive(currentLevel.Tips != 0);
        if (currentLevel.Tips != 0)
        {
            tipTime.SetActive(currentLevel.Time != 0);

            int t = gameManager.FinishTips;
            int tt = currentLevel.Tips;
            tipSlider.value = ((float)t) / ((float)tt);
            tipText.text = t + "/" + tt;
            if (t >= tt)
            {
                tipCheck.sprite = completeSprite;
            }
            else
            {
                tipCheck.sprite = uncompleteSprite;
            }
        }

        // The combos row is optional in the layout; when its object is null, the whole block is
        // skipped.
        if (combosObjetive != null)
        {
            combosObjetive.SetActive(currentLevel.Combos != 0);
            if (currentLevel.Combos != 0)
            {
                combosTime.SetActive(currentLevel.Time != 0);

                // Combo progress is read from ComboCoins and compared with the level's Combos
                // target, the same way as the rows above.
                int c = gameManager.ComboCoins;
                int tc = currentLevel.Combos;
                combosSlider.value = ((float) c) / ((float) tc);
                combosText.text = c + "/" + tc;
                if (c >= tc)
                {
                    combosCheck.sprite = completeSprite;
                }
                else
                {
                    combosCheck.sprite = uncompleteSprite;
                }
            }
        }      

        // The reason box is shown for any reason other than None. The switch then picks the sprite
        // and the message, using localization keys set in the inspector.
        loseReason.SetActive(gameController.LoseReason != LoseReason.None);
        if (gameController.LoseReason != LoseReason.None)
        {
            switch (gameController.LoseReason)
            {
                case LoseReason.Time:
                    loseIcon.sprite = timeSprite;
                    loseText.text = Localization.GetString(PlayerData.gameLanguage, loseTime);
                    break;
                case LoseReason.ClientCantGo:
                    loseIcon.sprite = clientCantGosprite;
                    loseText.text = Localization.GetString(PlayerData.gameLanguage, loseClientCantGo);
                    break;
                case LoseReason.NoBurn:
                    loseIcon.sprite = noBurnSprite;
                    loseText.text = Localization.GetString(PlayerData.gameLanguage, loseNoBurn);
                    break;
                case LoseReason.Garbage:
                    loseIcon.sprite = garbageSprite;
                    loseText.text = Localization.GetString(PlayerData.gameLanguage, loseGarbage);
                    break;
                // A combo loss hides the reason box again, so no icon or text is shown for it.
                case LoseReason.Combo:
                    loseReason.SetActive(false);
                    break;
                default: break;
            }
        }
    }

    #region BUTTONS

    public void OnBackWorld()
    {
        if (goWorldClick == false)
        {
            goWorldClick = true;
            gameInterfaceManager = GameInterfaceManager.Instance;
            // Time.timeScale is global and persists across scene loads, so it is set back to 1
            // before leaving; otherwise the world would load with time still stopped.
            Time.timeScale = 1f;
            audioManager.PlayUiClip(clickStarLevelSound);
            gameInterfaceManager.LoadWorld();
        }
    }
    #endregion
}
