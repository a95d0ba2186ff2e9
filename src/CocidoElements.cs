/// <summary>
/// Lists four values, Soup through Chickpeas, numbered zero to three.
/// </summary>
public enum CocidoElements
{
    Soup,
    Meat,
    Vegetables,
    Chickpeas
}
