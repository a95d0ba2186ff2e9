/*
 * Drives one paella pan through a two-stage cooking cycle, and PaellaZone moves the pan between
 * the main slot and the grills. At the main slot the player adds main ingredients (chicken,
 * shellfish, vegetables, rabbit) and clicks to send the pan to a grill. The cook timer then marks
 * the main stage cooked and starts the overcook timer. Clicking the pan brings it back to the main
 * slot, where rice or fideua is added, and it is sent to cook a second time. Once both stages are
 * cooked, a click sells it. If the overcook timer finishes first, the pan burns and a click throws
 * it away. Either way the pan is cleared, hidden and parked back under the main position for
 * reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class Paella : Product
{
    [Header("Timers"), SerializeField] private Timer cookTimer;
    [SerializeField] private Timer overcookTimer;

    [Header("PowerUps"), SerializeField] private GameObject instantCook;

    [Header("Paella"), SerializeField] private CookingProduct rice;
    [SerializeField] private CookingProduct fidegua;
    [Space, SerializeField] private CookingProduct chicken;
    [SerializeField] private CookingProduct shellfish;
    [SerializeField] private CookingProduct vegetables;
    [SerializeField] private CookingProduct rabbit;
    [Space, SerializeField] private ParticleSystem bubbleParticles;
    [SerializeField] private ParticleSystem cookSmokeParticles;
    [SerializeField] private ParticleSystem overCookSmokeParticles;
    [Space, SerializeField] private MenuPaella menuPaellaPrefab;

    [Header("Audio"), SerializeField] private AudioClip food2Dish;

    /// <summary>
    /// These start with an empty handler, so invoking them with no subscribers does not throw.
    /// </summary>
    internal static event System.Action OnPaellaSell = () => { };
    internal static event System.Action OnPaellaBurn = () => { };
    internal static event System.Action OnPaellaGarbage = () => { };

    //variable
    private bool mainIngredientCooked;
    private bool secondIngredientCooked;
    private bool readyToSell;
    private bool overcooked;
    private float cookTime;
    private float overcookTime;

    //component
    private PaellaGameManager gameManager;
    private PaellaUpgradeSO upgradeSO;
    private PaellaMenuSO menuSO;
    private Animator animator;
    private AudioManager audioManager;
    private PaellaZone paellaZone;

    /// <summary>
    /// Write-only. PaellaZone.EnablePaellaZone assigns it to every pan, and ClearPaella relies on
    /// it.
    /// </summary>
    internal PaellaZone PaellaZone
    {
        set => paellaZone = value;
    }

    internal bool ReadyToSell => readyToSell;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioManager = AudioManager.Instance;
    }

    private void Start()
    {
        //get singletons     
        gameManager = (PaellaGameManager)GameManager.Instance;
        gameController = GameController.Instance;
        upgradeSO = (PaellaUpgradeSO)gameController.CurrentUpgrades;
        menuSO = (PaellaMenuSO)gameController.CurrentMenu;
        productElements = new List<PaellaElements>();
        productType = ProductType.Paella;

        //set game refs
        cookTime = upgradeSO.CookTimePaella[PlayerData.paellaGrill - 1];
        overcookTime = upgradeSO.OvercookTimePaella[PlayerData.paellaGrill - 1];

        //init
        instantCook.SetActive(false);
        // init true resets visuals and flags without reporting to the zone as garbage and without
        // hiding the pan.
        ClearPaella(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Both handlers are detached in OnDisable, so a hidden pan does not react to timer events.
        cookTimer.OnTimerFinish += OnCookTimerFinished;
        overcookTimer.OnTimerFinish += OnOvercookTimerFinished;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        cookTimer.OnTimerFinish -= OnCookTimerFinished;
        overcookTimer.OnTimerFinish -= OnOvercookTimerFinished;
    }

    //paella clear state
    private void ClearPaella(bool init = false)
    {
        // Resets every stage flag and hides all ingredient visuals and both timers. The pan's
        // state then matches a freshly added, empty paella.
        productElements.Clear();
        mainIngredientCooked = false;
        secondIngredientCooked = false;
        readyToSell = false;
        overcooked = false;
        rice.gameObject.SetActive(false);
        fidegua.gameObject.SetActive(false);
        chicken.gameObject.SetActive(false);
        shellfish.gameObject.SetActive(false);
        vegetables.gameObject.SetActive(false);
        rabbit.gameObject.SetActive(false);
        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);

        // Runs only on a real clear (sell, burn disposal or removal). It releases the main slot if
        // this pan holds it, then hides the pan. The remaining steps still run after the pan is
        // deactivated.
        if (!init)
        {
            paellaZone.PaellaToGarbage(this);
            gameObject.SetActive(false);
        }

        // Re-parents the pan under the main position with unit scale, so the next time it is
        // activated it starts from there.
        paellaZone.ResetPaella(this);
        bubbleParticles.gameObject.SetActive(false);
        cookSmokeParticles.gameObject.SetActive(false);
        overCookSmokeParticles.gameObject.SetActive(false);

        // Ingredients are hidden above but are set back to their raw look here, so they appear raw
        // when next shown.
        RawPaella();
    }

    //paella cook timers
    private void StartCookTimer()
    {
        // The smoke started here is stopped only on burn or hidden by ClearPaella. StopCookPaella
        // hides just the bubbles.
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime);
        bubbleParticles.gameObject.SetActive(true);
        cookSmokeParticles.gameObject.SetActive(true);
    }

    private void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime);
    }

    //control paella state
    private void RawPaella()
    {
        rice.SetRawProduct();
        fidegua.SetRawProduct();
        chicken.SetRawProduct();
        shellfish.SetRawProduct();
        vegetables.SetRawProduct();
        rabbit.SetRawProduct();
    }

    /// <summary>
    /// The first cook finishing switches the four main ingredients to their cooked look. Rice and
    /// fideua are left unchanged because they are added later.
    /// </summary>
    private void CookedMainIngredientPaella()
    {
        chicken.SetCookedProduct();
        shellfish.SetCookedProduct();
        vegetables.SetCookedProduct();
        rabbit.SetCookedProduct();
    }

    /// <summary>
    /// Applied when the second cook finishes, after rice or fideua has been added.
    /// </summary>
    private void CookedSecondIngredientPaella()
    {
        rice.SetCookedProduct();
        fidegua.SetCookedProduct();
    }

    private void BurnPaella()
    {
        rice.SetBurnProduct();
        fidegua.SetBurnProduct();
        chicken.SetBurnProduct();
        shellfish.SetBurnProduct();
        vegetables.SetBurnProduct();
        rabbit.SetBurnProduct();
    }

    //paella takes sell systems
    private void SellPaella()
    {
        // The game manager decides whether a client takes this pan. On null nothing changes, and
        // the pan stays as it is and can be clicked again.
        Client client = gameManager.SellProduct(this);

        if (client != null)
        {
            //add menu
            var menu = Instantiate(menuPaellaPrefab, transform.parent);

            // The plate is built from productElements in the order ingredients were added, so it
            // shows the same items that GetPrice charged for.
            foreach (PaellaElements element in productElements)
            {
                menu.AddIngredient(element);
            }

            //init move
            menu.InitMove(client.GetMenuPosition());
            OnPaellaSell();
            // Clearing comes last because it empties productElements, which the plate and the sale
            // depend on.
            ClearPaella();
        }
    }

    /// <summary>
    /// The base class calls this for removed products. Only the pan matching this instance resets.
    /// </summary>
    protected override void OnProductRemoved(Product product)
    {
        //if is this one reset it
        if (product == this)
        {
            ClearPaella();
        }
    }

    internal void TriggerAnimation() => animator.SetTrigger("AddElement");

    //add elements
    internal void AddRice()
    {
        // Rice and fideua are mutually exclusive and are allowed only after the main stage has
        // cooked. AddFidegua uses the same check, so whichever is added first blocks the other.
        if (mainIngredientCooked && !rice.gameObject.activeInHierarchy && !fidegua.gameObject.activeInHierarchy)
        {
            rice.gameObject.SetActive(true);
            productElements.Add(PaellaElements.Rice);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
        }
    }

    internal void AddFidegua()
    {
        if (mainIngredientCooked && !rice.gameObject.activeInHierarchy && !fidegua.gameObject.activeInHierarchy)
        {
            fidegua.gameObject.SetActive(true);
            productElements.Add(PaellaElements.Fideua);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
        }
    }

    internal void AddChicken()
    {
        // Main ingredients can be added only before the first cook completes, and each at most
        // once. The same pattern holds for shellfish, vegetables and rabbit.
        if (!mainIngredientCooked && !chicken.gameObject.activeInHierarchy)
        {
            chicken.gameObject.SetActive(true);
            productElements.Add(PaellaElements.Chicken);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
        }
    }

    internal void AddShellFish()
    {
        if (!mainIngredientCooked && !shellfish.gameObject.activeInHierarchy)
        {
            shellfish.gameObject.SetActive(true);
            productElements.Add(PaellaElements.Shellfish);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
        }
    }

    internal void AddVegetables()
    {
        if (!mainIngredientCooked && !vegetables.gameObject.activeInHierarchy)
        {
            vegetables.gameObject.SetActive(true);
            productElements.Add(PaellaElements.Vegetables);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
        }
    }

    internal void AddRabbit()
    {
        if (!mainIngredientCooked && !rabbit.gameObject.activeInHierarchy)
        {
            rabbit.gameObject.SetActive(true);
            productElements.Add(PaellaElements.Rabbit);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
        }
    }

    /// <summary>
    /// Each recorded ingredient adds the menu price for the player's level of that ingredient,
    /// indexed level minus one. For example, chicken at level 2 plus rice at level 1 gives
    /// Chicken[1] + Rice[0].
    /// </summary>
    internal override int GetPrice()
    {
        int price = 0;

        foreach (PaellaElements element in productElements)
        {
            switch (element)
            {
                case PaellaElements.Rice:
                    price += menuSO.Rice[PlayerData.paellaRice - 1];
                    break;
                case PaellaElements.Fideua:
                    price += menuSO.Fideua[PlayerData.paellaFideua - 1];
                    break;
                case PaellaElements.Chicken:
                    price += menuSO.Chicken[PlayerData.paellaChicken - 1];
                    break;
                case PaellaElements.Rabbit:
                    price += menuSO.Rabbit[PlayerData.paellaRabbit - 1];
                    break;
                case PaellaElements.Shellfish:
                    price += menuSO.Shellfish[PlayerData.paellaShellfish - 1];
                    break;
                case PaellaElements.Vegetables:
                    price += menuSO.Vegetables[PlayerData.paellaVegetables - 1];
                    break;
            }
        }

        return price;
    }

    //logic paella
    internal bool StartCookPaella()
    {
        // Returns whether cooking started, which PaellaZone uses to decide whether to put the pan
        // on a grill. Before the main stage it needs at least one main ingredient. After it, it
        // needs rice or fideua.
        if (!mainIngredientCooked)
        {
            if (chicken.gameObject.activeInHierarchy || shellfish.gameObject.activeInHierarchy ||
                vegetables.gameObject.activeInHierarchy || rabbit.gameObject.activeInHierarchy)
            {
                StartCookTimer();
                return true;
            }
        }
        else if (rice.gameObject.activeInHierarchy || fidegua.gameObject.activeInHierarchy)
        {
            StartCookTimer();
            return true;
        }

        return false;
    }

    internal void StopCookPaella()
    {
        // Used when a pan is pulled off a grill back to the main slot. Both timers stop, so
        // leaving the grill cancels any pending overcook.
        cookTimer.StopTimer();
        overcookTimer.StopTimer();
        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
        bubbleParticles.gameObject.SetActive(false);
    }

    //farm intreractions
    public override void OnClickProduct()
    {
        // The click result depends on the stage. A burnt pan always goes to the garbage, whatever
        // stage it reached.
        if (!overcooked)
        {
            // A raw pan is sent to cook only from the main slot. If no grill accepts it, it stays
            // there.
            if (!mainIngredientCooked && !secondIngredientCooked && paellaZone.IsMainPaella(this))
            {
                paellaZone.PaellaToGrill();
            }
            else if (mainIngredientCooked && !secondIngredientCooked)
            {
                // A pan with its main stage cooked, sitting on a grill whose cook timer object is
                // inactive, is pulled back to the main slot so rice or fideua can be added.
                if (!paellaZone.IsMainPaella(this) && !cookTimer.gameObject.activeInHierarchy)
                {
                    paellaZone.PaellaToMain(this);
                }
                else if (paellaZone.IsMainPaella(this))
                {
                    // At the main slot the pan is marked ready to sell before the grill attempt,
                    // even if no grill takes it or StartCookPaella refuses it. CanAddPaella counts
                    // pans with this flag.
                    readyToSell = true;
                    paellaZone.PaellaToGrill();
                }
            }
            else if (mainIngredientCooked && secondIngredientCooked)
            {
                // Both stages cooked: a click from any position tries to sell.
                SellPaella();
            }
        }
        else
        {
            // The pan is cleared before the garbage event is raised.
            ClearPaella();
            OnPaellaGarbage();
        }

        // Every click is reported to the base class, whatever branch ran.
        ProductClick(this);
    }

    //events
    private void OnCookTimerFinished()
    {
        // The same cook timer serves both stages. Which stage completes depends on the flags, and
        // each completion starts the overcook timer.
        if (!mainIngredientCooked && !secondIngredientCooked)
        {
            mainIngredientCooked = true;
            CookedMainIngredientPaella();
            // Shows the instant cook indicator only when that power-up is enabled, and only after
            // the main stage.
            if (gameController.EnableInstantCook) instantCook.SetActive(true);
            StartOvercookTimer();
        }
        else if (mainIngredientCooked && !secondIngredientCooked)
        {
            secondIngredientCooked = true;
            CookedSecondIngredientPaella();
            StartOvercookTimer();
        }
    }

    private void OnOvercookTimerFinished()
    {
        // Marks the pan overcooked so the next click disposes of it. The burn look replaces
        // whatever stage it was in.
        overcooked = true;
        BurnPaella();
        cookSmokeParticles.Stop();
        overCookSmokeParticles.gameObject.SetActive(true);
        OnPaellaBurn();
    }
}
