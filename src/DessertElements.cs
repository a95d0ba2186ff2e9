/// <summary>
/// Dessert is zero, and Topping1 to Topping3 follow as one to three.
/// </summary>
public enum DessertElements
{
    Dessert,
    Topping1,
    Topping2,
    Topping3,
}
