/// <summary>
/// Has two variants; an unassigned field of this type defaults to Normal.
/// </summary>
public enum ChickenWingType
{
    Normal,
    Sauce
}
