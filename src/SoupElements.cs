/// <summary>
/// Soup is zero and the default, and Garrison is one.
/// </summary>
public enum SoupElements
{
    Soup,
    Garrison,
}
