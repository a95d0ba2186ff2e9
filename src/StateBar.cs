/*
 * Keeps the top bar's coin, roller and heart displays in step with PlayerData. Values are drawn on
 * Start and redrawn whenever a subscribed game event fires; the heart timer and heart icons are
 * also redrawn every frame in Update. Subscriptions are added in OnEnable and removed in
 * OnDisable, so a disabled bar ignores all of these events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StateBar : MonoBehaviour
{
    [Header("Coins")]
    [SerializeField] Text coinsText;
    [SerializeField] GameObject coinsIcon;

    [Header("Rollers")]
    [SerializeField] Text rollersText;
    [SerializeField] GameObject rollersIcon;

    [Header("PowerUps")]
    [SerializeField] GameObject heartIcon;
    
    [Header("Hearts")]
    [SerializeField] GameObject[] hearts;
    [SerializeField] GameObject heartsBackground;
    [SerializeField] GameObject infiniteIcon;
    [SerializeField] GameObject infiniteText;
    [SerializeField] Text heartTime;

    private GameController gameController;
    /// <summary>
    /// The displayed roller count. IncreaseRollers steps it without reading PlayerData, and
    /// UpdateRollers resets it from the stored total.
    /// </summary>
    private int currentRollers;

    private void Start()
    {
        gameController = GameController.Instance;

        UpdateCoins();
        UpdateRollers();
        UpdateHearts();
    }

    private void OnEnable()
    {
        GameController.OnHeartsUpdate += UpdateHearts;
        HardCurrencyItem.OnItemBuy += UpdateRollers;
        BuyHeartPanel.OnHeartBuy += UpdateRollers;
        ShopManager.OnItemUpgrade += OnItemUpgraded;
        WorldRoller.OnRollerDestroy += IncreaseRollers;
        IAPManager.OnPurchaseComplete += OnPurchaseCompleted;
        PresentPanel.OnPurchaseMake += UpdateRollers;
        GameDebug.OnUpdateCoins += OnUpdateCoins;
        GameDebug.OnUpdateRollers += UpdateRollers;
    }

    private void OnDisable()
    {

        GameController.OnHeartsUpdate -= UpdateHearts;
        HardCurrencyItem.OnItemBuy -= UpdateRollers;
        BuyHeartPanel.OnHeartBuy -= UpdateRollers;
        ShopManager.OnItemUpgrade -= OnItemUpgraded;
        WorldRoller.OnRollerDestroy -= IncreaseRollers;
        IAPManager.OnPurchaseComplete -= OnPurchaseCompleted;
        PresentPanel.OnPurchaseMake -= UpdateRollers;
        GameDebug.OnUpdateCoins -= OnUpdateCoins;
        GameDebug.OnUpdateRollers -= UpdateRollers;
    }

    private void Update()
    {
        // Hearts are redrawn every frame, so the infinite-hearts display switches off as soon as
        // the freeze time passes, even when no event fires.
        heartTime.text = gameController.TimeString;

        UpdateHearts();
    }

    public void UpdateCoins()
    {
        coinsText.text = PlayerData.GetCoins().ToString();
    }

    /// <summary>
    /// Shows the given number instead of the stored balance; the label keeps it until UpdateCoins
    /// or OnUpdateCoins rewrites it.
    /// </summary>
    public void UpdateText(int coins)
    {
        coinsText.text = coins.ToString();
    }

    public Vector3 GetCoinsPosition()
    {
        if(rollersIcon != null)
        {
            return coinsIcon.transform.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Returns the world position of the roller icon, or Vector3.zero when rollersIcon is null.
    /// </summary>
    public Vector3 GetRollersPosition()
    {
        if (rollersIcon != null)
        {
            return rollersIcon.transform.position;
        }

        return Vector3.zero;
    }

    public Vector3 GetHeartsPosition()
    {
        if (rollersIcon != null)
        {
            return heartIcon.transform.position;
        }

        return Vector3.zero;
    }

    #region PowerUps
    public static event Action OnHeartNeed = delegate { };

    private void UpdateHearts()
    {
        // A freeze time later than the current UTC time means infinite hearts, so the infinite
        // icon and text replace the heart icons.
        if ((PlayerData.freezeHeartTime - DateTime.UtcNow).TotalSeconds > 0)
        {
            infiniteIcon.SetActive(true);
            infiniteText.SetActive(true);
            heartsBackground.SetActive(false);

            for (int i = 0; i < hearts.Length; i++)
            {
                hearts[i].SetActive(false);
            }
        }
        else
        {
            infiniteIcon.SetActive(false);
            infiniteText.SetActive(false);
            heartsBackground.SetActive(true);

            // Hearts are switched on in order up to the current count: with 3 hearts and 5 slots,
            // indices 0 to 2 are on and 3 and 4 are off.
            for (int i = 0; i < hearts.Length; i++)
            {
                if (i < PlayerData.GetCurrentHearts())
                {
                    hearts[i].SetActive(true);
                }
                else
                {
                    hearts[i].SetActive(false);
                }
            }
        }
    }

    public void OnHeartTouch()
    {
        // OnHeartNeed is raised only when no hearts remain; a touch with hearts left does nothing.
        if(PlayerData.GetCurrentHearts() <= 0)
        {
            OnHeartNeed();
        }
    }
    #endregion

    #region Rollers
    private void UpdateRollers()
    {
        currentRollers = PlayerData.totalRollers;
        rollersText.text = PlayerData.totalRollers.ToString();
    }

    /// <summary>
    /// These overloads ignore their argument and only resync the roller label from PlayerData.
    /// </summary>
    private void UpdateRollers(HardCurrencyItemType hardCurrencyItemType)
    {
        UpdateRollers();
    }

    private void UpdateRollers(int itemSellCost)
    {
        UpdateRollers();
    }

    private void IncreaseRollers()
    {
        // Adds one to the displayed count for each destroyed world roller without reading
        // PlayerData; the next UpdateRollers brings the label back to the stored total.
        currentRollers++;
        rollersText.text = currentRollers.ToString();
    }

    private void OnItemUpgraded(ShopItems shopItems)
    {
        UpdateRollers();
    }

    private void OnPurchaseCompleted(int rollers)
    {
        UpdateRollers();
    }
    #endregion

    #region GameDebug
    private void OnUpdateCoins()
    {
        coinsText.text = PlayerData.GetCoins().ToString();
    }
    #endregion
}
