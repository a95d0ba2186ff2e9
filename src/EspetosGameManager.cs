/*
 * Sets up a level of this restaurant mode. In Awake it reads the active level from GameController,
 * stores it both in the base currentLevel and in a typed copy, and sets to 1 every PlayerData
 * module level the level needs that is still 0. When the base level init runs, it fills four order
 * bags, one per dish. Each bag holds every ingredient combination the level allows, 20 copies of
 * each, and is then shuffled. While enabled, it listens to three static burn events and answers
 * each one by starting the NoBurnLose coroutine.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class EspetosGameManager : GameManager
{
    [Header("Tallaza Game Manager")]
    [Space]
    [SerializeField] private EspetosMenuSO menu;
    /// <summary>
    /// Typed copy of the level that is also held in the base currentLevel, so the dish ingredient
    /// lists and client limits can be read without casting; set in Awake and read by UnlockModules
    /// and GenerateLevelMenu.
    /// </summary>
    private EspetosLevelSO _currentLevel;

    // Public
    public EspetosMenuSO Menu {
        get {
            return menu;
        }
    }

    // Level info
    private List<List<FishElements>> levelFishsBag = new List<List<FishElements>>();
    /// <summary>
    /// Each entry is one order, given as the list of ingredients it must contain. The getter
    /// returns the field itself, not a copy, so callers share and can change the same data.
    /// </summary>
    public List<List<FishElements>> LevelFishBag { get { return levelFishsBag; } }

    /// <summary>
    /// Same shape as the fish bag, built from EspetosIngredients.
    /// </summary>
    private List<List<EspetosElements>> levelEspetosBag = new List<List<EspetosElements>>();
    public List<List<EspetosElements>> LevelEspetosBag { get { return levelEspetosBag; } }

    private List<List<BoqueronesElements>> levelBoqueronesBag = new List<List<BoqueronesElements>>();
    public List<List<BoqueronesElements>> LevelBoqueronesBag { get { return levelBoqueronesBag; } }

    private List<List<GazpachoElements>> levelGazpachoBag = new List<List<GazpachoElements>>();
    public List<List<GazpachoElements>> LevelGazpachoBag { get { return levelGazpachoBag; } }

    // Awake
    protected override void Awake()
    {
        base.Awake();
        // The explicit cast throws InvalidCastException if the current level is a different type,
        // so this manager needs an EspetosLevelSO level asset. _currentLevel must be assigned
        // before UnlockModules, which reads it.
        currentLevel = _currentLevel = (EspetosLevelSO)GameController.Instance.CurrentLevel;
        UnlockModules();
    }

    // On enable
    protected override void OnEnable()
    {
        base.OnEnable();
        // The events are reached through class names, so they are static. Every handler added here
        // is removed in OnDisable; without that, the static events would keep calling OnBurned on
        // a disabled or destroyed manager.
        FishGrill.OnBurnFishGrill += OnBurned;
        BoqueronesFryer.OnBurnFryer += OnBurned;
        Espeto.OnBurnEspeto += OnBurned;
    }

    // On disable
    protected override void OnDisable()
    {
        base.OnDisable();
        FishGrill.OnBurnFishGrill -= OnBurned;
        BoqueronesFryer.OnBurnFryer -= OnBurned;
        Espeto.OnBurnEspeto -= OnBurned;
    }


    // Game init
    protected override void InitLevel()
    {
        // GenerateLevelMenu appends to the bags without clearing them, so it relies on running
        // once per manager instance.
        base.InitLevel();

        GenerateLevelMenu();
    }

    // Unlock modules
    private void UnlockModules()
    {
        // Each check only raises a level from 0 to 1, so owned or upgraded modules keep their
        // level. For example, Potatoes in FishIngredients sets fishPotatoesLevel to 1 the first
        // time, and leaves it at 3 if it is already 3.
        if (_currentLevel.FishIngredients.Contains(FishElements.Potatoes) && PlayerData.fishPotatoesLevel == 0) {
            PlayerData.fishPotatoesLevel = 1;
        }

        if (_currentLevel.FishIngredients.Contains(FishElements.Onions) && PlayerData.fishOnionsLevel == 0) {
            PlayerData.fishOnionsLevel = 1;
        }

        if (_currentLevel.EspetosIngredients.Contains(EspetosElements.Lemon) && PlayerData.espetoLemonLevel == 0) {
            PlayerData.espetoLemonLevel = 1;
        }

        // A nonzero client limit means the level serves espetos, so the dish, its plate and its
        // boat are all granted together, keyed only on espetoLevel being 0.
        if (_currentLevel.MaxClientEspetos != 0 && PlayerData.espetoLevel == 0) {
            PlayerData.espetoLevel = 1;
            PlayerData.espetoDishLevel = 1;
            PlayerData.espetoBoatLevel = 1;
        }

        if (_currentLevel.BoqueronesIngredients.Contains(BoqueronesElements.Salad) && PlayerData.boqueronesSaladLevel == 0) {
            PlayerData.boqueronesSaladLevel = 1;
        }

        // Keyed only on boqueronesLevel being 0; the fryer level is granted in the same step.
        if (_currentLevel.MaxClientBoquerones != 0 && PlayerData.boqueronesLevel == 0) {
            PlayerData.boqueronesLevel = 1;
            PlayerData.boqueronesFryerLevel = 1;
            PlayerData.boqueronesLevel = 1;
        }

        if (_currentLevel.GazpachoIngredients.Contains(GazpachoElements.Garrison) && PlayerData.gazpachoGarrisonLevel == 0) {
            PlayerData.gazpachoGarrisonLevel = 1;
        }

        // Bowl and dish levels are set together, keyed only on gazpachoLevel being 0.
        if (_currentLevel.MaxClientGazpacho != 0 && PlayerData.gazpachoLevel == 0) {
            PlayerData.gazpachoBowlLevel = 1;
            PlayerData.gazpachoLevel = 1;
        }

    }

    // Generate level menu
    private void GenerateLevelMenu()
    {
        // Fish
        List<FishElements> fishCombination;
        // Holds each distinct combination once; the weighted copies go into levelFishsBag below.
        List<List<FishElements>> fishBag = new List<List<FishElements>>();

        // Each ingredient maps to one combination, and every one of them includes Fish; values
        // without a case add nothing. An ingredient listed twice adds its combination twice, which
        // doubles its share.
        foreach (FishElements currentFish in _currentLevel.FishIngredients) {
            switch (currentFish) {
                case FishElements.Fish:
                    fishCombination = new List<FishElements>() { FishElements.Fish };
                    fishBag.Add(fishCombination);
                    break;
                case FishElements.Potatoes:
                    fishCombination = new List<FishElements>() { FishElements.Fish, FishElements.Potatoes };
                    fishBag.Add(fishCombination);
                    break;
                case FishElements.Onions:
                    fishCombination = new List<FishElements>() { FishElements.Fish, FishElements.Onions };
                    fishBag.Add(fishCombination);
                    break;
            }
        }

        // The three-ingredient order is added only when both extras are allowed. Example: {Fish,
        // Potatoes, Onions} gives four combinations, which become 80 entries after the copy loop.
        if (_currentLevel.FishIngredients.Contains(FishElements.Potatoes) && _currentLevel.FishIngredients.Contains(FishElements.Onions)) {
            fishCombination = new List<FishElements>() { FishElements.Fish, FishElements.Potatoes, FishElements.Onions };
            fishBag.Add(fishCombination);
        }

        // Every combination gets 20 entries, so all allowed orders start with equal weight. All 20
        // entries reference the same list object, so changing one entry's list changes all of
        // them.
        foreach (List<FishElements> comb in fishBag) {
            for (int i = 0; i < 20; i++) {
                levelFishsBag.Add(comb);
            }
        }

        // Shuffle runs only after every copy is in place.
        levelFishsBag.Shuffle();

        // Espetos
        List<EspetosElements> espetoCombination;
        List<List<EspetosElements>> espetoBag = new List<List<EspetosElements>>();

        // Sardine adds orders of one, two and three sardines, and Lemon adds the same sizes with
        // lemon. With both listed, the bag gets 6 combinations, or 120 entries.
        foreach (EspetosElements currentEspeto in _currentLevel.EspetosIngredients) {
            switch (currentEspeto) {
                case EspetosElements.Sardine:                    
                    espetoCombination = new List<EspetosElements>() { EspetosElements.Sardine };
                    espetoBag.Add(espetoCombination);

                    espetoCombination = new List<EspetosElements>() { EspetosElements.Sardine, EspetosElements.Sardine };
                    espetoBag.Add(espetoCombination);

                    espetoCombination = new List<EspetosElements>() { EspetosElements.Sardine, EspetosElements.Sardine, EspetosElements.Sardine };
                    espetoBag.Add(espetoCombination);
                    break;
                case EspetosElements.Lemon:
                    espetoCombination = new List<EspetosElements>() { EspetosElements.Sardine, EspetosElements.Lemon };
                    espetoBag.Add(espetoCombination);

                    espetoCombination = new List<EspetosElements>() { EspetosElements.Sardine, EspetosElements.Sardine, EspetosElements.Lemon };
                    espetoBag.Add(espetoCombination);

                    espetoCombination = new List<EspetosElements>() { EspetosElements.Sardine, EspetosElements.Sardine, EspetosElements.Sardine, EspetosElements.Lemon };
                    espetoBag.Add(espetoCombination);
                    break;
            }
        }

        foreach (List<EspetosElements> comb in espetoBag) {
            for (int i = 0; i < 20; i++) {
                levelEspetosBag.Add(comb);
            }
        }
        
        levelEspetosBag.Shuffle();

        // Boquerones
        List<BoqueronesElements> boquerooneCombination;
        List<List<BoqueronesElements>> boqueronesBag = new List<List<BoqueronesElements>>();

        // At most two combinations exist here, so the bag holds 40 entries unless ingredients
        // repeat.
        foreach (BoqueronesElements currentBoqueron in _currentLevel.BoqueronesIngredients) {
            switch (currentBoqueron) {
                case BoqueronesElements.Boquerones:
                    boquerooneCombination = new List<BoqueronesElements>() { BoqueronesElements.Boquerones };
                    boqueronesBag.Add(boquerooneCombination);
                    break;
                case BoqueronesElements.Salad:
                    boquerooneCombination = new List<BoqueronesElements>() { BoqueronesElements.Boquerones, BoqueronesElements.Salad };
                    boqueronesBag.Add(boquerooneCombination);
                    break;
            }
        }

        foreach (List<BoqueronesElements> comb in boqueronesBag) {
            for (int i = 0; i < 20; i++) {
                levelBoqueronesBag.Add(comb);
            }
        }

        levelBoqueronesBag.Shuffle();

        // Gazpacho
        List<GazpachoElements> gazpachoCombination;
        List<List<GazpachoElements>> gazpachoBag = new List<List<GazpachoElements>>();

        // Gazpacho alone or with Garrison; same 20-copy weighting as the other bags.
        foreach (GazpachoElements currentGazpacho in _currentLevel.GazpachoIngredients) {
            switch (currentGazpacho) {
                case GazpachoElements.Gazpacho:
                    gazpachoCombination = new List<GazpachoElements>() { GazpachoElements.Gazpacho };
                    gazpachoBag.Add(gazpachoCombination);
                    break;
                case GazpachoElements.Garrison:
                    gazpachoCombination = new List<GazpachoElements>() { GazpachoElements.Gazpacho, GazpachoElements.Garrison };
                    gazpachoBag.Add(gazpachoCombination);
                    break;
            }
        }

        foreach (List<GazpachoElements> comb in gazpachoBag) {
            for (int i = 0; i < 20; i++) {
                levelGazpachoBag.Add(comb);
            }
        }

        levelGazpachoBag.Shuffle();
    }

    private void OnBurned()
    {
        // Every burn from the grill, fryer or espeto starts a new NoBurnLose coroutine, so two
        // burns start two coroutines.
        StartCoroutine(NoBurnLose());
    }
}
