/*
 * Builds and checks one customer's order across four dish types. InitClient rolls a random dish
 * count per type, with each dish an ingredient list drawn from the game manager's bags. It then
 * trims the order at random until the dish total fits plateProbability, retrying the whole roll up
 * to ten times. From the final order it instantiates one menu entry per dish under menuHolder,
 * records each dish type in clientProducts, prices the order and starts the ClientWait coroutine.
 * CheckProduct matches a served plate against the remaining dishes of its type and removes the
 * matched dish, its menu entry and one clientProducts entry together.
 */
using System.Collections.Generic;
using UnityEngine;

public class EspetosClient : Client
{
    /// <summary>
    /// Number of dishes of each type, set by the Generate methods and lowered by trimming. A type
    /// whose level maximum is zero keeps its earlier value, which is zero on a fresh client.
    /// CheckProduct shrinks the dish lists without changing these counts.
    /// </summary>
    int currentFish;
    int currentEspetos;
    int currentBoquerones;
    int currentGazpacho;

    [Header("Menu")]
    [SerializeField] MenuFish fishPrefab = null;
    [SerializeField] MenuEspetos espetosPrefab = null;
    [SerializeField] MenuBoquerones boqueronesPrefab = null;
    [SerializeField] MenuGazpacho gazpachoPrefab = null;

    /// <summary>
    /// Each inner list is one dish's ingredients. It is the same list object held in the game
    /// manager's bag, so one bag entry can appear as several dishes.
    /// </summary>
    List<List<FishElements>> clientFishs = new List<List<FishElements>>();
    List<List<EspetosElements>> clientEspetos = new List<List<EspetosElements>>();
    List<List<BoqueronesElements>> clientBoquerones = new List<List<BoqueronesElements>>();
    List<List<GazpachoElements>> clientGazpachos = new List<List<GazpachoElements>>();

    /// <summary>
    /// Menu entries are kept in the same order as the dish lists, so index i in menuFish belongs to
    /// dish i in clientFishs; CheckProduct relies on this.
    /// </summary>
    List<GameObject> menuFish = new List<GameObject>();
    List<GameObject> menuEspetos = new List<GameObject>();
    List<GameObject> menuBoquerones = new List<GameObject>();
    List<GameObject> menuGazpacho = new List<GameObject>();

    /// <summary>
    /// Typed copies of the base gameManager and currentLevel, set together in InitClient.
    /// </summary>
    EspetosGameManager _gameManager = null;
    EspetosLevelSO _currentLevel = null;

    #region Generate Order
    /// <summary>
    /// Rolls a count from 1 to MaxClientFish inclusive, since the integer Random.Range excludes its
    /// upper bound; a maximum of 3 gives 1, 2 or 3. Each dish is drawn from LevelFishBag with
    /// repeats allowed. A zero maximum leaves both the list and the count untouched.
    /// </summary>
    void GenerateFish()
    {
        if (_currentLevel.MaxClientFish != 0)
        {
            currentFish = Random.Range(1, _currentLevel.MaxClientFish + 1);

            clientFishs.Clear();

            for (int i = 0; i < currentFish; i++)
            {
                // The bag must hold at least one entry: an empty bag yields index 0, and the
                // lookup then goes out of range.
                var bagFish = Random.Range(0, _gameManager.LevelFishBag.Count);
                clientFishs.Add(_gameManager.LevelFishBag[bagFish]);
            }
        }
    }

    /// <summary>
    /// Same rules as GenerateFish, drawing from the espetos bag; the boquerones and gazpacho
    /// versions below follow suit.
    /// </summary>
    void GenerateEspetos()
    {
        if (_currentLevel.MaxClientEspetos != 0)
        {
            currentEspetos = Random.Range(1, _currentLevel.MaxClientEspetos + 1);

            clientEspetos.Clear();

            for (int i = 0; i < currentEspetos; i++)
            {
                var bagEspeto = Random.Range(0, _gameManager.LevelEspetosBag.Count);
                clientEspetos.Add(_gameManager.LevelEspetosBag[bagEspeto]);
            }
        }
    }

    void GenerateBoquerones()
    {
        if (_currentLevel.MaxClientBoquerones != 0)
        {
            currentBoquerones = Random.Range(1, _currentLevel.MaxClientBoquerones + 1);

            clientBoquerones.Clear();

            for (int i = 0; i < currentBoquerones; i++)
            {
                var bagBoqueron = Random.Range(0, _gameManager.LevelBoqueronesBag.Count);
                clientBoquerones.Add(_gameManager.LevelBoqueronesBag[bagBoqueron]);
            }
        }
    }

    void GenerateGazpacho()
    {
        if (_currentLevel.MaxClientGazpacho != 0)
        {
            currentGazpacho = Random.Range(1, _currentLevel.MaxClientGazpacho + 1);

            clientGazpachos.Clear();

            for (int i = 0; i < currentGazpacho; i++)
            {
                var bagGazpacho = Random.Range(0, _gameManager.LevelGazpachoBag.Count);
                clientGazpachos.Add(_gameManager.LevelGazpachoBag[bagGazpacho]);
            }
        }
    }
    #endregion

    #region MenuGeneration

    /// <summary>
    /// Creates one menu entry per fish dish under menuHolder, copies its ingredients in order, and
    /// adds one ProductType.Fish to clientProducts per dish. currentFish bounds the loop and equals
    /// clientFishs.Count once trimming is done.
    /// </summary>
    void AddFish()
    {
        for (int i = 0; i < currentFish; i++)
        {
            var fish = Instantiate(fishPrefab, menuHolder);
            for (int j = 0; j < clientFishs[i].Count; j++)
            {
                fish.AddIngredient(clientFishs[i][j]);
            }
            menuFish.Add(fish.gameObject);
            clientProducts.Add(ProductType.Fish);
        }
    }

    /// <summary>
    /// Same pattern as AddFish, with the espetos prefab, lists and product type; the next two
    /// methods do the same for their own types.
    /// </summary>
    void AddEspetos()
    {
        for (int i = 0; i < currentEspetos; i++)
        {
            var espetos = Instantiate(espetosPrefab, menuHolder);
            for (int j = 0; j < clientEspetos[i].Count; j++)
            {
                espetos.AddIngredient(clientEspetos[i][j]);
            }
            menuEspetos.Add(espetos.gameObject);
            clientProducts.Add(ProductType.Espetos);
        }
    }

    void AddBoquerones()
    {
        for (int i = 0; i < currentBoquerones; i++)
        {
            var boquerones = Instantiate(boqueronesPrefab, menuHolder);
            for (int j = 0; j < clientBoquerones[i].Count; j++)
            {
                boquerones.AddIngredient(clientBoquerones[i][j]);
            }
            menuBoquerones.Add(boquerones.gameObject);
            clientProducts.Add(ProductType.Boquerones);
        }
    }

    void AddGazpacho()
    {
        for (int i = 0; i < currentGazpacho; i++)
        {
            var gazpacho = Instantiate(gazpachoPrefab, menuHolder);
            for (int j = 0; j < clientGazpachos[i].Count; j++)
            {
                gazpacho.AddIngredient(clientGazpachos[i][j]);
            }
            menuGazpacho.Add(gazpacho.gameObject);
            clientProducts.Add(ProductType.Gazpacho);
        }
    }


    #endregion

    /// <summary>
    /// Trims the order at random until its dish total is no more than plateProbability, and leaves
    /// the final total in clientService. Trimming never adds dishes, so a total already below
    /// plateProbability stays below it.
    /// </summary>
    void ClearClientOrder()
    {
        clientService = currentFish + currentEspetos + currentBoquerones + currentGazpacho;

        // Example: 2 fish, 3 espetos, no boquerones and 1 gazpacho total 6. With plateProbability
        // 4 the loop removes two random dishes, with boquerones rolls removing nothing, and stops
        // at 4.
        while (clientService > plateProbability)
        {
            // Yields 0 to 4. A roll of 4, or a roll for a type with no dishes left, removes
            // nothing, and the loop rolls again.
            int order = Random.Range(0, 5);
            switch (order)
            {
                case 0:
                    if (currentFish > 0)
                    {
                        // order is reused as a random index, so a random dish of the chosen type
                        // is dropped and its count is lowered with it.
                        order = Random.Range(0, clientFishs.Count);
                        clientFishs.RemoveAt(order);
                        currentFish--;
                    }
                    break;
                case 1:
                    if (currentEspetos > 0)
                    {
                        order = Random.Range(0, clientEspetos.Count);
                        clientEspetos.RemoveAt(order);
                        currentEspetos--;
                    }
                    break;
                case 2:
                    if (currentBoquerones > 0)
                    {
                        order = Random.Range(0, clientBoquerones.Count);
                        clientBoquerones.RemoveAt(order);
                        currentBoquerones--;
                    }
                    break;
                case 3:
                    if (currentGazpacho > 0)
                    {
                        order = Random.Range(0, clientGazpachos.Count);
                        clientGazpachos.RemoveAt(order);
                        currentGazpacho--;
                    }
                    break;
            }

            // Recomputed after every pass, including passes that removed nothing.
            clientService = currentFish + currentEspetos + currentBoquerones + currentGazpacho;
        }
    }

    /// <summary>
    /// Prices the order as the sum of its ingredients' prices. Each price table is indexed by the
    /// player's level for that ingredient minus one, so every ingredient in the order needs its
    /// level to be at least 1. Example: a fish dish of Fish and Potatoes at fishLevel 2 and
    /// fishPotatoesLevel 1 adds Menu.Fish[1] plus Menu.FishPotatoes[0].
    /// </summary>
    protected override void CalculateMenuPrice()
    {
        menuPrice = 0;
        #region Calculate Fish

        foreach (var fish in clientFishs)
        {
            foreach (var ingredient in fish)
            {
                switch (ingredient)
                {
                    case FishElements.Fish:
                        menuPrice += _gameManager.Menu.Fish[PlayerData.fishLevel - 1];
                        break;
                    case FishElements.Potatoes:
                        menuPrice += _gameManager.Menu.FishPotatoes[PlayerData.fishPotatoesLevel - 1];
                        break;
                    case FishElements.Onions:
                        menuPrice += _gameManager.Menu.FishOnions[PlayerData.fishOnionsLevel - 1];
                        break;
                }
            }
        }

        #endregion

        #region Calculate Espetos

        foreach (var espeto in clientEspetos)
        {
            foreach (var ingredient in espeto)
            {
                switch (ingredient)
                {
                    case EspetosElements.Sardine:
                        menuPrice += _gameManager.Menu.Espetos[PlayerData.espetoLevel - 1];
                        break;
                    case EspetosElements.Lemon:
                        menuPrice += _gameManager.Menu.EspetosLemon[PlayerData.espetoLemonLevel - 1];
                        break;
                }
            }
        }

        #endregion

        #region Calculate Boquerones

        foreach (var boqueron in clientBoquerones)
        {
            foreach (var ingredient in boqueron)
            {
                switch (ingredient)
                {
                    case BoqueronesElements.Boquerones:
                        menuPrice += _gameManager.Menu.Boquerones[PlayerData.boqueronesLevel - 1];
                        break;
                    case BoqueronesElements.Salad:
                        menuPrice += _gameManager.Menu.BoqueronesSalad[PlayerData.boqueronesSaladLevel - 1];
                        break;
                }
            }
        }

        #endregion

        #region Calculate Gazpacho

        foreach (var gazpacho in clientGazpachos)
        {
            foreach (var ingredient in gazpacho)
            {
                switch (ingredient)
                {
                    case GazpachoElements.Gazpacho:
                        menuPrice += _gameManager.Menu.Gazpacho[PlayerData.gazpachoLevel - 1];
                        break;
                    case GazpachoElements.Garrison:
                        menuPrice += _gameManager.Menu.GazpachoGarrison[PlayerData.gazpachoGarrisonLevel - 1];
                        break;
                }
            }
        }

        #endregion
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip)
    {
        // The base setup runs first, before the level and game manager are read.
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // Sets the base field and the typed copy at once. The casts throw InvalidCastException
        // unless the running manager and level are the espetos kinds.
        gameManager = _gameManager = (EspetosGameManager)GameManager.Instance;
        currentLevel = _currentLevel = (EspetosLevelSO)_gameManager.CurrentLevel;

        // Called before the loop, which compares the order total with plateProbability.
        MaxPlateProbability();

        int trys = 0;

        // Each try rebuilds and trims the order. A try ends short only when the rolled total was
        // already below plateProbability, so the loop retries up to ten tries and then keeps the
        // last order as it is. Example: with plateProbability 3, a first roll of 1 fish and 1
        // espeto totals 2 and retries; a second roll totalling 4 is trimmed to 3, and the loop
        // ends.
        do
        {
            clientService = 0;
            GenerateFish();
            GenerateEspetos();
            GenerateBoquerones();
            GenerateGazpacho();
            ClearClientOrder();
            trys++;
        } while (clientService != plateProbability && trys < 10);

        // Menu entries and clientProducts are built only from the final, trimmed order.
        AddFish();
        AddEspetos();
        AddBoquerones();
        AddGazpacho();

        // Priced after trimming, so dropped dishes add nothing to the price.
        CalculateMenuPrice();
        waitcoroutine = StartCoroutine(ClientWait());
    }

    /// <summary>
    /// Returns true and consumes one dish when the plate's type is still wanted and one remaining
    /// dish of that type matches. Otherwise it returns false and changes nothing.
    /// </summary>
    public override bool CheckProduct(Product product)
    {
        int ingredientIndex = 0;

        if (clientProducts.Contains(product.ProductType))
        {
            switch (product.ProductType)
            {
                case ProductType.Fish:
                    // The cast relies on ProductType matching the plate's class; a mismatch throws
                    // InvalidCastException.
                    FishPlate fishPlate = (FishPlate)product;
                    ingredientIndex = 0;
                    foreach (var fish in clientFishs)
                    {
                        bool contIngredient = true;

                        // A fish dish matches when the plate has the same number of ingredients
                        // and contains every requested ingredient; the first match in list order
                        // wins.
                        if (fishPlate.ProductElements.Count == fish.Count)
                        {
                            foreach (var ingredient in fish)
                            {
                                if (!fishPlate.ProductElements.Contains(ingredient))
                                {
                                    contIngredient = false;
                                }
                            }
                            if (contIngredient)
                            {
                                // ingredientIndex counts the dishes visited, so it points at this
                                // dish's menu entry.
                                StartCoroutine(AnimMenu(menuFish[ingredientIndex].transform));
                                menuFish.RemoveAt(ingredientIndex);
                                clientProducts.Remove(product.ProductType);
                                // Remove drops the first occurrence of this list object. Any
                                // earlier occurrence of the same object would have matched first,
                                // so the removed dish is the one at ingredientIndex. Changing the
                                // list inside the foreach does not disturb the enumeration,
                                // because the method returns before the next step.
                                clientFishs.Remove(fish);
                                // clientService falls by one for each dish served.
                                clientService--;
                                return true;
                            }
                            
                        }
                        ingredientIndex++;
                    }
                    break;
                case ProductType.Espetos:
                    EspetoPlate espetoPlate = (EspetoPlate)product;
                    ingredientIndex = 0;

                    // The plate's sardines and lemon are tallied once, before the plate is
                    // compared with each requested espeto.
                    int sardines = 0;
                    bool hasLemon = false;
                    foreach (EspetosElements ingredient in espetoPlate.ProductElements)
                    {
                        if (ingredient == EspetosElements.Sardine)
                        {
                            sardines++;
                        }
                        if (ingredient == EspetosElements.Lemon)
                        {
                            hasLemon = true;
                        }
                    }

                    foreach (var espeto in clientEspetos)
                    {
                        if (espetoPlate.ProductElements.Count == espeto.Count)
                        {
                            int sardinesClient = 0;
                            bool hasLemonClient = false;

                            foreach (var ingredient in espeto)
                            {
                                if (ingredient == EspetosElements.Sardine)
                                {
                                    sardinesClient++;
                                }
                                if (ingredient == EspetosElements.Lemon)
                                {
                                    hasLemonClient = true;
                                }
                            }

                            // Espetos match on sardine count and lemon presence, not on order. A
                            // plate of Sardine, Sardine, Lemon matches a request of Lemon,
                            // Sardine, Sardine, but not one of three sardines.
                            if (sardines == sardinesClient && hasLemon == hasLemonClient)
                            {
                                StartCoroutine(AnimMenu(menuEspetos[ingredientIndex].transform));
                                menuEspetos.RemoveAt(ingredientIndex);
                                clientProducts.Remove(product.ProductType);
                                clientEspetos.Remove(espeto);
                                clientService--;
                                return true;
                            }
                        }
                        ingredientIndex++;
                    }
                    break;
                case ProductType.Boquerones:
                    // Boquerones plates, and gazpacho plates below, use the same
                    // count-and-membership rule as fish.
                    BoqueronesPlate boquerones = (BoqueronesPlate)product;
                    ingredientIndex = 0;
                    foreach (var boqueron in clientBoquerones)
                    {
                        bool contIngredient = true;

                        if (boquerones.ProductElements.Count == boqueron.Count)
                        {
                            foreach (var ingredient in boqueron)
                            {
                                if (!boquerones.ProductElements.Contains(ingredient))
                                {
                                    contIngredient = false;
                                }
                            }
                            if (contIngredient)
                            {
                                StartCoroutine(AnimMenu(menuBoquerones[ingredientIndex].transform));
                                menuBoquerones.RemoveAt(ingredientIndex);
                                clientProducts.Remove(product.ProductType);
                                clientBoquerones.Remove(boqueron);
                                clientService--;
                                return true;
                            }
                        }
                        ingredientIndex++;
                    }
                    break;
                case ProductType.Gazpacho:
                    GazpachoPlate gazpacho = (GazpachoPlate)product;
                    ingredientIndex = 0;
                    foreach (var gazpachoClient in clientGazpachos)
                    {
                        bool contIngredient = true;

                        if (gazpacho.ProductElements.Count == gazpachoClient.Count)
                        {
                            foreach (var ingredient in gazpachoClient)
                            {
                                if (!gazpacho.ProductElements.Contains(ingredient))
                                {
                                    contIngredient = false;
                                }
                            }
                            if (contIngredient)
                            {
                                StartCoroutine(AnimMenu(menuGazpacho[ingredientIndex].transform));
                                menuGazpacho.RemoveAt(ingredientIndex);
                                clientProducts.Remove(product.ProductType);
                                clientGazpachos.Remove(gazpachoClient);
                                clientService--;
                                return true;
                            }
                        }
                        ingredientIndex++;
                    }
                    break;
            }
        }
        // Also reached when no dish of the plate's type remains, since clientProducts then lacks
        // that type.
        return false;
    }
}
