/*
 * Keeps pizza upgrade data as a ScriptableObject asset, pairing scalar maximums with integer
 * arrays of times and costs for dough, furnace, box, toppings, soda and chicken wings, all set in
 * the Inspector. The class only stores these values and exposes them through getter-only
 * properties. No link between a maximum such as maxIngredientLevel and the length of the matching
 * arrays is enforced here, so keeping them consistent is left to the asset and the code that reads
 * it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PizzaUpgrades", menuName = "Pizza Maker/Upgrades/World1/PizzaUpgrades", order = 3)]
public class PizzaUpgradesSO : UpgradesSO
{
    [Header("Dough")]
    [SerializeField] private int maxDough;
    [Space]
    [SerializeField] private int[] kneadTime;
    [Space]
    [SerializeField] private int[] costDough;
    [Header("Furnace")]
    [SerializeField] private int maxFurnacePizzas;
    [Space]
    [SerializeField] private int[] furnaceCookTime;
    [Space]
    [SerializeField] private int[] furnaceOvercookTime;
    [Space]
    [SerializeField] private int[] costFurnace;
    [Header("Box")]
    [SerializeField] private int maxBoxPizzas;
    /// <summary>
    /// costBox is a single int rather than an array, unlike the dough and furnace costs.
    /// </summary>
    [Space]
    [SerializeField] private int costBox;
    [Header("Ingredients")]
    [SerializeField] private int maxIngredientLevel;
    [Space]
    [SerializeField] private int[] costUpdadeCheese;
    [SerializeField] private int[] costUpdadeTomato;
    [SerializeField] private int[] costUpdadeBacon;
    [SerializeField] private int[] costUpdadeOlives;
    [SerializeField] private int[] costUpdadeMushrooms;
    [SerializeField] private int[] costUpdadeJam;
    [Header("Soda")]
    [SerializeField] private int maxSodaLevel;
    [Space]
    [SerializeField] private int[] sodaRefillTime;
    [Space]
    [SerializeField] private int[] costSodaIncreaseQuantity;
    [Space]
    [SerializeField] private int[] costSodaUpdade;
    [Header("ChickenWing")]
    [SerializeField] private int maxChickenWingLevel;
    [Space]
    [SerializeField] private int[] fryerTime;
    [Space]
    [SerializeField] private int[] fryerCost;
    [Space]
    [SerializeField] private int[] chickenWingCost;
    [Space]
    [SerializeField] private int[] sauceBbqCost;

    #region PROPERTIES
    /// <summary>
    /// As in the other upgrade assets, array properties return the stored instances, so element
    /// writes through them are seen by every reader.
    /// </summary>
    public int MaxDough { get => maxDough; }
    public int[] KneadTime { get => kneadTime; }
    public int[] CostDough { get => costDough; }
    public int[] FurnaceOvercookTime { get => furnaceOvercookTime; }
    public int MaxFurnacePizzas { get => maxFurnacePizzas; }
    public int[] FurnaceCookTime { get => furnaceCookTime; }
    public int[] CostFurnace { get => costFurnace; }
    public int MaxBoxPizzas { get => maxBoxPizzas;}
    public int CostBox { get => costBox;}
    public int MaxIngredientLevel { get => maxIngredientLevel;}
    public int[] CostUpdadeCheese { get => costUpdadeCheese;}
    public int[] CostUpdadeTomato { get => costUpdadeTomato;}
    public int[] CostUpdadeBacon { get => costUpdadeBacon;}
    public int[] CostUpdadeOlives { get => costUpdadeOlives;}
    public int[] CostUpdadeMushrooms { get => costUpdadeMushrooms;}
    public int[] CostUpdadeJam { get => costUpdadeJam;}
    public int MaxSodaLevel { get => maxSodaLevel;}
    public int[] SodaRefillTime { get => sodaRefillTime;}
    public int[] CostSodaIncreaseQuantity { get => costSodaIncreaseQuantity;}
    public int[] CostSodaUpdade { get => costSodaUpdade;}
    public int MaxChickenWingLevel { get => maxChickenWingLevel;}
    public int[] FryerTime { get => fryerTime;}
    public int[] FryerCost { get => fryerCost;}
    public int[] ChickenWingCost { get => chickenWingCost;}
    public int[] SauceBbqCost { get => sauceBbqCost; }
    #endregion
}
