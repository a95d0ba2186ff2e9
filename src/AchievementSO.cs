/*
 * Holds one achievement as an editable asset: a string, an array of per-level completion targets,
 * and runtime progress counters and a panel flag that other code reads and writes through the
 * public properties.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Achievement", menuName = "Pizza Maker/Achievement", order = 2)]
public class AchievementSO : ScriptableObject
{
    [SerializeField] private string achievementString = null;
    [SerializeField] private int[] totalToComplete = null;

    /// <summary>
    /// These fields are not serialized, so they start at their defaults and are not stored in the
    /// asset by Unity.
    /// </summary>
    private int currentComplete = 0;
    private int currentLevel = 0;

    private bool showPanel = false;

    public string AchievementString { get { return achievementString; } }
    public int[] TotalToComplete { get { return totalToComplete; } set { totalToComplete = value; } }
    public int CurrentComplete { get { return currentComplete; } set { currentComplete = value; } }  
    public int CurrentLevel { get { return currentLevel; } set { currentLevel = value; } }
    public bool ShowPanel { get { return showPanel; } set { showPanel = value; } }
}
