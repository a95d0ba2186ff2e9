/*
 * Creates a random order for a client at a cocido level, shows it and checks what is served.
 * InitClient rolls how many cocidos, fryer plates, drinks and hams to ask for up to the level
 * maxima, draws dish recipes from the game manager's bags, and drops random items until the total
 * is no more than plateProbability, retrying up to ten rolls for an exact match. The Add methods
 * then put one icon per item under menuHolder and log its type in clientProducts; CheckProduct
 * consumes those entries, the icon lists and the recipe lists together as items are served.
 */
using System.Collections.Generic;
using UnityEngine;

public class CocidoClient : Client
{
    // Menu
    [Header("Menu")]
    [SerializeField] private MenuCocido cocidoPrefab;
    [SerializeField] private MenuFryer fryerPrefab;
    [SerializeField] private GameObject drinkPrefab;
    [SerializeField] private GameObject hamPrefab;

    // Client order
    private int currentCocido;
    private int currentFryer;
    private int currentDrink;
    private int currentHam;
    /// <summary>
    /// Each entry is the recipe list object taken from the bag, not a copy, so two slots may hold
    /// the same list object.
    /// </summary>
    private List<List<CocidoElements>> clientCocidos = new List<List<CocidoElements>>();
    private List<List<FryerElements>> clientFryers = new List<List<FryerElements>>();

    // Orders
    private List<GameObject> menuCocido = new List<GameObject>();
    /// <summary>
    /// These icon lists and menuCocido above keep the order of the recipe lists, so index i of
    /// menuFryer belongs to clientFryers[i]; drink and ham icons have no recipe behind them.
    /// </summary>
    private List<GameObject> menuFryer = new List<GameObject>();
    private List<GameObject> menuDrink = new List<GameObject>();
    private List<GameObject> menuHam = new List<GameObject>();

    // Game vars
    private CocidoGameManager _gameManager;
    private CocidoLevelSO _currentLevel;


    void GenerateCocido()
    {
        // A maximum of 0 leaves currentCocido and clientCocidos as they were; otherwise
        // Random.Range with an exclusive integer upper bound gives 1 to MaxClientCocido, e.g. 1 to
        // 3 for a maximum of 3.
        if (_currentLevel.MaxClientCocido != 0)
        {
            // Get a random number of cocidos for the client
            currentCocido = Random.Range(1, _currentLevel.MaxClientCocido + 1);

            // Clear the list
            clientCocidos.Clear();

            // Get client´s Cocidos from a bag of Cocidos
            for (int i = 0; i < currentCocido; i++)
            {
                // Draws with replacement, so the same recipe can appear twice in one order.
                int randomMenu = Random.Range(0, _gameManager.LevelCocidoBag.Count);
                clientCocidos.Add(_gameManager.LevelCocidoBag[randomMenu]);
            }
        }
    }

    void GenerateFryer()
    {
        if (_currentLevel.MaxClientFryer != 0)
        {
            // Same pattern as the cocidos: 1 to MaxClientFryer plates, recipes drawn with
            // replacement from the fryer bag.
            currentFryer = Random.Range(1, _currentLevel.MaxClientFryer + 1);
            // Clear the list
            clientFryers.Clear();

            for (int i = 0; i < currentFryer; i++)
            {
                int randomMenu = Random.Range(0, _gameManager.LevelFryerBag.Count);
                clientFryers.Add(_gameManager.LevelFryerBag[randomMenu]);
            }
        }
    }

    void GenerateDrink()
    {
        if (_currentLevel.MaxClientDrink != 0)
        {
            // Drinks and ham are counts only, with no recipe, in the range 1 to the level maximum.
            currentDrink = Random.Range(1, _currentLevel.MaxClientDrink + 1);
        }
    }

    void GenerateHam()
    {
        if (_currentLevel.MaxClientHam != 0)
        {
            currentHam = Random.Range(1, _currentLevel.MaxClientHam + 1);
        }
    }

    /// <summary>
    /// Runs after the trim, as it reads currentCocido and indexes clientCocidos, which must then
    /// hold at least that many entries.
    /// </summary>
    void AddCocido()
    {
        for (int i = 0; i < currentCocido; i++)
        {
            MenuCocido order = Instantiate<MenuCocido>(cocidoPrefab, menuHolder);
            for (int j = 0; j < clientCocidos[i].Count; j++)
            {
                order.AddIngredient(clientCocidos[i][j]);
            }
            menuCocido.Add(order.gameObject);
            // One ProductType entry per icon, so a client wanting two cocidos lists Cocido twice.
            clientProducts.Add(ProductType.Cocido);
        }
    }

    void AddFryer()
    {
        for (int i = 0; i < currentFryer; i++)
        {
            MenuFryer order = Instantiate<MenuFryer>(fryerPrefab, menuHolder);
            for (int j = 0; j < clientFryers[i].Count; j++)
            {
                order.AddIngredient(clientFryers[i][j]);
            }
            menuFryer.Add(order.gameObject);
            clientProducts.Add(ProductType.Fryer);
        }
    }

    void AddDrink()
    {
        for (int i = 0; i < currentDrink; i++)
        {
            GameObject menu = Instantiate(drinkPrefab, menuHolder);
            menuDrink.Add(menu);
            clientProducts.Add(ProductType.Beer);
        }
    }

    void AddHam()
    {
        for (int i = 0; i < currentHam; i++)
        {
            GameObject menu = Instantiate(hamPrefab, menuHolder);
            menuHam.Add(menu);
            clientProducts.Add(ProductType.Ham);
        }
    }

    /// <summary>
    /// Trims the order by removing one random item per pass until the total is at most
    /// plateProbability; a pass that picks an empty kind removes nothing and just repeats. E.g. 2
    /// cocidos, 1 fryer, 3 drinks and no ham total 6; with plateProbability 4 two effective passes
    /// are needed. A total already at or below it is left unchanged.
    /// </summary>
    void ClearClientOrder()
    {
        clientService = currentCocido + currentFryer + currentDrink + currentHam;

        while (clientService > plateProbability)
        {
            // Select a missing element

            int randomItem = Random.Range(0, 4);

            switch (randomItem)
            {
                case 0: // Cocido

                    if (currentCocido > 0)
                    {
                        // A random recipe goes and currentCocido drops with it, keeping count and
                        // list length equal.
                        randomItem = Random.Range(0, clientCocidos.Count);
                        clientCocidos.RemoveAt(randomItem);
                        currentCocido--;
                    }
                    break;

                case 1: // Fryer

                    if (currentFryer > 0)
                    {
                        randomItem = Random.Range(0, clientFryers.Count);
                        clientFryers.RemoveAt(randomItem);
                        currentFryer--;
                    }
                    break;

                case 2: // Drink

                    if (currentDrink > 0)
                    {
                        currentDrink--;
                    }
                    break;

                case 3: // Ham

                    if (currentHam > 0)
                    {
                        currentHam--;
                    }
                    break;

            }

            // Recomputed after every pass, so the loop ends as soon as the total reaches
            // plateProbability.
            clientService = currentCocido + currentFryer + currentDrink + currentHam;

        }
    }

    /// <summary>
    /// Sums the price of every requested item from the current menu tables, each indexed by the
    /// player's level minus one. Cocido Soup, Meat and Vegetables share the ingredient price; fryer
    /// MainElement, Element1 and Element2 use the squid, bread and alioli prices. E.g. one Soup
    /// plus Chickpeas cocido and two drinks: CocidoIngredients[l-1] + Chickpeas[c-1] + 2 *
    /// Drink[d-1].
    /// </summary>
    protected override void CalculateMenuPrice()
    {
        // Calculate price
        CocidoMenuSO menu = (CocidoMenuSO)GameController.Instance.CurrentMenu;
        menuPrice = 0;
        foreach (List<CocidoElements> cocido in clientCocidos)
        {
            foreach (CocidoElements element in cocido)
            {
                switch (element)
                {
                    case CocidoElements.Soup:
                        menuPrice += menu.CocidoIngredients[PlayerData.cocidoIngredients - 1];
                        break;
                    case CocidoElements.Meat:
                        menuPrice += menu.CocidoIngredients[PlayerData.cocidoIngredients - 1];
                        break;
                    case CocidoElements.Vegetables:
                        menuPrice += menu.CocidoIngredients[PlayerData.cocidoIngredients - 1];
                        break;
                    case CocidoElements.Chickpeas:
                        menuPrice += menu.Chickpeas[PlayerData.cocidoChickpeas - 1];
                        break;
                    default:
                        break;
                }
            }
        }

        foreach (List<FryerElements> fryer in clientFryers)
        {
            foreach (FryerElements element in fryer)
            {
                switch (element)
                {
                    case FryerElements.MainElement:
                        menuPrice += menu.Squid[PlayerData.cocidoSquid - 1];
                        break;
                    case FryerElements.Element1:
                        menuPrice += menu.Bread[PlayerData.cocidoBread - 1];
                        break;
                    case FryerElements.Element2:
                        menuPrice += menu.Alioli[PlayerData.cocidoAlioli - 1];
                        break;
                }
            }
        }

        if(currentDrink != 0)
        {
            menuPrice += menu.Drink[PlayerData.cocidoDrink - 1] * currentDrink;
        }

        if(currentHam != 0)
        {
            menuPrice += menu.Ham[PlayerData.cocidoHam - 1] * currentHam;
        }
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // Stores the manager and level both in the base fields and in the typed copies the
        // generators read.
        gameManager = _gameManager = (CocidoGameManager)GameManager.Instance;
        currentLevel = _currentLevel = (CocidoLevelSO)_gameManager.CurrentLevel;

        // Has to run before the loop, which compares the order total against plateProbability.
        MaxPlateProbability();

        // Loop until the order matches the plate probability
        var securityLoop = 0; // Safety loop
        // Each pass rolls a fresh order and trims it; it stops on an exact match with
        // plateProbability or after ten passes, in which case the last trimmed order, whose total
        // is then at most plateProbability, is kept.
        do
        {
            clientService = 0;
            // Generate the order
            GenerateCocido();

            GenerateFryer();

            GenerateDrink();

            GenerateHam();
            // Delete random elements for plate probability
            ClearClientOrder();
            securityLoop++;

        } while (clientService != plateProbability && securityLoop < 10);

        // Add orders

        AddCocido();
        AddFryer();
        AddDrink();
        AddHam();

        // Calculate price
        CalculateMenuPrice();

        // The wait coroutine starts only once the order and price are set.
        waitcoroutine = StartCoroutine(ClientWait());
    }


    /// <summary>
    /// A product counts only if its type is still wanted. A dish matches the first wanted recipe
    /// with the same element count whose every element the product holds, order ignored; its icon
    /// at the same index is animated out and dropped together with the recipe, one type entry and
    /// one unit of clientService. Drinks and ham need no recipe and take the first icon. Returns
    /// false when nothing matches.
    /// </summary>
    public override bool CheckProduct(Product product) // Check if this product is that client wants
    {
        int productIndex = 0;
        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Cocido:
                    Cocido cocido = (Cocido)product;

                    productIndex = 0;
                    foreach (var productList in clientCocidos)
                    {
                        bool correctProduct = true;
                        if (cocido.ProductElements.Count == productList.Count)
                        {
                            foreach (var productElement in productList)
                            {
                                if (!cocido.ProductElements.Contains(productElement))
                                    correctProduct = false;
                            }
                            if (correctProduct)
                            {
                                StartCoroutine(AnimMenu(menuCocido[productIndex].transform));
                                menuCocido.RemoveAt(productIndex);
                                clientProducts.Remove(product.ProductType);
                                // Removes the first occurrence of this list object; since the scan
                                // stops at the first match, that is the entry at productIndex even
                                // when one recipe object appears twice.
                                clientCocidos.Remove(productList);
                                clientService--;

                                return true;
                            }

                        }
                        productIndex++;
                    }
                    break;

                case ProductType.Fryer:
                    FryerPlate fryer = (FryerPlate)product;

                    productIndex = 0;
                    foreach (var fryerList in clientFryers)
                    {
                        bool correctProduct = true;
                        if (fryer.ProductElements.Count == fryerList.Count)
                        {
                            foreach (var productElement in fryerList)
                            {
                                if (!fryer.ProductElements.Contains(productElement))
                                    correctProduct = false;
                            }
                            if (correctProduct)
                            {
                                StartCoroutine(AnimMenu(menuFryer[productIndex].transform));
                                menuFryer.RemoveAt(productIndex);
                                clientProducts.Remove(product.ProductType);
                                clientFryers.Remove(fryerList);
                                clientService--;

                                return true;
                            }

                        }
                        productIndex++;
                    }
                    break;
                case ProductType.Beer:
                    StartCoroutine(AnimMenu(menuDrink[0].transform));
                    menuDrink.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;

                    return true;

                case ProductType.Ham:
                    StartCoroutine(AnimMenu(menuHam[0].transform));
                    menuHam.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
            }
        }
        return false;
    }
}
