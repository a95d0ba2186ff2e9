/*
 * A pancake-shop customer whose order is a set of pancakes, each with a recipe, plus a count of
 * smoothies. InitClient generates and trims the order up to ten times until its size equals
 * plateProbability, then spawns the menu, prices it and starts waiting. While firstClient is false
 * and the level scripts a first order, generation follows the script. In that case
 * ClearClientOrder sets plateProbability to the scripted total instead of trimming. CheckProduct
 * matches a served plate or smoothie and removes it from the order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PancakesClient : Client
{
    [Header("Menu")]
    [SerializeField]
    private MenuPancake pancakePrefab;
    [SerializeField]
    private GameObject smoothiePrefab;

    private int currentPancake;
    private int currentSmoothies;

    /// <summary>
    /// One recipe per ordered pancake. Index i matches menuPancake[i] once the icons are spawned.
    /// </summary>
    private List<List<PancakeElements>> clientPancakes = new List<List<PancakeElements>>();

    private List<GameObject> menuPancake = new List<GameObject>();
    private List<GameObject> menuSmoothies = new List<GameObject>();

    private PancakeGameManager _gameManager;
    private PancakeLevelSO _currentLevel;

    /// <summary>
    /// Draws 1 to MaxClientPancake pancakes. A maximum of 0 skips this method entirely, including
    /// the scripted count.
    /// </summary>
    private void GeneratePancake()
    {
        if (_currentLevel.MaxClientPancake != 0)
        {
            currentPancake = Random.Range(1, _currentLevel.MaxClientPancake + 1);

            if(!firstClient)
            {
                // The scripted count is one pancake per scripted entry, even above
                // MaxClientPancake. One scripted smoothie with an empty pancake list gives 0
                // pancakes.
                if (_currentLevel.FirstClientSmoothies != 0 || _currentLevel.FirstClientPancakeIngredients.Count != 0)
                {
                    currentPancake = _currentLevel.FirstClientPancakeIngredients.Count;
                }
            }               

            clientPancakes.Clear();

            for (int i = 0; i < currentPancake; i++)
            {
                // Inside this branch each pass adds the recipe of scripted entry i.
                if (!firstClient && _currentLevel.FirstClientPancakeIngredients.Count != 0)
                {
                    List<PancakeElements> pancakeIngredients = null;
                    // Example: scripted entries [Chocolate, Strawberries] give two pancakes,
                    // [Pancake, Chocolate] and [Pancake, Cream, Strawberries].
                    PancakeElements element = _currentLevel.FirstClientPancakeIngredients[i];
                    {
                        // Each scripted entry picks a preset recipe, as the level menu builds it.
                        switch (element)
                        {
                            case PancakeElements.Pancake:
                                pancakeIngredients = new List<PancakeElements>
                                {
                                    PancakeElements.Pancake
                                };
                                break;
                            case PancakeElements.Chocolate:
                                pancakeIngredients = new List<PancakeElements>
                                {
                                    PancakeElements.Pancake,
                                    PancakeElements.Chocolate
                                };
                                break;
                            case PancakeElements.Cream:
                                pancakeIngredients = new List<PancakeElements>
                                {
                                    PancakeElements.Pancake,
                                    PancakeElements.Cream
                                };
                                break;
                            case PancakeElements.Banana:
                                pancakeIngredients = new List<PancakeElements>
                                {
                                    PancakeElements.Pancake,
                                    PancakeElements.Chocolate,
                                    PancakeElements.Banana
                                };
                                break;
                            case PancakeElements.Strawberries:
                                pancakeIngredients = new List<PancakeElements>
                                {
                                    PancakeElements.Pancake,
                                    PancakeElements.Cream,
                                    PancakeElements.Strawberries
                                };
                                break;
                        }
                        clientPancakes.Add(pancakeIngredients);
                    }
                }
                else
                {
                    // A uniform pick from the level's bag, so the same recipe can repeat within
                    // one order.
                    int bagIndex = Random.Range(0, _gameManager.LevelPancakeBag.Count);
                    clientPancakes.Add(_gameManager.LevelPancakeBag[bagIndex]);
                }

            }
        }
    }

    /// <summary>
    /// Draws 1 to MaxClientSmoothies smoothies. The scripted override comes after the draw, so it
    /// applies even when the maximum is 0. Example: a maximum of 0 with FirstClientSmoothies 2
    /// gives 2 smoothies.
    /// </summary>
    private void GenerateSmoothie()
    {
        if (_currentLevel.MaxClientSmoothies != 0)
        {
            currentSmoothies = Random.Range(1, _currentLevel.MaxClientSmoothies + 1);
        }
        if(!firstClient)
        {
            if(_currentLevel.FirstClientSmoothies != 0 || _currentLevel.FirstClientPancakeIngredients.Count != 0)
            {
                currentSmoothies = _currentLevel.FirstClientSmoothies;
            }
        }
    }

    private void AddPancake()
    {
        for (int i = 0; i < currentPancake; i++)
        {
            MenuPancake pancake = Instantiate(pancakePrefab, menuHolder);
            for (int x = 0; x < clientPancakes[i].Count; x++)
            {
                pancake.AddIngredient(clientPancakes[i][x]);
            }
            menuPancake.Add(pancake.gameObject);
            clientProducts.Add(ProductType.Pancake);
        }
    }

    private void AddSmoothie()
    {
        for (int i = 0; i < currentSmoothies; i++)
        {
            menuSmoothies.Add(Instantiate(smoothiePrefab, menuHolder));
            clientProducts.Add(ProductType.Smoothie);
        }
    }

    /// <summary>
    /// In the scripted case it skips trimming. Otherwise it removes a random pancake or smoothie
    /// until the total is no larger than plateProbability, and a draw on an empty type removes
    /// nothing.
    /// </summary>
    private void ClearClientOrder()
    {
        clientService = currentPancake + currentSmoothies;
        if(!firstClient)
        {
            if(_currentLevel.FirstClientSmoothies != 0 || _currentLevel.FirstClientPancakeIngredients.Count != 0)
            {
                // Overwriting plateProbability makes InitClient's loop compare against the
                // scripted size, so the scripted order is never cut down.
                plateProbability = _currentLevel.FirstClientSmoothies + _currentLevel.FirstClientPancakeIngredients.Count;
                return;
            }
        }
        while (clientService > plateProbability)
        {
            int typeClear = Random.Range(0, 2);
            switch (typeClear)
            {
                case 0:
                    if (currentPancake > 0)
                    {
                        // typeClear is reused as the index of the pancake recipe to remove.
                        typeClear = Random.Range(0, clientPancakes.Count);
                        clientPancakes.RemoveAt(typeClear);
                        currentPancake--;
                    }
                    break;
                case 1:
                    if (currentSmoothies > 0)
                    {
                        currentSmoothies--;
                    }
                    break;
            }
            clientService = currentPancake + currentSmoothies;
        }
    }

    /// <summary>
    /// On normal levels each ingredient and smoothie is priced at its upgrade level minus one.
    /// Event levels always use index 0, the base price, whatever the upgrades. Example: a [Pancake,
    /// Cream] order with one smoothie on an event level costs Pancake[0] + Cream[0] + Smoothie[0].
    /// </summary>
    protected override void CalculateMenuPrice()
    {
        menuPrice = 0;
        if (!currentLevel.EventLevel)
        {
            foreach (List<PancakeElements> ingredient in clientPancakes)
            {
                foreach (PancakeElements element in ingredient)
                {
                    switch (element)
                    {
                        case PancakeElements.Pancake:
                            menuPrice += _gameManager.Menu.Pancake[PlayerData.pancakeLevel - 1];
                            break;
                        case PancakeElements.Chocolate:
                            menuPrice += _gameManager.Menu.Chocolate[PlayerData.pancakeChocolateLevel - 1];
                            break;
                        case PancakeElements.Cream:
                            menuPrice += _gameManager.Menu.Cream[PlayerData.pancakeCreamLevel - 1];
                            break;
                        case PancakeElements.Banana:
                            menuPrice += _gameManager.Menu.Banana[PlayerData.pancakeBananaLevel - 1];
                            break;
                        case PancakeElements.Strawberries:
                            menuPrice += _gameManager.Menu.Strawberries[PlayerData.pancakeStrawberriesLevel - 1];
                            break;
                    }
                }
            }
            // Unlike the burger shop, this term has no zero guard. With no smoothies it adds 0 but
            // still reads the array.
            menuPrice += _gameManager.Menu.Smoothie[PlayerData.smoothieLevel - 1] * currentSmoothies;
        }
        else
        {
            foreach (List<PancakeElements> ingredient in clientPancakes)
            {
                foreach (PancakeElements element in ingredient)
                {
                    switch (element)
                    {
                        case PancakeElements.Pancake:
                            menuPrice += _gameManager.Menu.Pancake[0];
                            break;
                        case PancakeElements.Chocolate:
                            menuPrice += _gameManager.Menu.Chocolate[0];
                            break;
                        case PancakeElements.Cream:
                            menuPrice += _gameManager.Menu.Cream[0];
                            break;
                        case PancakeElements.Banana:
                            menuPrice += _gameManager.Menu.Banana[0];
                            break;
                        case PancakeElements.Strawberries:
                            menuPrice += _gameManager.Menu.Strawberries[0];
                            break;
                    }
                }
            }
            menuPrice += _gameManager.Menu.Smoothie[0] * currentSmoothies;
        }
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // The shared manager and level are cast to their pancake types and stored in both the base
        // and the local fields.
        gameManager = _gameManager = (PancakeGameManager)GameManager.Instance;
        currentLevel = _currentLevel = (PancakeLevelSO)_gameManager.CurrentLevel;

        MaxPlateProbability();
        int clearLoop = 0;
        // Each pass resets clientService and regenerates the order. After ten passes the last
        // order is kept even if its size differs from plateProbability.
        do
        {
            clientService = 0;
            GeneratePancake();
            GenerateSmoothie();
            ClearClientOrder();
            clearLoop++;
        }
        while (clientService != plateProbability && clearLoop < 10);

        // Set only after the loop, so the scripted first order applies to every retry pass of this
        // client and to no later client.
        firstClient = true;

        AddPancake();
        AddSmoothie();
        
        CalculateMenuPrice();
        waitcoroutine = StartCoroutine(ClientWait());
    }

    /// <summary>
    /// A pancake plate matches an ordered recipe with the same ingredient count that holds every
    /// ordered ingredient, in any order. Example: order [Pancake, Cream] accepts a plate of Cream
    /// and Pancake, but rejects [Pancake, Chocolate].
    /// </summary>
    public override bool CheckProduct(Product product)
    {
        int menuPosition = 0;

        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Pancake:
                    PancakePlate pancakePlate = (PancakePlate)product;
                    menuPosition = 0;
                    foreach (List<PancakeElements> clientPancake in clientPancakes)
                    {
                        bool isPacake = true;
                        if (pancakePlate.ProductElements.Count == clientPancake.Count)
                        {
                            foreach (PancakeElements element in clientPancake)
                            {
                                if (!pancakePlate.ProductElements.Contains(element))
                                {
                                    isPacake = false;
                                }
                            }
                            if(isPacake)
                            {
                                // menuPosition counts recipes visited, which matches the icon
                                // index because both lists are built and trimmed together. The
                                // method returns right after Remove, so the foreach does not
                                // continue over a changed list.
                                StartCoroutine(AnimMenu(menuPancake[menuPosition].transform));
                                menuPancake.RemoveAt(menuPosition);
                                clientProducts.Remove(product.ProductType);
                                clientPancakes.Remove(clientPancake);
                                clientService--;
                                return true;
                            }
                        }
                        menuPosition++;
                    }
                    break;
                case ProductType.Smoothie:
                    // Smoothies carry no recipe, so the first icon is removed.
                    StartCoroutine(AnimMenu(menuSmoothies[0].transform));
                    menuSmoothies.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
            }
        }
        return false;
    }
}
