/*
 * Sets up a Christmas level. Awake reads the current level and upgrade assets from GameController.
 * InitLevel then fills three order bags and configures the pancake, drink and cupcake zones with
 * cook times, menu counts and enabled toppings taken from those assets. Each bag holds ingredient
 * combinations, with every allowed combination repeated 20 times and then passed to Shuffle. The
 * bags are exposed through getter-only properties that return the lists themselves. While the
 * manager is enabled, burn events from pancake pans and dessert ovens start the burn-loss
 * coroutine.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChristmasGameManager : GameManager
{
    #region SERIALIZED_FIELDS
    [Header("Christmas Zones")]
    [SerializeField] ChristmasPancakeZone christmasPancakeZone;
    [SerializeField] DrinkZoneWithToppings drinkZone;
    [SerializeField] MultiOvenZone cupcakesZone;
    #endregion

    #region PRIVATE_FIELDS
    /// <summary>
    /// Typed copy of the base currentLevel, set in Awake so the Christmas-specific fields can be
    /// read without casting again.
    /// </summary>
    private ChristmasLevelSO _currentLevel;
    private ChristmasUpgradesSO christmasUpgrades;
    /// <summary>
    /// Each inner list is one order template. Every template is added 20 times as the same list
    /// instance, so changing one entry changes all 20 copies.
    /// </summary>
    private List<List<PancakeElements>> levelPancakeBag = new List<List<PancakeElements>>();
    private List<List<DrinkElements>> levelMilkBag = new List<List<DrinkElements>>();
    private List<List<DessertElements>> levelCupcakesBag = new List<List<DessertElements>>();
    #endregion

    #region PUBLIC_PROPERTIES
    public List<List<PancakeElements>> LevelPancakeBag => levelPancakeBag;
    public List<List<DrinkElements>> LevelMilkBag => levelMilkBag;
    public List<List<DessertElements>> LevelCupcakesBag => levelCupcakesBag;
    #endregion

    #region UNITY_CALLS
    protected override void Awake()
    {
        base.Awake();
        // Both the base field and the typed copy get the same object. The cast throws
        // InvalidCastException if the current level is not a ChristmasLevelSO.
        currentLevel = _currentLevel = (ChristmasLevelSO)GameController.Instance.CurrentLevel;
        christmasUpgrades = (ChristmasUpgradesSO)GameController.Instance.CurrentUpgrades;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Mirrored in OnDisable so a disabled or destroyed manager stops receiving these static
        // events. Both burn sources share one handler.
        ChristmasPancakePan.OnBurnPancakePan += OnBurned;
        DessertOven.OnBurnDessert += OnBurned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        ChristmasPancakePan.OnBurnPancakePan -= OnBurned;
        DessertOven.OnBurnDessert -= OnBurned;
    }
    #endregion

    #region PRIVATE_METHODS
    protected override void InitLevel()
    {
        base.InitLevel();

        var levelMenu = (ChristmasMenuSO)gameController.CurrentMenu;
        // The bags are filled before any zone is initialised.
        GenerateLevelMenu();

        // Upgrade arrays are indexed by level minus one, so levels are 1-based: PancakePanLevel 1
        // reads index 0, and a level of 0 or above the array length throws. The int array lists
        // the base pancake and then four toppings, while the bool array holds only the four
        // topping flags in the same order, so flag i matches count i + 1.
        christmasPancakeZone.InitPancakeZone(_currentLevel.PancakePanLevel, _currentLevel.PancakePlateLevel,
                                                christmasUpgrades.CookTimePancakePan[_currentLevel.PancakePanLevel - 1],
                                                christmasUpgrades.OverCookTimePancakePan[_currentLevel.PancakePanLevel - 1],
                                                new int[] { levelMenu.Pancake,
                                                            levelMenu.Chocolate,
                                                            levelMenu.Cream,
                                                            levelMenu.Banana,
                                                            levelMenu.Strawberries},
                                                new bool[] { _currentLevel.PancakeIngredients.Contains(PancakeElements.Chocolate),
                                                             _currentLevel.PancakeIngredients.Contains(PancakeElements.Cream),
                                                             _currentLevel.PancakeIngredients.Contains(PancakeElements.Banana),
                                                             _currentLevel.PancakeIngredients.Contains(PancakeElements.Strawberries)});

        // Three menu counts (base drink and two toppings) and two flags for Topping1 and Topping2.
        // The refill time is indexed by DrinkLevel - 1.
        drinkZone.InitDrinkZone(ProductType.Smoothie, 
                                christmasUpgrades.RefillTimeMilk[_currentLevel.DrinkLevel - 1],
                                new int[] { levelMenu.Milk,
                                            levelMenu.Cookie,
                                            levelMenu.Candy },
                                _currentLevel.DrinkLevel,
                                new bool[] { _currentLevel.MilkElements.Contains(DrinkElements.Topping1),
                                             _currentLevel.MilkElements.Contains(DrinkElements.Topping2)});

        // Four menu counts, and three flags for Topping1 to Topping3. Cook and overcook times are
        // indexed by OvenLevel - 1.
        cupcakesZone.InitOvens(ProductType.Cheesecake,
                               christmasUpgrades.CookTimeCupcake[_currentLevel.OvenLevel - 1],
                               christmasUpgrades.OvercookTimeCupcake[_currentLevel.OvenLevel - 1],
                               _currentLevel.OvenLevel,
                               _currentLevel.OvenQuantity,
                               new int[] { levelMenu.Cupcakes,
                                           levelMenu.WhiteCream,
                                           levelMenu.GreenCream,
                                           levelMenu.Balls },
                               new bool[] { _currentLevel.CupcakesElements.Contains(DessertElements.Topping1),
                                            _currentLevel.CupcakesElements.Contains(DessertElements.Topping2),
                                            _currentLevel.CupcakesElements.Contains(DessertElements.Topping3)});
    }

    /// <summary>
    /// Appends to the three bags without clearing them first. Each ingredient in the level's lists
    /// adds one or more templates, and the templates are then multiplied and shuffled.
    /// </summary>
    private void GenerateLevelMenu()
    {
        List<PancakeElements> list;
        List<List<PancakeElements>> tempPancakeBag = new List<List<PancakeElements>>();

        foreach (var ingredient in _currentLevel.PancakeIngredients)
        {
            switch (ingredient)
            {
                case PancakeElements.Pancake:
                    list = new List<PancakeElements> { PancakeElements.Pancake };
                    tempPancakeBag.Add(list);
                    break;

                case PancakeElements.Chocolate:
                    list = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate };
                    tempPancakeBag.Add(list);
                    break;

                case PancakeElements.Cream:
                    list = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Cream };
                    tempPancakeBag.Add(list);
                    break;

                // Banana adds both a plain banana pancake and a cream-banana pancake. The second
                // is added even when Cream is not in the level's ingredient list.
                case PancakeElements.Banana:
                    list = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Banana };
                    tempPancakeBag.Add(list);

                    list = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Cream, PancakeElements.Banana };
                    tempPancakeBag.Add(list);
                    break;

                // Strawberries likewise adds a chocolate-strawberry combination, whether or not
                // Chocolate is enabled.
                case PancakeElements.Strawberries:
                    list = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Strawberries };
                    tempPancakeBag.Add(list);

                    list = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Strawberries};
                    tempPancakeBag.Add(list);
                    break;
            }
        }

        // Example: with ingredients {Pancake, Banana} there are 3 templates, giving 60 entries
        // that reference just 3 list objects. An ingredient listed twice produces duplicate
        // templates and so doubles its share of the bag.
        foreach (var pancake in tempPancakeBag)
        {
            for (int i = 0; i < 20; i++)
            {
                levelPancakeBag.Add(pancake);
            }
        }

        LorribexUtils.Shuffle(levelPancakeBag);

        List<DrinkElements> listMilk;
        List<List<DrinkElements>> tempMilkBag = new List<List<DrinkElements>>();

        foreach (var ingredient in _currentLevel.MilkElements)
        {
            switch (ingredient)
            {
                
                case DrinkElements.Drink:
                    listMilk = new List<DrinkElements> { DrinkElements.Drink };
                    tempMilkBag.Add(listMilk);
                    break;

                case DrinkElements.Topping1:
                    listMilk = new List<DrinkElements> { DrinkElements.Drink, DrinkElements.Topping1 };
                    tempMilkBag.Add(listMilk);
                    break;

                case DrinkElements.Topping2:
                    listMilk = new List<DrinkElements> { DrinkElements.Drink, DrinkElements.Topping2 };
                    tempMilkBag.Add(listMilk);
                    break;
            }
        }

        // The two-topping drink is added only when both toppings are enabled. For example, {Drink,
        // Topping1, Topping2} gives 4 templates and 80 entries.
        if(_currentLevel.MilkElements.Contains(DrinkElements.Topping1) && _currentLevel.MilkElements.Contains(DrinkElements.Topping2))
        {
            listMilk = new List<DrinkElements> { DrinkElements.Drink, DrinkElements.Topping1, DrinkElements.Topping2 };
            tempMilkBag.Add(listMilk);
        }

        foreach (var milk in tempMilkBag)
        {
            for (int i = 0; i < 20; i++)
            {
                levelMilkBag.Add(milk);
            }
        }

        LorribexUtils.Shuffle(levelMilkBag);

        List<DessertElements> listCupcake;
        List<List<DessertElements>> tempCupcakeBag = new List<List<DessertElements>>();

        foreach (var ingredient in _currentLevel.CupcakesElements)
        {
            switch (ingredient)
            {
                case DessertElements.Dessert:
                    listCupcake = new List<DessertElements> { DessertElements.Dessert };
                    tempCupcakeBag.Add(listCupcake);
                    break;

                case DessertElements.Topping1:
                    listCupcake = new List<DessertElements> { DessertElements.Dessert, DessertElements.Topping1 };
                    tempCupcakeBag.Add(listCupcake);
                    break;

                case DessertElements.Topping2:
                    listCupcake = new List<DessertElements> { DessertElements.Dessert, DessertElements.Topping2 };
                    tempCupcakeBag.Add(listCupcake);
                    break;

                // Topping3 never forms an order on its own. It pairs with Topping1 and/or Topping2
                // when those are present, so {Dessert, Topping1, Topping3} yields [Dessert],
                // [Dessert, Topping1] and [Dessert, Topping1, Topping3]. Without either of those
                // toppings it adds nothing.
                case DessertElements.Topping3:
                    if (_currentLevel.CupcakesElements.Contains(DessertElements.Topping1))
                    {
                        listCupcake = new List<DessertElements> { DessertElements.Dessert, DessertElements.Topping1, DessertElements.Topping3 };
                        tempCupcakeBag.Add(listCupcake);
                    }

                    if (_currentLevel.CupcakesElements.Contains(DessertElements.Topping2))
                    {
                        listCupcake = new List<DessertElements> { DessertElements.Dessert, DessertElements.Topping2, DessertElements.Topping3 };
                        tempCupcakeBag.Add(listCupcake);
                    }
                    break;
            }
        }

        foreach (var cupcake in tempCupcakeBag)
        {
            for (int i = 0; i < 20; i++)
            {
                levelCupcakesBag.Add(cupcake);
            }
        }

        LorribexUtils.Shuffle(levelCupcakesBag);
    }

    /// <summary>
    /// Shared handler for pan and oven burns.
    /// </summary>
    private void OnBurned()
    {
        StartCoroutine(NoBurnLose());
    }

    /// <summary>
    /// Starts the garbage-loss coroutine only when the level's NoGarbage flag is set.
    /// </summary>
    private void OnGarbagePancake()
    {
        if (currentLevel.NoGarbage)
        {
            StartCoroutine(NoGarbageLose());
        }
    }
    #endregion
}
