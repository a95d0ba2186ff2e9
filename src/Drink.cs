/*
 * A sellable drink that cycles between full and refilling. A click on a full drink raises the
 * shared click event and asks the game manager for a client. On a sale, a copy of the menu prefab
 * flies to that client and the refill timer starts. The refill empties the drink, blocks further
 * clicks and notifies the owning zone. When the timer finishes, the drink is full and clickable
 * again.
 */
using UnityEngine;


public class Drink : Product
{
    [Header("Menu")]
    [SerializeField] protected MovementProduct menuPrefab;

    [Header("Timers")]
    [SerializeField] protected Timer refillTimer;
    [SerializeField] protected GameObject instantCook;

    [Header("Graphics")]
    [SerializeField] protected GameObject emptyDrink;
    [SerializeField] protected GameObject fullDrink;

    [Header("Audio")]
    [SerializeField] AudioClip drinkSound;

    /// <summary>
    /// True while the drink is full and can be sold; it stays false for the whole refill.
    /// </summary>
    protected bool enable;
    protected int price;
    protected float refillTime;
    protected AudioManager audioManager;
    protected GameManager gameManager;
    /// <summary>
    /// Null unless a DrinkZone assigned itself through the DrinkZone property; StartRefillTimer
    /// then skips the zone notification.
    /// </summary>
    DrinkZone drinkZone;

    internal bool Enable
    {
        get { return enable; }
    }

    internal DrinkZone DrinkZone
    {
        set { drinkZone = value; }
    }

    protected virtual void Start()
    {

        gameManager = GameManager.Instance;
        audioManager = AudioManager.Instance;

        refillTimer.gameObject.SetActive(false);
        instantCook.SetActive(false);
        ClearDrink();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        refillTimer.OnTimerFinish += OnTimerFinished;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        refillTimer.OnTimerFinish -= OnTimerFinished;
    }

    protected virtual void ClearDrink()
    {
        enable = true;
        emptyDrink.SetActive(false);
        fullDrink.SetActive(true);
    }

    protected void StartRefillTimer()
    {
        enable = false;
        emptyDrink.SetActive(true);
        fullDrink.SetActive(false);
        refillTimer.gameObject.SetActive(true);
        refillTimer.InitTimer(refillTime, false);

        if (drinkZone != null)
        {
            drinkZone.CheckDrinks();
        }

        // With instant cook on no pour sound plays, but the timer is still started with
        // refillTime.
        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(drinkSound);
        }
    }

    protected virtual void SellDrink()
    {
        // SellProduct returns null when no client takes the drink; nothing else changes then, so
        // the drink stays full and enabled.
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            StartCoroutine(MoveProduct(currentClient.GetMenuPosition(), menuPrefab.gameObject));
            StartRefillTimer();
        }
    }

    internal virtual void InitDrink(ProductType productType, float refillTime, int price)
    {
        this.productType = productType;
        this.refillTime = refillTime;
        this.price = price;
    }

    internal override int GetPrice()
    {
        return price;
    }

    public override void OnClickProduct()
    {
        if (enable)
        {
            ProductClick(this);
            SellDrink();
        }
    }

    void OnTimerFinished()
    {
        // The instant-cook marker follows the setting as it is when the refill ends, so it can
        // turn off again on a later refill.
        instantCook.SetActive(gameController.EnableInstantCook);
        ClearDrink();
    }
}
