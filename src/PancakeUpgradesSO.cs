/*
 * Upgrade tables for the pancake world. It holds pan cook and overcook times, cost arrays for the
 * pan, each topping and the dish, and for smoothies a refill time plus machine and drink costs.
 * All are integer arrays exposed directly, so callers share the asset's arrays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PancakeUpgrades", menuName = "Pizza Maker/Upgrades/World1/PancakeUpgrades", order = 1)]
public class PancakeUpgradesSO : UpgradesSO
{
    [Header("Pancake")]
    [SerializeField] private int[] cookTimePancakePan;
    [Space]
    [SerializeField] private int[] overCookTimePancakePan;
    [Space]
    [SerializeField] private int[] costUpgradePancakePan;
    [Space]
    [SerializeField] private int[] costUpgradePancake;
    [Space]
    [SerializeField] private int[] costUpgradeChocolate;
    [Space]
    [SerializeField] private int[] costUpgradeCream;
    [Space]
    [SerializeField] private int[] costUpgradeBanana;
    [Space]
    [SerializeField] private int[] costUpgradeStrawberries;
    [Space]
    [SerializeField] private int[] costUpgradeDishPancake;

    [Header("Smoothie")]
    [SerializeField] private int[] refillTimeSmoothie;
    [Space]
    [SerializeField] private int[] costUpgradeSmoothieMachine;
    [Space]
    [SerializeField] private int[] costUpgradeSmoothie;

    public int[] CookTimePancakePan => cookTimePancakePan;
    public int[] OverCookTimePancakePan => overCookTimePancakePan;
    public int[] CostUpgradePancakePan => costUpgradePancakePan;
    public int[] CostUpgradePancake => costUpgradePancake;
    public int[] CostUpgradeChocolate => costUpgradeChocolate;
    public int[] CostUpgradeCream => costUpgradeCream;
    public int[] CostUpgradeBanana => costUpgradeBanana;
    public int[] CostUpgradeStrawberries => costUpgradeStrawberries;
    public int[] CostUpgradeDishPancake => costUpgradeDishPancake;
    public int[] RefillTimeSmoothie => refillTimeSmoothie;
    public int[] CostUpgradeSmoothieMachine => costUpgradeSmoothieMachine;
    public int[] CostUpgradeSmoothie => costUpgradeSmoothie;
}
