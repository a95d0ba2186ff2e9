/*
 * Level-select point asset holding an unlock ticket count, two tutorial step sequences and the
 * level assets reachable from this point.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelPoint", menuName = "Pizza Maker/Levels/LevelPoint", order = 0)]
public class LevelPointSO : ScriptableObject
{
    [SerializeField] private int unlockTickets;

    [Header("Tutorial")]
    [SerializeField] private TutorialStepSO[] tutorialWorld;
    [SerializeField] private TutorialStepSO[] tutorialSelectLevel;

    [Header("Levels")]
    [SerializeField] private LevelSO[] levelDifficulty = new LevelSO[3];

    public int UnlockTickets => unlockTickets;
    public LevelSO[] LevelDifficulty => levelDifficulty;
    public TutorialStepSO[] TutorialWorld => tutorialWorld;
    public TutorialStepSO[] TutorialSelectLevel => tutorialSelectLevel;
}
