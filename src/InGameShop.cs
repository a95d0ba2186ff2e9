/*
 * Runs a small panel for buying one power-up with rollers, whose balance is kept in PlayerData. A
 * caller picks the item with SetRewardType, which fills in the name, icon, quantity and cost from
 * the game controller's shop list. OnBuyClick then either adds the quantity to the matching
 * PlayerData counter and deducts the cost, or opens the quick rollers shop. While enabled, the
 * panel listens for completed purchases and refreshes the balance it shows.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;

public class InGameShop : Panel
{
    [SerializeField] TextMeshProUGUI powerUpName;
    [SerializeField] Text powerUpQuantity;
    [SerializeField] TextMeshProUGUI powerUpCost;
    [SerializeField] Image powerUpImage;
    [Space]
    [SerializeField] TextMeshProUGUI rollersBalance;

    [Header("Power Ups Icons")]
    [SerializeField] Sprite moreTimeIcon;
    [SerializeField] Sprite moreClientsIcon;
    [SerializeField] Sprite freezeIcon;
    [SerializeField] Sprite multiplieCoinsIcon;
    [SerializeField] Sprite instantCookIcon;
    [SerializeField] Sprite noBurnIcon;

    /// <summary>
    /// The selected item. The cost and quantity below are copied from the shop entry that matches
    /// it; if no entry matches, they keep the values from the previous selection.
    /// </summary>
    HardCurrencyItemType hardCurrencyItemType;
    int rewardCost;
    int rewardQuantity;
    GameController gameController;
    GameInterfaceManager gameInterfaceManager;

    /// <summary>
    /// Raised after each purchase, always with None as the argument. The empty delegate lets it be
    /// invoked with no null check even when nothing has subscribed.
    /// </summary>
    public static event Action<HardCurrencyItemType> OnShopBuy = delegate { };

    protected override void Awake()
    {
        base.Awake();
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
    }

    private void OnEnable()
    {
        // The handler is attached only while the panel is enabled, and OnDisable removes it, so
        // the static event stops calling a panel that is hidden.
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;
    }

    private void OnDisable()
    {
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;
    }

    private void InitPanel()
    {
        // The localization key is built from the enum name; for example, MoreTime gives
        // Global_MoreTime.
        powerUpName.text = Localization.GetString(PlayerData.gameLanguage, "Global_" + hardCurrencyItemType.ToString());

        switch (hardCurrencyItemType)
        {
            case HardCurrencyItemType.MoreTime:
                powerUpImage.sprite = moreTimeIcon;
                break;
            case HardCurrencyItemType.MoreClients:
                powerUpImage.sprite = moreClientsIcon;
                break;
            case HardCurrencyItemType.FreezeClients:
                powerUpImage.sprite = freezeIcon;
                break;
            case HardCurrencyItemType.MultiplieCoins:
                powerUpImage.sprite = multiplieCoinsIcon;
                break;
            case HardCurrencyItemType.InstantCook:
                powerUpImage.sprite = instantCookIcon;
                break;
            case HardCurrencyItemType.NoBurn:
                powerUpImage.sprite = noBurnIcon;
                break;
            default:
                break;
        }

        // Takes the first entry whose type matches; the break stops there even if later entries
        // share that type.
        foreach (HardCurrencyShopSO.HardCurrencyItem item in gameController.HardCurrencyShop.HardCurrencyItems)
        {
            if (item.HardCurrencyItemType == hardCurrencyItemType)
            {
                rewardCost = item.RewardCost;
                rewardQuantity = item.RewardQuantity;
                break;
            }
        }

        // The TextMeshPro sprite tag draws the currency icon after the number, at a fixed
        // rich-text size.
        rollersBalance.text = Localization.GetString(PlayerData.gameLanguage, "Global_Rollers") + ": " + PlayerData.totalRollers + "<size=55><sprite=\"B05_prop_RodilloIcon_01\" index=0></size>";
        powerUpQuantity.text = "x" + rewardQuantity;
        powerUpCost.text = rewardCost + "<size=60><sprite=\"B05_prop_RodilloIcon_01\" index=0></size>";
    }

    private void BuyReward()
    {
        switch (hardCurrencyItemType)
        {
            case HardCurrencyItemType.MoreTime:
                PlayerData.addTime += rewardQuantity;
                break;
            case HardCurrencyItemType.MoreClients:
                PlayerData.addClients += rewardQuantity;
                break;
            case HardCurrencyItemType.FreezeClients:
                PlayerData.freezeClients += rewardQuantity;
                break;
            case HardCurrencyItemType.MultiplieCoins:
                PlayerData.multiplieCost += rewardQuantity;
                break;
            case HardCurrencyItemType.InstantCook:
                PlayerData.instantCook += rewardQuantity;
                break;
            case HardCurrencyItemType.NoBurn:
                PlayerData.noBurn += rewardQuantity;
                break;
            default:
                break;
        }

        // The cost is taken off after the reward is granted; OnBuyClick has already checked that
        // the balance covers it.
        PlayerData.totalRollers -= rewardCost;
        OnShopBuy(HardCurrencyItemType.None);
        gameObject.SetActive(false);
    }

    public void SetRewardType(HardCurrencyItemType hardCurrencyItemType)
    {
        this.hardCurrencyItemType = hardCurrencyItemType;
        InitPanel();
    }

    public void OnBuyClick()
    {
        // Example: with 50 rollers and a cost of 30, the reward is bought and 20 rollers remain.
        // With 20 rollers, the quick rollers shop opens instead, and its Source records the item
        // name, such as FreezeClients.
        if (PlayerData.totalRollers >= rewardCost)
        {
            BuyReward();
        }
        else
        {
            GameInterfaceManager.Instance.QuickRollersShop.gameObject.SetActive(true);
            GameInterfaceManager.Instance.QuickRollersShop.Source = hardCurrencyItemType.ToString();
        }
        gameInterfaceManager.PlayClick();
    }

    private void OnPurchaseCompleted(int rollers)
    {
        // The rollers argument is not used; the new balance is read back from PlayerData.
        rollersBalance.text = Localization.GetString(PlayerData.gameLanguage, "Global_Rollers") + ": " + PlayerData.totalRollers + "<size=55><sprite=\"B05_prop_RodilloIcon_01\" index=0></size>";
    }
}
