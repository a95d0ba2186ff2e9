using UnityEngine;
using TMPro;

/// <summary>
///  Manage the PresentPanel panel.
/// </summary>
public class PresentPanel : Panel
{
    public static event System.Action OnPurchaseMake = delegate () { };
    public static event System.Action OnPresentIncrease = delegate () { };
    public static event System.Action OnPresentReset = delegate () { };
    /// <summary>
    ///  Refereces to other object.
    /// </summary>
    [SerializeField] private QuickRollersShop quickRollersShop;

    /// <summary>
    /// Indexed by cocktailQuantityLevel: increasePrice needs maxIncreaseQuantity entries and
    /// spawnCocktails one more.
    /// </summary>
    [SerializeField] private int[] increasePrice;
    [SerializeField] private int[] spawnCocktails;
    [SerializeField] private int maxIncreaseQuantity = 6;

    /// <summary>
    ///  Main Panel.
    /// </summary>
    [Header("Main Panel")]
    [SerializeField] private GameObject mainPanel;
    [SerializeField] private TextMeshProUGUI timeText;
    [SerializeField] private TextMeshProUGUI buttonCostText;

    /// <summary>
    ///  Sub Panel.
    /// </summary>
    [Header("Sub Panel")]
    [SerializeField] private GameObject subPanel;
    [SerializeField] private TextMeshProUGUI barIncreaseText;
    [SerializeField] private TextMeshProUGUI buttonCostIncreaseText;
    [SerializeField] private TextMeshProUGUI descriptionText;
    [SerializeField] private Animator increaseBar;

    /// <summary>
    ///  Audio
    /// </summary>
    [Header("Audio")]
    [SerializeField] private AudioClip clickMain;

    /// <summary>
    ///  Flag for block the purchase when an animation is running.
    /// </summary>
    private bool blockPanelPurchase;
    /// <summary>
    ///  Price for reset the cocktail present timer.
    /// </summary>
    private int resetPresentPrice;

    /// <summary>
    ///  References to the Present elements.
    /// </summary>
    private Animator animatorSubPanel;
    /// <summary>
    ///  Audio.
    /// </summary>
    private AudioManager audioManager;

    /// <summary>
    ///  Set objects.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        animatorSubPanel = subPanel.GetComponent<Animator>();
        audioManager = AudioManager.Instance;
    }

    /// <summary>
    ///  Subscribe the event OnAnimationFinish and update objects.
    /// </summary>
    private void OnEnable()
    {
        PresentPanelBarAnimation.OnAnimationFinish += OnAnimationFinished;
        descriptionText.text = Localization.GetString(PlayerData.gameLanguage, "World_Present_IncreaseQuantity");
        buttonCostText.text = CalculateResetPresentPrice().ToString();
        // At max level the sub panel is hidden and the main panel moved to the horizontal centre.
        if (PlayerData.cocktailQuantityLevel < maxIncreaseQuantity)
        {
            // The bar's Level parameter is always one above cocktailQuantityLevel.
            increaseBar.SetInteger("Level", PlayerData.cocktailQuantityLevel + 1);
            UpdateIncreaseText();
        }
        else
        {
            RectTransform rt = mainPanel.transform.GetComponent<RectTransform>();
            rt.anchoredPosition = new Vector2(0f, rt.anchoredPosition.y);
            subPanel.SetActive(false);
        }
    }

    /// <summary>
    ///  Unsubscribe the event OnAnimationFinish.
    /// </summary>
    private void OnDisable()
    {
        PresentPanelBarAnimation.OnAnimationFinish -= OnAnimationFinished;
    }

    /// <summary>
    /// Update the increase text and price with the correct value.
    /// </summary>
    private void UpdateIncreaseText()
    {
        if (PlayerData.cocktailQuantityLevel < maxIncreaseQuantity)
        {
            // Shows the gain of the next level, e.g. spawnCocktails 3 then 5 gives "+2".
            barIncreaseText.text = "+" + (spawnCocktails[PlayerData.cocktailQuantityLevel + 1] - spawnCocktails[PlayerData.cocktailQuantityLevel]);
            buttonCostIncreaseText.text = increasePrice[PlayerData.cocktailQuantityLevel].ToString();
        }
        // Purchases reopen only here, after the bar animation ends.
        blockPanelPurchase = false;
    }

    /// <summary>
    ///  Return the price for skip the remaining time of the cocktail present.
    /// </summary>
    /// <returns> Remaining price.</returns>
    private int CalculateResetPresentPrice()
    {
        System.DateTime targetDate = System.DateTime.FromBinary(PlayerData.shotReward);
        // Cost is 5 rollers per started 30 minutes left: 61 minutes is 3 blocks, 15 rollers; a
        // past target gives zero or less.
        int blocks = Mathf.CeilToInt((float)targetDate.Subtract(System.DateTime.Now).TotalMinutes / 30f);
        resetPresentPrice = blocks * 5;
        return resetPresentPrice;
    }

    private void DisablePanel()
    {
        animator.SetTrigger("PanelOut");
        if (subPanel.activeInHierarchy)
        {
            animatorSubPanel.SetTrigger("PanelOut");
        }
        audioManager.PlayUiClip(clickMain);
    }

    /// <summary>
    ///  Set the text value.
    /// </summary>
    /// <param name="time">Time to upadte.</param>
    public void SetText(string time)
    {
        timeText.text = time;
        audioManager.PlayUiClip(clickMain);

    }
    /// <summary>
    ///  Disable panel and reset the state.
    /// </summary>
    public override void OnClickDisable()
    {
        DisablePanel();
    }

    /// <summary>
    /// Increase the quantity of the cocktail that spawn every 24 hours.
    /// </summary>
    public void OnIncreaseCocktailsQuantity()
    {
        // blockPanelPurchase stops a second buy while the bar animation runs.
        if (!blockPanelPurchase && PlayerData.cocktailQuantityLevel < maxIncreaseQuantity)
        {
            if (PlayerData.totalRollers >= increasePrice[PlayerData.cocktailQuantityLevel])
            {
                blockPanelPurchase = true;
                PlayerData.totalRollers -= increasePrice[PlayerData.cocktailQuantityLevel];
                // The level is raised first, so the bar gets new level + 1 and spawnCocktails is
                // read at the new level.
                increaseBar.SetInteger("Level", ++PlayerData.cocktailQuantityLevel + 1);
                PlayerData.spawnCocktails = spawnCocktails[PlayerData.cocktailQuantityLevel];
                OnPurchaseMake();
                OnPresentIncrease();
            }
            else
            {
                quickRollersShop.gameObject.SetActive(true);
                quickRollersShop.Source = "IncreaseCocktailsQuantity";
            }
        }
    }

    /// <summary>
    /// Reset the time of the cocktail present spawn;
    /// </summary>
    public void OnResetPresentTime()
    {
        // Uses the price cached when the panel was enabled, not one recomputed now.
        if (PlayerData.totalRollers >= resetPresentPrice)
        {
            PlayerData.totalRollers -= resetPresentPrice;
            // Zero clears the stored present target time.
            PlayerData.shotReward = 0;
            OnPurchaseMake();
            OnPresentReset();
            DisablePanel();
        }
        else
        {
            quickRollersShop.gameObject.SetActive(true);
            quickRollersShop.Source = "ResetPresentTime";
        }
    }

    /// <summary>
    /// Animation end method.
    /// </summary>
    private void OnAnimationFinished()
    {
        UpdateIncreaseText();
    }
}
