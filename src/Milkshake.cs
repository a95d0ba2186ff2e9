/*
 * Holds one milkshake glass that sells only when full and refills on a timer. When the game
 * manager finds a client, SellMilkshake empties the glass, starts the refill timer and sends a
 * flying milkshake to that client. The timer's finish fills the glass again. The refill time comes
 * from the upgrade table at machine level minus one.
 */
using UnityEngine;

public class Milkshake : Product
{
    [SerializeField]
    private GameObject emptyMilkshake;
    [SerializeField]
    private GameObject fullMilkshake;

    [Space]

    [SerializeField]
    private Timer timer;
    [SerializeField]
    private GameObject instantCook;
    [SerializeField]
    private GameObject milkshakePrefab;

    [Header("Audio")]
    [SerializeField]
    private AudioClip milkshakeSound;

    private bool glassFull;
    private float refillTime;

    private AudioManager audioManager;
    private BurgerGameManager gameManager;

    internal bool GlassFull
    {
        get
        {
            return glassFull;
        }
    }

    private void Start()
    {
        gameManager = (BurgerGameManager)GameManager.Instance;
        audioManager = AudioManager.Instance;

        productType = ProductType.Milkshake;
        BurgerUpgradesSO upgrades = (BurgerUpgradesSO)gameController.CurrentUpgrades;

        // Machine level 1 reads index 0 of RefillTimeMilkshake.
        refillTime = upgrades.RefillTimeMilkshake[PlayerData.milkshakeMachineLevel - 1];

        glassFull = true;

        emptyMilkshake.SetActive(false);

        instantCook.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        InstantCook.OnInstantCook += OnInstantCooked;
        timer.OnTimerFinish += OnTimerFinished;
    }

    protected override void OnDisable()
    {
        InstantCook.OnInstantCook -= OnInstantCooked;
        timer.OnTimerFinish -= OnTimerFinished;
    }

    internal void SellMilkshake()
    {
        Client client = gameManager.SellProduct(this);

        // Without a client, the glass stays full and nothing moves.
        if(client != null)
        {
            glassFull = false;
            timer.gameObject.SetActive(true);
            timer.InitTimer(refillTime);
            emptyMilkshake.SetActive(true);
            fullMilkshake.SetActive(false);

            StartCoroutine(MoveProduct(client.GetMenuPosition(), milkshakePrefab));

            if(!gameController.EnableInstantCook)
            {
                audioManager.PlaySfxClip(milkshakeSound);
            }
        }
    }

    internal override int GetPrice()
    {
        return gameManager.Menu.Milkshake[PlayerData.milkshakeLevel - 1];
    }

    private void OnTimerFinished()
    {
        // With instant cook on, the instantCook object is shown once the glass refills.
        if (gameController.EnableInstantCook)
        {
            instantCook.SetActive(true);
        }
        glassFull = true;
        emptyMilkshake.SetActive(false);
        fullMilkshake.SetActive(true);
    }

    private void OnInstantCooked()
    {
        // InstantCook.OnInstantCook is static, so every enabled glass runs this for each event.
        timer.AnimOut();
    }
}
