/*
 * Builds a random order for one steakhouse customer, shows it as menu icons, prices it and checks
 * served products against it. InitClient runs the sequence: the Generate methods draw dish counts
 * and ingredient lists from the game manager's bags, ClearClientOrder trims the total toward
 * plateProbability over up to ten attempts, then the Add methods create icons, CalculateMenuPrice
 * sets menuPrice and the wait coroutine starts. CheckProduct later consumes the order, keeping
 * dish lists, icon lists and clientProducts in step.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class SteakhouseClient : Client
{
    [Header("Menu")] 
    [SerializeField] private MenuBeef beefPrefab = default;
    [SerializeField] private MenuSoup soupPrefab = default;
    [SerializeField] private MenuLobster lobsterPrefab = default;
    [SerializeField] private GameObject coffeePrefab = default;
    [SerializeField] private GameObject cheesecakePrefab = default;

    /// <summary>
    /// Each entry is one dish's ingredient list, taken by reference from the game manager's bag, so
    /// two entries can be the same list.
    /// </summary>
    List<List<BeefElements>> clientBeefs = new List<List<BeefElements>>();
    List<List<SoupElements>> clientSoups = new List<List<SoupElements>>();
    List<List<LobsterElements>> clientLobsters = new List<List<LobsterElements>>();
    
    /// <summary>
    /// Icons are added in the same order as the dish lists, so index i of menuBeefs shows
    /// clientBeefs[i]; CheckProduct removes from both at one index to keep that.
    /// </summary>
    List<GameObject> menuBeefs = new List<GameObject>();
    List<GameObject> menuSoups = new List<GameObject>();
    List<GameObject> menuLobsters = new List<GameObject>();
    List<GameObject> menuCoffees = new List<GameObject>();
    List<GameObject> menuCheesecakes = new List<GameObject>();

    /// <summary>
    /// Counts per category; after generation those for beef, soup and lobster equal the dish list
    /// lengths, while coffee and cheesecake exist only as counts.
    /// </summary>
    int currentBeefs, currentSoups, currentLobsters, currentCoffes, currentCheesecake;

    private SteakhouseGameManager _gameManager;
    private SteakhouseLevelSO _currentLevel;

    /// <summary>
    /// Draws 1 to MaxClientBeefs dishes; Unity's integer Random.Range excludes its upper bound, so
    /// Max 3 yields 1, 2 or 3. A Max of 0 leaves the count and list untouched.
    /// </summary>
    private void GenerateBeef()
    {
        if (_currentLevel.MaxClientBeefs != 0)
        {
            currentBeefs = Random.Range(1, _currentLevel.MaxClientBeefs + 1);
            clientBeefs.Clear();
            
            for (var i = 0; i < currentBeefs; i++)
            {
                // Uniform pick with repetition, so the same bag entry can be chosen more than
                // once.
                int index = Random.Range(0, _gameManager.LevelBeefsBag.Count);
                clientBeefs.Add(_gameManager.LevelBeefsBag[index]);
            }
        }
    }

    /// <summary>
    /// Same scheme as GenerateBeef, over the soup bag and MaxClientSoups.
    /// </summary>
    private void GenerateSoup()
    {
        if (_currentLevel.MaxClientSoups != 0)
        {
            currentSoups = Random.Range(1, _currentLevel.MaxClientSoups + 1);
            clientSoups.Clear();
            
            for (var i = 0; i < currentSoups; i++)
            {
                int index = Random.Range(0, _gameManager.LevelSoupsBag.Count);
                clientSoups.Add(_gameManager.LevelSoupsBag[index]);
            }
        }
    }

    /// <summary>
    /// Same scheme as GenerateBeef, over the lobster bag and MaxClientLobster.
    /// </summary>
    private void GenerateLobster()
    {
        if (_currentLevel.MaxClientLobster != 0)
        {
            currentLobsters = Random.Range(1, _currentLevel.MaxClientLobster + 1);
            clientLobsters.Clear();
            
            for (var i = 0; i < currentLobsters; i++)
            {
                int index = Random.Range(0, _gameManager.LevelLobstersBag.Count);
                clientLobsters.Add(_gameManager.LevelLobstersBag[index]);
            }
        }
    }

    /// <summary>
    /// Coffees have no ingredients, so only a count from 1 to MaxClientCoffees is drawn.
    /// </summary>
    private void GenerateCoffee()
    {
        if (_currentLevel.MaxClientCoffees != 0)
        {
            currentCoffes = Random.Range(1, _currentLevel.MaxClientCoffees + 1);
        }
    }

    private void GenerateCheesecake()
    {
        if (_currentLevel.MaxClientCheesecakes != 0)
        {
            currentCheesecake = Random.Range(1, _currentLevel.MaxClientCheesecakes + 1);
        }
    }

    /// <summary>
    /// Creates one icon per dish under menuHolder, replays its ingredients in list order so
    /// MenuBeef shows that combination, and adds one Beef entry to clientProducts per dish.
    /// </summary>
    private void AddBeef()
    {
        for (var i = 0; i < currentBeefs; i++)
        {
            var beef = Instantiate(beefPrefab, menuHolder);
            
            for (var j = 0; j < clientBeefs[i].Count; j++)
            {
                beef.AddIngredient(clientBeefs[i][j]);
            }
            
            menuBeefs.Add(beef.gameObject);
            clientProducts.Add(ProductType.Beef);
        }
    }
    
    /// <summary>
    /// Same as AddBeef for soups; each MenuSoup sprite ends up matching the last ingredient in its
    /// list.
    /// </summary>
    private void AddSoup()
    {
        for (var i = 0; i < currentSoups; i++)
        {
            var soup = Instantiate(soupPrefab, menuHolder);
            
            for (var j = 0; j < clientSoups[i].Count; j++)
            {
                soup.AddIngredient(clientSoups[i][j]);
            }
            
            menuSoups.Add(soup.gameObject);
            clientProducts.Add(ProductType.Soup);
        }
    }
    
    private void AddLobster()
    {
        for (var i = 0; i < currentLobsters; i++)
        {
            var lobster = Instantiate(lobsterPrefab, menuHolder);
            
            for (var j = 0; j < clientLobsters[i].Count; j++)
            {
                lobster.AddIngredient(clientLobsters[i][j]);
            }
            
            menuLobsters.Add(lobster.gameObject);
            clientProducts.Add(ProductType.Lobster);
        }
    }
    
    /// <summary>
    /// Coffee icons are plain prefab copies; one Coffee entry per cup goes into clientProducts.
    /// </summary>
    private void AddCoffee()
    {
        for (var i = 0; i < currentCoffes; i++)
        {
            menuCoffees.Add(Instantiate(coffeePrefab, menuHolder));
            clientProducts.Add(ProductType.Coffee);
        }
    }
    
    private void AddCheesecake()
    {
        for (var i = 0; i < currentCheesecake; i++)
        {
            menuCheesecakes.Add(Instantiate(cheesecakePrefab, menuHolder));
            clientProducts.Add(ProductType.Cheesecake);
        }
    }

    /// <summary>
    /// Removes random items until the total is no more than plateProbability; it never adds, so a
    /// total already below stays below and InitClient retries. E.g. 2 beefs and 1 soup with
    /// plateProbability 2: total 3, so draws repeat until one removes a beef or the soup, giving 2.
    /// </summary>
    private void ClearClientOrder()
    {
        clientService = currentBeefs + currentSoups + currentLobsters + currentCoffes + currentCheesecake;

        while (clientService > plateProbability)
        {
            // 0 to 4 picks beef, soup, lobster, coffee or cheesecake; an empty category changes
            // nothing and the loop draws again.
            int randomNumber = Random.Range(0, 5);

            switch (randomNumber)
            {
                case 0:
                    if (currentBeefs > 0)
                    {
                        int number = Random.Range(0, clientBeefs.Count);
                        // A random dish is dropped, not the last, and the count is decremented
                        // with it to keep the two in step.
                        clientBeefs.RemoveAt(number);
                        currentBeefs--;
                    }
                    break;
                case 1:
                    if (currentSoups > 0)
                    {
                        int number = Random.Range(0, clientSoups.Count);
                        clientSoups.RemoveAt(number);
                        currentSoups--;
                    }
                    break;
                case 2:
                    if (currentLobsters > 0)
                    {
                        int number = Random.Range(0, clientLobsters.Count);
                        clientLobsters.RemoveAt(number);
                        currentLobsters--;
                    }
                    break;
                case 3:
                    if (currentCoffes > 0)
                        currentCoffes--;
                    break;
                case 4:
                    if (currentCheesecake > 0)
                        currentCheesecake--;
                    break;
            }
            
            clientService = currentBeefs + currentSoups + currentLobsters + currentCoffes + currentCheesecake;
        }
    }
    
    /// <summary>
    /// Sums a price per ingredient from the game manager's Menu tables, indexed by the player's
    /// upgrade level minus one. E.g. dishes [Beef, MashedPod] and [Beef] at beefMeatLevel 2 add
    /// Beefs[1] twice plus BeefsMashedPod[beefMashedPodLevel - 1].
    /// </summary>
    protected override void CalculateMenuPrice()
    {
        menuPrice = 0;

        foreach (var beef in clientBeefs)
        {
            foreach (var ing in beef)
            {
                switch (ing)
                {
                    case BeefElements.Beef:
                        menuPrice += _gameManager.Menu.Beefs[PlayerData.beefMeatLevel - 1];
                        break;
                    case BeefElements.MashedPod:
                        menuPrice += _gameManager.Menu.BeefsMashedPod[PlayerData.beefMashedPodLevel - 1];
                        break;
                    case BeefElements.Asparagus:
                        menuPrice += _gameManager.Menu.BeefsAsparagus[PlayerData.beefAsparagusLevel - 1];
                        break;
                }
            }
        }
        
        foreach (var soup in clientSoups)
        {
            foreach (var ing in soup)
            {
                switch (ing)
                {
                    case SoupElements.Soup:
                        menuPrice += _gameManager.Menu.Soup[PlayerData.soupIngredientsLevel - 1];
                        break;
                    case SoupElements.Garrison:
                        menuPrice += _gameManager.Menu.SoupGarrison[PlayerData.soupGarrisonLevel - 1];
                        break;
                }
            }
        }
        
        foreach (var lobster in clientLobsters)
        {
            foreach (var ing in lobster)
            {
                switch (ing)
                {
                    case LobsterElements.Lobster:
                        menuPrice += _gameManager.Menu.Lobster[PlayerData.lobsterLevel - 1];
                        break;
                    case LobsterElements.Garrison:
                        menuPrice += _gameManager.Menu.LobsterGarrison[PlayerData.lobsterGarrisonLevel - 1];
                        break;
                }
            }
        }
        
        // Coffee and cheesecake are priced per unit times their count; 3 coffees at cup level 1
        // add Coffee[0] * 3.
        menuPrice += _gameManager.Menu.Coffee[PlayerData.coffeeCupLevel - 1] * currentCoffes;

        if (currentCheesecake != 0)
            menuPrice += _gameManager.Menu.Cheesecakes[PlayerData.cheesecakeLevel - 1] * currentCheesecake;
    }
    
    /// <summary>
    /// Sets up the base client, caches the typed manager and level, then builds the order before
    /// creating icons, pricing it and starting the wait coroutine.
    /// </summary>
    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);
        
        // Both the base fields and the typed private copies are filled, so base code and this
        // class read the same manager and level.
        gameManager = _gameManager = (SteakhouseGameManager) GameManager.Instance;
        currentLevel = _currentLevel = (SteakhouseLevelSO) _gameManager.CurrentLevel;
        
        MaxPlateProbability();

        // Attempt counter for the loop below; after 10 tries the last order is kept even if its
        // total differs from plateProbability.
        int whileRepetitions = 0;

        do
        {
            clientService = 0;
            GenerateBeef();
            GenerateSoup();
            GenerateLobster();
            GenerateCoffee();
            GenerateCheesecake();
            ClearClientOrder();
            
            whileRepetitions++;
        } 
        while (clientService != plateProbability && whileRepetitions < 10); //To not create a loop if we cant create a menu with the specified plates 

        // Icons are created only after the loop, so only the final order is shown.
        AddBeef();
        AddSoup();
        AddLobster();
        AddCoffee();
        AddCheesecake();

        // Priced after trimming, so removed dishes add nothing.
        CalculateMenuPrice();

        waitcoroutine = StartCoroutine(ClientWait());
    }
    
    /// <summary>
    /// Returns true and consumes one ordered item when the product matches; otherwise false with
    /// the order unchanged. Dishes match when they have the same element count and every ordered
    /// element is on the plate, in any order: a plate [Asparagus, Beef] matches an order [Beef,
    /// Asparagus].
    /// </summary>
    public override bool CheckProduct(Product product)
    {
        int dishIndex = 0;

        // clientProducts holds one entry per remaining item, so this rejects a type with nothing
        // left before any cast.
        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Beef:
                    BeefPlate beef = (BeefPlate) product;
                    dishIndex = 0;
                    
                    foreach (var elements in clientBeefs)
                    {
                        bool productCorrect = true;
                        
                        // A different count rules the dish out without checking its elements.
                        if (beef.ProductElements.Count == elements.Count)
                        {
                            foreach (var element in elements)
                            {
                                if (!beef.ProductElements.Contains(element))
                                    productCorrect = false;
                            }

                            if (productCorrect)
                            {
                                // dishIndex is the index of the matched dish and is also used to
                                // pick its menu icon.
                                StartCoroutine(AnimMenu(menuBeefs[dishIndex].transform));
                                // Removing at dishIndex from the icon list and the matched list
                                // from clientBeefs keeps the two lists aligned.
                                menuBeefs.RemoveAt(dishIndex);
                                clientProducts.Remove(product.ProductType);
                                // Changing clientBeefs inside its foreach only works because the
                                // method returns on the next line.
                                clientBeefs.Remove(elements);
                                clientService--;
                                return true;
                            }
                        }

                        // Advances for every dish, matched on count or not, so it tracks the
                        // foreach position.
                        dishIndex++;
                    }
                    break;
                case ProductType.Soup:
                    SoupPlate soup = (SoupPlate) product;
                    dishIndex = 0;
                    
                    foreach (var elements in clientSoups)
                    {
                        bool productCorrect = true;
                        
                        if (soup.ProductElements.Count == elements.Count)
                        {
                            foreach (var element in elements)
                            {
                                if (!soup.ProductElements.Contains(element))
                                    productCorrect = false;
                            }

                            if (productCorrect)
                            {
                                StartCoroutine(AnimMenu(menuSoups[dishIndex].transform));
                                menuSoups.RemoveAt(dishIndex);
                                clientProducts.Remove(product.ProductType);
                                clientSoups.Remove(elements);
                                clientService--;
                                return true;
                            }
                        }

                        dishIndex++;
                    }
                    break;
                case ProductType.Lobster:
                    LobsterPlate lobster = (LobsterPlate) product;
                    dishIndex = 0;
                    
                    foreach (var elements in clientLobsters)
                    {
                        bool productCorrect = true;
                        
                        if (lobster.ProductElements.Count == elements.Count)
                        {
                            foreach (var element in elements)
                            {
                                if (!lobster.ProductElements.Contains(element))
                                    productCorrect = false;
                            }

                            if (productCorrect)
                            {
                                StartCoroutine(AnimMenu(menuLobsters[dishIndex].transform));
                                menuLobsters.RemoveAt(dishIndex);
                                clientProducts.Remove(product.ProductType);
                                clientLobsters.Remove(elements);
                                clientService--;
                                return true;
                            }
                        }

                        dishIndex++;
                    }
                    break;
                case ProductType.Coffee:
                    // Coffees are interchangeable, so the first icon is taken.
                    StartCoroutine(AnimMenu(menuCoffees[0].transform));
                    menuCoffees.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
                case ProductType.Cheesecake:
                    StartCoroutine(AnimMenu(menuCheesecakes[0].transform));
                    menuCheesecakes.RemoveAt(0);
                    clientProducts.Remove(product.ProductType);
                    clientService--;
                    return true;
            }
        }
        // Reached when the type is not in the order or no dish of that type matched.
        return false;
    }
}
