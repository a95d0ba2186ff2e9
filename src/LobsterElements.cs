/// <summary>
/// Lobster is zero and the default, and Garrison is one.
/// </summary>
public enum LobsterElements
{
    Lobster,
    Garrison
}
