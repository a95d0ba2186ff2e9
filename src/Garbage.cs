/*
 * Decides what a click on the bin discards and announces it through static events. Click handlers
 * record the last pizza, wings signal or product along with a timestamp. OnClickGarbage then
 * removes whichever was clicked within clickTime seconds, checking pizza first, then wings, then
 * product. Burn events from cooking stations open the bin and raise OnProductRemove with null at
 * once. Every removal plays the bin sound and the OpenGarbage animation.
 */
using System;
using UnityEngine;
public class Garbage : MonoBehaviour
{

    #region Variables

    /// <summary>
    /// This  multicast delegate calls all elements on event
    /// </summary>
    public static event Action<Pizza> OnPizzaRemove = delegate { };
    public static event Action OnWingsRemove = delegate { };
    public static event Action<Product> OnProductRemove = delegate { };

    [Header("Audio")]
    [SerializeField] private AudioClip garbageSound;

    private float lastTimePizzaClicked;
    private float lastTimeWingsClicked;
    private float lastTimeProductClicked;
    /// <summary>
    /// Window in seconds between clicking an item and clicking the bin.
    /// </summary>
    private float clickTime = 1;
    private Pizza lastPizza;
    private Product lastProduct;
    private Animator animator;
    private AudioManager audioManager;


    #endregion

    #region Singleton
    /// <summary>
    /// Assigned in Awake, so the last Garbage to wake owns it.
    /// </summary>
    public static Garbage Instance;
    #endregion

    #region Methods

    private void Awake()
    {
        Instance = this;
        // Relies on AudioManager.Instance being assigned before this Awake runs.
        audioManager = AudioManager.Instance;
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable, so a disabled bin stops
        // reacting to static events.
        Product.OnProductClick += OnProductClicked;

        PancakePan.OnGarbagePancakePan += OnBurnGarbage;
        ChristmasPancakePan.OnGarbagePancakePan += OnBurnGarbage;
        Grill.OnGarbageGrill += OnBurnGarbage;
        Pizza.OnPizzaClick += OnPizzaClicked;
        // A destroyed pizza is handled exactly like a bin click.
        Pizza.OnPizzaDestroy += OnClickGarbage;
        PizzaFryer.OnDontSellWings += OnDidntSellWings;
        BeefGrill.OnGarbageBeefGrill += OnBurnGarbage;
        LobsterPot.OnGarbageLobsterPot += OnBurnGarbage;
        BoqueronesFryer.OnGarbageFryer += OnBurnGarbage;
        FishGrill.OnGarbageFishGrill += OnBurnGarbage;
        Espeto.OnGarbageEspeto += OnBurnGarbage;
        Paella.OnPaellaGarbage += OnBurnGarbage;
        DessertOven.OnGarbageDessert += OnBurnGarbage;
        Dessert.OnGarbageDessert += OnBurnGarbage;
        DrinkWithTopping.OnGarbageDrink += OnBurnGarbage;
        Fryer.OnGarbageFryer += OnBurnGarbage;
        CocidoZone.OnGarbageCocido += OnBurnGarbage;
    }

    private void OnDisable()
    {
        Product.OnProductClick -= OnProductClicked;

        PancakePan.OnGarbagePancakePan -= OnBurnGarbage;
        ChristmasPancakePan.OnGarbagePancakePan -= OnBurnGarbage;
        Grill.OnGarbageGrill -= OnBurnGarbage;
        Pizza.OnPizzaClick -= OnPizzaClicked;
        Pizza.OnPizzaDestroy -= OnClickGarbage;
        PizzaFryer.OnDontSellWings -= OnDidntSellWings;
        BeefGrill.OnGarbageBeefGrill -= OnBurnGarbage;
        LobsterPot.OnGarbageLobsterPot -= OnBurnGarbage;
        BoqueronesFryer.OnGarbageFryer -= OnBurnGarbage;
        FishGrill.OnGarbageFishGrill -= OnBurnGarbage;
        Espeto.OnGarbageEspeto -= OnBurnGarbage;
        Paella.OnPaellaGarbage -= OnBurnGarbage;
        DessertOven.OnGarbageDessert -= OnBurnGarbage;
        Dessert.OnGarbageDessert -= OnBurnGarbage;
        DrinkWithTopping.OnGarbageDrink -= OnBurnGarbage;
        Fryer.OnGarbageFryer -= OnBurnGarbage;
        CocidoZone.OnGarbageCocido -= OnBurnGarbage;
    }

    private void RemoveProduct()
    {
        // Zeroing the timestamp stops a second bin click inside the window from removing the same
        // product again.
        lastTimeProductClicked = 0;
        audioManager.PlaySfxClip(garbageSound);
        animator.SetTrigger("OpenGarbage");
        OnProductRemove(lastProduct);
    }

    private void OnPizzaClicked(Pizza pizza)
    {
        lastTimePizzaClicked = Time.time;
        lastPizza = pizza;
    }

    private void OnDidntSellWings()
    {
        lastTimeWingsClicked = Time.time;
    }

    private void OnProductClicked(Product product)
    {
        lastProduct = product;
        lastTimeProductClicked = Time.time;
    }

    private void OnBurnGarbage()
    {
        lastTimeProductClicked = 0;
        audioManager.PlaySfxClip(garbageSound);
        animator.SetTrigger("OpenGarbage");
        // A null product matches none of the OnProductRemoved checks that compare the product with
        // this, so no product clears itself.
        OnProductRemove.Invoke(null);
    }

    public void OnClickGarbage()
    {
        // Example: a pizza clicked at 10.2 s and the bin clicked at 10.9 s gives 10.9 < 11.2, so
        // the unsold pizza is removed.
        if (lastPizza != null && !lastPizza.IsSell && Time.time < lastTimePizzaClicked + clickTime)
        {
            audioManager.PlaySfxClip(garbageSound);
            animator.SetTrigger("OpenGarbage");
            OnPizzaRemove(lastPizza);
            OnProductRemove(null);
        }
        else if (Time.time < lastTimeWingsClicked + clickTime)
        {
            audioManager.PlaySfxClip(garbageSound);
            animator.SetTrigger("OpenGarbage");
            // Zeroed so that one wings signal removes the wings only once.
            lastTimeWingsClicked = 0;
            OnWingsRemove();
            OnProductRemove(null);
        }
        else if (Time.time < lastTimeProductClicked + clickTime || GameManager.Instance.CurrentLevel.LevelTutorial)
        {
            RemoveProduct();
        }
    }
    #endregion

}
