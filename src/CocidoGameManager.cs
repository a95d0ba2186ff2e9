/*
 * Sets up a cocido level and its kitchen zones. Awake takes the current level asset from
 * GameController. InitLevel then fills two shuffled order bags, which LevelCocidoBag and
 * LevelFryerBag expose. After that it configures the drink, fryer, bread and ham zones from the
 * player's saved upgrade levels. While the manager is enabled, every burn event from a cocido zone
 * or a fryer starts the base NoBurnLose coroutine.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CocidoGameManager : GameManager
{
    [Header("Cocido Zones")]
    [SerializeField] FryerZone fryerZone;
    [SerializeField] GameObject fryerZoneLocked;
    [SerializeField] BreadZone breadZone;
    [SerializeField] DrinkZone drinkZone;
    [SerializeField] BasicZone basicZone;

    CocidoLevelSO _currentLevel;

    /// <summary>
    /// Returns the field itself, not a copy, so callers that add or remove entries change the bag
    /// that this manager holds.
    /// </summary>
    internal List<List<CocidoElements>> LevelCocidoBag
    {
        get => levelCocidoBag;
    }
    internal List<List<FryerElements>> LevelFryerBag
    {
        get => levelFryerBag;
    }

    /// <summary>
    /// Filled by GenerateLevelMenu. Each entry is a combination of elements, and each distinct
    /// combination appears as 20 references to the same list instance.
    /// </summary>
    List<List<CocidoElements>> levelCocidoBag = new List<List<CocidoElements>>();
    List<List<FryerElements>> levelFryerBag = new List<List<FryerElements>>();
    protected override void Awake()
    {
        base.Awake();

        // The level is stored both in currentLevel and in the typed _currentLevel. The cast throws
        // InvalidCastException if the current level is not a CocidoLevelSO.
        currentLevel = _currentLevel = (CocidoLevelSO)GameController.Instance.CurrentLevel;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // These events are static, so OnDisable must remove the handlers. Otherwise a disabled or
        // destroyed manager would still receive burn events.
        CocidoZone.OnBurnCocido += OnBurned;
        Fryer.OnBurnFryer += OnBurned;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        CocidoZone.OnBurnCocido -= OnBurned;
        Fryer.OnBurnFryer -= OnBurned;
    }

    protected override void InitLevel()
    {
        base.InitLevel();

        GenerateLevelMenu();

        InitModules();
    }

    private void GenerateLevelMenu()
    {
        // If GetPowerSet returns all 16 subsets of the four elements, dropping the first leaves
        // 15. Adding each one 20 times then gives 300 bag entries before the shuffle.
        var powerset = LorribexUtils.GetPowerSet<CocidoElements>(new List<CocidoElements>
        {
            CocidoElements.Soup,
            CocidoElements.Meat,
            CocidoElements.Vegetables,
            CocidoElements.Chickpeas
        });
        var list = powerset.Select(item => item.ToList()).ToList();

        list.RemoveAt(0);

        foreach (var item in list)
        {
            for (int i = 0; i < 20; i++)
            {
                // The same list instance is added each time, so changing one bag entry changes all
                // 20 copies of that combination.
                levelCocidoBag.Add(item);
            }
        }

        LorribexUtils.Shuffle<List<CocidoElements>>(levelCocidoBag);

        List<List<FryerElements>> fryerCombinations = new List<List<FryerElements>>();

        // Only Element1 and Element2 produce a combination; any other value is skipped. Example:
        // [Element1, Element2] yields two combinations, so the fryer bag holds 40 entries.
        foreach (var fryerIngredient in _currentLevel.FryerIngredients)
        {
            switch (fryerIngredient)
            {
                case FryerElements.Element1:
                    fryerCombinations.Add(new List<FryerElements> { FryerElements.MainElement, FryerElements.Element1 });
                    break;

                case FryerElements.Element2:
                    fryerCombinations.Add(new List<FryerElements> { FryerElements.MainElement, FryerElements.Element1, FryerElements.Element2 });
                    break;
            }
        }

        foreach (var fryerCombination in fryerCombinations)
        {
            for (int i = 0; i < 20; i++)
            {
                levelFryerBag.Add(fryerCombination);
            }
        }
        LorribexUtils.Shuffle<List<FryerElements>>(levelFryerBag);
    }

    private void InitModules()
    {
        var upgrade = (CocidoUpgradeSO)gameController.CurrentUpgrades;
        var menu = (CocidoMenuSO)gameController.CurrentMenu;

        // Each group that the level needs but the save has not unlocked gets level 1 here. This
        // must run before the zone setup below, which reads these values as 1-based table indices.
        if (PlayerData.cocidoPot == 0)
        {
            PlayerData.cocidoPot = 1;
            PlayerData.cocidoPlates = 1;
            PlayerData.cocidoIngredients = 1;
            PlayerData.cocidoChickpeas = 1;
        }
        if (_currentLevel.MaxClientFryer != 0 && PlayerData.cocidoFryer == 0)
        {
            PlayerData.cocidoFryer = 1;
            PlayerData.cocidoFryerPlate = 1;
            PlayerData.cocidoBread = 1;
            PlayerData.cocidoSquid = 1;
        }
        if (_currentLevel.FryerIngredients.Contains(FryerElements.Element2) && PlayerData.cocidoAlioli == 0)
        {
            PlayerData.cocidoAlioli = 1;
        }
        if (_currentLevel.MaxClientHam != 0 && PlayerData.cocidoHam == 0)
        {
            PlayerData.cocidoHam = 1;
            PlayerData.cocidoHamPlate = 1;
        }
        if (_currentLevel.MaxClientDrink != 0 && PlayerData.cocidoDrink == 0)
        {
            PlayerData.cocidoDrink = 1;
            PlayerData.cocidoDrinkMachine = 1;
        }

        //DrinkZone
        if (PlayerData.cocidoDrinkMachine == 0)
        {
            drinkZone.gameObject.SetActive(false);
        }
        else
        {
            // Tables are indexed by level - 1, so level 1 reads element 0. For example,
            // cocidoDrinkMachine 2 reads RefillTime[1].
            drinkZone.InitDrinkZone(ProductType.Beer, upgrade.RefillTime[PlayerData.cocidoDrinkMachine - 1], menu.Drink[PlayerData.cocidoDrink - 1], PlayerData.cocidoDrinkMachine);
        }

        if (PlayerData.cocidoFryer == 0)
        {
            fryerZone.gameObject.SetActive(false);
            // Until the fryer is unlocked, the locked placeholder object is shown instead of the
            // fryer zone.
            fryerZoneLocked.SetActive(true);
        }
        else
        {
            // Prices are passed in the order bread, squid, alioli. Alioli is 0 while its level is
            // 0, so menu.Alioli is never read at index -1.
            fryerZoneLocked.SetActive(false);

            //FryerZone. Bread and Squid can't be 0 because they unlock with the fryer
            fryerZone.InitFryerZone(ProductType.Fryer, upgrade.CookTimeFryer[PlayerData.cocidoFryer - 1], upgrade.OvercookTimeFryer[PlayerData.cocidoFryer - 1],
                new int[] { menu.Bread[PlayerData.cocidoBread - 1], menu.Squid[PlayerData.cocidoSquid - 1], PlayerData.cocidoAlioli != 0 ? menu.Alioli[PlayerData.cocidoAlioli - 1] : 0 }, PlayerData.cocidoFryer, PlayerData.cocidoFryerPlate);
            breadZone.InitZone();
        }

        if (PlayerData.cocidoHam == 0)
        {
            basicZone.gameObject.SetActive(false);
        }
        else
        {
            basicZone.InitBasicZone(ProductType.Ham, upgrade.CookTimeHam[PlayerData.cocidoHam - 1], menu.Ham[PlayerData.cocidoHam - 1], PlayerData.cocidoHamPlate);
        }
    }

    private void OnBurned()
    {
        // Each burn event starts a separate run of the NoBurnLose coroutine.
        StartCoroutine(NoBurnLose());
    }
}
