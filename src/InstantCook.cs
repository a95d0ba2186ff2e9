/*
 * Drives the instant-cook power-up button from PlayerData. The unlock flag picks either a blocked
 * look or an off/on look that matches GameController.EnableInstantCook, and the stock picks a
 * count banner or a shop banner. A press toggles that controller flag. With no stock it raises
 * OnNoPowerUp, and while locked it toggles a shared pop-up that names the unlock level. Shop
 * purchase events are subscribed in OnEnable and removed in OnDisable, and they refresh the count.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InstantCook : MonoBehaviour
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
    [SerializeField] private string locationString = null;
    [Header("Audio")]
    [SerializeField] private AudioClip enablePowerUpSound;
    [SerializeField] private AudioClip clickSound;

    private GameController gameController;
    private AudioManager audioManager;

    public static event Action OnInstantCook = delegate { };
    public static event Action OnNoPowerUp = delegate { };

    /// <summary>
    /// AudioManager.Instance is read here in Awake, so the audio manager must already exist when
    /// this button wakes.
    /// </summary>
    private void Awake()
    {
        audioManager = AudioManager.Instance;
    }
    private void OnEnable()
    {
        gameController = GameController.Instance;

        powerUpText.text = PlayerData.instantCook.ToString();
        // Zero stock swaps the quantity banner for the shop banner. For example, instantCook 0
        // shows only shopBanner, and 3 shows only quantityBanner.
        quantityBanner.SetActive(PlayerData.instantCook == 0 ? false : true);
        shopBanner.SetActive(PlayerData.instantCook == 0 ? true : false);

        if (!PlayerData.instacookUnlock)
        {
            blockPowerUp.SetActive(true);
            disablePowerUp.SetActive(false);
            enablePowerUp.SetActive(false);
        }
        else
        {
            blockPowerUp.SetActive(false);
            // The on/off look is rebuilt from the flag the controller already holds, so
            // re-enabling the button shows the current choice.
            disablePowerUp.SetActive(!gameController.EnableInstantCook);
            enablePowerUp.SetActive(gameController.EnableInstantCook);
        }


        InGameShop.OnShopBuy += OnShopBought;
        HardCurrencyItem.OnItemBuy += OnShopBought;
    }
    private void OnDisable()
    {
        InGameShop.OnShopBuy -= OnShopBought;
        HardCurrencyItem.OnItemBuy -= OnShopBought;
    }

    public void OnEnableQuickCook()
    {
        if (PlayerData.instacookUnlock)
        {
            if (PlayerData.instantCook > 0)
            {
                // A first press turns the power-up on, and a second press turns it off unless
                // BlockInstantCook is set. No stock is spent in this method.
                if (!gameController.EnableInstantCook)
                {
                    gameController.EnableInstantCook = true;
                    disablePowerUp.SetActive(false);
                    enablePowerUp.SetActive(true);
                    audioManager.PlayUiClip(enablePowerUpSound);

                    OnInstantCook();
                }
                else if (!gameController.BlockInstantCook)
                {
                    gameController.EnableInstantCook = false;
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
            // The pop-up is shared. If it is already parented to this button, the press hides it;
            // otherwise it is shown, moved under this button and placed at its origin.
            popUp.SetActive(popUp.transform.parent == transform ? false : true);
            if (popUp.activeInHierarchy)
            {
                popUp.transform.SetParent(transform);
                popUp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                string text = Localization.GetString(PlayerData.gameLanguage, locationString);
                // The [X] token in the localized text is replaced with the instant-cook unlock
                // level.
                popUpText.text = text.Replace("[X]", GameConstants.UNLOCK_LEVEL_INSTANTCOOK.ToString());
            }
            else
            {
                // Unparenting it means the next press on any button sees the pop-up as not its
                // own, so that press shows it again.
                popUp.transform.SetParent(null);
            }

            audioManager.PlayUiClip(clickSound);
        }
    }

    /// <summary>
    /// The purchased item type is ignored. Any purchase re-reads the stock and refreshes the label
    /// and both banners.
    /// </summary>
    private void OnShopBought(HardCurrencyItemType hardCurrencyItemType)
    {
        powerUpText.text = PlayerData.instantCook.ToString();
        quantityBanner.SetActive(PlayerData.instantCook == 0 ? false : true);
        shopBanner.SetActive(PlayerData.instantCook == 0 ? true : false);
    }
}
