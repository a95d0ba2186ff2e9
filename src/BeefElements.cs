/// <summary>
/// Lists Beef, MashedPod and Asparagus, with implicit values zero to two.
/// </summary>
public enum BeefElements
{
    Beef,
    MashedPod,
    Asparagus,
}
