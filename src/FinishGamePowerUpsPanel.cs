/*
 * End-of-level panel offering a stored power-up: extra time on timed levels, extra clients
 * otherwise, as chosen by GameInterfaceManager.LevelTypeTime. It re-renders on every enable and
 * after each InGameShop purchase. Using a power-up with stock above zero sets
 * GameManager.FinishLevel, adds 30 seconds or 3 clients, spends one, raises the matching event,
 * closes the panel and restores Time.timeScale to 1. With no stock, it opens the shop for that
 * reward type instead. Declining goes through a confirm panel and also sets FinishLevel and
 * restores time.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class FinishGamePowerUpsPanel : MonoBehaviour
{
    /// <summary>
    /// The empty-delegate initializers allow raising the events without null checks.
    /// </summary>
    public static event Action OnClientsAdd = delegate { };
    public static event Action OnTimeAdd = delegate { };

    [SerializeField]
    TextMeshProUGUI panelTittle;
    [SerializeField]
    Text powerUpText;
    [SerializeField]
    Image powerUpImage;
    [SerializeField]
    Sprite timeSprite;
    [SerializeField]
    Sprite clientsSprite;

    [Header("Event")]
    [SerializeField]
    GameObject confirmPanel;

    [Header("Localization")]
    [SerializeField]
    string moreTimeLocalization;

    [SerializeField]
    string moreClientsLocalization;

    GameManager gameManager;
    GameInterfaceManager gameInterfaceManager;

    #region Main Functions
    private void Awake()
    {
        gameInterfaceManager = GameInterfaceManager.Instance;
        gameManager = GameManager.Instance;
    }

    private void OnEnable()
    {
        InGameShop.OnShopBuy += UpdatePanel;
        // UpdatePanel ignores its argument, so None is passed just to render the panel on opening.
        UpdatePanel(HardCurrencyItemType.None); 
    }

    private void OnDisable()
    {
        InGameShop.OnShopBuy -= UpdatePanel;
    }
    #endregion

    void UpdatePanel(HardCurrencyItemType hardCurrencyItemType)
    {
        // Title, icon and the remaining stock count follow the level type.
        if (gameInterfaceManager.LevelTypeTime)
        {
            panelTittle.text = Localization.GetString(PlayerData.gameLanguage, moreTimeLocalization);
            powerUpImage.sprite = timeSprite;
            powerUpText.text = PlayerData.addTime.ToString();
        }
        else
        {
            panelTittle.text = Localization.GetString(PlayerData.gameLanguage, moreClientsLocalization);
            powerUpImage.sprite = clientsSprite;
            powerUpText.text = PlayerData.addClients.ToString();
        }
    }

    #region Ui Events
    public void OnUsePowerUp()
    {
        if (gameInterfaceManager.LevelTypeTime)
        {
            if (PlayerData.addTime > 0)
            {
                gameManager.FinishLevel = true;
                gameManager.AddTimeToLevel(30);
                // Stock is decremented only after the time has been added; the else branch handles
                // an empty stock.
                PlayerData.addTime--;

                OnTimeAdd();
                gameObject.SetActive(false);
                // Restores normal game time as the panel closes.
                Time.timeScale = 1;
            }
            else
            {
                // The panel stays open. After a purchase, OnShopBuy refreshes the count so the
                // player can press again.
                gameInterfaceManager.InGameShop.gameObject.SetActive(true);
                gameInterfaceManager.InGameShop.SetRewardType(HardCurrencyItemType.MoreTime);
            }
        }
        else
        {
            if (PlayerData.addClients > 0)
            {
                gameManager.FinishLevel = true;
                gameManager.AddClientsToLevel(3);
                PlayerData.addClients--;

                OnClientsAdd();
                gameObject.SetActive(false);
                Time.timeScale = 1;
            }
            else
            {
                gameInterfaceManager.InGameShop.gameObject.SetActive(true);
                gameInterfaceManager.InGameShop.SetRewardType(HardCurrencyItemType.MoreClients);
            }
        }
        // The click sound plays on every path, including the shop redirect.
        gameInterfaceManager.PlayClick();
    }

    public void OnDontUsePowerUp()
    {
        gameManager.FinishLevel = true;
        gameInterfaceManager.PlayClick();
        gameObject.SetActive(false);
        Time.timeScale = 1;
    }

    public void OnDontUsePowerUpEvent()
    {
        // Shows the confirmation panel only; the actual close happens in OnDontUsePowerUp.
        confirmPanel.SetActive(true);
    }
    #endregion
}
