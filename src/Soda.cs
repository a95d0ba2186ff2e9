/*
 * Sells one soda glass and refills it over time. OnSellSoda asks the game manager for a client. On
 * a sale the glass shows empty, a soda copy is sent to the client's menu spot through MoveProduct,
 * and Refill starts. Refill blocks clicks, waits the soda upgrade's refill time unless instant
 * cook is on, restores the full glass and only then marks it full again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Soda : Product
{
    [SerializeField] private Animator graphics;
    [SerializeField] private Image sodaImage;
    [SerializeField] private GameObject jetImage;
    [SerializeField] private Sprite fullColaGlass;
    [SerializeField] private Sprite emptyColaGlass;
    [SerializeField] private Timer sodaTimer;
    [SerializeField] private GameObject sodaPrefab;
    [SerializeField] private GameObject instantCook;

    [Header("Audio")]
    [SerializeField] private AudioClip sodaSound;

    public static event Action OnSodaSell = () => { };

    float refillTime;
    bool isFull;

    Image soda;

    AudioManager audioManager;
    PizzaGameManager gameManager;

    public bool IsFull => isFull;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
    }

    void Start()
    {
        gameController = GameController.Instance;
        gameManager = (PizzaGameManager)GameManager.Instance;

        instantCook.SetActive(false);
        soda = GetComponent<Image>();
        productType = ProductType.PizzaSoda;
        isFull = true;

        PizzaUpgradesSO pizzaUpgradesSO = (PizzaUpgradesSO)gameController.CurrentUpgrades;
        // The soda table is indexed by the stored level directly.
        refillTime = pizzaUpgradesSO.SodaRefillTime[PlayerData.sodaLevel];
    }

    protected override void OnDisable()
    {
        StopAllCoroutines();
    }

    public void OnSellSoda()
    {
        // An empty glass ignores the sale, and a null client leaves the glass full.
        if (isFull)
        {
            Client client = gameManager.SellSoda(this);

            if (client != null)
            {
                // In instant-cook mode the empty-glass visuals are skipped, but the glass still
                // counts as empty until Refill ends.
                if(gameController.EnableInstantCook == false)
                {
                    jetImage.SetActive(true);
                    sodaImage.sprite = emptyColaGlass;
                    graphics.SetBool("Refill", true);
                }

                isFull = false;
                StartCoroutine(Refill());
                StartCoroutine(MoveProduct(client.GetMenuPosition(), sodaPrefab));

                OnSodaSell();
            }
        }
    }

    IEnumerator Refill()
    {
        float initTime = Time.time;
        bool startTimer = false;

        if (gameController.EnableInstantCook == false)
        {
            audioManager.PlaySfxClip(sodaSound);
        }

        if (gameController.EnableInstantCook == false)
        {
            sodaTimer.gameObject.SetActive(true);
            sodaTimer.InitTimer(refillTime);
            startTimer = true;
        }

        soda.raycastTarget = false;
        // The wait ends early if instant cook is switched on during it; the timer started earlier
        // is then animated out.
        while (Time.time < initTime + refillTime && gameController.EnableInstantCook == false)
        {
            yield return null;
        }

        if (gameController.EnableInstantCook && startTimer)
        {
            sodaTimer.AnimOut();
        }

        graphics.SetBool("Refill", false);
        sodaImage.sprite = fullColaGlass;
        jetImage.SetActive(false);
        soda.raycastTarget = true;

        // isFull stays false through this last short delay, so SodaZone cannot pick this glass
        // until the delay has finished.
        if (gameController.EnableInstantCook == false)
        {
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            yield return new WaitForFixedUpdate();
            instantCook.SetActive(true);
        }

        isFull = true;
    }
}
