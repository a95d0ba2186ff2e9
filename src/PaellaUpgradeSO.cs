/*
 * Upgrade asset for the paella stage, created from the editor's Create menu, extending UpgradesSO
 * with integer arrays grouped in the Inspector under paella, olla valenciana, coca de llanda and
 * drink headers. Each group holds time arrays (cook, overcook or refill) next to cost arrays for
 * that group's equipment and ingredients. Unlike CocidoUpgradeSO, its getters are public, so code
 * outside the assembly can read them too. Each getter returns the serialized array reference
 * itself, so writing an element through it changes the asset, and no length or content check is
 * made here.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PaellaUpgrades", menuName = "Pizza Maker/Upgrades/World2/PaellaUpgrades", order = 2)]
public class PaellaUpgradeSO : UpgradesSO
{
	#region Fields
	[Header("Paella"), SerializeField]
	private int[] cookTimePaella;
	[Space, SerializeField]
	private int[] overcookTimePaella;
	[Space, SerializeField]
	private int[] costUpgradePaellaGrill;
	[Space, SerializeField]
	private int[] costUpgradeRice;
	[Space, SerializeField]
	private int[] costUpgradeFideua;
	[Space, SerializeField]
	private int[] costUpgradeChicken;
	[Space, SerializeField]
	private int[] costUpgradeShellfish;
	[Space, SerializeField]
	private int[] costUpgradeVegetables;
	[Space, SerializeField]
	private int[] costUpgradeRabbit;
	/// <summary>
	/// The olla valenciana group has a cook time array but, unlike the paella and coca de llanda
	/// groups, no overcook time array.
	/// </summary>
	[Header("Olla Valenciana"), SerializeField]
	private int[] cookTimeOllaValenciana;
	[Space, SerializeField]
	private int[] costUpgradeOllaValencianaPot;
	[Space, SerializeField]
	private int[] costUpgradeOllaValencianaIngredients;
	[Space, SerializeField]
	private int[] costUpgradeOllaValencianaPotatoes;
	[Space, SerializeField]
	private int[] costUpgradeOllaValencianaCarrot;
	[Header("Coca De Llanda"), SerializeField]
	private int[] cookTimeCocaDeLlanda;
	[Space, SerializeField]
	private int[] overcookTimeCocaDeLlanda;
	[Space, SerializeField]
	private int[] costUpgradeCocaDeLlandaFurnace;
	[Space, SerializeField]
	private int[] costUpgradeCocaDeLlanda;
	/// <summary>
	/// The drink group holds one refill time array and two cost arrays, the same shape as the
	/// cocido asset's drink group under different field names.
	/// </summary>
	[Header("Drink"), SerializeField]
	private int[] refillTimeDrink;
	[Space, SerializeField]
	private int[] costUpgradePaellaDrink;
	[Space, SerializeField]
	private int[] costUpgradePaellaDrinkMachine;
	#endregion
	#region Getters
	public int[] CookTimePaella { get => cookTimePaella; }

	public int[] OvercookTimePaella { get => overcookTimePaella; }

	public int[] CostUpgradePaellaGrill { get => costUpgradePaellaGrill; }

	public int[] CostUpgradeRice { get => costUpgradeRice; }

	public int[] CostUpgradeFideua { get => costUpgradeFideua; }

	public int[] CostUpgradeChicken { get => costUpgradeChicken; }

	public int[] CostUpgradeShellfish { get => costUpgradeShellfish; }

	public int[] CostUpgradeVegetables { get => costUpgradeVegetables; }

	public int[] CostUpgradeRabbit { get => costUpgradeRabbit; }

	public int[] CookTimeOllaValenciana { get => cookTimeOllaValenciana; }

	public int[] CostUpgradeOllaValencianaPot { get => costUpgradeOllaValencianaPot; }

	public int[] CostUpgradeOllaValencianaIngredients { get => costUpgradeOllaValencianaIngredients; }

	public int[] CostUpgradeOllaValencianaPotatoes { get => costUpgradeOllaValencianaPotatoes; }

	public int[] CostUpgradeOllaValencianaCarrot { get => costUpgradeOllaValencianaCarrot; }

	public int[] CookTimeCocaDeLlanda { get => cookTimeCocaDeLlanda; }

	public int[] OvercookTimeCocaDeLlanda { get => overcookTimeCocaDeLlanda; }

	public int[] CostUpgradeCocaDeLlandaFurnace { get => costUpgradeCocaDeLlandaFurnace; }

	public int[] CostUpgradeCocaDeLlanda { get => costUpgradeCocaDeLlanda; }

	public int[] RefillTimeDrink { get => refillTimeDrink; }

	public int[] CostUpgradePaellaDrink { get => costUpgradePaellaDrink; }

	public int[] CostUpgradePaellaDrinkMachine { get => costUpgradePaellaDrinkMachine; }
	#endregion
}
