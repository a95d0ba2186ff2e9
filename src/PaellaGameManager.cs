/*
 * Paella-level game manager built on GameManager. Awake casts the controller's current level to a
 * paella level and stores it in both the base field and a typed field. InitLevel first fills two
 * shuffled order bags, one of paella ingredient combinations and one of olla valenciana
 * combinations. It then sets up the dessert oven, stewpot and drink zones from upgrade and menu
 * tables indexed by the player's levels, hiding any zone whose level is zero. While enabled, a
 * burned paella or dessert starts the lose coroutine.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PaellaGameManager : GameManager
{
    #region SerializeFields

    [Header("Paella Zones")]
    [SerializeField] private DessertOven dessertOven;
    [SerializeField] private Stewpot stewpotZone;
    [SerializeField] private DrinkZone drinkZone;

    #endregion

    private PaellaLevelSO _currentLevel;

    /// <summary>
    /// Each entry is one order. The same list instance is added 20 times per combination, so
    /// repeated entries share a reference. The properties below return these live lists, not
    /// copies.
    /// </summary>
    private List<List<PaellaElements>> levelPaellaBag = new List<List<PaellaElements>>();
    private List<List<StewpotElements>> levelOllaValencianaBag = new List<List<StewpotElements>>();

    public List<List<PaellaElements>> LevelPaellaBag => levelPaellaBag;
    public List<List<StewpotElements>> LevelOllaValencianaBag => levelOllaValencianaBag;

    #region UnityCallbacks

    protected override void Awake()
    {
        base.Awake();
        // The cast throws InvalidCastException if the current level is not a PaellaLevelSO.
        currentLevel = _currentLevel = (PaellaLevelSO)GameController.Instance.CurrentLevel;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed here and removed in OnDisable, so a disabled manager does not react to burns.
        Paella.OnPaellaBurn += OnBurned;
        DessertOven.OnBurnDessert += OnBurned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Paella.OnPaellaBurn -= OnBurned;
        DessertOven.OnBurnDessert -= OnBurned;
    }

    #endregion


    protected override void InitLevel()
    {
        base.InitLevel();
        // Runs after the base initialisation. It fills the order bags before the zones are
        // configured.
        GenerateLevelMenu();
        InitModules();
    }

    private void InitModules()
    {
        var upgrades = (PaellaUpgradeSO)gameController.CurrentUpgrades;
        var items = (PaellaMenuSO)gameController.CurrentMenu;

        // A level that uses a product lifts the matching player level from 0 to 1, so its zone
        // appears. Higher levels are left alone. Stew drives both the pot level and the
        // ingredients level.
        if (_currentLevel.OllaValencianaIngredients.Contains(StewpotElements.Stew) && PlayerData.ollaValencianaPot == 0)
        {
            PlayerData.ollaValencianaPot = 1;
        }

        if (_currentLevel.OllaValencianaIngredients.Contains(StewpotElements.Stew) &&
            PlayerData.ollaValencianaIngredientes == 0)
        {
            PlayerData.ollaValencianaIngredientes = 1;
        }

        if (_currentLevel.OllaValencianaIngredients.Contains(StewpotElements.Garrison1) &&
            PlayerData.ollaValencianaPotatoes == 0)
        {
            PlayerData.ollaValencianaPotatoes = 1;
        }

        if (_currentLevel.OllaValencianaIngredients.Contains(StewpotElements.Garrison2) &&
            PlayerData.ollaValencianaCarrot == 0)
        {
            PlayerData.ollaValencianaCarrot = 1;
        }

        // Any nonzero coca client limit unlocks both the coca product and its furnace.
        if (_currentLevel.MaxClientCoca != 0 && PlayerData.cocaDeLlanda == 0)
        {
            PlayerData.cocaDeLlanda = 1;
        }

        if (_currentLevel.MaxClientCoca != 0 && PlayerData.cocaDeLlandaFurnace == 0)
        {
            PlayerData.cocaDeLlandaFurnace = 1;
        }
        
        // Any nonzero drink client limit unlocks both the drink and its machine.
        if (_currentLevel.MaxClientDrink != 0 && PlayerData.paellaDrink == 0)
        {
            PlayerData.paellaDrink = 1;
        }
        
        if (_currentLevel.MaxClientDrink != 0 && PlayerData.paellaDrinkMachine == 0)
        {
            PlayerData.paellaDrinkMachine = 1;
        }

        // Player levels are 1-based, so each table is read at level minus one. Furnace level 2,
        // for example, reads CookTimeCocaDeLlanda[1] and OvercookTimeCocaDeLlanda[1]. The price
        // comes from the separate cocaDeLlanda level.
        if (PlayerData.cocaDeLlandaFurnace == 0)
        {
            dessertOven.gameObject.SetActive(false);
        }
        else
        {
            dessertOven.InitOven(
                ProductType.CocaDeLlanda,
                upgrades.CookTimeCocaDeLlanda[PlayerData.cocaDeLlandaFurnace - 1],
                upgrades.OvercookTimeCocaDeLlanda[PlayerData.cocaDeLlandaFurnace - 1],
                PlayerData.cocaDeLlandaFurnace,
                new[] { items.CocaDeLlanda[PlayerData.cocaDeLlanda - 1] },
                false);
        }

        if (PlayerData.ollaValencianaPot == 0)
        {
            stewpotZone.gameObject.SetActive(false);
        }
        else
        {
            // Prices stay 0 while a garnish is locked, so the price array always holds three
            // entries. The levels array holds four, in the order ingredients, potatoes, carrot,
            // pot.
            int potatoesPrice = 0;
            int carrotPrice = 0;
            if (PlayerData.ollaValencianaPotatoes != 0)
            {
                potatoesPrice = items.Potatoes[PlayerData.ollaValencianaPotatoes - 1];
            }

            if (PlayerData.ollaValencianaCarrot != 0)
            {
                carrotPrice = items.Carrot[PlayerData.ollaValencianaCarrot - 1];
            }

            stewpotZone.InitStewpot(
                ProductType.OllaValencina,
                upgrades.CookTimeOllaValenciana[PlayerData.ollaValencianaPot - 1],
                new[] 
                {
                    PlayerData.ollaValencianaIngredientes,
                    PlayerData.ollaValencianaPotatoes,
                    PlayerData.ollaValencianaCarrot,
                    PlayerData.ollaValencianaPot
                },
                new[]
                {
                    items.Ingredients[ PlayerData.ollaValencianaIngredientes - 1],
                    potatoesPrice,
                    carrotPrice,
                });
        }

        // The refill time follows the machine level and the price follows the drink level. Both
        // are read at level minus one.
        if (PlayerData.paellaDrinkMachine == 0)
        {
            drinkZone.gameObject.SetActive(false);
        }
        else
        {
            drinkZone.InitDrinkZone(ProductType.PaellaDrink, upgrades.RefillTimeDrink[
                PlayerData.paellaDrinkMachine - 1], items.Drink[PlayerData.paellaDrink - 1],
                PlayerData.paellaDrinkMachine);
        }
    }

    private void GenerateLevelMenu()
    {
        // Rice and Fideua are base ingredients. The other listed elements are optional additions,
        // and any value not listed in the switch is ignored.
        var ingredients = new List<PaellaElements>();
        var additionalIngredients = new List<PaellaElements>();

        foreach (var ingredient in _currentLevel.PaellaIngredients)
        {
            switch (ingredient)
            {
                case PaellaElements.Rice:
                    ingredients.Add(PaellaElements.Rice);
                    break;
                case PaellaElements.Fideua:
                    ingredients.Add(PaellaElements.Fideua);
                    break;
                case PaellaElements.Chicken:
                    additionalIngredients.Add(PaellaElements.Chicken);
                    break;
                case PaellaElements.Rabbit:
                    additionalIngredients.Add(PaellaElements.Rabbit);
                    break;
                case PaellaElements.Shellfish:
                    additionalIngredients.Add(PaellaElements.Shellfish);
                    break;
                case PaellaElements.Vegetables:
                    additionalIngredients.Add(PaellaElements.Vegetables);
                    break;
            }
        }

        // Every order is a non-empty subset of the additions with one base appended last. Because
        // the empty subset is skipped, a level with no additions produces no paella orders. For
        // example, bases Rice and Fideua with additions Chicken and Rabbit give 3 subsets × 2
        // bases = 6 combinations.
        List<List<PaellaElements>> additionalIngredientsSets = additionalIngredients.GetPowerSet().Select(se=>se.ToList()).ToList();
        List<List<PaellaElements>> resultIngredients = new List<List<PaellaElements>>();
        foreach (var ingredient in ingredients)
        {
            foreach (var additionalSet in additionalIngredientsSets)
            {
                if (additionalSet.Count == 0) continue;
                List<PaellaElements> comboIngredients = new List<PaellaElements>(additionalSet);
                comboIngredients.Add(ingredient);
                resultIngredients.Add(comboIngredients);
            }
        }

        foreach (var r in resultIngredients)
        {
            // Each combination is added 20 times, so all are equally frequent before shuffling. In
            // the example above that makes 120 entries.
            for (int i = 0; i < 20; i++)
            {
                levelPaellaBag.Add(r);
            }
        }
        
        levelPaellaBag.Shuffle();

        List<StewpotElements> order;
        List<List<StewpotElements>> stewpotIngredientSets = new List<List<StewpotElements>>();
        
        // Each listed element adds one order. Garnishes never appear without Stew.
        foreach (var element in _currentLevel.OllaValencianaIngredients)
        {
            switch (element)
            {
                case StewpotElements.Stew:
                    order = new List<StewpotElements>{StewpotElements.Stew};
                    stewpotIngredientSets.Add(order);
                    break;
                case StewpotElements.Garrison1:
                    order = new List<StewpotElements> { StewpotElements.Stew, StewpotElements.Garrison1};
                    stewpotIngredientSets.Add(order);
                    break;
                case StewpotElements.Garrison2:
                    order = new List<StewpotElements> { StewpotElements.Stew, StewpotElements.Garrison2};
                    stewpotIngredientSets.Add(order);
                    break;
            }
        }

        // The order with both garnishes exists only when the level lists both. A level listing
        // Stew, Garrison1 and Garrison2 therefore yields 4 orders, or 80 bag entries.
        if (_currentLevel.OllaValencianaIngredients.Contains(StewpotElements.Garrison1) &&
            _currentLevel.OllaValencianaIngredients.Contains(StewpotElements.Garrison2))
        {
            order = new List<StewpotElements>{StewpotElements.Stew, StewpotElements.Garrison1, StewpotElements.Garrison2};
            stewpotIngredientSets.Add(order);
        }

        foreach (var set in stewpotIngredientSets)
        {
            for (int i = 0; i < 20; i++)
            {
                levelOllaValencianaBag.Add(set);
            }
        }
        
        levelOllaValencianaBag.Shuffle();
    }
    
    /// <summary>
    /// Either kind of burn starts NoBurnLose, and each burn event starts a new coroutine.
    /// </summary>
    private void OnBurned()
    {
        StartCoroutine(NoBurnLose());
    }
}
