/*
 * Shows one shop item's current and next-level values and drives its upgrade. A failed coin
 * upgrade opens a subpanel that offers to pay the coin shortfall in rollers. Taking the offer
 * either tops coins up to the cost and upgrades, or sends the player to the quick roller shop.
 * ShopManager's UpgradeRollers and UpgradeCoins are reset when the panel is filled and set again
 * when the offer is made.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : Panel
{
    [SerializeField] TextMeshProUGUI itemName;

    [Header("Cost")]
    [SerializeField] GameObject costPanel;
    [SerializeField] Text currentCost;
    [SerializeField] Text upgradeCost;

    [Header("Quantity")]
    [SerializeField] GameObject quantityPanel;
    [SerializeField] Text currentQuantity;
    [SerializeField] Text upgradeQuantity;
    [SerializeField] Image currentQuantityIcon;
    [SerializeField] Image upgradeQuantityIcon;
    [SerializeField] Sprite[] padlockIcon;

    [Header("Time")]
    [SerializeField] GameObject timePanel;
    [SerializeField] Text currentTime;
    [SerializeField] Text upgradeTime;

    [Header("Roller Panel")]
    [SerializeField] GameObject rollersPanel;
    [SerializeField] TextMeshProUGUI coinsText;
    [SerializeField] TextMeshProUGUI costText;

    private ShopItems currentShopItem;
    private ShopManager shopManager;
    /// <summary>
    /// The roller price of the current shortfall; OnUpdateClick sets it and OnUpdateRollersClick
    /// reads it.
    /// </summary>
    private int rollersToCoins;
    private string coinsString;
    private string costString;

    private void Start()
    {
        // The starting texts are kept as templates with [X] and [Y] placeholders, so each offer
        // fills a fresh copy rather than text that was already replaced.
        coinsString = coinsText.text;
        costString = costText.text;
    }

    private void OnEnable()
    {
        // The roller offer is hidden every time the panel opens.
        rollersPanel.gameObject.SetActive(false);
    }

    public void UpdateItemPanel(ShopItems shopItem, string itemName, int currentCost, int upgradeCost, int currentQuantity, int upgradeQuantity, int currentTime, int upgradeTime)
    {
        shopManager = ShopManager.Instance;
        currentShopItem = shopItem;

        this.itemName.text = Localization.GetString(PlayerData.gameLanguage, itemName);

        //Cost
        costPanel.SetActive(currentCost != 0 && upgradeCost != 0);

        this.currentCost.text = currentCost.ToString();
        this.upgradeCost.text = upgradeCost.ToString();

        //Quantity
        quantityPanel.SetActive(currentQuantity != 0 && upgradeQuantity != 0);

        this.currentQuantity.text = currentQuantity.ToString();
        this.upgradeQuantity.text = upgradeQuantity.ToString();
        // A quantity n uses padlockIcon[n - 1], so any non-zero quantity must be between 1 and the
        // array's length.
        if (currentQuantity != 0)
        { currentQuantityIcon.sprite = padlockIcon[currentQuantity - 1]; }
        if (upgradeQuantity != 0)
        { upgradeQuantityIcon.sprite = padlockIcon[upgradeQuantity - 1]; }

        //Time
        timePanel.SetActive(currentTime != 0 && upgradeTime != 0);

        this.currentTime.text = currentTime.ToString();
        this.upgradeTime.text = upgradeTime.ToString();

        //Rollers;
        shopManager.UpgradeRollers = 0;
        shopManager.UpgradeCoins = shopManager.ItemCost(currentShopItem, shopManager.ItemLevel(currentShopItem));
    }

    public void OnUpdateClick()
    {
        if (!shopManager.UpgradeItem(currentShopItem))
        {
            int upgradeCost = shopManager.ItemCost(currentShopItem, shopManager.ItemLevel(currentShopItem));
            // The coin shortfall is divided by 10 and rounded up: a cost of 250 with 123 coins
            // leaves 127, which gives 12.7 and so 13 rollers.
            rollersToCoins = Mathf.CeilToInt((upgradeCost - PlayerData.GetCoins()) / 10f);
            shopManager.UpgradeRollers = rollersToCoins;
            shopManager.UpgradeCoins = PlayerData.GetCoins();
            rollersPanel.SetActive(true);
            coinsText.text = coinsString.Replace("[X]", PlayerData.GetCoins().ToString()).Replace("[Y]", upgradeCost.ToString());
            costText.text = costString.Replace("[X]", PlayerData.GetCoins().ToString()).Replace("[Y]", rollersToCoins.ToString());
        }
    }

    public void OnUpdateRollersClick()
    {
        if (PlayerData.totalRollers >= rollersToCoins)
        {
            PlayerData.totalRollers -= rollersToCoins;
            int upgradeCost = shopManager.ItemCost(currentShopItem, shopManager.ItemLevel(currentShopItem));
            // Adds exactly the shortfall, so coins equal the cost before UpgradeItem runs; that is
            // 127 coins in the example above.
            upgradeCost -= PlayerData.GetCoins();
            PlayerData.AddCoins(upgradeCost);
            shopManager.UpgradeItem(currentShopItem);
        }
        else
        {
            // With too few rollers, opens the quick roller shop and tags this upgrade as its
            // source.
            shopManager.QuickRollersShop.gameObject.SetActive(true);
            shopManager.QuickRollersShop.Source = "UpgradeShopItem";
        }
    }

    public void OnDisableSubpanel()
    {
        rollersPanel.GetComponent<Animator>().SetTrigger("PanelOut");
    }
}
