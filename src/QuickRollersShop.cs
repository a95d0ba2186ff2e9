/*
 * Panel that sells hard-currency packs. Each enable subscribes to IAPManager purchase events,
 * clears itemID, rebuilds the offer cards for PlayerData.purcharserType and resizes the panel to
 * fit. An offer card calls BuyProduct, which records the id, starts the purchase and shows a
 * loading overlay. The completion or failure event then hides the overlay, shows a result panel
 * and deactivates this panel, which unsubscribes it again.
 */
using TMPro;
using UnityEngine;

public class QuickRollersShop : Panel {

    public static event System.Action<string, string> OnQuickRollersPurchaseComplete = delegate { };
    /// <summary>
    /// Write-only tag sent with itemID in OnQuickRollersPurchaseComplete, so callers must set it
    /// before a purchase completes.
    /// </summary>
    public string Source { set { source = value; } }

    [SerializeField] private RectTransform panel;

    [Header ("PurchasePanel")]
    [SerializeField] private GameObject purchasePanel;
    [SerializeField] private TextMeshProUGUI purchaseText;
    [SerializeField] private Transform offersHolder;
    [SerializeField] private QuickRollersOffer quickRollersOffer;

    [Space]

    [SerializeField] private GameObject purchaseLoading;

    [Header ("Audio")]
    [SerializeField] private AudioClip clickMain;

    private AudioManager audioManager;
    private GameController gameController;
    private IAPManager iapManager;
    private string itemID;
    private string source;

    override protected void Awake () {
        base.Awake ();
        audioManager = AudioManager.Instance;
    }

    private void OnEnable () {
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;
        IAPManager.OnPurchaseFail += OnPurchaseFailed;

        iapManager = IAPManager.Instance;

        itemID = string.Empty;
        InitPanel ();
        audioManager.PlayUiClip (clickMain);
    }

    private void OnDisable () {
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;
        IAPManager.OnPurchaseFail -= OnPurchaseFailed;
    }

    private void InitPanel () {
        gameController = GameController.Instance;

        int offers = 0;
        float padding = 200f;

        // Old cards are destroyed so each enable rebuilds the holder's offers.
        foreach (Transform trans in offersHolder) {
            Destroy (trans.gameObject);
        }

        // Each buyer type maps to fixed catalogue indices: 0 shows 0 and 1, 1 shows 1 to 3, and 2
        // shows 1 and 2. Any other value adds no card and leaves offers at 0.
        switch (PlayerData.purcharserType) {
            case 0:
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[0].ProductId);
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[1].ProductId);
                offers = 2;
                break;
            case 1:
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[1].ProductId);
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[2].ProductId);
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[3].ProductId);
                offers = 3;
                break;
            case 2:
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[1].ProductId);
                Instantiate (quickRollersOffer, offersHolder).InitOffer (gameController.HardCurrencyShop.StoreProducts[2].ProductId);
                offers = 2;
                break;
        }

        // Width is card width times card count plus 200 padding, so three 300-wide cards give
        // 1100; height is kept.
        panel.sizeDelta = new Vector2 (quickRollersOffer.GetComponent<RectTransform> ().sizeDelta.x * offers + padding, panel.sizeDelta.y);
    }

    public void BuyProduct (string productName) {

        itemID = productName;

        iapManager.BuyConsumable (productName);

        purchaseLoading.SetActive (true);
        audioManager.PlayUiClip (clickMain);
    }

    /// <summary>
    /// The roller count comes from the IAP event and is shown between two localized words; itemID
    /// and source then go out to listeners before the panel closes.
    /// </summary>
    private void OnPurchaseCompleted (int rollers) {

        purchaseLoading.SetActive (false);
        purchasePanel.SetActive (true);
        purchaseText.text = Localization.GetString (PlayerData.gameLanguage, "Global_Purchase") + " " + rollers + " " + Localization.GetString (PlayerData.gameLanguage, "Global_Rollers");

        audioManager.PlayUiClip (clickMain);

        OnQuickRollersPurchaseComplete.Invoke (itemID, source);

        gameObject.SetActive (false);
    }

    private void OnPurchaseFailed () {

        purchaseLoading.SetActive (false);
        purchasePanel.SetActive (true);

        purchaseText.text = Localization.GetString (PlayerData.gameLanguage, "Global_CancelPurchase");

        audioManager.PlayUiClip (clickMain);

        // Failure does not clear itemID, so it keeps the last attempted product until the next
        // enable.
        gameObject.SetActive (false);
    }
}
