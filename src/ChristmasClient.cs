/*
 * Builds a random order of pancakes, milks and cupcakes for a customer, shows it as menu entries,
 * prices it and checks served products against it. InitClient drives the process: after base setup
 * it caches the typed manager and level, then repeats generation and trimming until the item total
 * equals plateProbability or ten attempts pass. Only then are menu objects created and the price
 * summed. Each category keeps a count, a list of recipes and a list of menu objects in the same
 * order. Together with clientProducts and clientService, CheckProduct keeps these in step as items
 * are served.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChristmasClient : Client
{
    [Header("Menu")]
    [SerializeField] MenuPancake pancakePrefab;
    [SerializeField] MenuDrinkWithTopping milkPrefab;
    [SerializeField] MenuDessertWithTopping cupcakePrefab;

    /// <summary>
    /// Item counts per category for the order being built. ClearClientOrder lowers them as it
    /// trims, and they stay equal to the Count of the matching recipe list, so the Add methods can
    /// index by them.
    /// </summary>
    int currentPancake;
    int currentMilk;
    int currentCupcakes;

    /// <summary>
    /// Each inner list is one item's recipe, taken by reference from the game manager's level bag.
    /// </summary>
    List<List<PancakeElements>> clientPancakes = new List<List<PancakeElements>>();
    List<List<DrinkElements>> clientMilks = new List<List<DrinkElements>>();
    List<List<DessertElements>> clientCupcakes = new List<List<DessertElements>>();

    /// <summary>
    /// Menu objects in the same order as the matching recipe lists. CheckProduct relies on entry k
    /// here belonging to recipe k there.
    /// </summary>
    List<GameObject> menuPancake = new List<GameObject>();
    List<GameObject> menuMilk = new List<GameObject>();
    List<GameObject> menuCupcakes = new List<GameObject>();

    ChristmasGameManager _gameManager;
    ChristmasLevelSO _currentLevel;

    void GeneratePancake()
    {
        // With a maximum of zero the category is skipped, leaving its count and list unchanged.
        if(_currentLevel.MaxClientPancake != 0)
        {
            // Integer Random.Range excludes its upper bound, so the count runs from 1 to the
            // maximum. With a maximum of 3 it is 1, 2 or 3.
            currentPancake = Random.Range(1, _currentLevel.MaxClientPancake + 1);

            clientPancakes.Clear();
            for (int i = 0; i < currentPancake; i++)
            {
                // Draws with replacement, so the same recipe can be ordered more than once.
                int orderNumber = Random.Range(0, _gameManager.LevelPancakeBag.Count);

                clientPancakes.Add(_gameManager.LevelPancakeBag[orderNumber]);
            }
        }
        
    }

    void GenerateMilk()
    {
        if (_currentLevel.MaxClientMilk != 0)
        {
            currentMilk = Random.Range(1, _currentLevel.MaxClientMilk + 1);

            clientMilks.Clear();
            for (int i = 0; i < currentMilk; i++)
            {
                int orderNumber = Random.Range(0, _gameManager.LevelMilkBag.Count);

                clientMilks.Add(_gameManager.LevelMilkBag[orderNumber]);
            }
        }
    }

    void GenerateCupcakes()
    {
        if (_currentLevel.MaxClientCupcakes != 0)
        {
            currentCupcakes = Random.Range(1, _currentLevel.MaxClientCupcakes + 1);

            clientCupcakes.Clear();
            for (int i = 0; i < currentCupcakes; i++)
            {
                int orderNumber = Random.Range(0, _gameManager.LevelCupcakesBag.Count);

                clientCupcakes.Add(_gameManager.LevelCupcakesBag[orderNumber]);
            }
        }
    }

    void AddPancake()
    {
        for (int i = 0; i < currentPancake; i++)
        {
            // Each ordered item gets its own menu entry under menuHolder, filled with the recipe's
            // elements in stored order.
            MenuPancake menuPancakeOrder = Instantiate(pancakePrefab, menuHolder);

            for (int j = 0; j < clientPancakes[i].Count; j++)
            {
                menuPancakeOrder.AddIngredient(clientPancakes[i][j]);
            }
            menuPancake.Add(menuPancakeOrder.gameObject);
            // One ProductType entry is recorded per item, so clientProducts holds one entry for
            // each ordered item and CheckProduct removes one per match.
            clientProducts.Add(ProductType.Pancake);
        }
    }

    void AddMilk()
    {
        for (int i = 0; i < currentMilk; i++)
        {
            MenuDrinkWithTopping menuMilkOrder = Instantiate(milkPrefab, menuHolder);

            for (int j = 0; j < clientMilks[i].Count; j++)
            {
                menuMilkOrder.AddIngredient(clientMilks[i][j]);
            }
            menuMilk.Add(menuMilkOrder.gameObject);
            // Milk is registered as ProductType.Smoothie, the case CheckProduct handles with
            // DrinkWithTopping glasses.
            clientProducts.Add(ProductType.Smoothie);
        }
    }

    void AddCupcakes()
    {
        for (int i = 0; i < currentCupcakes; i++)
        {
            MenuDessertWithTopping menuCupcakeOrder = Instantiate(cupcakePrefab, menuHolder);

            for (int j = 0; j < clientCupcakes[i].Count; j++)
            {
                menuCupcakeOrder.AddIngredient(clientCupcakes[i][j]);
            }
            menuCupcakes.Add(menuCupcakeOrder.gameObject);
            // Cupcakes are registered as ProductType.Cheesecake, the case CheckProduct handles
            // with DessertWithToppings.
            clientProducts.Add(ProductType.Cheesecake);
        }
    }

    void ClearClientOrder()
    {
        // clientService holds the item total, and the loop removes random items until it is no
        // more than plateProbability.
        clientService = currentPancake + currentMilk + currentCupcakes;

        while (clientService > plateProbability)
        {
            // A category is picked at random each pass; if it is empty nothing is removed and the
            // loop tries again. Example: counts 2, 1, 1 with plateProbability 2 stop after two
            // removals, leaving for instance 1, 0, 1.
            int productID = Random.Range(0, 3);
            int orderID;
            switch (productID)
            {
                case 0:
                    if (currentPancake > 0)
                    {
                        orderID = Random.Range(0, clientPancakes.Count);
                        // Removing the recipe and decrementing the count together keeps the list
                        // Count equal to the count used by AddPancake.
                        clientPancakes.RemoveAt(orderID);

                        currentPancake -= 1;
                    }
                    break;
                case 1:
                    if (currentMilk > 0)
                    {
                        orderID = Random.Range(0, clientMilks.Count);
                        clientMilks.RemoveAt(orderID);

                        currentMilk -= 1;
                    }
                    break;
                case 2:
                    if (currentCupcakes > 0)
                    {
                        orderID = Random.Range(0, clientCupcakes.Count);
                        clientCupcakes.RemoveAt(orderID);

                        currentCupcakes -= 1;
                    }
                    break;
            }
            clientService = currentPancake + currentMilk + currentCupcakes;
        }
    }

    protected override void CalculateMenuPrice()
    {
        GameController gameController = GameController.Instance;
        // The cast expects the controller's current menu to be a Christmas menu, which supplies
        // one price per element.
        ChristmasMenuSO currentChristmasMenu = (ChristmasMenuSO)gameController.CurrentMenu;
        
        // The price is the sum over every element of every ordered item. Example: a pancake of
        // Pancake and Cream plus a milk with Drink adds the menu's Pancake, Cream and Milk prices.
        menuPrice = 0;
        for (int i = 0; i < clientPancakes.Count; i++)
        {
            for (int j = 0; j < clientPancakes[i].Count; j++)
            {
                switch (clientPancakes[i][j])
                {
                    case PancakeElements.Pancake:
                        menuPrice += currentChristmasMenu.Pancake;
                        break;
                    case PancakeElements.Chocolate:
                        menuPrice += currentChristmasMenu.Chocolate;
                        break;
                    case PancakeElements.Cream:
                        menuPrice += currentChristmasMenu.Cream;
                        break;
                    case PancakeElements.Banana:
                        menuPrice += currentChristmasMenu.Banana;
                        break;
                    case PancakeElements.Strawberries:
                        menuPrice += currentChristmasMenu.Strawberries;
                        break;
                }
            }
        }

        for (int i = 0; i < clientMilks.Count; i++)
        {
            for (int j = 0; j < clientMilks[i].Count; j++)
            {
                switch (clientMilks[i][j])
                {
                    case DrinkElements.Drink:
                        menuPrice += currentChristmasMenu.Milk;
                        break;
                    case DrinkElements.Topping1:
                        menuPrice += currentChristmasMenu.Cookie;
                        break;
                    case DrinkElements.Topping2:
                        menuPrice += currentChristmasMenu.Candy;
                        break;
                }
            }
        }

        for (int i = 0; i < clientCupcakes.Count; i++)
        {
            for (int j = 0; j < clientCupcakes[i].Count; j++)
            {
                switch (clientCupcakes[i][j])
                {
                    case DessertElements.Dessert:
                        menuPrice += currentChristmasMenu.Cupcakes;
                        break;
                    case DessertElements.Topping1:
                        menuPrice += currentChristmasMenu.WhiteCream;
                        break;
                    case DessertElements.Topping2:
                        menuPrice += currentChristmasMenu.GreenCream;
                        break;
                    case DessertElements.Topping3:
                        menuPrice += currentChristmasMenu.Balls;
                        break;
                }
            }
        }
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        // Base setup runs first, and the typed fields below are assigned after it.
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // Sets the base fields and the typed copies this class reads in one step.
        gameManager = _gameManager = (ChristmasGameManager)GameManager.Instance;
        currentLevel = _currentLevel = (ChristmasLevelSO)_gameManager.CurrentLevel;
        // Called before the generation loop, which compares the order total against
        // plateProbability.
        MaxPlateProbability();
        // breaker caps retries at ten. If the total never equals plateProbability, the last
        // attempt is kept, and its total can be lower because trimming only removes items.
        int breaker = 0;
        do
        {
            clientService = 0;

            GeneratePancake();
            
            GenerateMilk();
            
            GenerateCupcakes();
            
            ClearClientOrder();
            breaker++;

        } while (clientService != plateProbability && breaker < 10);

        firstClient = true;
        // Menus are built only from the final attempt, so discarded attempts create no objects.
        AddPancake();
        AddMilk();
        AddCupcakes();

        // The price is computed from the final lists before anything is served.
        CalculateMenuPrice();

        waitcoroutine = StartCoroutine(ClientWait());
    }

    public override bool CheckProduct(Product product)
    {
        int menuOrderID;
        // Checking the type list first skips the recipe search when no item of this type is still
        // owed.
        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Pancake:
                    ChristmasPancakePlate christmasPancakePlate = (ChristmasPancakePlate)product;
                    bool productIsCorrect;

                    menuOrderID = 0;
                    // A recipe matches when the product has the same element count and contains
                    // each of the recipe's elements. Example: Pancake, Chocolate matches a plate
                    // holding Chocolate, Pancake, but not one holding Pancake, Banana.
                    foreach(List<PancakeElements> pancake in clientPancakes)
                    {
                        productIsCorrect = true;
                        if (christmasPancakePlate.ProductElements.Count == pancake.Count)
                        {
                            foreach (PancakeElements productElement in pancake)
                            {
                                if (!christmasPancakePlate.ProductElements.Contains(productElement))
                                {
                                    productIsCorrect = false;
                                }
                            }
                            if (productIsCorrect)
                            {
                                StartCoroutine(AnimMenu(menuPancake[menuOrderID].transform));
                                // The menu entry and the recipe at the same index go together,
                                // keeping the lists aligned. Returning right away means the
                                // foreach never continues over the changed list.
                                menuPancake.RemoveAt(menuOrderID);

                                clientProducts.Remove(product.ProductType);

                                // Remove deletes the first entry equal to this recipe reference.
                                // Since the search stopped at the first match, that entry is the
                                // one at menuOrderID.
                                clientPancakes.Remove(pancake);
                                // clientService counts the items still owed.
                                clientService -= 1;
                                return true;
                            }
                        }
                        // menuOrderID advances for every recipe, including those skipped by the
                        // count check, so it stays the recipe's index.
                        menuOrderID++;
                    }
                    break;
                case ProductType.Smoothie:
                    DrinkWithTopping christmasMilkGlass = (DrinkWithTopping)product;

                    menuOrderID = 0;
                    foreach (List<DrinkElements> milk in clientMilks)
                    {
                        productIsCorrect = true;
                        if (christmasMilkGlass.ProductElements.Count == milk.Count)
                        {
                            foreach (DrinkElements productElement in milk)
                            {
                                if (!christmasMilkGlass.ProductElements.Contains(productElement))
                                {
                                    productIsCorrect = false;
                                }
                            }
                            if (productIsCorrect)
                            {
                                StartCoroutine(AnimMenu(menuMilk[menuOrderID].transform));
                                menuMilk.RemoveAt(menuOrderID);

                                clientProducts.Remove(product.ProductType);

                                clientMilks.Remove(milk);
                                clientService -= 1;
                                return true;
                            }
                        }
                        menuOrderID++;
                    }
                    break;
                case ProductType.Cheesecake:
                    DessertWithToppings christmasCupcake = (DessertWithToppings)product;

                    menuOrderID = 0;
                    foreach (List<DessertElements> cupcake in clientCupcakes)
                    {
                        productIsCorrect = true;
                        if (christmasCupcake.ProductElements.Count == cupcake.Count)
                        {
                            foreach (DessertElements productElement in cupcake)
                            {
                                if (!christmasCupcake.ProductElements.Contains(productElement))
                                {
                                    productIsCorrect = false;
                                }
                            }
                            if (productIsCorrect)
                            {
                                StartCoroutine(AnimMenu(menuCupcakes[menuOrderID].transform));
                                menuCupcakes.RemoveAt(menuOrderID);
                                
                                clientProducts.Remove(product.ProductType);

                                clientCupcakes.Remove(cupcake);
                                clientService -= 1;
                                return true;
                            }
                        }
                        menuOrderID++;
                    }
                    break;
            }
        }
        // Refused when the type is not wanted or no recipe of that type matches.
        return false;
    }
}
