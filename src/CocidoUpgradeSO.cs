/*
 * Upgrade asset for the cocido stage, created from the editor's Create menu, extending UpgradesSO
 * with integer arrays for the cook, overcook, refill and upgrade cost values of the cocido pot,
 * fryer, drink and ham groups. The values are edited in the Inspector, where the Header and Space
 * attributes only group and separate fields and change no data. Each getter is internal, so only
 * code in the same assembly can read it. It returns the field's array reference, so an element
 * written by a caller changes the asset itself. Nothing here checks array lengths, so an empty
 * array or an index past the end fails only where a caller reads it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CocidoUpgrades", menuName = "Pizza Maker/Upgrades/World2/CocidoUpgrades", order = 3)]
public class CocidoUpgradeSO : UpgradesSO
{
	#region Fields
	[Header("Cocido"), SerializeField]
	private int[] cookTimeCocido;
	[Space, SerializeField]
	private int[] overcookTimeCocido;
	[Space, SerializeField]
	private int[] costUpgradeCocidoPot;
	[Space, SerializeField]
	private int[] costUpgradeCocidoPlate;
	[Space, SerializeField]
	private int[] costUpgradeIngredients;
	[Space, SerializeField]
	private int[] costUpgradeChickpeas;
	[Header("Fryer"), SerializeField]
	private int[] cookTimeFryer;
	[Space, SerializeField]
	private int[] overcookTimeFryer;
	[Space, SerializeField]
	private int[] cookTimeBread;
	[Space, SerializeField]
	private int[] costUpgradeFryer;
	[Space, SerializeField]
	private int[] costUpgradeFryerPlate;
	[Space, SerializeField]
	private int[] costUpgradeBread;
	[Space, SerializeField]
	private int[] costUpgradeSquid;
	[Space, SerializeField]
	private int[] costUpgradeAlioli;
	[Header("Drink"), SerializeField]
	private int[] refillTime;
	[Space, SerializeField]
	private int[] drinkUpgrade;
	[Space, SerializeField]
	private int[] drinkMachineUpgrade;
	[Header("Ham"), SerializeField]
	private int[] cookTimeHam;
	[Space, SerializeField]
	private int[] hamPlateUpgrade;
	[Space, SerializeField]
	private int[] hamUpgrade;
	#endregion
	#region Getters
	/// <summary>
	/// Exposes the array under the field's name with a capital first letter, and every getter below
	/// follows the same pattern.
	/// </summary>
	internal int[] CookTimeCocido { get => cookTimeCocido; }

	internal int[] OvercookTimeCocido { get => overcookTimeCocido; }

	internal int[] CostUpgradeCocidoPot { get => costUpgradeCocidoPot; }

	internal int[] CostUpgradeCocidoPlate { get => costUpgradeCocidoPlate; }

	internal int[] CostUpgradeIngredients { get => costUpgradeIngredients; }

	internal int[] CostUpgradeChickpeas { get => costUpgradeChickpeas; }

	internal int[] CookTimeFryer { get => cookTimeFryer; }

	internal int[] OvercookTimeFryer { get => overcookTimeFryer; }

	internal int[] CookTimeBread { get => cookTimeBread; }

	internal int[] CostUpgradeFryer { get => costUpgradeFryer; }

	internal int[] CostUpgradeFryerPlate { get => costUpgradeFryerPlate; }

	internal int[] CostUpgradeBread { get => costUpgradeBread; }

	internal int[] CostUpgradeSquid { get => costUpgradeSquid; }

	internal int[] CostUpgradeAlioli { get => costUpgradeAlioli; }

	internal int[] RefillTime { get => refillTime; }

	internal int[] DrinkUpgrade { get => drinkUpgrade; }

	internal int[] DrinkMachineUpgrade { get => drinkMachineUpgrade; }

	internal int[] CookTimeHam { get => cookTimeHam; }

	internal int[] HamPlateUpgrade { get => hamPlateUpgrade; }

	internal int[] HamUpgrade { get => hamUpgrade; }
	#endregion
}
