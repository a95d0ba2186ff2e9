/*
 * Level asset for the burger stage. It adds per-dish client caps, the burger and hotdog ingredient
 * lists and a separate first-client burger list to the shared LevelSO settings. It exposes them
 * read-only.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BurgerLevel", menuName = "Pizza Maker/Levels/World1/BurgerLevel", order = 2)]
public class BurgerLevelSO : LevelSO
{
    /// <summary>
    /// This is kept apart from burgerIngredients. Its getter returns this list itself, not a copy,
    /// so changes made through it alter the loaded asset.
    /// </summary>
    [SerializeField] private List<BurgerIngredients> fisrtClientBurgerIngredients;
    [Space]
    [Header("Menu")]
    [SerializeField] private int maxClientBurger;
    [SerializeField] private int maxClientHotdog;
    [SerializeField] private int maxClientMilkshake;
    [SerializeField] private int maxClientPotatoes;
    [SerializeField] private List<BurgerIngredients> burgerIngredients;
    [SerializeField] private List<HotdogIngredients> hotdogIngredients;

    public int MaxClientBurger => maxClientBurger;
    public int MaxClientHotdog => maxClientHotdog;
    public int MaxClientMilkshake => maxClientMilkshake;
    public int MaxClientPotatoes => maxClientPotatoes;
    public List<BurgerIngredients> BurgerIngredients => burgerIngredients;
    public List<HotdogIngredients> HotdogIngredients => hotdogIngredients;
    public List<BurgerIngredients> FisrtClientBurgerIngredients => fisrtClientBurgerIngredients;
}
