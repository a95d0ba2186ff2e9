/*
 * Holds a steakhouse level's client caps for beef, coffee, soup, cheesecake and lobster, and
 * ingredient lists for beef, soup and lobster, in a ScriptableObject asset created from the Create
 * menu.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CreateAssetMenuAttribute is the full attribute class name; writing it out behaves the same as
/// CreateAssetMenu.
/// </summary>
[CreateAssetMenuAttribute(fileName = "SteakhouseLevel", menuName = "Pizza Maker/Levels/World1/SteakhouseLevel", order = 4)]
public class SteakhouseLevelSO : LevelSO
{
    [Space]
    [Header("Menu")]
    [SerializeField] int maxClientBeefs;
    [SerializeField] int maxClientCoffees;
    [SerializeField] int maxClientSoups;
    [SerializeField] int maxClientCheesecakes;
    [SerializeField] int maxClientLobster;
    [Space]
    [SerializeField] List<BeefElements> beefIngredients;
    [SerializeField] List<SoupElements> soupIngredients;
    [SerializeField] List<LobsterElements> lobsterIngredients;

    #region PROPERTIES
    /// <summary>
    /// Coffee and cheesecake have caps but no ingredient list; the lists are returned as stored,
    /// not copied.
    /// </summary>
    public int MaxClientBeefs { get => maxClientBeefs;}
    public int MaxClientLobster {get => maxClientLobster; }
    public int MaxClientSoups { get => maxClientSoups; }
    public int MaxClientCoffees { get => maxClientCoffees; }
    public int MaxClientCheesecakes { get => maxClientCheesecakes; }
    public List<BeefElements> BeefIngredients { get => beefIngredients; }
    public List<LobsterElements> LobsterIngredients { get => lobsterIngredients; }
    public List<SoupElements> SoupIngredients { get => soupIngredients; }
    #endregion
}
