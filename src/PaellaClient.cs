/*
 * Generates, displays and checks the order of a client at a paella level. InitClient rolls counts
 * of paellas, ollas valencianas, sangrias and cocas up to the level maxima, takes dish recipes at
 * random from the PaellaGameManager bags and strips random items until the total fits
 * plateProbability, rerolling up to ten times for an exact fit. The resulting items become icons
 * under menuHolder with one clientProducts entry each, and CheckProduct removes icon, recipe and
 * entry together when a matching product is served, so the three stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class PaellaClient : Client
{
    [Header("Menu")]
    [SerializeField] private MenuPaella paellaPrefab;
    [SerializeField] private MenuStewpot ollaValencinaPrefab;
    [SerializeField] private GameObject sangriaPrefab;
    [SerializeField] private GameObject cocaPrefab;

    // Client order
    private int currentPaella;
    private int currentOllaValenciana;
    private int currentSangria;
    private int currentCocas;
    /// <summary>
    /// Holds the bag's own list objects, so one recipe object may sit in two slots; lists are
    /// shared, not copied.
    /// </summary>
    private List<List<PaellaElements>> clientPaellas = new List<List<PaellaElements>>();
    private List<List<StewpotElements>> clientOllas= new List<List<StewpotElements>>();

    // Orders
    private List<GameObject> menuPaella = new List<GameObject>();
    /// <summary>
    /// Together with menuPaella above, menuOllasValenciana[i] is the icon for clientOllas[i] as
    /// menuPaella[i] is for clientPaellas[i]; sangria and coca icons have no recipe behind them.
    /// </summary>
    private List<GameObject> menuOllasValenciana = new List<GameObject>();
    private List<GameObject> menuSangria = new List<GameObject>();
    private List<GameObject> menuCocas = new List<GameObject>();

    // Game vars
    private PaellaGameManager _gameManager;
    private PaellaLevelSO _currentLevel;

    void GeneratePaella()
    {
        // Skipped for a maximum of 0, leaving earlier values in place; else the count is 1 to
        // MaxClientPaella, as Random.Range excludes its integer upper bound, and the old recipe
        // list is cleared first.
        if (_currentLevel.MaxClientPaella != 0)
        {
            // Get a random number of paellas for the client
            currentPaella = Random.Range(1, _currentLevel.MaxClientPaella + 1);

            // Clear the list
            clientPaellas.Clear();

            // Get client´s paellas from a bag of paellas
            for (int i = 0; i < currentPaella; i++)
            {
                // Drawn with replacement, so one order may repeat a recipe.
                int randomMenu = Random.Range(0, _gameManager.LevelPaellaBag.Count);
                clientPaellas.Add(_gameManager.LevelPaellaBag[randomMenu]);
            }
        }
    }

    void GenerateOllasValenciana()
    {
        if (_currentLevel.MaxClientOllasValenciana != 0)
        {
            // Same scheme for ollas: a count of 1 to MaxClientOllasValenciana and recipes drawn
            // from LevelOllaValencianaBag.
            currentOllaValenciana = Random.Range(1, _currentLevel.MaxClientOllasValenciana + 1);
            // Clear the list
            clientOllas.Clear();

            for (int i = 0; i < currentOllaValenciana; i++)
            {
                int randomMenu = Random.Range(0, _gameManager.LevelOllaValencianaBag.Count);
                clientOllas.Add(_gameManager.LevelOllaValencianaBag[randomMenu]);
            }
        }
    }

    void GenerateSangria()
    {
        if (_currentLevel.MaxClientDrink != 0)
        {
            // The sangria count comes from the level's MaxClientDrink; sangria and coca are plain
            // counts without recipes.
            currentSangria = Random.Range(1, _currentLevel.MaxClientDrink + 1);
        }
    }

    void GenerateCoca()
    {
        if (_currentLevel.MaxClientCoca != 0)
        {
            currentCocas = Random.Range(1, _currentLevel.MaxClientCoca + 1);
        }
    }

    /// <summary>
    /// Reads currentPaella and clientPaellas[i], so it relies on the trim having left the count
    /// equal to the list length.
    /// </summary>
    void AddPaella()
    {
        for (int i = 0; i < currentPaella; i++)
        {
            MenuPaella order = Instantiate<MenuPaella>(paellaPrefab, menuHolder);
            for (int j = 0; j < clientPaellas[i].Count; j++)
            {
                order.AddIngredient(clientPaellas[i][j]);
            }
            menuPaella.Add(order.gameObject);
            // Each icon adds one Paella entry, so two paellas give two entries for CheckProduct to
            // use up.
            clientProducts.Add(ProductType.Paella);
        }
    }

    void AddOllaValenciana()
    {
        for (int i = 0; i < currentOllaValenciana; i++)
        {
            MenuStewpot order = Instantiate<MenuStewpot>(ollaValencinaPrefab, menuHolder);
            for (int j = 0; j < clientOllas[i].Count; j++)
            {
                order.AddIngredient(clientOllas[i][j]);
            }
            menuOllasValenciana.Add(order.gameObject);
            clientProducts.Add(ProductType.OllaValencina);
        }
    }

    void AddSangria()
    {
        for (int i = 0; i < currentSangria; i++)
        {
            GameObject menu = Instantiate(sangriaPrefab, menuHolder);
            menuSangria.Add(menu);
            clientProducts.Add(ProductType.PaellaDrink);
        }
    }

    void AddCoca()
    {
        for (int i = 0; i < currentCocas; i++)
        {
            GameObject menu = Instantiate(cocaPrefab, menuHolder);
            menuCocas.Add(menu);
            clientProducts.Add(ProductType.CocaDeLlanda);
        }
    }

    /// <summary>
    /// Removes one random item per pass while the total exceeds plateProbability; a pass that lands
    /// on a kind with nothing left changes nothing. E.g. 1 paella, 2 ollas, 1 sangria and 1 coca
    /// total 5; with plateProbability 3 two effective passes are needed, so the loop may run more
    /// than twice.
    /// </summary>
    void ClearClientOrder()
    {
        clientService = currentPaella + currentOllaValenciana + currentSangria + currentCocas;

        while (clientService > plateProbability)
        {
            // Select a missing element

            int randomItem = Random.Range(0, 4);

            switch (randomItem)
            {
                case 0: // Paella

                    if (currentPaella > 0)
                    {
                        // Drops a random recipe and lowers the count with it, keeping both in
                        // step.
                        randomItem = Random.Range(0, clientPaellas.Count);
                        clientPaellas.RemoveAt(randomItem);
                        currentPaella--;
                    }
                    break;

                case 1: // Olla valenciana

                    if (currentOllaValenciana > 0)
                    {
                        randomItem = Random.Range(0, clientOllas.Count);
                        clientOllas.RemoveAt(randomItem);
                        currentOllaValenciana--;
                    }
                    break;

                case 2: // Sangria

                    // Sangria and coca only lower their counts, as they have no recipe lists.
                    if (currentSangria > 0)
                    {
                        currentSangria--;
                    }
                    break;

                case 3: // Coca

                    if (currentCocas > 0)
                    {
                        currentCocas--;
                    }
                    break;

            }

            // Updated each pass so the loop condition sees the new total.
            clientService = currentPaella + currentOllaValenciana + currentSangria + currentCocas;

        }
    }

    /// <summary>
    /// Adds the menu price of every element of every requested dish, each table indexed by the
    /// player's level for that item minus one, then adds sangria and coca as unit price times
    /// count. E.g. one Rice plus Chicken paella and one coca: Rice[r-1] + Chicken[c-1] +
    /// CocaDeLlanda[k-1]. Olla Stew, Garrison1 and Garrison2 use the Ingredients, Potatoes and
    /// Carrot tables. An empty order costs 0.
    /// </summary>
    protected override void CalculateMenuPrice()
    {
        // Calculate price
        PaellaMenuSO menu = (PaellaMenuSO)GameController.Instance.CurrentMenu;
        menuPrice = 0;
        foreach (List<PaellaElements> paella in clientPaellas)
        {
            foreach (PaellaElements element in paella)
            {
                switch (element)
                {
                    case PaellaElements.Rice:
                        menuPrice += menu.Rice[PlayerData.paellaRice - 1];
                        break;
                    case PaellaElements.Fideua:
                        menuPrice += menu.Fideua[PlayerData.paellaFideua - 1];
                        break;
                    case PaellaElements.Chicken:
                        menuPrice += menu.Chicken[PlayerData.paellaChicken - 1];
                        break;
                    case PaellaElements.Rabbit:
                        menuPrice += menu.Rabbit[PlayerData.paellaRabbit - 1];
                        break;
                    case PaellaElements.Shellfish:
                        menuPrice += menu.Shellfish[PlayerData.paellaShellfish - 1];
                        break;
                    case PaellaElements.Vegetables:
                        menuPrice += menu.Vegetables[PlayerData.paellaVegetables - 1];
                        break;
                    default:
                        break;
                }
            }
        }

        foreach (List<StewpotElements> olla in clientOllas)
        {
            foreach (StewpotElements element in olla)
            {
                switch (element)
                {
                    case StewpotElements.Stew:
                        menuPrice += menu.Ingredients[PlayerData.ollaValencianaIngredientes - 1];
                        break;
                    case StewpotElements.Garrison1:
                        menuPrice += menu.Potatoes[PlayerData.ollaValencianaPotatoes - 1];
                        break;
                    case StewpotElements.Garrison2:
                        menuPrice += menu.Carrot[PlayerData.ollaValencianaCarrot - 1];
                        break;
                }
            }
        }

        if(currentSangria != 0)
        {
            menuPrice += menu.Drink[PlayerData.paellaDrink - 1] * currentSangria;
        }

        if(currentCocas != 0)
        {
            menuPrice += menu.CocaDeLlanda[PlayerData.cocaDeLlanda - 1] * currentCocas;
        }
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // Keeps the manager and level in the base fields and in typed copies for the generators.
        gameManager = _gameManager = (PaellaGameManager)GameManager.Instance;
        currentLevel = _currentLevel = (PaellaLevelSO)_gameManager.CurrentLevel;

        // Must come before the loop, whose exit test uses plateProbability.
        MaxPlateProbability();

        // Loop until the order matches the plate probability
        var securityLoop = 0; // Safety loop
        // Rolls a new order and trims it each pass; stops when the total equals plateProbability
        // or after ten passes, keeping the last trimmed order, whose total is then at most
        // plateProbability. Icons are built only after the final pass, so discarded rolls never
        // create any.
        do
        {
            clientService = 0;
            // Generate the order
            GeneratePaella();

            GenerateOllasValenciana();

            GenerateSangria();

            GenerateCoca();
            // Delete random elements for plate probability
            ClearClientOrder();
            securityLoop++;

        } while (clientService != plateProbability && securityLoop < 10);

        // Add orders

        AddPaella();
        AddOllaValenciana();
        AddSangria();
        AddCoca();

        // Calculate price
        CalculateMenuPrice();

        // Waiting begins once the order is shown and priced.
        waitcoroutine = StartCoroutine(ClientWait());
    }


    /// <summary>
    /// Accepts a product only while its type is still listed. A paella or olla must match a wanted
    /// recipe in size and contain each of its elements, in any order; the first match has its icon
    /// animated out and removed at the same index, along with the recipe, one type entry and one
    /// clientService unit. Sangria and coca take the first icon. Returns false when no recipe fits.
    /// </summary>
    public override bool CheckProduct(Product product) // Check if this product is that client wants
    {
        int productIndex = 0;
        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Paella:
                    Paella paella = (Paella)product;

                    productIndex = 0;
                    foreach (var productList in clientPaellas)
                    {
                        bool correctProduct = true;
                        if (paella.ProductElements.Count == productList.Count)
                        {
                            foreach (var productElement in productList)
                            {
                                if (!paella.ProductElements.Contains(productElement))
                                    correctProduct = false;
                            }
                            if (correctProduct)
                            {
                                StartCoroutine(AnimMenu(menuPaella[productIndex].transform));
                                menuPaella.RemoveAt(productIndex);
                                clientProducts.Remove(product.ProductType);
                                // Removing by object finds the same entry as productIndex, since
                                // an earlier occurrence of the same list would have matched first.
                                clientPaellas.Remove(productList);
                                clientService--;

                                return true;
                            }
                            
                        }
                        productIndex++;
                    }
                    break;
                case ProductType.OllaValencina:
                    StewpotPlate stewpot = (StewpotPlate)product;

                    productIndex = 0;
                    foreach (var stewpotList in clientOllas)
                    {
                        bool correctProduct = true;
                        if (stewpot.ProductElements.Count == stewpotList.Count)
                        {
                            foreach (var productElement in stewpotList)
                            {
                                if (!stewpot.ProductElements.Contains(productElement))
                                    correctProduct = false;
                            }
                            if (correctProduct)
                            {
                                StartCoroutine(AnimMenu(menuOllasValenciana[productIndex].transform));
                                menuOllasValenciana.RemoveAt(productIndex);
                                clientProducts.Remove(product.ProductType);
                                clientOllas.Remove(stewpotList);
                                clientService--;

                                return true;
                            }

                        }
                        productIndex++;
                    }
                    break;
                case ProductType.PaellaDrink:
                    StartCoroutine(AnimMenu(menuSangria[0].transform));
                    menuSangria.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;

                    return true;

                case ProductType.CocaDeLlanda:
                    StartCoroutine(AnimMenu(menuCocas[0].transform));
                    menuCocas.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
            }
        }
        return false;
    }
}
