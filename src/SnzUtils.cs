using System.Collections.Generic;

/// <summary>
/// Client's shuffle helper. Not an extension, so list.Shuffle() binds only to LorribexUtils.
/// </summary>
public static class SnzUtils
{
    public static void Shuffle<T>(IList<T> list)
    {
        LorribexUtils.Shuffle(list);
    }
}
