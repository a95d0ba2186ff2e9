/*
 * Stores integer arrays for fish, espetos, boquerones and gazpacho and their side items in an
 * editor-created ScriptableObject, grouped by Header attributes that only affect Inspector layout;
 * getter-only properties hand the arrays out unchanged.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EspetosMenu", menuName = "Pizza Maker/Menus/World2/Espetos", order = 1)]
public class EspetosMenuSO : MenuSO
{
    [Header("Fish")]
    [SerializeField] int[] fish;
    [SerializeField] int[] fishPotatoes;
    [SerializeField] int[] fishOnions;
    [Header("Espetos")]
    [SerializeField] int[] espetos;
    [SerializeField] int[] espetosLemon;
    [Header("Boquerones")]
    [SerializeField] int[] boquerones;
    [SerializeField] int[] boqueronesSalad;
    [Header("Gazpacho")]
    [SerializeField] int[] gazpacho;
    [SerializeField] int[] gazpachoGarrison;

    #region PROPERTIES
    /// <summary>
    /// The properties return the array references themselves, so element writes through them alter
    /// the asset's data, and no bounds are checked before callers index into them.
    /// </summary>
    public int[] Fish { get => fish; }
    public int[] FishPotatoes { get => fishPotatoes; }
    public int[] FishOnions { get => fishOnions; }
    public int[] Espetos { get => espetos; }
    public int[] EspetosLemon { get => espetosLemon;}
    public int[] Boquerones { get => boquerones; }
    public int[] BoqueronesSalad { get => boqueronesSalad; }
    public int[] Gazpacho { get => gazpacho; }
    public int[] GazpachoGarrison { get => gazpachoGarrison;}
    #endregion
}
