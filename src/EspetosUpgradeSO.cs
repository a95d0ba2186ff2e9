/*
 * Keeps integer arrays of cook, overcook and refill times and upgrade costs for four stations in a
 * ScriptableObject created from the editor menu. Each private serialized field is exposed through
 * a getter-only property of the same name in Pascal case. Nothing here reads an index, compares
 * array lengths or derives a value, so callers decide how an index maps into each array, and
 * arrays of unequal length are accepted as authored.
 */
using UnityEngine;

/// <summary>
/// The menu path puts the entry under Upgrades/World2 in the Create menu, and order 1 sorts it
/// among its sibling entries; fileName is only the default name given to a new asset.
/// </summary>
[CreateAssetMenu(fileName = "EspetosUpgrades", menuName = "Pizza Maker/Upgrades/World2/EspetosUpgrades", order = 1)]
public class EspetosUpgradeSO : UpgradesSO
{
    [Header("Fish")]
    [SerializeField] private int[] cookTimeFishGrill;
    [Space]
    [SerializeField] private int[] overcookTimeFishGrill;
    [Space]
    [SerializeField] private int[] costUpgradeFishGrill;
    [Space]
    [SerializeField] private int[] costUpgradeFish;
    [Space]
    [SerializeField] private int[] costUpgradeFishPotatoes;
    [Space]
    [SerializeField] private int[] costUpgradeFishOnions;
    [Space]
    [SerializeField] private int[] costUpgradeFishDish;
    [Header("Espetos")]
    [SerializeField] private int[] cookTimeEspetos;
    [Space]
    [SerializeField] private int[] overcookTimeEspetosBoat;
    [Space]
    [SerializeField] private int[] costUpgradeEspetos;
    [Space]
    [SerializeField] private int[] costUpgradeEspetosLemon;
    [Space]
    [SerializeField] private int[] costUpgradeEspetosDish;
    [Space]
    [SerializeField] private int[] costUpgradeEspetosBoat;
    [Header("Boquerones")]
    [SerializeField] private int[] cookTimeBoquerones;
    [Space]
    [SerializeField] private int[] overcookTimeBoquerones;
    [Space]
    [SerializeField] private int[] costUpgradeBoquerones;
    [Space]
    [SerializeField] private int[] costUpgradeBoqueronesSalad;
    [Space]
    [SerializeField] private int[] costUpgradeBoqueronesFryer;
    [Header("Gazpacho")]
    [SerializeField] private int[] refillTimeGazpacho;
    [Space]
    [SerializeField] private int[] costUpgradeGazpachoBowl;
    [Space]
    [SerializeField] private int[] costUpgradeGazpacho;
    [Space]
    [SerializeField] private int[] costUpgradeGazpachoGarrison;

    #region PROPERTIES
    /// <summary>
    /// Each property returns the stored array itself, so a caller that writes an element changes
    /// the data shared by every reader of this asset.
    /// </summary>
    public int[] CookTimeFishGrill { get => cookTimeFishGrill;}
    public int[] OvercookTimeFishGrill { get => overcookTimeFishGrill;}
    public int[] CostUpgradeFishGrill { get => costUpgradeFishGrill;}
    public int[] CostUpgradeFish { get => costUpgradeFish;}
    public int[] CostUpgradeFishPotatoes { get => costUpgradeFishPotatoes; }
    public int[] CostUpgradeFishOnions { get => costUpgradeFishOnions; }
    public int[] CostUpgradeFishDish { get => costUpgradeFishDish; }
    public int[] CookTimeEspetos { get => cookTimeEspetos; }
    public int[] OvercookTimeEspetosBoat { get => overcookTimeEspetosBoat; }
    public int[] CostUpgradeEspetos { get => costUpgradeEspetos; }
    public int[] CostUpgradeEspetosLemon { get => costUpgradeEspetosLemon; }
    public int[] CostUpgradeEspetosDish { get => costUpgradeEspetosDish; }
    public int[] CostUpgradeEspetosBoat { get => costUpgradeEspetosBoat; }
    public int[] CookTimeBoquerones { get => cookTimeBoquerones; }
    public int[] OvercookTimeBoquerones { get => overcookTimeBoquerones; }
    public int[] CostUpgradeBoquerones { get => costUpgradeBoquerones; }
    public int[] CostUpgradeBoqueronesSalad { get => costUpgradeBoqueronesSalad; }
    public int[] CostUpgradeBoqueronesFryer { get => costUpgradeBoqueronesFryer; }
    public int[] RefillTimeGazpacho { get => refillTimeGazpacho;}
    public int[] CostUpgradeGazpachoBowl { get => costUpgradeGazpachoBowl; }
    public int[] CostUpgradeGazpacho { get => costUpgradeGazpacho; }
    public int[] CostUpgradeGazpachoGarrison { get => costUpgradeGazpachoGarrison;}
    #endregion
}
