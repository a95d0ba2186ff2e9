using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List and curve helpers. Global, so the extension forms need no using.
/// </summary>
public static class LorribexUtils
{
    /// <summary>
    /// Shuffles the list in place (Fisher-Yates).
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Every subset of the list, the empty set first; bit i of the mask picks element i.
    /// </summary>
    public static IEnumerable<IEnumerable<T>> GetPowerSet<T>(this IList<T> list)
    {
        int subsets = 1 << list.Count;
        for (int mask = 0; mask < subsets; mask++)
        {
            List<T> subset = new List<T>();
            for (int i = 0; i < list.Count; i++)
            {
                if ((mask & (1 << i)) != 0) subset.Add(list[i]);
            }
            yield return subset;
        }
    }

    /// <summary>
    /// Quadratic Bezier point at t: 0 gives p0, 1 gives p2, and p1 pulls the curve.
    /// </summary>
    public static Vector2 Bezier(float t, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        float u = 1f - t;
        return p0 * (u * u) + p1 * (2f * u * t) + p2 * (t * t);
    }
}
