/// <summary>
/// Six elements are valued zero to five, with Rice first and Vegetables last.
/// </summary>
public enum PaellaElements
{
    Rice,
    Fideua,
    Chicken,
    Rabbit,
    Shellfish,
    Vegetables,
}
