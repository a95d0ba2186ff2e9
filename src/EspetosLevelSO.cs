/*
 * Holds one level's client caps and ingredient lists for the four dishes of this menu, as a Unity
 * ScriptableObject asset made from the editor's Create menu. The fields are set in the Inspector
 * and read back through getter-only properties, with nothing computed or checked here.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EspetosLevel", menuName = "Pizza Maker/Levels/World2/EspetosLevel", order = 1)]
public class EspetosLevelSO : LevelSO
{
    [Space]
    [Header("Menu")]
    [SerializeField] int maxClientFish;
    [SerializeField] int maxClientEspetos;
    [SerializeField] int maxClientBoquerones;
    [SerializeField] int maxClientGazpacho;
    [Space]
    [SerializeField] List<FishElements> fishIngredients;
    [SerializeField] List<EspetosElements> espetosIngredients;
    [SerializeField] List<BoqueronesElements> boqueronesIngredients;
    [SerializeField] List<GazpachoElements> gazpachoIngredients;

    #region PROPERTIES
    public int MaxClientFish { get => maxClientFish; }
    public int MaxClientEspetos { get => maxClientEspetos; }
    public int MaxClientBoquerones { get => maxClientBoquerones; }
    public int MaxClientGazpacho { get => maxClientGazpacho; }
    /// <summary>
    /// Each getter returns the serialized List itself, not a copy, so adding or removing items
    /// through it changes what every reader of this asset sees.
    /// </summary>
    public List<FishElements> FishIngredients { get => fishIngredients; }
    public List<EspetosElements> EspetosIngredients { get => espetosIngredients; }
    public List<BoqueronesElements> BoqueronesIngredients { get => boqueronesIngredients; }
    public List<GazpachoElements> GazpachoIngredients { get => gazpachoIngredients; }
    #endregion;
}
