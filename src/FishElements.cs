/// <summary>
/// Lists Fish, Potatoes and Onions, valued zero to two by their order.
/// </summary>
public enum FishElements
{
    Fish,
    Potatoes,
    Onions,
}
