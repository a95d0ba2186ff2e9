/*
 * Upgrade tables for the burger world, grouped as burger grill, hotdog grill, milkshake machine
 * and potato fryer. Each stat is an integer array set in the Inspector: time arrays sit beside
 * cost arrays for the same machine, followed by ingredient and dish costs. The getters hand out
 * the arrays themselves, so writes through them change the loaded asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BurgerUpgrades", menuName = "Pizza Maker/Upgrades/World1/BurgerUpgrades", order = 2)]
public class BurgerUpgradesSO : UpgradesSO
{
    [Header("Burger")]
    [SerializeField] private int[] cookTimeBurgerGrill;
    [Space]
    [SerializeField] private int[] overcookTimeBurgerGrill;
    [Space]
    [SerializeField] private int[] costUpgradeBurgerGrill;
    [Space]
    [SerializeField] private int[] costUpgradeBurgerMeat;
    [SerializeField] private int[] costUpgradeBurgerBuns;
    [SerializeField] private int[] costUpgradeBurgerLettuce;
    [SerializeField] private int[] costUpgradeBurgerCheese;
    [Space]
    [SerializeField] private int[] costUpgradeBurgerDish;

    [Header("Hotdog")]
    [SerializeField] private int[] cookTimeHotdogGrill;
    [Space]
    [SerializeField] private int[] overcookTimeHotdogGrill;
    [Space]
    [SerializeField] private int[] costUpgradeHotdogGrill;
    [Space]
    [SerializeField] private int[] costUpgradeHotdogSausage;
    [SerializeField] private int[] costUpgradeHotdogBuns;
    [SerializeField] private int[] costUpgradeHotdogSauce;
    [Space]
    [SerializeField] private int[] costUpgradeHotdogDish;

    [Header("Milkshake")]
    [SerializeField] private int[] refillTimeMilkshake;
    [Space]
    [SerializeField] private int[] costUpgradeMilkshakeMachine;
    [Space]
    [SerializeField] private int[] costUpgradeMilkshake;

    [Header("PotatoesFryer")]
    [SerializeField] private int[] cookTimePotatoesFryer;
    [Space]
    [SerializeField] private int[] costUpgradePotatoesFryer;
    [Space]
    [SerializeField] private int[] costUpgradePotatoes;

    public int[] CookTimeBurgerGrill => cookTimeBurgerGrill;
    public int[] OvercookTimeBurgerGrill => overcookTimeBurgerGrill;
    public int[] CostUpgradeBurgerGrill => costUpgradeBurgerGrill;
    public int[] CostUpgradeBurgerMeat => costUpgradeBurgerMeat;
    public int[] CostUpgradeBurgerBuns => costUpgradeBurgerBuns;
    public int[] CostUpgradeBurgerLettuce => costUpgradeBurgerLettuce;
    public int[] CostUpgradeBurgerCheese => costUpgradeBurgerCheese;
    public int[] CostUpgradeBurgerDish => costUpgradeBurgerDish;
    public int[] CookTimeHotdogGrill => cookTimeHotdogGrill;
    public int[] OvercookTimeHotdogGrill => overcookTimeHotdogGrill;
    public int[] CostUpgradeHotdogGrill => costUpgradeHotdogGrill;
    public int[] CostUpgradeHotdogSausage => costUpgradeHotdogSausage;
    public int[] CostUpgradeHotdogBuns => costUpgradeHotdogBuns;
    public int[] CostUpgradeHotdogSauce => costUpgradeHotdogSauce;
    public int[] CostUpgradeHotdogDish => costUpgradeHotdogDish;
    public int[] RefillTimeMilkshake => refillTimeMilkshake;
    public int[] CostUpgradeMilkshakeMachine => costUpgradeMilkshakeMachine;
    public int[] CostUpgradeMilkshake => costUpgradeMilkshake;
    public int[] CookTimePotatoesFryer => cookTimePotatoesFryer;
    public int[] CostUpgradePotatoesFryer => costUpgradePotatoesFryer;
    public int[] CostUpgradePotatoes => costUpgradePotatoes;
}
