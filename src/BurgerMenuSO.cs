/*
 * Menu asset holding integer arrays under a Prices header for each burger, hotdog, milkshake and
 * potato item, returned by reference through getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BurgerMenu", menuName = "Pizza Maker/Menus/World1/BurgerMenu", order = 2)]
public class BurgerMenuSO : MenuSO
{
    [Header("Prices")]
    [SerializeField] private int[] burgerBuns;
    [SerializeField] private int[] burgerMeat;
    [SerializeField] private int[] burgerLettuce;
    [SerializeField] private int[] burgerCheese;
    [SerializeField] private int[] hotdogBuns;
    [SerializeField] private int[] hotdogSausace;
    [SerializeField] private int[] hotdogSauce;
    [SerializeField] private int[] milkshake;
    [SerializeField] private int[] potatoes;

    public int[] BurgerBuns => burgerBuns;
    public int[] BurgerMeat => burgerMeat;
    public int[] BurgerLettuce => burgerLettuce;
    public int[] BurgerCheese => burgerCheese;
    public int[] HotdogBuns => hotdogBuns;
    public int[] HotdogSausace => hotdogSausace;
    public int[] HotdogSauce => hotdogSauce;
    public int[] Milkshake => milkshake;
    public int[] Potatoes => potatoes;
}
