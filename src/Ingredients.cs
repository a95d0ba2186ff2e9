/// <summary>
/// Six ingredient values run from Tomato at zero to Olives at five, in declaration order.
/// </summary>
public enum Ingredients
{
    Tomato,
    Cheese,
    Mushroom,
    Bacon,
    Jam,
    Olives
}
