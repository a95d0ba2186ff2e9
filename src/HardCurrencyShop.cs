/*
 * Drives the shop panel with two tabs, boost items and roller packs. Each tab call shows one panel
 * and recolors both tab buttons to mark the selected one. While enabled, it listens to
 * HardCurrencyProduct and IAPManager purchase events: it shows a loading object when a purchase
 * starts, then a result panel with a localized success or cancel message. OnOpenRollersPanel is
 * raised at most once per enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TMPro;

/// <summary>
///  Manage a HardCurrencyShop panel.
/// </summary>
public class HardCurrencyShop : Panel
{
    public static event System.Action OnOpenRollersPanel = delegate () { };
    /// <summary>
    ///  Boost.
    /// </summary>
    [Header("Boost")]
    [SerializeField] private GameObject boostPanel;
    [SerializeField] private Image boostImage;
    [SerializeField] private Image boostIcon;
    [SerializeField] private TextMeshProUGUI boostText;

    /// <summary>
    ///  Rolls.
    /// </summary>
    [Header("Rolls")]
    [SerializeField] private GameObject rollsPanel;
    [SerializeField] private Image rollsImage;
    [SerializeField] private Image rollsIcon;
    [SerializeField] private TextMeshProUGUI rollsText;

    /// <summary>
    ///  Art
    /// </summary>
    [Header("Art")]
    [SerializeField] private Color selectedColorPanel;
    [SerializeField] private Color unselectedColorPanel;
    [Space]
    [SerializeField] private Color selectedColor;
    [SerializeField] private Color unselectedColor;

    /// <summary>
    ///  Purchase panel.
    /// </summary>
    [Header("PurchasePanel")]
    [SerializeField] private GameObject purchasePanel;
    [SerializeField] private TextMeshProUGUI purchaseText;
    [Space]
    [SerializeField] private GameObject purchaseLoading;

    /// <summary>
    ///  Audio
    /// </summary>
    [Header("Audio")]
    [SerializeField] private AudioClip clickSound;

    /// <summary>
    ///  Open only one time the rollers panel, because different ItemShops can open this panel.
    /// </summary>
    private bool openRollersPanel;
    /// <summary>
    ///  Audio
    /// </summary>
    private AudioManager audioManager;

    protected override void Awake()
    {
        base.Awake();
        audioManager = AudioManager.Instance;
    }

    private void OnEnable()
    {
        // Resetting the flag here lets OnOpenRollersPanel fire again after the shop is reopened.
        openRollersPanel = false;
        HardCurrencyProduct.OnInitPurchase += OnInitPurchased;
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;
        IAPManager.OnPurchaseFail += OnPurchaseFailed;
        // Hides any result left from a previous visit; purchaseLoading is not reset here.
        purchasePanel.SetActive(false);
    }

    private void OnDisable()
    {
        // Removes the same three handlers so that a hidden shop does not react to purchases.
        HardCurrencyProduct.OnInitPurchase -= OnInitPurchased;
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;
        IAPManager.OnPurchaseFail -= OnPurchaseFailed;
    }

    /// <summary>
    ///  Panel customization.
    /// </summary>
    private void BoostPanel()
    {
        boostPanel.SetActive(true);
        rollsPanel.SetActive(false);

        // The selected tab gets selectedColorPanel on its background and selectedColor on its text
        // and icon; the other tab gets the unselected pair.
        boostImage.color = selectedColorPanel;
        boostText.color = selectedColor;
        boostIcon.color = selectedColor;
        rollsImage.color = unselectedColorPanel;
        rollsText.color = unselectedColor;
        rollsIcon.color = unselectedColor;
    }

    /// <summary>
    ///  Panel customization.
    /// </summary>
    private void RollersPanel()
    {
        // Several entry points can open this tab, so the flag limits the event to one call until
        // OnEnable resets it.
        if (!openRollersPanel)
        {
            openRollersPanel = true;
            OnOpenRollersPanel();
        }
        boostPanel.SetActive(false);
        rollsPanel.SetActive(true);

        boostImage.color = unselectedColorPanel;
        boostText.color = unselectedColor;
        boostIcon.color = unselectedColor;
        rollsImage.color = selectedColorPanel;
        rollsText.color = selectedColor;
        rollsIcon.color = selectedColor;
    }

    /// <summary>
    ///  Set Boost Panel.
    /// </summary>
    public void OpenBoostPanel()
    {
        // Unlike OnClickBoost, this opens the tab without the click sound.
        BoostPanel();
    }

    /// <summary>
    ///  Set Rollers Panel.
    /// </summary>
    public void OpenRollersPanel()
    {
        RollersPanel();
    }

    /// <summary>
    ///  Set the Boost Panel.
    /// </summary>
    public void OnClickBoost()
    {
        BoostPanel();
        audioManager.PlayUiClip(clickSound);
    }

    /// <summary>
    ///  Set the Rollers Panel.
    /// </summary>
    public void OnClickRolls()
    {
        RollersPanel();
        audioManager.PlayUiClip(clickSound);
    }

    private void OnInitPurchased()
    {
        // Stays visible until IAPManager reports completion or failure.
        purchaseLoading.SetActive(true);
    }

    private void OnPurchaseCompleted(int rollers)
    {
        purchaseLoading.SetActive(false);
        purchasePanel.SetActive(true);
        // The rollers count sits between two localized strings; for example, 500 gives the
        // Global_Purchase text, then " 500 ", then the Global_Rollers text.
        purchaseText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Purchase") + " " + rollers + " " + Localization.GetString(PlayerData.gameLanguage, "Global_Rollers");
    }

    private void OnPurchaseFailed()
    {
        purchaseLoading.SetActive(false);
        purchasePanel.SetActive(true);
        // Every failure reported by IAPManager shows the same cancel message.
        purchaseText.text = Localization.GetString(PlayerData.gameLanguage, "Global_CancelPurchase");
    }
}
