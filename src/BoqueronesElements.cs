/// <summary>
/// Has two members: Boquerones is zero and the enum's default, and Salad is one.
/// </summary>
public enum BoqueronesElements
{
    Boquerones,
    Salad,
}
