/*
 * Keeps steakhouse upgrade data in a ScriptableObject asset: integer arrays of cook, overcook and
 * refill times and upgrade costs for the beef grill, soup, lobster, coffee and cheesecake
 * stations. Each array is stored in a serialized field and read through a getter-only property. No
 * value is derived or validated here, so array lengths and contents are only what the asset holds.
 */
using UnityEngine;

/// <summary>
/// The menu path files this entry under Upgrades/World1 in the Create menu, and order 4 sorts it
/// among its sibling entries there.
/// </summary>
[CreateAssetMenu(fileName = "SteakHouseUpgrades", menuName = "Pizza Maker/Upgrades/World1/SteakHouseUpgrades", order = 4)]
public class SteakhouseUpgradeSO : UpgradesSO
{
    [Header("Beef")]
    [SerializeField] private int[] cookTimeBeefGrill;
    [Space]
    [SerializeField] private int[] overcookTimeBeefGrill;
    [Space]
    [SerializeField] private int[] costUpgradeBeefGrill;
    [Space]
    [SerializeField] private int[] costUpgradeBeef;
    [Space]
    [SerializeField] private int[] costUpgradeBeefAsparagus;
    [Space]
    [SerializeField] private int[] costUpgradeBeefMashedPod;
    [Space]
    [SerializeField] private int[] costUpgradeBeefDish;
    [Header("Soup")]
    [SerializeField] private int[] cookTimeSoup;
    [Space]
    [SerializeField] private int[] costUpgradeSoup;
    [Space]
    [SerializeField] private int[] costUpgradeSoupIngredients;
    [Space]
    [SerializeField] private int[] costUpgradeSoupDish;
    [Header("Lobster")]
    [SerializeField] private int[] cookTimeLobster;
    [Space]
    [SerializeField] private int[] overcookTimeLobster;
    [Space]
    [SerializeField] private int[] costUpgradeLobster;
    [Space]
    [SerializeField] private int[] costUpgradeLobsterGarrison;
    [Space]
    [SerializeField] private int[] costUpgradeLobsterPot;
    [Header("Coffee")]
    [SerializeField] private int[] refillTimeCoffee;
    [Space]
    [SerializeField] private int[] costUpgradeCoffeeMachine;
    [Space]
    [SerializeField] private int[] costUpgradeCoffee;
    [Header("Cheesecake")]
    [SerializeField] int[] cookTimeCheesecake;
    [Space]
    [SerializeField] int[] overcookTimeCheesecake;
    [Space]
    [SerializeField] int[] costUpgradeCheesecake;
    [Space]
    [SerializeField] int[] costUpgradeCheesecakeFurnace;

    #region PROPERTIES
    /// <summary>
    /// Every property returns the stored array, so writing an element through it changes the data
    /// every reader of this asset sees; nothing checks an index before use.
    /// </summary>
    public int[] CookTimeBeefGrill { get => cookTimeBeefGrill;}
    public int[] OvercookTimeBeefGrill { get => overcookTimeBeefGrill;}
    public int[] CostUpgradeBeefGrill { get => costUpgradeBeefGrill;}
    public int[] CostUpgradeBeef { get => costUpgradeBeef;}
    public int[] CostUpgradeBeefAsparagus { get => costUpgradeBeefAsparagus; }
    public int[] CostUpgradeBeefMashedPod { get => costUpgradeBeefMashedPod; }
    public int[] CostUpgradeBeefDish { get => costUpgradeBeefDish; }
    public int[] CookTimeSoup { get => cookTimeSoup; }
    public int[] CostUpgradeSoup { get => costUpgradeSoup; }
    public int[] CostUpgradeSoupIngredients { get => costUpgradeSoupIngredients; }
    public int[] CookTimeLobster { get => cookTimeLobster;}
    public int[] OvercookTimeLobster { get => overcookTimeLobster;}
    public int[] CostUpgradeLobster { get => costUpgradeLobster; }
    public int[] CostUpgradeLobsterGarrison { get => costUpgradeLobsterGarrison; }
    public int[] CostUpgradeLobsterPot { get => costUpgradeLobsterPot; }
    public int[] RefillTimeCoffee { get => refillTimeCoffee;}
    public int[] CostUpgradeCoffeeMachine { get => costUpgradeCoffeeMachine; }
    public int[] CostUpgradeCoffee { get => costUpgradeCoffee; }
    public int[] CookTimeCheesecake { get => cookTimeCheesecake; }
    public int[] OvercookTimeCheesecake { get => overcookTimeCheesecake; }
    public int[] CostUpgradeCheesecake { get => costUpgradeCheesecake; }
    public int[] CostUpgradeCheesecakeFurnace { get => costUpgradeCheesecakeFurnace; }
    #endregion
}
