/// <summary>
/// Pancake is zero, and four toppings follow, from Chocolate at one to Strawberries at four.
/// </summary>
public enum PancakeElements
{
    Pancake,
    Chocolate,
    Cream,
    Banana,
    Strawberries,
}
