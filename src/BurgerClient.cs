/*
 * A burger-shop customer that builds a random order of burgers, hot dogs, milkshakes and chips,
 * shows it on its menu, prices it and checks served products against it. InitClient generates the
 * order up to ten times. Each pass draws a count per product from the level's maxima, picks burger
 * and hot dog recipes from the game manager's bags, then removes random items until the total is
 * no larger than plateProbability. The loop stops once the total equals plateProbability. The
 * order is then spawned into menuHolder and priced, and the wait coroutine starts. CheckProduct
 * removes one matching item and its menu icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class BurgerClient : Client
{
    [Header("Menu")]
    [SerializeField]
    private ClientBurger burgerPrefab;
    [SerializeField]
    private ClientHotdog hotdogPrefab;
    [SerializeField]
    private GameObject milkshakePrefab;
    [SerializeField]
    private GameObject chipsPrefab;

    /// <summary>
    /// Item counts for the current order. ClearClientOrder keeps the burger and hot dog counts
    /// equal to the lengths of their recipe lists.
    /// </summary>
    private int currentBurgers;
    private int currentHotdog;
    private int currentMilkshakes;
    private int currentChips;

    /// <summary>
    /// One ingredient list per ordered burger or hot dog. Index i matches menuBurgers[i] or
    /// menuHotdogs[i] once the icons are spawned.
    /// </summary>
    private List<List<BurgerIngredients>> clientBurgers = new List<List<BurgerIngredients>>();
    private List<List<HotdogIngredients>> clientHotdogs = new List<List<HotdogIngredients>>();

    /// <summary>
    /// Spawned menu icons, kept in the same order as the recipe lists, so the position of a matched
    /// recipe also selects its icon.
    /// </summary>
    private List<GameObject> menuBurgers = new List<GameObject>();
    private List<GameObject> menuHotdogs = new List<GameObject>();
    private List<GameObject> menuMilkshakes = new List<GameObject>();
    private List<GameObject> menuChips = new List<GameObject>();

    private BurgerLevelSO _currentLevel;
    private BurgerGameManager _gameManager;

    /// <summary>
    /// Draws 1 to MaxClientBurger burgers, because Random.Range's integer upper bound is exclusive.
    /// A maximum of 3 gives 1, 2 or 3. A maximum of 0 leaves the previous count and list unchanged.
    /// </summary>
    private void GenerateBurger()
    {
        if (_currentLevel.MaxClientBurger != 0)
        {
            currentBurgers = Random.Range(1, _currentLevel.MaxClientBurger + 1);

            clientBurgers.Clear();

            for (int i = 0; i < currentBurgers; i++)
            {
                // For a scripted first client every burger uses the scripted recipe: buns and meat,
                // with the lettuce and cheese the scripted list holds.
                if(!firstClient && _currentLevel.FisrtClientBurgerIngredients.Count != 0)
                {
                    List<BurgerIngredients> burgerIngredients = new List<BurgerIngredients> { BurgerIngredients.Buns, BurgerIngredients.Meat };
                    // Only cheese and lettuce are taken from the scripted list. Buns and meat are
                    // added up front, so any buns or meat in the list are ignored.
                    foreach (BurgerIngredients ingredient in _currentLevel.FisrtClientBurgerIngredients)
                    {
                        if (ingredient == BurgerIngredients.Cheese || ingredient == BurgerIngredients.Lettuce)
                        {
                            burgerIngredients.Add(ingredient);
                        }
                    }
                    clientBurgers.Add(burgerIngredients);
                }
                else
                {
                    // A uniform pick from the level's bag, so the same recipe can appear more than
                    // once in one order.
                    int countBag = Random.Range(0, _gameManager.LevelBurgerBag.Count);
                    clientBurgers.Add(_gameManager.LevelBurgerBag[countBag]);
                }

            }
        }

    }

    /// <summary>
    /// Works the same way as GenerateBurger but has no scripted first-client recipe.
    /// </summary>
    private void GenerateHotdog()
    {
        if (_currentLevel.MaxClientHotdog != 0)
        {
            currentHotdog = Random.Range(1, _currentLevel.MaxClientHotdog + 1);

            clientHotdogs.Clear();

            for (int i = 0; i < currentHotdog; i++)
            {
                int countBag = Random.Range(0, _gameManager.LevelHotdogBag.Count);
                clientHotdogs.Add(_gameManager.LevelHotdogBag[countBag]);
            }
        }
    }

    /// <summary>
    /// Milkshakes and chips have no recipe, only a count from 1 to the level maximum.
    /// </summary>
    private void GenerateMilkShake()
    {
        if (_currentLevel.MaxClientMilkshake != 0)
        {
            currentMilkshakes = Random.Range(1, _currentLevel.MaxClientMilkshake + 1);
        }
    }

    private void GenerateChips()
    {
        if (_currentLevel.MaxClientPotatoes != 0)
        {
            currentChips = Random.Range(1, _currentLevel.MaxClientPotatoes + 1);
        }
    }

    /// <summary>
    /// Spawns one icon per burger and feeds it that recipe. It adds one Burger entry to
    /// clientProducts per burger, so each serve in CheckProduct removes exactly one entry.
    /// </summary>
    private void AddBurger()
    {
        for (int i = 0; i < currentBurgers; i++)
        {
           ClientBurger burger = Instantiate(burgerPrefab, menuHolder);
           for(int x = 0; x < clientBurgers[i].Count; x++)
            {
                burger.AddIngredient(clientBurgers[i][x]);
            }
           menuBurgers.Add(burger.gameObject);
           clientProducts.Add(ProductType.Burger);
        }
    }

    private void AddHotdog()
    {
        for (int i = 0; i < currentHotdog; i++)
        {
            ClientHotdog hotdog = Instantiate(hotdogPrefab, menuHolder);
            for (int x = 0; x < clientHotdogs[i].Count; x++)
            {
                hotdog.AddIngredient(clientHotdogs[i][x]);
            }
            menuHotdogs.Add(hotdog.gameObject);
            clientProducts.Add(ProductType.HotDog);
        }
    }

    private void AddMilkShake()
    {
        for (int i = 0; i < currentMilkshakes; i++)
        {
            menuMilkshakes.Add(Instantiate(milkshakePrefab, menuHolder));
            clientProducts.Add(ProductType.Milkshake);
        }
    }

    private void AddChips()
    {
        for (int i = 0; i < currentChips; i++)
        {
            menuChips.Add(Instantiate(chipsPrefab, menuHolder));
            clientProducts.Add(ProductType.Chips);
        }
    }

    /// <summary>
    /// Removes random items until the total is no larger than plateProbability. A pass that lands
    /// on an empty type removes nothing and draws again. Example: 2 burgers and 1 chips with
    /// plateProbability 2 give a total of 3; drawing 3 removes the chips and stops at 2. If the
    /// total is already below the target, nothing is removed and InitClient retries.
    /// </summary>
    private void ClearClientOrder()
    {
        clientService = currentBurgers + currentHotdog + currentMilkshakes + currentChips;
        
        while (clientService > plateProbability)
        {
            int typeClear = Random.Range(0, 4);
            switch (typeClear)
            {
                case 0:
                    if (currentBurgers > 0)
                    {
                        // typeClear is reused here as the index of the burger recipe to drop, and
                        // the count is lowered to match.
                        typeClear = Random.Range(0, clientBurgers.Count);
                        clientBurgers.RemoveAt(typeClear);
                        currentBurgers--;
                    }
                    break;
                case 1:
                    if (currentHotdog > 0)
                    {
                        typeClear = Random.Range(0, clientHotdogs.Count);
                        clientHotdogs.RemoveAt(typeClear);
                        currentHotdog--;
                    }
                    break;
                case 2:
                    if (currentMilkshakes > 0)
                    {
                        currentMilkshakes--;
                    }
                    break;
                case 3:
                    if (currentChips > 0)
                    {
                        currentChips--;
                    }
                    break;
            }
            clientService = currentBurgers + currentHotdog + currentMilkshakes + currentChips;
        }
    }

    /// <summary>
    /// Totals the ingredient prices of every remaining recipe, plus the milkshake and chips unit
    /// prices times their counts, each read at the upgrade level minus one. Example: one
    /// buns-and-meat burger and two chips give BurgerBuns[b-1] + BurgerMeat[m-1] + 2 *
    /// Potatoes[p-1]. It runs after trimming, so removed items are not charged.
    /// </summary>
    protected override void CalculateMenuPrice()
    {
        menuPrice = 0;
        foreach (List<BurgerIngredients> ingredient in clientBurgers)
        {
            foreach (BurgerIngredients element in ingredient)
            {
                switch (element)
                {
                    case BurgerIngredients.Buns:
                        menuPrice += _gameManager.Menu.BurgerBuns[PlayerData.burgerBunsLevel - 1];
                        break;
                    case BurgerIngredients.Meat:
                        menuPrice += _gameManager.Menu.BurgerMeat[PlayerData.burgerMeatLevel - 1];
                        break;
                    case BurgerIngredients.Lettuce:
                        menuPrice += _gameManager.Menu.BurgerLettuce[PlayerData.burgerLettuceLevel - 1];
                        break;
                    case BurgerIngredients.Cheese:
                        menuPrice += _gameManager.Menu.BurgerCheese[PlayerData.burgerCheeseLevel - 1];
                        break;
                }
            }
        }
        foreach (List<HotdogIngredients> ingredient in clientHotdogs)
        {
            foreach (HotdogIngredients element in ingredient)
            {
                switch (element)
                {
                    case HotdogIngredients.Buns:
                        menuPrice += _gameManager.Menu.HotdogBuns[PlayerData.hotdogBunsLevel - 1];
                        break;
                    case HotdogIngredients.Sausage:
                        menuPrice += _gameManager.Menu.HotdogSausace[PlayerData.hotdogSausageLevel - 1];
                        break;
                    case HotdogIngredients.Sauce:
                        menuPrice += _gameManager.Menu.HotdogSauce[PlayerData.hotdogSauceLevel - 1];
                        break;
                }
            }
        }

        // With a count of 0 these terms are skipped and the price arrays are not read.
        if (currentMilkshakes != 0)
            menuPrice += _gameManager.Menu.Milkshake[PlayerData.milkshakeLevel - 1] * currentMilkshakes;

        if (currentChips != 0)
            menuPrice += _gameManager.Menu.Potatoes[PlayerData.potatoLevel - 1] * currentChips;
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // The shared manager and level are cast to their burger types once and stored in both the
        // base and the local fields.
        gameManager = _gameManager = (BurgerGameManager)GameManager.Instance;
        currentLevel = _currentLevel = (BurgerLevelSO)_gameManager.CurrentLevel;

        // This call comes before the loop, which compares each generated total against
        // plateProbability.
        MaxPlateProbability(); 
        int clearLoop = 0;
        // Each pass resets clientService and then regenerates and trims the whole order. After ten
        // passes the last order is kept, even if its total is still below plateProbability.
        do
        {
            clientService = 0;
            GenerateBurger();
            GenerateHotdog();
            GenerateMilkShake();
            GenerateChips();
            ClearClientOrder();
            clearLoop++;
        }
        while (clientService != plateProbability && clearLoop < 10);

        // Set only after generation, so every retry pass above used the scripted first-client
        // recipe, and later orders do not.
        firstClient = true;

        AddBurger();
        AddHotdog();
        AddMilkShake();
        AddChips();

        CalculateMenuPrice();
        waitcoroutine = StartCoroutine(ClientWait());
    }

    /// <summary>
    /// Returns true and removes one ordered item when the served product matches. A burger matches
    /// when it has the same number of ingredients and holds each ordered ingredient, in any order.
    /// Example: order {Buns, Meat, Cheese} accepts that set in any order, but rejects {Buns, Meat,
    /// Lettuce}.
    /// </summary>
    public override bool CheckProduct(Product product)
    {
        int menuPosition = 0;

        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Burger:
                    Burger burger = (Burger)product;
                    menuPosition = 0;
                    foreach (List<BurgerIngredients> clientBurger in clientBurgers)
                    {
                        bool isBurger = true;
                        if (burger.ProductElements.Count == clientBurger.Count)
                        {
                            foreach (BurgerIngredients element in clientBurger)
                            {
                                if (!burger.ProductElements.Contains(element))
                                {
                                    isBurger = false;
                                }
                            }
                            if(isBurger)
                            {
                                // menuPosition counts recipes visited, which matches the icon
                                // index because both lists are built and trimmed together.
                                StartCoroutine(AnimMenu(menuBurgers[menuPosition].transform));
                                menuBurgers.RemoveAt(menuPosition); 
                                clientProducts.Remove(product.ProductType);
                                // The method returns right after removing from the list being
                                // enumerated, so the foreach never resumes over a changed
                                // collection.
                                clientBurgers.Remove(clientBurger);
                                clientService--;
                                return true;
                            }
                        }
                        menuPosition++;
                    }
                    break;
                case ProductType.HotDog:
                    Hotdog hotdog = (Hotdog)product;
                    menuPosition = 0;
                    foreach (List<HotdogIngredients> clientHodog in clientHotdogs)
                    {
                        bool isHotdog = true;
                        if (hotdog.ProductElements.Count == clientHodog.Count)
                        {
                            foreach (HotdogIngredients element in clientHodog)
                            {
                                if (!hotdog.ProductElements.Contains(element))
                                {
                                    isHotdog = false;

                                }
                            }
                            if (isHotdog)
                            {
                                StartCoroutine(AnimMenu(menuHotdogs[menuPosition].transform));
                                menuHotdogs.RemoveAt(menuPosition);
                                clientProducts.Remove(product.ProductType);
                                clientHotdogs.Remove(clientHodog);
                                clientService--;
                                return true;
                            }
                        }
                        menuPosition++;
                    }
                    break;
                case ProductType.Milkshake:
                    // Milkshakes and chips carry no recipe, so the first icon is taken.
                    StartCoroutine(AnimMenu(menuMilkshakes[0].transform));
                    menuMilkshakes.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
                case ProductType.Chips:
                    StartCoroutine(AnimMenu(menuChips[0].transform));
                    menuChips.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
            }
        }
        // Reached when the type is not in the order or no recipe matched.
        return false;
    }
}
