/*
 * Base level asset shared by world and event levels. It holds client spawning and patience,
 * objective targets, blocking flags, plate-count odds and tutorial switches, all serialized and
 * exposed read-only. It has no CreateAssetMenu entry of its own; the subclasses add one.
 */
using UnityEngine;

public class LevelSO : ScriptableObject
{
    /// <summary>
    /// ticketLevel and eventLevel are independent flags, and nothing here stops both being set.
    /// </summary>
    [SerializeField] private bool ticketLevel;
    [SerializeField] private bool eventLevel;
    [SerializeField] private float levelStartTime;

    [Header("Clients")]
    [SerializeField] private int numberClients;
    /// <summary>
    /// numberClients and maxConcurrentClients are separate fields, and nothing here keeps the
    /// concurrent cap at or below the total.
    /// </summary>
    [SerializeField] private int maxConcurrentClients;
    [SerializeField] private float clientMovementSpeed;
    [SerializeField] private int clientsTip;
    /// <summary>
    /// Range limits only the Inspector slider to 0–100; values written from code or raw asset data
    /// are not clamped.
    /// </summary>
    [SerializeField, Range(0, 100f)] private float tipPercent;
    [SerializeField] private float clientWaitTime;
    [SerializeField, Range(0, 100f)] private float increaseTimePercent;
    [SerializeField] private float queueTime;
    [SerializeField] private bool clientsComeQuick;
    [SerializeField] private bool clientsComeInPair;

    [Header("Objetives")]
    [SerializeField] private float time;
    [SerializeField] private int dishes;
    [SerializeField] private int coins;
    [SerializeField] private int tips;
    [SerializeField] private int combos;

    [Header("Blocks")]
    [SerializeField] private bool clientsCantGo;
    [SerializeField] private bool noBurn;
    [SerializeField] private bool noGarbage;

    [Header("Plate Probability")]
    [SerializeField] private int levelDish;
    /// <summary>
    /// Each plate odds field is clamped on its own, and nothing here makes the three add up to 100.
    /// </summary>
    [SerializeField, Range(0, 100f)] private float onePlate;
    [SerializeField, Range(0, 100f)] private float twoPlate;
    [SerializeField, Range(0, 100f)] private float threePlate;

    [Header("Tutorial")]
    [SerializeField] private bool levelTutorial;
    [SerializeField] private bool cantBurn;
    [SerializeField] private bool blockClients;
    [SerializeField] private bool firstClientTip;
    [SerializeField] private int instanceClients;
    [SerializeField] private bool easyCombo;
    [SerializeField] private bool dontUsePowerUp;

    [Space]
    [SerializeField] private TutorialStepSO[] tutorialSteps;

    public bool TicketLevel => ticketLevel;
    public bool EventLevel => eventLevel;
    public float LevelStartTime => levelStartTime;

    public int NumberClients => numberClients;
    public int MaxConcurrentClients => maxConcurrentClients;
    public float ClientMovementSpeed => clientMovementSpeed;
    public int ClientsTip => clientsTip;
    public float TipPercent => tipPercent;
    public float ClientWaitTime => clientWaitTime;
    public float IncreaseTimePercent => increaseTimePercent;
    public float QueueTime => queueTime;
    public bool ClientsComeQuick => clientsComeQuick;
    public bool ClientsComeInPair => clientsComeInPair;

    /// <summary>
    /// Inside LevelSO and its subclasses, a bare Time now names this property, so Unity's Time
    /// class must be written as UnityEngine.Time there.
    /// </summary>
    public float Time => time;
    public int Dishes => dishes;
    public int Coins => coins;
    public int Tips => tips;
    public int Combos => combos;

    public bool ClientsCantGo => clientsCantGo;
    public bool NoBurn => noBurn;
    public bool NoGarbage => noGarbage;

    public int LevelDish => levelDish;
    public float OnePlate => onePlate;
    public float TwoPlate => twoPlate;
    public float ThreePlate => threePlate;

    public bool LevelTutorial => levelTutorial;
    public bool CantBurn => cantBurn;
    public bool BlockClients => blockClients;
    public bool FirstClientTip => firstClientTip;
    public int InstanceClients => instanceClients;
    public bool EasyCombo => easyCombo;
    public bool DontUsePowerUp => dontUsePowerUp;
    public TutorialStepSO[] TutorialSteps => tutorialSteps;
}
