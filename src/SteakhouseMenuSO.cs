/*
 * Stores integer arrays for beef, lobster, soup and their sides, plus coffee and cheesecakes, in a
 * ScriptableObject asset read through getter-only properties.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "SteakHouseMenu", menuName = "Pizza Maker/Menus/World1/SteakHouseMenu", order = 4)]
public class SteakhouseMenuSO : MenuSO
{
    [Header("Beefs")]
    [SerializeField] int[] beefs;
    [SerializeField] int[] beefsMashedPod;
    [SerializeField] int[] beefsAsparagus;
    [Header("Lobsters")]
    [SerializeField] int[] lobster;
    [SerializeField] int[] lobsterGarrison;
    [Header("Soups")]
    [SerializeField] int[] soup;
    [SerializeField] int[] soupGarrison;
    /// <summary>
    /// Coffee and cheesecakes sit outside any Header, separated only by Space, so in the Inspector
    /// they follow the Soups group.
    /// </summary>
    [Space]
    [SerializeField] int[] coffee;
    [Space]
    [SerializeField] int[] cheesecakes;

    #region PROPERTIES
    /// <summary>
    /// Arrays are returned as the same instances the asset holds, with no bounds checks before
    /// callers index them.
    /// </summary>
    public int[] Beefs { get => beefs;}
    public int[] BeefsMashedPod { get => beefsMashedPod;}
    public int[] BeefsAsparagus { get => beefsAsparagus;}
    public int[] Lobster { get => lobster; }
    public int[] LobsterGarrison { get => lobsterGarrison; }
    public int[] Soup { get => soup;}
    public int[] SoupGarrison { get => soupGarrison;}
    public int[] Coffee { get => coffee; }
    public int[] Cheesecakes { get => cheesecakes; }
    #endregion
}
