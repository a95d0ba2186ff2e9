/*
 * Event upgrade asset holding only time arrays for the pancake pan, milk refill and cupcake
 * baking, with no cost arrays, exposed read-only.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChristmasUpgrades", menuName = "Pizza Maker/Upgrades/Events/ChristmasUpgrades", order = 1)]
public class ChristmasUpgradesSO : UpgradesSO
{
    [Header("Pancake")]
    [SerializeField] private int[] cookTimePancakePan;
    [Space]
    [SerializeField] private int[] overCookTimePancakePan;

    [Header("Milk")]
    [SerializeField] private int[] refillTimeMilk;

    [Header("Cupcake")]
    [SerializeField] private int[] cookTimeCupcake;
    [Space]
    [SerializeField] private int[] overcookTimeCupcake;

    public int[] CookTimePancakePan => cookTimePancakePan;
    public int[] OverCookTimePancakePan => overCookTimePancakePan;
    public int[] RefillTimeMilk => refillTimeMilk;
    public int[] CookTimeCupcake => cookTimeCupcake;
    public int[] OvercookTimeCupcake => overcookTimeCupcake;
}
