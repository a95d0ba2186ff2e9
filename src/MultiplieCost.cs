/*
 * Mirrors the MultiplieCost power-up's PlayerData state onto its button and toggles
 * GameController.EnableMultiplieCost. OnEnable chooses a blocked or an off/on look, shows the
 * stock or a shop banner, and subscribes to both purchase events so a purchase updates the count.
 * OnDisable unsubscribes, so the static events do not call a disabled button. A locked press
 * toggles a shared pop-up, and a press with empty stock raises OnNoPowerUp.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MultiplieCost : MonoBehaviour
{
    [SerializeField] private Text powerUpText = null;
    [SerializeField] private GameObject blockPowerUp = null;
    [SerializeField] private GameObject disablePowerUp = null;
    [SerializeField] private GameObject enablePowerUp = null;
    [Space]
    [SerializeField] private GameObject quantityBanner = null;
    [SerializeField] private GameObject shopBanner = null;
    [Space]
    [SerializeField] private GameObject popUp = null;
    [SerializeField] private TextMeshProUGUI popUpText = null;
    [SerializeField] private string locationString;
    [Header("Audio")]
    [SerializeField] private AudioClip enablePowerUpSound = null;
    [SerializeField] private AudioClip clickSound = null;

    private GameController gameController = null;
    private AudioManager audioManager = null;

    public static event Action OnMultiplieCost = delegate { };
    public static event Action OnNoPowerUp = delegate { };

    private void Awake()
    {
        // The audio manager is cached in Awake, so AudioManager.Instance must be set before this
        // object wakes.
        audioManager = AudioManager.Instance;
    }
    private void OnEnable()
    {
        // The controller is fetched on every enable. OnEnableMultiplieCost depends on this
        // reference being set.
        gameController = GameController.Instance;

        powerUpText.text = PlayerData.multiplieCost.ToString();
        // The two banners are exclusive. A count of 0 shows the shop banner, and any other count
        // shows the quantity banner.
        quantityBanner.SetActive(PlayerData.multiplieCost == 0 ? false : true);
        shopBanner.SetActive(PlayerData.multiplieCost == 0 ? true : false);

        // While locked, only the blocked look is shown, whatever the controller flag says.
        if (!PlayerData.multiplieCoinsUnlock)
        {
            blockPowerUp.SetActive(true);
            disablePowerUp.SetActive(false);
            enablePowerUp.SetActive(false);
        }
        else
        {
            blockPowerUp.SetActive(false);
            // Once unlocked, the off and on objects follow the controller's current flag, so the
            // button matches a choice made while it was disabled.
            disablePowerUp.SetActive(!gameController.EnableMultiplieCost);
            enablePowerUp.SetActive(gameController.EnableMultiplieCost);
        }


        InGameShop.OnShopBuy += OnShopBought;
        HardCurrencyItem.OnItemBuy += OnShopBought;
    }
    private void OnDisable()
    {
        InGameShop.OnShopBuy -= OnShopBought;
        HardCurrencyItem.OnItemBuy -= OnShopBought;
    }

    public void OnEnableMultiplieCost()
    {
        if (PlayerData.multiplieCoinsUnlock)
        {
            if (PlayerData.multiplieCost > 0)
            {
                // Turning the power-up on raises OnMultiplieCost. Turning it off is refused while
                // BlockMultipleCost is set, and then the press does nothing at all, not even a
                // sound.
                if (!gameController.EnableMultiplieCost)
                {
                    gameController.EnableMultiplieCost = true;
                    disablePowerUp.SetActive(false);
                    enablePowerUp.SetActive(true);
                    audioManager.PlayUiClip(enablePowerUpSound);

                    OnMultiplieCost();
                }
                else if (!gameController.BlockMultipleCost)
                {
                    gameController.EnableMultiplieCost = false;
                    disablePowerUp.SetActive(true);
                    enablePowerUp.SetActive(false);
                    audioManager.PlayUiClip(clickSound);
                }
            }
            else
            {
                OnNoPowerUp();
                audioManager.PlayUiClip(clickSound);
            }
        }
        else if (popUp != null)
        {
            // If the shared pop-up already sits under this button, the press closes it. Otherwise
            // it opens here at anchored position zero.
            popUp.SetActive(popUp.transform.parent == transform ? false : true);
            if (popUp.activeInHierarchy)
            {
                popUp.transform.SetParent(transform);
                popUp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                string text = Localization.GetString(PlayerData.gameLanguage, locationString);
                // The localized message gets [X] replaced by the MultiplieCost unlock level.
                popUpText.text = text.Replace("[X]", GameConstants.UNLOCK_LEVEL_MULTIPLIECOINS.ToString());
            }
            else
            {
                // Detaching the pop-up lets the next press see that it is not parented here, so
                // the press reopens it.
                popUp.transform.SetParent(null);
            }

            audioManager.PlayUiClip(clickSound);
        }
    }

    /// <summary>
    /// Runs for either purchase event regardless of item type. It only re-reads multiplieCost and
    /// redraws the label and banners.
    /// </summary>
    private void OnShopBought(HardCurrencyItemType hardCurrencyItemType)
    {
        powerUpText.text = PlayerData.multiplieCost.ToString();
        quantityBanner.SetActive(PlayerData.multiplieCost == 0 ? false : true);
        shopBanner.SetActive(PlayerData.multiplieCost == 0 ? true : false);
    }
}
