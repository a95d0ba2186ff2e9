/*
 * Shows the no-burn power-up's unlock state and stock on its button and toggles
 * GameController.EnableNoBurn when pressed. OnEnable sets the blocked or off/on look and the
 * banners, then listens to both shop purchase events until OnDisable. A press on a locked button
 * opens or closes the shared pop-up with the unlock level. A press with zero stock plays a click
 * and raises OnNoPowerUp.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NoBurn : MonoBehaviour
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
    [SerializeField] private AudioClip enablePowerUpSound = null;
    [SerializeField] private AudioClip clickSound = null;

    private AudioManager audioManager = null;
    private GameController gameController = null;

    public static event Action OnNoBurn = delegate { };
    public static event Action OnNoPowerUp = delegate { };

    private void Awake()
    {
        // AudioManager.Instance is read in Awake, so the audio manager has to be awake first.
        audioManager = AudioManager.Instance;
    }
    private void OnEnable()
    {
        // The controller reference is refreshed each time the button is enabled and is used by
        // OnEnableNoBurnPizza.
        gameController = GameController.Instance;

        powerUpText.text = PlayerData.noBurn.ToString();
        // With noBurn at 0 the shop banner is shown in place of the count. For example, a count of
        // 2 shows the quantity banner only.
        quantityBanner.SetActive(PlayerData.noBurn == 0 ? false : true);
        shopBanner.SetActive(PlayerData.noBurn == 0 ? true : false);

        if (!PlayerData.noBurnUnlock)
        {
            blockPowerUp.SetActive(true);
            disablePowerUp.SetActive(false);
            enablePowerUp.SetActive(false);
        }
        else
        {
            blockPowerUp.SetActive(false);
            // The look is taken from EnableNoBurn as currently set, so it stays right after the
            // button is re-enabled.
            disablePowerUp.SetActive(!gameController.EnableNoBurn);
            enablePowerUp.SetActive(gameController.EnableNoBurn);
        }


        InGameShop.OnShopBuy += OnShopBought;
        HardCurrencyItem.OnItemBuy += OnShopBought;
    }
    private void OnDisable()
    {
        InGameShop.OnShopBuy -= OnShopBought;
        HardCurrencyItem.OnItemBuy -= OnShopBought;
    }

    public void OnEnableNoBurnPizza()
    {
        if (PlayerData.noBurnUnlock)
        {
            if (PlayerData.noBurn > 0)
            {
                // The first press sets the flag and raises OnNoBurn. The next press clears it only
                // when BlockNoBurn is false, and otherwise does nothing.
                if (!gameController.EnableNoBurn)
                {
                    gameController.EnableNoBurn = true;
                    disablePowerUp.SetActive(false);
                    enablePowerUp.SetActive(true);
                    audioManager.PlayUiClip(enablePowerUpSound);

                    OnNoBurn();
                }
                else if (!gameController.BlockNoBurn)
                {
                    gameController.EnableNoBurn = false;
                    audioManager.PlayUiClip(clickSound);
                    disablePowerUp.SetActive(true);
                    enablePowerUp.SetActive(false);
                }
            }
            else
            {
                audioManager.PlayUiClip(clickSound);
                OnNoPowerUp();
            }
        }
        else if (popUp != null)
        {
            // The pop-up is shared between buttons. Being parented to this one means it is open
            // here, so the press hides it; otherwise the press shows it and attaches it here at
            // the origin.
            popUp.SetActive(popUp.transform.parent == transform ? false : true);
            if (popUp.activeInHierarchy)
            {
                popUp.transform.SetParent(transform);
                popUp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                string text = Localization.GetString(PlayerData.gameLanguage, locationString);
                // The unlock level for no-burn replaces the [X] placeholder in the localized
                // string.
                popUpText.text = text.Replace("[X]", GameConstants.UNLOCK_LEVEL_NOBURN.ToString());
            }
            else
            {
                // Clearing the parent marks the pop-up as not owned by any button, so the next
                // press opens it.
                popUp.transform.SetParent(null);
            }

            audioManager.PlayUiClip(clickSound);
        }
    }

    /// <summary>
    /// The item type is not used. Every purchase just re-reads noBurn for the label and the banner
    /// choice.
    /// </summary>
    private void OnShopBought(HardCurrencyItemType hardCurrencyItemType)
    {
        powerUpText.text = PlayerData.noBurn.ToString();

        quantityBanner.SetActive(PlayerData.noBurn == 0 ? false : true);
        shopBanner.SetActive(PlayerData.noBurn == 0 ? true : false);
    }
}
