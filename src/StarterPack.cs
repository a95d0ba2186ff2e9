/*
 * Shows the starter pack offer. On enable it subscribes to IAP purchase completion, writes the
 * discount and store price, and runs a countdown, refreshed each second, that ends three days
 * after the pack's first day. Buying goes through the IAP manager. When the purchase completes,
 * two coroutines spawn reward items 0.1 s apart and mark the pack as bought. Each waits for both
 * to finish before closing through DisablePanel, which raises OnInitStarterPack and plays the out
 * animation. OnDisable unsubscribes and stops the countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class StarterPack : Panel
{
    public static event Action OnInitStarterPack = delegate { };
    /// <summary>
    /// Product id passed to the IAP manager for both the price lookup and the purchase.
    /// </summary>
    [SerializeField] string productName;
    [SerializeField] TextMeshProUGUI discountText;
    [SerializeField] TextMeshProUGUI productPrice;
    [SerializeField] Text offerTime;
    [Space]
    [SerializeField] ItemShopPurchase itemShopPurchase;
    [Space]
    [SerializeField] Transform powerUpsSpawnPoint;
    [SerializeField] Transform rollersSpawnPoint;
    /// <summary>
    /// Set by each spawner once it has created its items; both must be true before the panel
    /// closes.
    /// </summary>
    bool finishRollersAnimation;
    bool finishPowerUpsAnimation;
    IAPManager iapManager;
    ProductMetadata productMetadata;
    Coroutine timeCoroutine;
    protected override void Awake()
    {
        base.Awake();

    }
    void OnEnable()
    {

        // Paired with the removal in OnDisable, so only an enabled panel reacts to purchase
        // completion.
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;
        iapManager = IAPManager.Instance;
        discountText.text = Localization.GetString(PlayerData.gameLanguage, "World_StarterPack_Discount").Replace("[X]", "<size=60>80%</size>");
        productPrice.text = iapManager.GetProductPrice(productName);
        // Kept so OnDisable can stop exactly this countdown.
        timeCoroutine = StartCoroutine(UpdateStarterPackTime());
    }
    void OnDisable()
    {
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;
        if (timeCoroutine != null)
        {
            StopCoroutine(timeCoroutine);
        }
    }
    void DisablePanel()
    {
        OnInitStarterPack();
        animator.SetTrigger("PanelOut");
    }
    public void OnBuyProduct()
    {
        iapManager.BuyConsumable(productName);
    }
    public override void OnClickDisable()
    {
        DisablePanel();
    }
    /// <summary>
    /// Setting buyStarterPack also ends the countdown loop at its next check.
    /// </summary>
    void OnPurchaseCompleted(int rollers)
    {
        StartCoroutine(RollersSpawner(rollers));
        StartCoroutine(PowerUpsSpawner());
        PlayerData.buyStarterPack = true;
    }
    IEnumerator RollersSpawner(int rollers)
    {
        // Six roller items, one every 0.1 s, taking about 0.6 s in all.
        for (int i = 0; i < 6; i++)
        {
            ItemShopPurchase item = Instantiate(itemShopPurchase, rollersSpawnPoint);
            item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.Rollers);
            yield return new WaitForSeconds(0.1f);
        }
        finishRollersAnimation = true;
        yield return new WaitUntil(()=> finishPowerUpsAnimation && finishRollersAnimation);
        DisablePanel();
    }
    IEnumerator PowerUpsSpawner()
    {
        // Three more-time items, then three more-clients items, 0.1 s apart; each is initialised
        // with the state bar's rollers position.
        for (int i = 0; i < 3; i++)
        {
            ItemShopPurchase item = Instantiate(itemShopPurchase, powerUpsSpawnPoint);
            item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.MoreTime);
            yield return new WaitForSeconds(0.1f);
        }
        for (int i = 0; i < 3; i++)
        {
            ItemShopPurchase item = Instantiate(itemShopPurchase, powerUpsSpawnPoint);
            item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.MoreClients);
            yield return new WaitForSeconds(0.1f);
        }
        finishPowerUpsAnimation = true;
        yield return new WaitUntil(()=> finishPowerUpsAnimation && finishRollersAnimation);
        DisablePanel();
    }
    IEnumerator UpdateStarterPackTime()
    {
        // The offer lasts three days from its first day; the loop also stops once the pack is
        // bought, leaving the last text in place.
        DateTime startPackTimer = PlayerData.starterPackFirstDay.AddDays(3);
        while (startPackTimer.Subtract(DateTime.UtcNow).TotalSeconds > 0 && !PlayerData.buyStarterPack)
        {
           // The hours figure is the whole hours left: with 10 h 20 m left it shows 10H 20M.
           string timeText = ":   " + ((int)startPackTimer.Subtract(DateTime.UtcNow).TotalHours).ToString("00") + "<size= 20>H </size>" + 
            startPackTimer.Subtract(DateTime.UtcNow).Minutes.ToString("00") + "<size= 20>M </size>" +
            startPackTimer.Subtract(DateTime.UtcNow).Seconds.ToString("00") + "<size= 20>S</size>";
            offerTime.text = Localization.GetString(PlayerData.gameLanguage, "World_StarterPack_OfferTime").Replace("[X]", timeText);
            yield return new WaitForSeconds(1);
        }
    }
}
