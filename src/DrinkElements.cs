/// <summary>
/// Drink is zero, and the two toppings follow as one and two.
/// </summary>
public enum DrinkElements
{
    Drink,
    Topping1,
    Topping2,
}
