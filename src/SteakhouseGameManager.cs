/*
 * Runs a steakhouse level. Awake stores the current level as a SteakhouseLevelSO in both the base
 * currentLevel and the typed _currentLevel, then raises PlayerData levels from 0 to 1 for each
 * dish the level uses. InitLevel then fills three bags of dish combinations, twenty copies per
 * combination, shuffles them and exposes them through read-only properties. While enabled, it
 * listens to static burn and garbage events from the cheesecake furnace, beef grill and lobster
 * pot and starts the matching lose coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SteakhouseGameManager : GameManager
{
    [Header("Steakhouse Game Manager")]
    [Space]
    [SerializeField] private SteakhouseMenuSO menu = null;
    public SteakhouseMenuSO Menu
    {
        get
        {
            return menu;
        }
    }

    /// <summary>
    /// Typed copy of the level, so its steakhouse fields can be read without casting currentLevel
    /// each time.
    /// </summary>
    private SteakhouseLevelSO _currentLevel = null;

    /// <summary>
    /// Each inner list is one dish combination. The same list instance is added twenty times, so
    /// changing one entry's contents changes all of its copies.
    /// </summary>
    private List<List<BeefElements>> levelBeefsBag = new List<List<BeefElements>>();
    public List<List<BeefElements>> LevelBeefsBag
    {
        get
        {
            return levelBeefsBag;
        }
    }

    private List<List<LobsterElements>> levelLobstersBag = new List<List<LobsterElements>>();
    public List<List<LobsterElements>> LevelLobstersBag
    {
        get
        {
            return levelLobstersBag;
        }
    }

    private List<List<SoupElements>> levelSoupsBag = new List<List<SoupElements>>();
    public List<List<SoupElements>> LevelSoupsBag
    {
        get
        {
            return levelSoupsBag;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Both fields must be set before UnlockModules, which reads _currentLevel.
        currentLevel = _currentLevel = (SteakhouseLevelSO)GameController.Instance.CurrentLevel;
        UnlockModules();
    }

    protected override void OnEnable()
    {
        // These events are static, so each handler is removed in OnDisable; otherwise they would
        // keep calling this component after it is disabled.
        base.OnEnable();
        CheeseCakeFurnace.OnCheesecakeBurn += OnBurned;
        CheeseCakeFurnace.OnGarbageCheesecake += OnGarbageCheesecake;
        BeefGrill.OnBurnBeefGrill += OnBurned;
        LobsterPot.OnBurnLobsterPot += OnBurned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        CheeseCakeFurnace.OnCheesecakeBurn -= OnBurned;
        CheeseCakeFurnace.OnGarbageCheesecake -= OnGarbageCheesecake;
        BeefGrill.OnBurnBeefGrill -= OnBurned;
        LobsterPot.OnBurnLobsterPot -= OnBurned;
    }

    protected override void InitLevel()
    {
        base.InitLevel();
        GenerateLevelMenu();
    }

    /// <summary>
    /// Only ever raises a level from 0 to 1, so levels already above 0 are kept. Lobster also
    /// unlocks its pot and dish, soup its ingredients and pot, and cheesecake its furnace.
    /// </summary>
    private void UnlockModules()
    {
        if (_currentLevel.BeefIngredients.Contains(BeefElements.Asparagus) && PlayerData.beefAsparagusLevel == 0)
        {
            PlayerData.beefAsparagusLevel = 1;
        }

        if (_currentLevel.BeefIngredients.Contains(BeefElements.MashedPod) && PlayerData.beefMashedPodLevel == 0)
        {
            PlayerData.beefMashedPodLevel = 1;
        }

        if (_currentLevel.MaxClientLobster != 0 && PlayerData.lobsterLevel == 0)
        {
            PlayerData.lobsterLevel = 1;
            PlayerData.lobsterPotLevel = 1;
            PlayerData.lobsterDishLevel = 1;
        }

        // Runs after the lobster block, so a level that first introduces lobster together with its
        // Garrison unlocks both in the same call; the soup Garrison check below follows the soup
        // block for the same reason.
        if (PlayerData.lobsterLevel != 0 && _currentLevel.LobsterIngredients.Contains(LobsterElements.Garrison) && PlayerData.lobsterGarrisonLevel == 0)
        {
            PlayerData.lobsterGarrisonLevel = 1;
        }

        if (_currentLevel.MaxClientSoups != 0 && PlayerData.soupPotLevel == 0)
        {
            PlayerData.soupIngredientsLevel = 1;
            PlayerData.soupPotLevel = 1;
        }

        if (PlayerData.soupPotLevel != 0 && _currentLevel.SoupIngredients.Contains(SoupElements.Garrison) && PlayerData.soupGarrisonLevel == 0)
        {
            PlayerData.soupGarrisonLevel = 1;
        }

        if (_currentLevel.MaxClientCheesecakes != 0 && PlayerData.cheesecakeLevel == 0)
        {
            PlayerData.cheesecakeFurnaceLevel = 1;
            PlayerData.cheesecakeLevel = 1;
        }
    }

    /// <summary>
    /// Builds combinations from the level's ingredient lists. For example, beef ingredients Beef,
    /// MashedPod and Asparagus give three single combinations plus the full Beef, MashedPod and
    /// Asparagus one, so four combinations and 80 bag entries. A duplicated ingredient yields a
    /// duplicated combination. Entries are appended to the existing bags, which are not cleared
    /// here.
    /// </summary>
    private void GenerateLevelMenu()
    {
        List<List<BeefElements>> originalBeefs = new List<List<BeefElements>>();

        foreach (var beef in _currentLevel.BeefIngredients)
        {
            switch (beef)
            {
                case BeefElements.Beef:
                    originalBeefs.Add(new List<BeefElements> { BeefElements.Beef });
                    break;
                case BeefElements.MashedPod:
                    originalBeefs.Add(new List<BeefElements> { BeefElements.Beef, BeefElements.MashedPod });
                    break;
                case BeefElements.Asparagus:
                    originalBeefs.Add(new List<BeefElements> { BeefElements.Beef, BeefElements.Asparagus });
                    break;
            }
        }

        if (_currentLevel.BeefIngredients.Contains(BeefElements.MashedPod) && _currentLevel.BeefIngredients.Contains(BeefElements.Asparagus))
        {
            originalBeefs.Add(new List<BeefElements> { BeefElements.Beef, BeefElements.MashedPod, BeefElements.Asparagus });
        }

        foreach (var originalBeef in originalBeefs)
        {
            // Twenty copies per combination give every combination the same share of the bag.
            for (int i = 0; i < 20; i++)
            {
                levelBeefsBag.Add(originalBeef);
            }
        }

        levelBeefsBag.Shuffle();

        List<List<LobsterElements>> originalLobsters = new List<List<LobsterElements>>();

        foreach (var lobster in _currentLevel.LobsterIngredients)
        {
            switch (lobster)
            {
                case LobsterElements.Lobster:
                    originalLobsters.Add(new List<LobsterElements> { LobsterElements.Lobster });
                    break;
                case LobsterElements.Garrison:
                    originalLobsters.Add(new List<LobsterElements> { LobsterElements.Lobster, LobsterElements.Garrison });
                    break;
            }
        }

        foreach (var originalLobster in originalLobsters)
        {
            for (int i = 0; i < 20; i++)
            {
                levelLobstersBag.Add(originalLobster);
            }
        }

        levelLobstersBag.Shuffle();

        List<List<SoupElements>> originalSoups = new List<List<SoupElements>>();

        foreach (var soup in _currentLevel.SoupIngredients)
        {
            switch (soup)
            {
                case SoupElements.Soup:
                    originalSoups.Add(new List<SoupElements> { SoupElements.Soup });
                    break;
                case SoupElements.Garrison:
                    originalSoups.Add(new List<SoupElements> { SoupElements.Soup, SoupElements.Garrison });
                    break;
            }
        }

        foreach (var originalSoup in originalSoups)
        {
            for (int i = 0; i < 20; i++)
            {
                levelSoupsBag.Add(originalSoup);
            }
        }

        levelSoupsBag.Shuffle();
    }

    private void OnBurned()
    {
        StartCoroutine(NoBurnLose());
    }

    private void OnGarbageCheesecake()
    {
        // Uses the base currentLevel, which Awake set to the same object as _currentLevel.
        if (currentLevel.NoGarbage)
        {
            StartCoroutine(NoGarbageLose());
        }
    }
}
