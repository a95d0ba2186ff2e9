/// <summary>
/// Members take implicit values zero to three in declaration order.
/// </summary>
public enum BurgerIngredients
{
    Buns,
    Meat,
    Lettuce,
    Cheese
}
