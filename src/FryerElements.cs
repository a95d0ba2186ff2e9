/// <summary>
/// Holds a main element plus two numbered ones, valued zero to two.
/// </summary>
public enum FryerElements
{
    MainElement,
    Element1,
    Element2,
}
