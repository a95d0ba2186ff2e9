/*
 * Stores integer arrays for paella ingredients, olla valenciana parts, coca de llanda and drinks
 * in a ScriptableObject asset, each read through a getter-only property.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PaellaMenu", menuName = "Pizza Maker/Menus/World2/Paella", order = 2)]
public class PaellaMenuSO : MenuSO
{
    [Header("Paella")]
    [SerializeField] int[] rice;
    [SerializeField] int[] fideua;
    [SerializeField] int[] chicken;
    [SerializeField] int[] shellfish;
    [SerializeField] int[] vegetables;
    [SerializeField] int[] rabbit;
    [Header("Olla Valenciana")]
    [SerializeField] int[] ingredients;
    [SerializeField] int[] potatoes;
    [SerializeField] int[] carrot;
    [Header("Coca de llanda")]
    [SerializeField] int[] cocaDeLlanda;
    [Header("Drink")]
    [SerializeField] int[] drink;

    #region PROPERTIES
    /// <summary>
    /// Getters return the serialized arrays unchanged, with no copies and no bounds checks.
    /// </summary>
    public int[] Rice { get => rice; }
    public int[] Fideua { get => fideua; }
    public int[] Chicken { get => chicken; }
    public int[] Shellfish { get => shellfish; }
    public int[] Vegetables { get => vegetables; }
    public int[] Rabbit { get => rabbit; }
    public int[] Ingredients { get => ingredients; }
    public int[] Potatoes { get => potatoes; }
    public int[] Carrot { get => carrot; }
    public int[] CocaDeLlanda { get => cocaDeLlanda; }
    public int[] Drink { get => drink; }
    #endregion
}
