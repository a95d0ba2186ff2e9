/*
 * Holds a pizza level's settings as a ScriptableObject asset: feature flags, a tutorial ingredient
 * list, the ingredient menu and client caps for pizza, soda and chicken wings, all set in the
 * Inspector and exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PizzaLevel", menuName = "Pizza Maker/Levels/World1/PizzaLevel", order = 3)]
public class PizzaLevelSO : LevelSO
{
    /// <summary>
    /// These flags and tutorialPizza sit above the Menu header, so they show ungrouped in the
    /// Inspector; each flag is false in a new asset until ticked.
    /// </summary>
    [SerializeField] bool temporalBlockClients;
    [SerializeField] bool boxPizza;
    [SerializeField] bool furnacePizza;
    [SerializeField] bool firstClientDoublePizza;
    [SerializeField] List<Ingredients> tutorialPizza;
    [Header("Menu")]
    [SerializeField] List<Ingredients> ingredients;
    [SerializeField] bool canMargherita;
    [SerializeField] int maxClientPizza;
    [SerializeField] int maxClientSoda;
    [SerializeField] int maxClientChickenWings;

    #region PROPERTIES
    public bool TemporalBlockClients { get => temporalBlockClients; }
    public bool BoxPizza { get => boxPizza; }
    public bool FurnacePizza { get => furnacePizza; }
    public bool FirstClientDoublePizza { get => firstClientDoublePizza; }
    public List<Ingredients> TutorialPizza { get => tutorialPizza; }
    public List<Ingredients> Ingredients { get => ingredients; }
    public int MaxClientPizza { get => maxClientPizza; }
    public int MaxClientSoda { get => maxClientSoda; }
    public int MaxClientChickenWings { get => maxClientChickenWings; }
    /// <summary>
    /// CanMargherita comes last here though its field sits between the ingredient list and the
    /// caps; property order has no effect on serialization.
    /// </summary>
    public bool CanMargherita { get => canMargherita; }
    #endregion
}
