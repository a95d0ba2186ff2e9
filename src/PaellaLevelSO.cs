/*
 * Holds one level's client caps for paella, olla valenciana, drinks and coca, plus two ingredient
 * lists, all set in the Inspector on a ScriptableObject asset made from the Create menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PaellaLevel", menuName = "Pizza Maker/Levels/World2/PaellaLevel", order = 2)]
public class PaellaLevelSO : LevelSO
{
    [Space]
    [Header("Menu")]
    [SerializeField] int maxClientPaella;
    [SerializeField] int maxClientOllasValenciana;
    [SerializeField] int maxClientDrink;
    [SerializeField] int maxClientCoca;
    [Space]
    [SerializeField] List<PaellaElements> paellaIngredients;
    [SerializeField] List<StewpotElements> ollaValencianaIngredients;

    /// <summary>
    /// These properties are internal rather than public, so only code in the same assembly can read
    /// them; drinks and coca have caps but no ingredient list.
    /// </summary>
    internal int MaxClientPaella { get => maxClientPaella; }
    internal int MaxClientOllasValenciana { get => maxClientOllasValenciana; }
    internal int MaxClientDrink { get => maxClientDrink; }
    internal int MaxClientCoca { get => maxClientCoca; }
    internal List<PaellaElements> PaellaIngredients { get => paellaIngredients; }
    internal List<StewpotElements> OllaValencianaIngredients { get => ollaValencianaIngredients; }
}
