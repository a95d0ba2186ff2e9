/// <summary>
/// Buns, Sausage and Sauce take the implicit values zero, one and two.
/// </summary>
public enum HotdogIngredients
{
    Buns,
    Sausage,
    Sauce
}
