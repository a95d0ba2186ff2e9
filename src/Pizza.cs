/*
 * Drives one pizza from topping to sale. AddIngredient records each topping in a PizzaIngredients
 * and spawns its graphic. Clicks then walk the pizza through a small state machine held in
 * isCooked and inFurnace: into the furnace, out to a pizza box slot, and finally to the game
 * manager for sale. The furnace calls CookedPizza and OvercookedPizza back as its timers run, and
 * static events report each step to listeners. Pizzas flagged as client pizzas only show the
 * cooked sprite and ignore clicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pizza : Product
{
    [SerializeField] private MenuPizza menuPizzaPrefab;
    [SerializeField] private Transform pizzaGraphics;
    [SerializeField] private Sprite pizzaCooked;
    [SerializeField] private Sprite pizzaBurn;

    [Header("Ingredients")]
    [SerializeField] private GameObject tomatoPrefab;
    [SerializeField] private GameObject cheesePrefab;
    [SerializeField] private GameObject jamPrefab;
    [SerializeField] private GameObject baconPrefab;
    [SerializeField] private GameObject olivesPrefab;
    [SerializeField] private GameObject mushroomPrefab;

    [Header("Sounds")]
    [SerializeField] private AudioClip newPizzaSound;
    [SerializeField] private AudioClip ingredientSound;

    /// <summary>
    /// Every event starts with an empty handler, so raising it never needs a null check.
    /// </summary>
    public static event Action<Pizza> OnPizzaClick = (Pizza p) => { };
    public static event Action<Pizza> OnPizzaCook = (Pizza p) => { };
    public static event Action OnPizzaFurnace = () => { };
    public static event Action<Pizza> OnPizzaBox = (Pizza p) => { };
    public static event Action OnPizzaInBox = () => { };
    public static event Action<Pizza> OnPizzaOvercook = (Pizza p) => { };
    public static event Action OnPizzaDestroy = () => { };
    public static event Action OnPizzaSell = () => { };

    PizzaIngredients pizzaIngredients = new PizzaIngredients();

    List<GameObject> ingredients = new List<GameObject>();

    bool isCooked = false;
    bool isOvercook = false;
    bool inFurnace = false;
    bool isSell = false;

    bool isClientPizza = false;

    float cookTime = 0;
    float overcookTime = 0;

    Image pizzaImage;
    Animator pizzaAnimator;

    AudioSource audioSource;
    PizzaGameManager gameManager;

    public bool IsOvercook => isOvercook;

    public bool InFurnace
    {
        get
        {
            return inFurnace;
        }
        set
        {
            inFurnace = value;
        }
    }

    public bool IsCooked
    {
        get
        {
            return isCooked;
        }
        set
        {
            isCooked = value;
        }
    }

    public Transform PizzaGraphics => pizzaGraphics;

    public bool IsSell => isSell;

    public bool IsClientPizza { set => isClientPizza = value; }

    public PizzaIngredients GetIngredients()
    {
        return pizzaIngredients;
    }
    

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        pizzaAnimator = GetComponent<Animator>();
        pizzaImage = pizzaGraphics.GetComponent<Image>();
    }

    void Start()
    {
        gameManager = (PizzaGameManager)GameManager.Instance;

        productType = ProductType.Pizza;
        cookTime = gameManager.CookTime;
        overcookTime = gameManager.OvercookTime;

        // A cook time of zero, or a client pizza, starts silently.
        if (cookTime != 0 && isClientPizza==false)
        {
            audioSource.clip = newPizzaSound;
            audioSource.volume = 1;
            audioSource.Play();
        }

        isSell = false;
    }

    protected override void OnEnable()
    {
        if (isClientPizza)
        {
            pizzaImage.sprite = pizzaCooked;
        }
    }

    protected override void OnDisable()
    {
        // When the overcook time copied at Start was float.MaxValue, the manager's value is set
        // back from the furnace upgrade table at the player's furnace level as this pizza goes
        // away.
        if (overcookTime == float.MaxValue)
        {
            PizzaUpgradesSO pizzaUpgradesSO = (PizzaUpgradesSO)GameController.Instance.CurrentUpgrades;
            gameManager.OvercookTime = pizzaUpgradesSO.FurnaceOvercookTime[PlayerData.furnaceLevel - 1];
        }
        // Ends any coroutine still running when the pizza is disabled or destroyed.
        StopAllCoroutines();
    }

    /// <summary>
    /// Maps an ingredient to its topping prefab; values not listed give null.
    /// </summary>
    GameObject GetIngredientPrefab(Ingredients ingredient)
    {
        GameObject tempGameObject = null;

        switch (ingredient)
        {
            case Ingredients.Tomato:
                tempGameObject = tomatoPrefab;
                break;
            case Ingredients.Cheese:
                tempGameObject = cheesePrefab;
                break;
            case Ingredients.Jam:
                tempGameObject = jamPrefab;
                break;
            case Ingredients.Bacon:
                tempGameObject = baconPrefab;
                break;
            case Ingredients.Olives:
                tempGameObject = olivesPrefab;
                break;
            case Ingredients.Mushroom:
                tempGameObject = mushroomPrefab;
                break;
            default:
                break;
        }

        return tempGameObject;
    }

    private void CookPizza()
    {
        // Tomato and cheese are both required, and nothing happens when the furnace has no free
        // slot.
        if (pizzaIngredients.Contain(Ingredients.Tomato) && pizzaIngredients.Contain(Ingredients.Cheese)
            && gameManager.Furnace.EmptySlot())
        {
            gameManager.Furnace.CookPizza(this);
            inFurnace = true;

            pizzaAnimator.SetTrigger("FurnaceIn");
        }
    }

    private bool PizzaBox()
    {
        if (IsOvercook == false)
        {
            // The pizza takes the first box slot that is both empty and active; if there is none,
            // it stays in the furnace and false is returned.
            foreach (Transform box in gameManager.PizzaBox.PizzaBoxHolder.HolderElements)
            {
                if (box.childCount == 0 && box.gameObject.activeInHierarchy)
                {
                    transform.SetParent(box);
                    // Resetting anchor and scale snaps the pizza to the centre of the slot at
                    // normal size after reparenting.
                    GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                    GetComponent<RectTransform>().localScale = Vector3.one;

                    // AddPizza runs after SetParent because it picks the left or right smoke from
                    // the new parent.
                    gameManager.PizzaBox.AddPizza(this);
                    gameManager.Furnace.RemovePizza(this);

                    OnPizzaSell();

                    return true;
                }
            }
            return false;
        }
        else
        {
            // A burnt pizza is thrown away instead, and returning true still runs ClickPizza's
            // furnace-out steps.
            gameManager.Furnace.RemovePizza(this);
            Destroy(gameObject);

            OnPizzaDestroy();

            return true;
        }
    }

    public void AddIngredient(Ingredients ingredient)
    {
        pizzaIngredients.AddIngredient(ingredient);

        // The manager is fetched here as well because toppings can arrive before Start has run.
        if (gameManager == null)
        {
            gameManager = (PizzaGameManager)GameManager.Instance;
        }

        GameObject go = Instantiate(GetIngredientPrefab(ingredient), pizzaGraphics);

        audioSource.clip = ingredientSound;
        audioSource.Play();
        ingredients.Add(go);
        pizzaAnimator.SetTrigger("Touch");
    }

    public void SellPizza(Client client)
    {
        // The menu copy is parented two levels up because this pizza is destroyed right after.
        MenuPizza menuPizza = Instantiate(menuPizzaPrefab, transform.parent.parent);
        foreach(Ingredients ingredient in pizzaIngredients.IngredientsList)
        {
            menuPizza.AddIngredient(ingredient);
        }
        menuPizza.InitMove(client.GetMenuPosition());

        Destroy(gameObject);
    }

    public void CookedPizza()
    {
        pizzaImage.sprite = pizzaCooked;
        OnPizzaCook(this);
        isCooked = true;
    }

    public void OvercookedPizza()
    {
        OnPizzaOvercook(this);
        isOvercook = true;
        pizzaImage.sprite = pizzaBurn;

        // Removes every child of the graphics, including the spawned toppings, leaving only the
        // burnt sprite.
        foreach(Transform t in pizzaGraphics)
        {
            Destroy(t.gameObject);
        }
    }

    public void ClickPizza()
    {
        if (isClientPizza == false)
        {
            if (inFurnace == false)
            {
                pizzaAnimator.SetTrigger("Touch");
            }
            OnPizzaClick(this);

            // There are three click cases. A raw pizza outside the furnace tries to cook. A cooked
            // pizza in the furnace moves to a box or the bin. A cooked pizza outside the furnace,
            // that is in a box, is offered for sale. A raw pizza already in the furnace matches
            // none of them.
            if (isCooked == false && inFurnace == false)
            {
                OnPizzaFurnace();
                CookPizza();
            }
            else if (isCooked == true && inFurnace == true)
            {
                if (PizzaBox())
                {
                    inFurnace = false;
                    pizzaAnimator.SetTrigger("FurnaceOut");
                    OnPizzaBox(this);
                }
            }
            else if (isCooked == true && inFurnace == false)
            {
                OnPizzaInBox();
                gameManager.SellPizza(this);
            }
        }
    }
}
