/*
 * Level asset for the Christmas event. Beyond the LevelSO settings, it sets client caps and
 * element lists for pancakes, milk and cupcakes. It also fixes the pan, plate, drink and oven
 * levels plus the oven count.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ChristmasLevel", menuName = "Pizza Maker/Levels/Events/ChristmasLevel", order = 1)]
public class ChristmasLevelSO : LevelSO
{
    [Header("Menu")]
    [SerializeField] private int maxClientPancake;
    [SerializeField] private int maxClientMilk;
    [SerializeField] private int maxClientCupcakes;
    [SerializeField] private List<PancakeElements> pancakeElements;
    /// <summary>
    /// milkElements holds DrinkElements and cupcakesElements holds DessertElements, while
    /// pancakeElements is exposed under the name PancakeIngredients.
    /// </summary>
    [SerializeField] private List<DrinkElements> milkElements;
    [SerializeField] private List<DessertElements> cupcakesElements;
    [Header("Event elements")]
    [SerializeField] private int pancakePanLevel;
    [SerializeField] private int pancakePlateLevel;
    [Space]
    [SerializeField] private int drinkLevel;
    [Space]
    [SerializeField] private int ovenLevel;
    [SerializeField] private int ovenQuantity;

    public int MaxClientPancake => maxClientPancake;
    public int MaxClientMilk => maxClientMilk;
    public int MaxClientCupcakes => maxClientCupcakes;
    public List<PancakeElements> PancakeIngredients => pancakeElements;
    public List<DrinkElements> MilkElements => milkElements;
    public List<DessertElements> CupcakesElements => cupcakesElements;
    public int PancakePanLevel => pancakePanLevel;
    public int PancakePlateLevel => pancakePlateLevel;
    public int DrinkLevel => drinkLevel;
    public int OvenLevel => ovenLevel;
    public int OvenQuantity => ovenQuantity;
}
