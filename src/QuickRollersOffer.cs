/*
 * Fills one shop offer card from a product id, taking the store price from IAPManager and the
 * quantity and sprite from the hard-currency catalogue. On buy, it raises OnNoInternet when
 * offline or forwards the id to the parent QuickRollersShop.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class QuickRollersOffer : MonoBehaviour {

    [Header ("Graphics")]
    [SerializeField] private TextMeshProUGUI productPrice;
    [SerializeField] private TextMeshProUGUI productQuantity;
    [SerializeField] private Image productImage;

    [Header ("Objects")]
    [SerializeField] private GameObject infoBanner;

    public static event System.Action OnNoInternet = delegate { };

    private IAPManager iapManager;
    private GameController gameController;
    private QuickRollersShop quickRollersShop;
    private string productName;

    public void InitOffer (string productName) {

        this.productName = productName;

        // The card must be instantiated under a QuickRollersShop, since OnBuyProduct calls that
        // shop through this reference.
        quickRollersShop = GetComponentInParent<QuickRollersShop> ();
        iapManager = IAPManager.Instance;
        gameController = GameController.Instance;

        productPrice.text = iapManager.GetProductPrice (productName);

        HardCurrencyShopSO.StoreProduct product = gameController.HardCurrencyShop.GetStoreProduct (productName);

        productQuantity.text = product.ProductQuantity.ToString ();
        productImage.sprite = product.ProductSprite;

        // The banner shows only when the id's last character is "0".
        infoBanner.SetActive (productName.Substring (productName.Length - 1, 1) == "0");

    }

    public void OnBuyProduct () {

        if (Application.internetReachability == NetworkReachability.NotReachable) {
            OnNoInternet.Invoke ();
        } else {
            quickRollersShop.BuyProduct (productName);
        }

    }

}
