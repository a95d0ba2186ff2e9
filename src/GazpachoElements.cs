/// <summary>
/// Gazpacho is zero and the default, and Garrison is one.
/// </summary>
public enum GazpachoElements
{
    Gazpacho,
    Garrison
}
