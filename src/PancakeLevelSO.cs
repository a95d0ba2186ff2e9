/*
 * Pancake level asset adding two groups to LevelSO. The tutorial menu holds first-client pancake
 * elements, prepared elements and a first-client smoothie count. The normal menu holds client caps
 * and a pancake element list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PancakeLevel", menuName = "Pizza Maker/Levels/World1/PancakeLevel", order = 1)]
public class PancakeLevelSO : LevelSO
{
    [Header("Tutorial Menu")]
    [SerializeField] private List<PancakeElements> fisrtClientPancakeIngredients;
    [SerializeField] private List<PancakeElements> preparedPancakeIngredients;
    [SerializeField] private int firstClientSmoothies;
    [Space]
    [Header("Menu")]
    [SerializeField] private int maxClientPancake;
    [SerializeField] private int maxClientSmoothies;
    [SerializeField] private List<PancakeElements> pancakeElements;

    public List<PancakeElements> FirstClientPancakeIngredients => fisrtClientPancakeIngredients;
    public List<PancakeElements> PreparedPancakeIngredients => preparedPancakeIngredients;
    public int MaxClientPancake => maxClientPancake;
    public int FirstClientSmoothies => firstClientSmoothies;
    public int MaxClientSmoothies => maxClientSmoothies;
    public List<PancakeElements> PancakeIngredients => pancakeElements;

}
