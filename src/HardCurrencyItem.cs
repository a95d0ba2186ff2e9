/*
 * Sells one shop item for rollers, with the item type chosen in the Inspector. On enable it looks
 * up that type's cost and pack size in the GameController's HardCurrencyShop data, then shows the
 * cost and the player's current stock. A click with enough rollers adds the pack to the matching
 * PlayerData counter, deducts the cost, refreshes the text, raises OnItemBuy and flies three
 * purchase icons toward the state bar or the shop button. Without enough rollers, it opens
 * quickRollersShop if the item is shown as enabled. Four of the types must also be unlocked in
 * PlayerData before they display a count or can be bought.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
///  Manage a HardCurrencyItem.
/// </summary>
public class HardCurrencyItem : MonoBehaviour
{
    /// <summary>
    /// Raised once after each successful purchase, with the type that was bought.
    /// </summary>
    public static event System.Action<HardCurrencyItemType> OnItemBuy = delegate (HardCurrencyItemType a) { };
    /// <summary>
    ///  Refereces to others objects.
    /// </summary>
    [SerializeField] private QuickRollersShop quickRollersShop;

    /// <summary>
    ///  Flag to select the item type.
    /// </summary>
    [Space]
    [SerializeField] private HardCurrencyItemType hardCurrencyItemType;

    /// <summary>
    ///  Text with the quantity of the item to buy.
    /// </summary>
    [SerializeField] private Text itemQuantityText;

    /// <summary>
    ///  Text with the cost of the item.
    /// </summary>
    [SerializeField] private TextMeshProUGUI itemCostText;

    /// <summary>
    ///  Item enable spirte.
    /// </summary>
    [SerializeField] private GameObject enable;
    /// <summary>
    ///  Item disable sprite.
    /// </summary>
    [SerializeField] private GameObject disable;

    /// <summary>
    ///  Buy item.
    /// </summary>
    [Space]
    [SerializeField] private ItemShopPurchase itemShopPurchase;

    /// <summary>
    ///  Cost of the item.
    /// </summary>
    private int itemSellCost;
    /// <summary>
    ///  Quantity of the item.
    /// </summary>
    private int itemQuantity;

    /// <summary>
    ///  Moving animation.
    /// </summary>
    private Animator animator;

    /// <summary>
    ///  GameController.
    /// </summary>
    private GameController gameController;

    /// <summary>
    ///  Set the objects that are not in Start() and get manager references.
    /// </summary>
    private void Awake()
    {
        // Cached in Awake because OnEnable reads its shop data, and Unity runs Awake before
        // OnEnable on the same object.
        gameController = GameController.Instance;
        animator = GetComponent<Animator>();
    }

    /// <summary>
    ///  Set the objects that are not in Awake().
    /// </summary>
    private void OnEnable()
    {
        // The first entry whose type matches wins; if none matches, cost and quantity keep their
        // previous values, which start at zero.
        foreach (HardCurrencyShopSO.HardCurrencyItem item in gameController.HardCurrencyShop.HardCurrencyItems)
        {
            if (item.HardCurrencyItemType == hardCurrencyItemType)
            {
                // RewardCost is the price in rollers; RewardQuantity is how many units one
                // purchase adds.
                itemSellCost = item.RewardCost;
                itemQuantity = item.RewardQuantity;
                break;
            }
        }
        // The cost text is set only here, so a change to the shop data shows only after the object
        // is enabled again.
        itemCostText.text = itemSellCost.ToString();
        UpdateItem();

    }

    /// <summary>
    ///  Update item quantity.
    /// </summary>
    private void UpdateItem()
    {
        // Shows how many of the item the player owns, not the pack size. For the four unlockable
        // types it also swaps the enable and disable objects, and while a type is locked its
        // quantity text is left unchanged. For MoreTime and MoreClients the enable object is never
        // touched here, so its state comes from the scene.
        switch (hardCurrencyItemType)
        {
            case HardCurrencyItemType.MoreTime:
                itemQuantityText.text = PlayerData.addTime.ToString();
                break;
            case HardCurrencyItemType.MoreClients:
                itemQuantityText.text = PlayerData.addClients.ToString();
                break;
            case HardCurrencyItemType.InstantCook:
                if (PlayerData.instacookUnlock)
                {
                    enable.SetActive(true);
                    disable.SetActive(false);
                    itemQuantityText.text = PlayerData.instantCook.ToString();
                }
                else
                {
                    enable.SetActive(false);
                    disable.SetActive(true);
                }
                break;
            case HardCurrencyItemType.NoBurn:
                if (PlayerData.noBurnUnlock)
                {
                    enable.SetActive(true);
                    disable.SetActive(false);
                    itemQuantityText.text = PlayerData.noBurn.ToString();
                }
                else
                {
                    enable.SetActive(false);
                    disable.SetActive(true);
                }
                break;
            case HardCurrencyItemType.MultiplieCoins:
                if (PlayerData.multiplieCoinsUnlock)
                {
                    enable.SetActive(true);
                    disable.SetActive(false);
                    itemQuantityText.text = PlayerData.multiplieCost.ToString();
                }
                else
                {
                    enable.SetActive(false);
                    disable.SetActive(true);
                }
                break;
            case HardCurrencyItemType.FreezeClients:
                if (PlayerData.freezeUnlock)
                {
                    enable.SetActive(true);
                    disable.SetActive(false);
                    itemQuantityText.text = PlayerData.freezeClients.ToString();
                }
                else
                {
                    enable.SetActive(false);
                    disable.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    ///  Sell item to player.
    /// </summary>
    private void SellItem()
    {
        // Each branch adds itemQuantity to one PlayerData counter and subtracts itemSellCost from
        // totalRollers; for example, a pack at cost 50 bought with 120 rollers leaves 70. A locked
        // unlockable type, or a type with no case here, changes nothing, raises no event and
        // spawns no icons. OnClickItem has already checked that the player can pay.
        switch (hardCurrencyItemType)
        {
            case HardCurrencyItemType.MoreTime:
                PlayerData.addTime += itemQuantity;
                PlayerData.totalRollers -= itemSellCost;
                UpdateItem();
                OnItemBuy.Invoke(hardCurrencyItemType);
                StartCoroutine(ItemSpawn());
                break;
            case HardCurrencyItemType.MoreClients:
                PlayerData.addClients += itemQuantity;
                PlayerData.totalRollers -= itemSellCost;
                UpdateItem();
                OnItemBuy.Invoke(hardCurrencyItemType);
                StartCoroutine(ItemSpawn());
                break;
            case HardCurrencyItemType.InstantCook:
                if (PlayerData.instacookUnlock)
                {
                    PlayerData.instantCook += itemQuantity;
                    PlayerData.totalRollers -= itemSellCost;
                    UpdateItem();
                    OnItemBuy.Invoke(hardCurrencyItemType);
                    StartCoroutine(ItemSpawn());
                }
                break;
            case HardCurrencyItemType.NoBurn:
                if (PlayerData.noBurnUnlock)
                {
                    PlayerData.noBurn += itemQuantity;
                    PlayerData.totalRollers -= itemSellCost;
                    UpdateItem();
                    OnItemBuy.Invoke(hardCurrencyItemType);
                    StartCoroutine(ItemSpawn());
                }
                break;
            case HardCurrencyItemType.MultiplieCoins:
                if (PlayerData.multiplieCoinsUnlock)
                {
                    PlayerData.multiplieCost += itemQuantity;
                    PlayerData.totalRollers -= itemSellCost;
                    UpdateItem();
                    OnItemBuy.Invoke(hardCurrencyItemType);
                    StartCoroutine(ItemSpawn());
                }
                break;
            case HardCurrencyItemType.FreezeClients:
                if (PlayerData.freezeUnlock)
                {
                    PlayerData.freezeClients += itemQuantity;
                    PlayerData.totalRollers -= itemSellCost;
                    UpdateItem();
                    OnItemBuy.Invoke(hardCurrencyItemType);
                    StartCoroutine(ItemSpawn());
                }
                break;
        }
    }

    /// <summary>
    ///  Spawn rollers with a delay in seconds.
    /// </summary>
    /// <returns>Delay in seconds.</returns>
    private IEnumerator ItemSpawn()
    {
        // Three icons spawn as children of this item, 0.1 seconds apart, so the last one appears
        // 0.2 seconds after the first.
        for (int i = 0; i < 3; i++)
        {
            ItemShopPurchase item = Instantiate(itemShopPurchase, transform);
            // Rollers icons fly to the rollers counter on the state bar; all other types fly to
            // the shop button.
            if (hardCurrencyItemType == HardCurrencyItemType.Rollers)
            {
                item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), hardCurrencyItemType);
            }
            else
            {
                item.InitShoItem(WorldInterfaceManager.Instance.ShopButton.transform.position, hardCurrencyItemType);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    ///  Buy or Sell methods depending of the item type.
    /// </summary>
    public void OnClickItem()
    {
        // An equal balance is enough: with a cost of 50 and 50 rollers the purchase goes through
        // and leaves zero.
        if (PlayerData.totalRollers >= itemSellCost)
        {
            SellItem();
        }
        else
        {
            // A locked item, with its disable object shown, does not open the rollers shop.
            if (enable.activeSelf)
            {
                quickRollersShop.gameObject.SetActive(true);
                // Tells the quick shop which item type opened it, passed as the enum name.
                quickRollersShop.Source = hardCurrencyItemType.ToString();
            }

        }
        // Plays for every click, whether or not a purchase went through.
        animator.SetTrigger("Click");
    }
}
