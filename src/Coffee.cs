/*
 * One coffee cup that starts full and sellable. A sale empties the cup, sends a coffee to the
 * buying client's menu position and starts a refill timer. When that timer ends the cup is full
 * and sellable again. CoffeeZone checks the Enable property to pick which cup to sell.
 */
using UnityEngine;

public class Coffee : Product
{
    [Header("Timers")]
    [SerializeField] private Timer cookTimer = null;
    [SerializeField] private GameObject instantCook = null;
    [Header("Food")]
    [SerializeField] private GameObject emptyCup = null;
    [SerializeField] private GameObject fullCup = null;
    [Space]
    [SerializeField] private GameObject menuCoffePrefab = null;
    [Header("Audio")]
    [SerializeField] private AudioClip coffeeSound = null;

    private bool enable;
    private float cookTime;
    private SteakhouseGameManager gameManager;
    private AudioManager audioManager;

    public bool Enable { get { return enable; } }

    void Start()
    {
        gameManager = (SteakhouseGameManager)GameManager.Instance;
        audioManager = AudioManager.Instance;
        productType = ProductType.Coffee;

        SteakhouseUpgradeSO upgrades = (SteakhouseUpgradeSO)gameController.CurrentUpgrades;
        // The refill time is read from the upgrade asset at coffeeMachineLevel minus one, so a
        // level of at least 1 is expected here.
        cookTime = upgrades.RefillTimeCoffee[PlayerData.coffeeMachineLevel - 1];

        cookTimer.gameObject.SetActive(false);
        instantCook.SetActive(false);

        ClearCoffee();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        cookTimer.OnTimerFinish += OnTimerFinished;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        cookTimer.OnTimerFinish -= OnTimerFinished;
    }

    private void ClearCoffee()
    {
        enable = true;
        emptyCup.SetActive(false);
        fullCup.SetActive(true);
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        // The brewing sound is skipped while the instant-cook power-up is on.
        if (!gameController.EnableInstantCook) audioManager.PlaySfxClip(coffeeSound);
    }

    private void SellCoffee()
    {
        Client currentClient = gameManager.SellProduct(this);

        // A null client means nobody bought the coffee, so the cup stays full and no refill
        // starts.
        if (currentClient != null)
        {
            enable = false;
            emptyCup.SetActive(true);
            fullCup.SetActive(false);
            StartCoroutine(MoveProduct(currentClient.GetMenuPosition(), menuCoffePrefab));
            StartCookTimer();
        }
    }

    internal override int GetPrice()
    {
        return gameManager.Menu.Coffee[PlayerData.coffeeCupLevel - 1];
    }

    public override void OnClickProduct()
    {
        // Taps on an empty cup are ignored while it refills.
        if (enable)
        {
            ProductClick(this);
            SellCoffee();
        }
    }

    private void OnTimerFinished()
    {
        instantCook.SetActive(gameController.EnableInstantCook);
        ClearCoffee();
    }
}
