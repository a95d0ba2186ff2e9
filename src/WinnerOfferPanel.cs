/*
 * Shows a time-limited purchase offer. On enable it subscribes to purchase completion, fills the
 * localized discount and store price, and starts a countdown. The countdown ends three days after
 * winnerOfferFirstDay or once the offer is bought. A completed purchase runs two spawner
 * coroutines at once, one for six roller items and one for four power-up items. Each spawner sets
 * its own flag and then waits for both, so the panel closes only after the slower one ends.
 * Closing raises OnInitWinnersOffer and fires PanelOut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WinnerOfferPanel : Panel
{
    [SerializeField] string productName;
    [SerializeField] TextMeshProUGUI discountText;
    [SerializeField] TextMeshProUGUI productPrice;
    [SerializeField] Text offerTime;

    [Space]
    [SerializeField] ItemShopPurchase itemShopPurchase;

    [Space]
    [SerializeField] Transform powerUpsSpawnPoint;
    [SerializeField] Transform rollersSpawnPoint;

    public static event Action OnInitWinnersOffer = () => { };

    IAPManager iapManager;
    UnityEngine.Purchasing.ProductMetadata productMetadata;
    Coroutine timeCoroutine;

    bool finishRollersAnimation;
    bool finishPowerUpsAnimation;

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable so a hidden panel ignores purchases.
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;

        iapManager = IAPManager.Instance;

        discountText.text = Localization.GetString(PlayerData.gameLanguage,
            "World_StarterPack_Discount").Replace("[X]", "<size=60>70%</size>");

        productPrice.text = iapManager.GetProductPrice(productName);

        timeCoroutine = StartCoroutine(UpdateWinnerOfferTime());
    }

    void OnDisable()
    {
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;

        if(timeCoroutine != null) StopCoroutine(timeCoroutine);
    }

    void DisablePanel()
    {
        OnInitWinnersOffer();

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
    /// Setting buyWinnerOffer also ends the countdown loop at its next check.
    /// </summary>
    void OnPurchaseCompleted(int rollers)
    {
        StartCoroutine(RollersSpawner(rollers));

        StartCoroutine(PowerUpsSpawner());

        PlayerData.buyWinnerOffer = true;
    }

    IEnumerator RollersSpawner(int rollers)
    {
        for (int i = 0; i < 6; i++)
        {
            var item = Instantiate(itemShopPurchase, rollersSpawnPoint);
            
            // Six items, 0.1 s apart, all fly to the state bar's rollers position.
            item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.Rollers);

            yield return new WaitForSeconds(0.1f);
        }

        finishRollersAnimation = true;

        yield return new WaitUntil(() => finishPowerUpsAnimation && finishRollersAnimation);

        DisablePanel();
    }

    IEnumerator PowerUpsSpawner()
    {
        var item = Instantiate(itemShopPurchase, powerUpsSpawnPoint);
        // Four power-up items, one per type, 0.2 s apart; the final wait makes the sequence last
        // 0.8 s.
        item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.MoreTime);

        yield return new WaitForSeconds(0.2f);

        item = Instantiate(itemShopPurchase, powerUpsSpawnPoint);
        item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.MoreClients);

        yield return new WaitForSeconds(0.2f);

        item = Instantiate(itemShopPurchase, powerUpsSpawnPoint);
        item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.InstantCook);

        yield return new WaitForSeconds(0.2f);

        item = Instantiate(itemShopPurchase, powerUpsSpawnPoint);
        item.InitShoItem(WorldInterfaceManager.Instance.StateBar.GetRollersPosition(), HardCurrencyItemType.MultiplieCoins);

        yield return new WaitForSeconds(0.2f);

        finishPowerUpsAnimation = true;

        yield return new WaitUntil(() => finishPowerUpsAnimation && finishRollersAnimation);

        DisablePanel();
    }

    IEnumerator UpdateWinnerOfferTime()
    {
        DateTime startPackTimer = PlayerData.winnerOfferFirstDay.AddDays(3);

        while (startPackTimer.Subtract(DateTime.UtcNow).TotalSeconds > 0 && !PlayerData.buyWinnerOffer)
        {
            // Hours use TotalHours cast to int, not the hours component, while minutes and seconds
            // use the components. So 1 day 2 h 5 min 9 s shows 26H 05M 09S.
            string timeText =  ":   " +
                              ((int)startPackTimer.Subtract(DateTime.UtcNow).TotalHours).ToString("00") +
                              "<size= 20>H </size>" +
                              startPackTimer.Subtract(DateTime.UtcNow).Minutes.ToString("00") +
                              "<size= 20>M </size>" +
                              startPackTimer.Subtract(DateTime.UtcNow).Seconds.ToString("00") +
                              "<size= 20>S</size>";

            offerTime.text = Localization.GetString(PlayerData.gameLanguage,
                "World_StarterPack_OfferTime").Replace("[X]", timeText);

            // Refreshes once per second of scaled time. The text keeps its last value after the
            // loop ends.
            yield return new WaitForSeconds(1.0f);
        }
    }
}
