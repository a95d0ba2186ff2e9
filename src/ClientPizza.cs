/*
 * Builds and serves one pizza-shop customer's order of pizzas, sodas and chicken wings. Setup
 * first fetches the current level and game manager. It then generates random counts and contents,
 * trims the order so its item total fits plateProbability, prices it, creates one icon per item
 * under menuHolder and starts the ClientWait coroutine. The order is held as pairs of lists,
 * recipe or wing-type data beside the matching icons, and each pair must stay index-aligned
 * because the Buy methods remove the same index from both. clientService counts the items still
 * owed and drops by one on each successful purchase.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ClientPizza : Client {

    #region Serialized Variables

    [Header("Menu")] [SerializeField] private GameObject colaPrefab;
    [SerializeField] private GameObject chickenWingPrefab;
    [SerializeField] private GameObject chickenWingSaucePrefab;

    #endregion

    #region Private Variables

    //Client Menu
    private int currentPizzas;
    /// <summary>
    /// Counts of items still owed per category. Sodas exist only as a count and icons, while pizzas
    /// and wings also have matching entries in the data lists below.
    /// </summary>
    private int currentSodas;
    private int currentWings;

    /// <summary>
    /// Icons created under menuHolder, one per owed soda or wing, kept in the order they were
    /// added.
    /// </summary>
    private List<GameObject> clientSodas = new List<GameObject>();
    private List<GameObject> clientChickenWings = new List<GameObject>();

    /// <summary>
    /// clientPizzas holds the pizza icons index-aligned with the recipes in clientIngredient;
    /// clientChickenWings pairs with clientChickenWing in the same way.
    /// </summary>
    private List<GameObject> clientPizzas = new List<GameObject>();
    private List<ChickenWingType> clientChickenWing = new List<ChickenWingType>();
    private List<PizzaIngredients> clientIngredient = new List<PizzaIngredients>();

    private PizzaLevelSO _currentLevel;
    private PizzaGameManager _gameManager;

    #endregion

    #region Properties

    public List<PizzaIngredients> ClientIngredient {
        get { return clientIngredient; }
    }

    public int CurrentPizzas {
        get { return currentPizzas; }
    }

    public int CurrentSodas {
        get { return currentSodas; }
    }

    public int CurrentWings {
        get { return currentWings; }
    }

    #endregion

    /// <summary>
    /// Random.Range with int arguments excludes its upper bound, so the +1 makes the count run from
    /// 1 to MaxClientPizza inclusive; for example, MaxClientPizza 3 gives 1, 2 or 3. Recipes are
    /// drawn with replacement, so an order can repeat a recipe, and LevelPizzasBag must not be
    /// empty.
    /// </summary>
    private void GeneratePizza() {
        currentPizzas = Random.Range(1, _currentLevel.MaxClientPizza + 1);
        clientIngredient.Clear();

        for (var a = 0; a < currentPizzas; a++) {
            var pizzaIndex = Random.Range(0, _gameManager.LevelPizzasBag.Count);
            clientIngredient.Add(_gameManager.LevelPizzasBag[pizzaIndex]);
        }

        foreach (var pizza in clientIngredient) pizza.CalculatePrice(menu);
    }

    private void GenerateTutorialPizza() {
        var pizza = new PizzaIngredients();
        // Keeps clientService in step when all generated pizzas are swapped for the single
        // tutorial pizza: 3 pizzas with clientService 5 gives 5 + 1 - 3 = 3. This has to run
        // before currentPizzas is overwritten.
        clientService += 1 - currentPizzas;
        currentPizzas = 1;
        clientIngredient.Clear();
        foreach (var ingredient in _currentLevel.TutorialPizza) pizza.AddIngredient(ingredient);

        clientIngredient.Add(pizza);
        foreach (var p in clientIngredient) p.CalculatePrice(menu);
    }

    private void GenerateSoda() {
        // With MaxClientSoda 0 the count is left as it is rather than reset to 0.
        if (_currentLevel.MaxClientSoda != 0) currentSodas = Random.Range(1, _currentLevel.MaxClientSoda + 1);
    }

    private void GenerateChickenWing() {
        clientChickenWing.Clear();

        if (_currentLevel.MaxClientChickenWings != 0) {
            // The wing count is not random and always equals MaxClientChickenWings. Only each
            // wing's type is random: Random.Range(0, 2) yields 0 or 1, an even split between
            // Normal and Sauce.
            currentWings = _currentLevel.MaxClientChickenWings;

            for (var a = 0; a < currentWings; a++) {
                switch (Random.Range(0, 2)) {
                    case 0:

                        clientChickenWing.Add(ChickenWingType.Normal);
                        break;
                    case 1:

                        clientChickenWing.Add(ChickenWingType.Sauce);
                        break;
                }
            }
        }
    }

    private void AddPizza() {
        // Reads clientIngredient by index, so it must hold at least currentPizzas recipes. Each
        // icon is appended at the same index as its recipe.
        for (var a = 0; a < currentPizzas; a++) {
            var currentPizza = Instantiate(_gameManager.PizzaPrefab.gameObject, menuHolder);
            clientPizzas.Add(currentPizza);

            foreach (var ingredient in clientIngredient[a].IngredientsList)
                currentPizza.GetComponent<Pizza>().AddIngredient(ingredient);

            currentPizza.GetComponent<Pizza>().IsClientPizza = true;
        }
    }

    private void AddSoda() {
        for (var a = 0; a < currentSodas; a++) {
            var currentSoda = Instantiate(colaPrefab, menuHolder);
            clientSodas.Add(currentSoda);
        }
    }

    private void AddChickenWings() {
        GameObject currentChickenWing = null;

        for (var a = 0; a < currentWings; a++) {
            switch (clientChickenWing[a]) {
                case ChickenWingType.Normal:

                    currentChickenWing = Instantiate(chickenWingPrefab, menuHolder);
                    break;
                case ChickenWingType.Sauce:

                    currentChickenWing = Instantiate(chickenWingSaucePrefab, menuHolder);
                    break;
            }

            clientChickenWings.Add(currentChickenWing);
        }
    }

    private void ClearClientOrder() {
        // Removes random items until the total owed is at most plateProbability, re-rolling
        // whenever the chosen category is already empty. For example, 3 pizzas, 2 sodas and 1 wing
        // total 6; with plateProbability 4 the loop runs until two items are gone. Sodas only lose
        // a count because their icons do not exist yet.
        clientService = currentPizzas + currentSodas + currentWings;
        while (clientService > plateProbability) {
            var clearCategory = Random.Range(0, 3);

            switch (clearCategory) {
                case 0:

                    if (currentPizzas > 0) {
                        var clearPizza = Random.Range(0, clientIngredient.Count);
                        clientIngredient.RemoveAt(clearPizza);
                        currentPizzas--;
                    }

                    break;
                case 1:

                    if (currentWings > 0) {
                        var clearChickenWing = Random.Range(0, clientChickenWing.Count);
                        clientChickenWing.RemoveAt(clearChickenWing);
                        currentWings--;
                    }

                    break;
                case 2:

                    if (currentSodas > 0) currentSodas--;
                    break;
            }

            clientService = currentPizzas + currentSodas + currentWings;
        }
    }

    /// <summary>
    /// Totals the price from the data lists, not the icons, so it works before or after the Add
    /// methods. Each wing costs the wing price at the player's upgrade level, and a Sauce wing adds
    /// the BBQ sauce price, so one Normal and one Sauce wing cost 2 × wing + 1 × sauce. Sodas cost
    /// their count times the soda price.
    /// </summary>
    protected override void CalculateMenuPrice() {
        menuPrice = 0;

        foreach (var pizza in clientIngredient) {
            pizza.CalculatePrice(menu);
            menuPrice += pizza.Price;
        }

        foreach (var chickenWing in clientChickenWing)
            switch (chickenWing) {
                case ChickenWingType.Normal:
                    menuPrice += _gameManager.Menu.ChickenWing[PlayerData.chickenWingLevel];
                    break;
                case ChickenWingType.Sauce:
                    menuPrice += _gameManager.Menu.ChickenWing[PlayerData.chickenWingLevel];
                    menuPrice += _gameManager.Menu.SauceBbq[PlayerData.sauceBbqLevel];
                    break;
            }

        menuPrice += _gameManager.Menu.Soda[PlayerData.sodaQualityLevel] * currentSodas;
    }

    public override void InitClient(Vector3 despawnPoint, int clientType, int clientPosition, bool clientTip) {
        base.InitClient(despawnPoint, clientType, clientPosition, clientTip);

        // These must be set before generation, because every Generate method reads _currentLevel
        // and _gameManager.
        gameManager = _gameManager = (PizzaGameManager) GameManager.Instance;
        currentLevel = _currentLevel = (PizzaLevelSO) _gameManager.CurrentLevel;
        menu = _gameManager.Menu;
        canTip = clientTip;
        tipMark.SetActive(canTip);

        MaxPlateProbability();

        var iteraction = 0;

        // Regenerates the whole order up to 10 times, aiming for exactly plateProbability items.
        // After 10 misses the last attempt is kept, which ClearClientOrder has already capped at
        // plateProbability or fewer.
        do {
            clientService = 0;

            GeneratePizza();
            GenerateSoda();
            GenerateChickenWing();
            ClearClientOrder();

            iteraction++;
        } while (clientService != plateProbability && iteraction < 10);

        // The tutorial pizza replaces the random pizzas only while firstClient is false.
        // firstClient is set just below, so later orders are not replaced.
        if (_currentLevel.TutorialPizza.Count != 0 && !firstClient) GenerateTutorialPizza();

        CalculateMenuPrice();

        AddPizza();
        AddSoda();
        AddChickenWings();

        if (!firstClient) firstClient = true;

        waitcoroutine = StartCoroutine(ClientWait());
    }

    /// <summary>
    /// Builds a fixed tutorial order of two random recipes and one soda with no wings, setting the
    /// fields by hand instead of calling base.InitClient. clientService and clientIngredient are
    /// added to rather than reset, and no tip is offered.
    /// </summary>
    public void TutorialClientDoublePizza(Vector3 despawnPoint, int clientType) {
        animator = GetComponent<Animator>();
        this.despawnPoint = despawnPoint;
        this.clientType = clientType;

        clientExit = false;

        gameManager = _gameManager = (PizzaGameManager) GameManager.Instance;
        currentLevel = _currentLevel = (PizzaLevelSO) _gameManager.CurrentLevel;
        menu = _gameManager.Menu;
        tipMark.SetActive(false);

        currentPizzas = 2; //Pizza forzada
        clientService += currentPizzas;

        for (var a = 0; a < currentPizzas; a++) {
            var pizzaIndex = Random.Range(0, _gameManager.LevelPizzasBag.Count);
            clientIngredient.Add(_gameManager.LevelPizzasBag[pizzaIndex]);
        }

        foreach (var pizza in clientIngredient) pizza.CalculatePrice(menu);

        currentSodas = 1; //Soda forzada
        clientService += currentSodas;

        AddPizza();
        AddSoda();
        CalculateMenuPrice();

        waitcoroutine = StartCoroutine(ClientWait());
    }

    /// <summary>
    /// Generates a random order like InitClient but skips the retry loop and ClearClientOrder, so
    /// the total is not capped by plateProbability. clientService is reset and then set to that
    /// total, and blockedClient is copied from the level's TemporalBlockClients.
    /// </summary>
    public void TutorialClient(Vector3 despawnPoint, int clientType, int clientPosition) {
        var iteraction = 0;

        animator = GetComponent<Animator>();
        gameManager = _gameManager = (PizzaGameManager) GameManager.Instance;
        currentLevel = _currentLevel = (PizzaLevelSO) _gameManager.CurrentLevel;
        menu = _gameManager.Menu;

        this.despawnPoint = despawnPoint;
        this.clientType = clientType;
        this.clientPosition = clientPosition;

        clientExit = false;
        blockedClient = _currentLevel.TemporalBlockClients;
        tipMark.SetActive(false);
        clientService = 0;

        GeneratePizza();
        GenerateSoda();
        GenerateChickenWing();
        clientService += currentPizzas + currentSodas + currentWings;

        iteraction++;

        if (_currentLevel.TutorialPizza.Count != 0 && !firstClient) GenerateTutorialPizza();

        AddPizza();
        AddSoda();
        AddChickenWings();

        CalculateMenuPrice();

        waitcoroutine = StartCoroutine(ClientWait());
    }

    /// <summary>
    /// Compares the offered pizza with each owed recipe in order; a recipe matches when it has the
    /// same number of ingredients and every one of them is on the pizza. The first match's icon is
    /// animated away, and the icon and recipe at index deletePizza are removed together. With no
    /// match nothing changes, and unlike the other Buy methods it returns nothing.
    /// </summary>
    public void BuyPizza(Pizza pizza) {
        int deletePizza = 0;

        // Nothing can be bought while the order icons are hidden.
        if (menuHolder.gameObject.activeInHierarchy == false) return;

        foreach (var p in clientIngredient) {
            var samePizza = true;

            // A recipe with a different ingredient count can never match, so it is skipped and the
            // index still advances.
            if (p.IngredientsList.Count != pizza.GetIngredients().IngredientsList.Count) {
                deletePizza++;
                continue;
            }

            foreach (var i in p.IngredientsList) {
                if (!pizza.GetIngredients().Contain(i)) samePizza = false;
            }

            if (samePizza) {
                StartCoroutine(AnimMenu(clientPizzas[deletePizza].transform));
                clientPizzas.RemoveAt(deletePizza);
                clientIngredient.RemoveAt(deletePizza);
                currentPizzas--;
                clientService--;
                // Puts happyTime one second after now; each Buy method does this on success.
                happyTime = Time.time + 1f;
                return;
            }

            deletePizza++;
        }
    }

    /// <summary>
    /// Sodas are interchangeable, so the first icon is always the one removed. Returns false when
    /// the menu is hidden or no soda is owed.
    /// </summary>
    public bool BuySoda(Soda soda) {
        if (menuHolder.gameObject.activeInHierarchy && currentSodas > 0) {
            currentSodas--;
            clientService--;

            StartCoroutine(AnimMenu(clientSodas[0].transform));
            clientSodas.RemoveAt(0);
            happyTime = Time.time + 1f;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Serves the first owed wing of exactly the same type, removing index a from both lists; a
    /// Sauce wing cannot stand in for a Normal one, or the reverse.
    /// </summary>
    public bool BuyChickenWing(ChickenWing chickenWing) {
        if (menuHolder.gameObject.activeInHierarchy) {
            for (var a = 0; a < clientChickenWing.Count; a++) {
                if (clientChickenWing[a] == chickenWing.ChickenWingType) {
                    StartCoroutine(AnimMenu(clientChickenWings[a].transform));
                    clientChickenWings.RemoveAt(a);
                    clientChickenWing.RemoveAt(a);
                    currentWings--;
                    clientService--;
                    happyTime = Time.time + 1f;

                    return true;
                }
            }
        }

        return false;
    }
}
