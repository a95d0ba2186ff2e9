using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using TMPro;


/// <summary>
///  Manage a Purchase Product.
/// </summary>
[RequireComponent(typeof(Button))]
public class HardCurrencyProduct : MonoBehaviour
{
    public static event System.Action OnInitPurchase = delegate () { };
    public static event System.Action OnNoInternet = delegate () { };
    /// <summary>
    ///  Store Product Name.
    /// </summary>
    [SerializeField] private string productName;

    /// <summary>
    ///  Product Price Text.
    /// </summary>
    [SerializeField] private TextMeshProUGUI productPrice;

    /// <summary>
    ///  Buy item.
    /// </summary>
    [Space]
    [SerializeField] private ItemShopPurchase itemShopPurchase;

    /// <summary>
    ///  Moving animation.
    /// </summary>
    private Animator animator;

    /// <summary>
    ///  IAP Manager.
    /// </summary>
    private IAPManager iapManager;

    /// <summary>
    ///  Product Metadata with all data.
    /// </summary>
    private ProductMetadata productMetadata;

    /// <summary>
    ///  Click on the purchase button, flag to prevent double click.
    /// </summary>
    private bool click;

    /// <summary>
    ///  Set the objects that are not in Awake().
    /// </summary>
    private void OnEnable()
    {
        // References and price are read on each enable, so the price label follows the store's
        // current data.
        iapManager = IAPManager.Instance;
        animator = GetComponent<Animator>();
        click = false;
        productPrice.text = iapManager.GetProductPrice(productName);
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;
        IAPManager.OnPurchaseFail += OnPurchaseFailed;
    }

    /// <summary>
    ///  Unsubscribe from the purchase events.
    /// </summary>
    private void OnDisable()
    {
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;
        IAPManager.OnPurchaseFail -= OnPurchaseFailed;
    }

    /// <summary>
    ///  Buy Method.
    /// </summary>
    public void OnBuyProduct()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            OnNoInternet();
        }
        else
        {
            // click blocks a second request until the purchase completes its spawn or fails.
            if (!click)
            {
                iapManager.BuyConsumable(productName);
                animator.SetTrigger("Click");
                click = true;
                OnInitPurchase();
            }
        }
    }

    /// <summary>
    ///  Spawn rollers with a delay in seconds.
    /// </summary>
    /// <param name="rollers"> Number of rollers to spawn.</param>
    private void OnPurchaseCompleted(int rollers)
    {
        // Completion events reach every enabled product; only the one that started the purchase
        // spawns rollers.
        if (click)
        {
            StartCoroutine(ItemSpawn(rollers));
        }
    }

    private void OnPurchaseFailed()
    {
        click = false;
    }

    /// <summary>
    ///  Spawn rollers with a delay in seconds.
    /// </summary>
    /// <param name="rollers"> Number of rollers to spawn.</param>
    /// <returns>Number of rollers to spawn.</returns>
    private IEnumerator ItemSpawn(int rollers)
    {
        // One icon per 100 rollers, held between 3 and 10: 250 gives 3, 600 gives 6, 2000 gives
        // 10.
        int spawnRollers = Mathf.Clamp(rollers / 100, 3, 10);
        for (int i = 0; i < spawnRollers; i++)
        {
            ItemShopPurchase item = Instantiate(itemShopPurchase, transform);
            item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.Rollers);
            yield return new WaitForSeconds(0.1f);
        }
        // Cleared only after the last icon, so the button stays blocked while they spawn.
        click = false;
    }
}
