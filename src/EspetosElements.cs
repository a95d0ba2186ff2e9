/// <summary>
/// Has two members with no explicit values: Sardine is zero and Lemon is one.
/// </summary>
public enum EspetosElements
{
    Sardine,
    Lemon
}
