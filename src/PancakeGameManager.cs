/*
 * Sets up Pancake Rush levels on top of the shared GameManager flow. Awake casts the controller's
 * current level to a pancake level and then either grants the ingredient modules on a normal level
 * or sets the event equipment levels on an event level. InitLevel then builds the shuffled bag of
 * pancake recipes, with each recipe repeated 20 times. A burnt pan starts the no-burn loss
 * coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

//Manager for the game mode Pancake Rush.
public class PancakeGameManager : GameManager
{
    public PancakeMenuSO Menu { get { return menu; } }
    /// <summary>
    /// Each inner list is one recipe. The 20 copies of a recipe share the same list instance, so
    /// changing one changes all of them.
    /// </summary>
    public List<List<PancakeElements>> LevelPancakeBag { get { return levelPancakeBag; } }

    [Header("Pancake Game Manager")]
    [Space]
    [SerializeField] private PancakeMenuSO menu;

    /// <summary>
    /// The same level object as the base currentLevel, kept with its pancake type to reach
    /// pancake-only data.
    /// </summary>
    private PancakeLevelSO _currentLevel;
    private List<List<PancakeElements>> levelPancakeBag = new List<List<PancakeElements>>();

    protected override void Awake()
    {
        base.Awake();

        // The cast requires the controller's current level to be a PancakeLevelSO.
        currentLevel = _currentLevel = (PancakeLevelSO)GameController.Instance.CurrentLevel;

        if (!currentLevel.EventLevel) { UnlockModules(); }
        else { EventManager(); }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        PancakePan.OnBurnPancakePan += OnBurned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        PancakePan.OnBurnPancakePan -= OnBurned;
    }

    protected override void InitLevel()
    {
        base.InitLevel();
        GenerateLevelMenu();
    }

    private void UnlockModules()
    {
        // Raises a module from 0 to level 1 the first time a normal level uses it. Levels already
        // above 0 are left unchanged.
        if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Chocolate) && PlayerData.pancakeChocolateLevel == 0) { PlayerData.pancakeChocolateLevel = 1; }
        if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Cream) && PlayerData.pancakeCreamLevel == 0) { PlayerData.pancakeCreamLevel = 1; }
        if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Banana) && PlayerData.pancakeBananaLevel == 0) { PlayerData.pancakeBananaLevel = 1; }
        if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Strawberries) && PlayerData.pancakeStrawberriesLevel == 0) { PlayerData.pancakeStrawberriesLevel = 1; }

        // A level that serves pancakes unlocks the pancake, pan and pan-dish levels together.
        if (_currentLevel.MaxClientPancake != 0 && PlayerData.pancakeLevel == 0) 
        { 
            PlayerData.pancakeLevel = 1;
            PlayerData.pancakePansLevel = 1;
            PlayerData.pancakePanDishLevel = 1;
        }
    }

    /// <summary>
    /// Equipment on event levels grows with event progress. For example, event level 3 gives pan
    /// dish 2, pans 4 and smoothie machine 2.
    /// </summary>
    private void EventManager()
    {
        if (PlayerData.currentEvent.currentEventLevel < 4) { PlayerData.pancakeEventPanDishLevel = 2; }
        else { PlayerData.pancakeEventPanDishLevel = 4; }

        if (PlayerData.currentEvent.currentEventLevel < 3) { PlayerData.pancakeEventPansLevel = 2; }
        else { PlayerData.pancakeEventPansLevel = 4; }

        if (PlayerData.currentEvent.currentEventLevel < 7) { PlayerData.pancakeEventSmoothieMachineLevel = 2; }
        else { PlayerData.pancakeEventSmoothieMachineLevel = 3; }
    }

    /// <summary>
    /// Builds one recipe per ingredient, adds combination recipes on event levels, fills the bag
    /// with 20 copies of each, then shuffles it. For example, a normal level with Pancake and
    /// Chocolate gives 2 recipes and 40 entries.
    /// </summary>
    private void GenerateLevelMenu()
    {
        List<PancakeElements> tempList;
        List<List<PancakeElements>> pancakeModes = new List<List<PancakeElements>>();

        //Generate the individual menus with their toppings
        foreach (PancakeElements modules in _currentLevel.PancakeIngredients)
        {
            switch (modules)
            {
                case PancakeElements.Pancake: tempList = new List<PancakeElements> { PancakeElements.Pancake }; pancakeModes.Add(tempList); break;
                case PancakeElements.Chocolate: tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate }; pancakeModes.Add(tempList); break;
                case PancakeElements.Cream: tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Cream }; pancakeModes.Add(tempList); break;
                case PancakeElements.Banana: 
                    tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Banana }; pancakeModes.Add(tempList); 
                    // Event levels also get the Cream version of the banana recipe. The
                    // Strawberries case below adds a Chocolate version in the same way.
                    if(currentLevel.EventLevel) { tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Cream, PancakeElements.Banana }; pancakeModes.Add(tempList); }
                    break;
                case PancakeElements.Strawberries: 
                    tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Cream, PancakeElements.Strawberries }; pancakeModes.Add(tempList);
                    if (currentLevel.EventLevel) { tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Strawberries }; pancakeModes.Add(tempList); }
                    break;
            }
        }

        //Generate the combination menus with their toppings
        if (currentLevel.EventLevel)
        {
            // Combination recipes are added only when every topping they use is in the level's
            // ingredients.
            if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Chocolate) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Cream))
            {
                tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Cream }; pancakeModes.Add(tempList);
            }

            if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Chocolate) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Banana) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Strawberries))
            {
                tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Banana, PancakeElements.Strawberries }; pancakeModes.Add(tempList);
            }

            if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Cream) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Banana) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Strawberries))
            {
                tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Cream, PancakeElements.Banana, PancakeElements.Strawberries }; pancakeModes.Add(tempList);
            }

            if (_currentLevel.PancakeIngredients.Contains(PancakeElements.Chocolate) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Cream) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Banana) && _currentLevel.PancakeIngredients.Contains(PancakeElements.Strawberries))
            {
                tempList = new List<PancakeElements> { PancakeElements.Pancake, PancakeElements.Chocolate, PancakeElements.Cream, PancakeElements.Banana, PancakeElements.Strawberries }; pancakeModes.Add(tempList);
            }
        }

        //Initiate all modes in the pancake bag
        foreach (List<PancakeElements> pancakeMode in pancakeModes)
        {
            for (int i = 0; i < 20; i++) { levelPancakeBag.Add(pancakeMode); }
        }

        LorribexUtils.Shuffle(levelPancakeBag);
    }

    private void OnBurned()
    {
        StartCoroutine(NoBurnLose());
    }

    private void OnGarbagePancake()
    {
        // The garbage loss applies only to levels flagged NoGarbage. On other levels, throwing a
        // pancake away has no effect here.
        if(currentLevel.NoGarbage)
        {
            StartCoroutine(NoGarbageLose());
        }
    }
}
