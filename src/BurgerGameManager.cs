/*
 * Runs a burger-and-hotdog level. Awake reads the current level from GameController and stores it
 * both in the base field and in a typed copy. It then raises every module that level uses from a
 * stored level of 0 to 1. InitLevel fills the burger and hotdog bags with 20 copies of each recipe
 * the level allows, and on the newest unlocked level it also spawns the tutorial clients.
 * CheckIngredient passes grilled meat or sausages to the dish holders, and while this component is
 * enabled, a burn event from any Grill starts the lose coroutine.
 */
using UnityEngine;
using System.Collections.Generic;

public class BurgerGameManager : GameManager
{
    #region Fields

    [Header("Burger Game Manager"), Space]
    [SerializeField] private BurgerMenuSO menu;

    [Header("Modules")]
    [SerializeField] private BurgerHolder burgerDishHolder;
    [SerializeField] private HotdogHolder hotdogDishHolder;

    /// <summary>
    /// Typed copy of the base currentLevel, so the level's ingredient lists and client counts can
    /// be read without casting again.
    /// </summary>
    private BurgerLevelSO _currentLevel;
    /// <summary>
    /// GenerateLevelMenu fills these bags. Each recipe is added 20 times as the same list instance,
    /// so changing one entry's contents changes all of its copies.
    /// </summary>
    private List<List<BurgerIngredients>> levelBurgerBag = new List<List<BurgerIngredients>>();
    private List<List<HotdogIngredients>> levelHotdogBag = new List<List<HotdogIngredients>>();

    #endregion

    #region Properties

    public BurgerMenuSO Menu => menu;
    public List<List<BurgerIngredients>> LevelBurgerBag => levelBurgerBag;
    public List<List<HotdogIngredients>> LevelHotdogBag => levelHotdogBag;

    #endregion

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();

        // The cast throws if the current level is not a BurgerLevelSO. It must run before
        // UnlockModules, which reads _currentLevel.
        currentLevel = _currentLevel = (BurgerLevelSO)GameController.Instance.CurrentLevel;

        UnlockModules();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Grill.OnGrillBurn is static, so OnDisable removes the handler again; otherwise a
        // disabled manager could still start the lose coroutine.
        Grill.OnGrillBurn += OnGrillBurned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Grill.OnGrillBurn -= OnGrillBurned;
    }

    #endregion

    #region Internal Methods

    protected override void InitLevel()
    {
        base.InitLevel();

        Client.firstClient = false;

        GenerateLevelMenu();

        // The tutorial runs only when the level has one and the level last clicked is the latest
        // one unlocked, so replaying an earlier level skips it.
        if (_currentLevel.LevelTutorial && PlayerData.GetLastLevelClick() == PlayerData.GetLastLevelUnlock())
        {
            InitTutorial();
        }
    }

    /// <summary>
    /// Each check moves a stored level from 0 to 1 and nothing more, so higher levels bought in the
    /// shop are kept. The potato branch tests potatoLevel but also sets fryerPotatoLevel.
    /// </summary>
    void UnlockModules()
    {
        if (_currentLevel.MaxClientHotdog != 0 && PlayerData.hotdogDishLevel == 0)
        {
            PlayerData.hotdogDishLevel = 1;
            PlayerData.hotdogBunsLevel = 1;
            PlayerData.hotdogGrillLevel = 1;
            PlayerData.hotdogSausageLevel = 1;
        }

        if (_currentLevel.BurgerIngredients.Contains(BurgerIngredients.Lettuce) && PlayerData.burgerLettuceLevel == 0)
        {
            PlayerData.burgerLettuceLevel = 1;
        }

        if (_currentLevel.BurgerIngredients.Contains(BurgerIngredients.Cheese) && PlayerData.burgerCheeseLevel == 0)
        {
            PlayerData.burgerCheeseLevel = 1;
        }

        if (_currentLevel.HotdogIngredients.Contains(HotdogIngredients.Sauce) && PlayerData.hotdogSauceLevel == 0)
        {
            PlayerData.hotdogSauceLevel = 1;
        }

        if (_currentLevel.MaxClientPotatoes != 0 && PlayerData.potatoLevel == 0)
        {
            PlayerData.fryerPotatoLevel = 1;
            PlayerData.potatoLevel = 1;
        }
    }

    /// <summary>
    /// Example: burger ingredients {Meat, Cheese, Lettuce} give three recipes from the switch plus
    /// the four-item burger with both toppings, which makes 80 bag entries. An ingredient without a
    /// case adds nothing, and a repeated ingredient adds its recipe twice. Entries are appended to
    /// the bags; existing entries are not cleared.
    /// </summary>
    void GenerateLevelMenu()
    {
        //BURGER
        List<BurgerIngredients> levelBurger;
        List<List<BurgerIngredients>> levelBurgers = new List<List<BurgerIngredients>>();

        foreach (var ingredient in _currentLevel.BurgerIngredients)
        {
            switch (ingredient)
            {
                case BurgerIngredients.Meat:
                    levelBurger = new List<BurgerIngredients> { BurgerIngredients.Buns, BurgerIngredients.Meat };
                    levelBurgers.Add(levelBurger);
                    break;
                case BurgerIngredients.Cheese:
                    levelBurger = new List<BurgerIngredients> { BurgerIngredients.Buns, BurgerIngredients.Meat, BurgerIngredients.Cheese };
                    levelBurgers.Add(levelBurger);
                    break;
                case BurgerIngredients.Lettuce:
                    levelBurger = new List<BurgerIngredients> { BurgerIngredients.Buns, BurgerIngredients.Meat, BurgerIngredients.Lettuce };
                    levelBurgers.Add(levelBurger);
                    break;
            }
        }

        if (_currentLevel.BurgerIngredients.Contains(BurgerIngredients.Cheese) &&
            _currentLevel.BurgerIngredients.Contains(BurgerIngredients.Lettuce))
        {
            levelBurger = new List<BurgerIngredients> { BurgerIngredients.Buns, BurgerIngredients.Meat, BurgerIngredients.Cheese, BurgerIngredients.Lettuce };
            levelBurgers.Add(levelBurger);
        }


        foreach (var burger in levelBurgers)
        {
            for (int i = 0; i < 20; i++)
            {
                levelBurgerBag.Add(burger);
            }
        }

        //HOTDOG
        List<HotdogIngredients> levelHotdog;
        List<List<HotdogIngredients>> levelHotdogs = new List<List<HotdogIngredients>>();

        foreach (var ingredient in _currentLevel.HotdogIngredients)
        {
            switch (ingredient)
            {
                case HotdogIngredients.Sausage:
                    levelHotdog = new List<HotdogIngredients> { HotdogIngredients.Buns, HotdogIngredients.Sausage };
                    levelHotdogs.Add(levelHotdog);
                    break;
                case HotdogIngredients.Sauce:
                    levelHotdog = new List<HotdogIngredients> { HotdogIngredients.Buns, HotdogIngredients.Sausage, HotdogIngredients.Sauce };
                    levelHotdogs.Add(levelHotdog);
                    break;
            }
        }


        foreach (var hotdog in levelHotdogs)
        {
            for (int i = 0; i < 20; i++)
            {
                levelHotdogBag.Add(hotdog);
            }
        }
    }

    void InitTutorial()
    {
        // With no instance clients, no tutorial clients are created and tutorialClients keeps its
        // value.
        if (_currentLevel.InstanceClients == 0)
        {
            return;
        }

        tutorialClients = _currentLevel.InstanceClients;
        // Client i uses prefab i and holder slot i, so clientPrefab and
        // clientHolder.HolderElements need at least InstanceClients entries. All clients start
        // from the first spawn point.
        for (int i = 0; i < _currentLevel.InstanceClients; i++)
        {
            clientType.Add(i);
            BurgerClient client = Instantiate(clientPrefab[i], clientHolder.HolderElements[i]) as BurgerClient;

            client.InitClient(spawnClient[0].position, i, i, false);
            clientQueue.Add(client);
        }
    }

    /// <summary>
    /// Returns what the matching dish holder reports for adding meat or a sausage, and false for
    /// any other grill type.
    /// </summary>
    public bool CheckIngredient(GrillType grillType)
    {
        switch (grillType)
        {
            case GrillType.Burger:
                return burgerDishHolder.AddBurgerIngredient(BurgerIngredients.Meat);
            case GrillType.Hotdog:
                return hotdogDishHolder.AddHotdogIngredient(HotdogIngredients.Sausage);
        }

        return false;
    }

    #endregion

    #region Callbacks

    void OnGrillBurned()
    {
        // Every burn event starts its own lose coroutine.
        StartCoroutine(NoBurnLose());
    }

    #endregion
}
