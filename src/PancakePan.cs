/*
 * Runs one frying pan through a raw, cooked and burnt cycle and hands finished pancakes to the
 * plates. PancakeZone calls AddPancake on a free pan, which shows the raw graphic and starts the
 * cook timer. Both timers report to the same OnTimerFinished, which uses the cooked flag to tell
 * which one ended and then either starts the overcook timer or burns the pancake. A click moves a
 * cooked pancake to a plate through the assigned PancakeZone or throws a burnt one away, and
 * ClearPan returns the pan to empty.
 */
using System;
using UnityEngine;

public class PancakePan : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField]
    private CookTimer cookTimer;
    [SerializeField]
    private OvercookTimer overcookTimer;

    [Header("PowerUps")]
    [SerializeField]
    private GameObject instantCook;
    [SerializeField]
    private GameObject noBurn;

    [Header("Pancake")]
    [SerializeField]
    private GameObject rawPancake;
    [SerializeField]
    private GameObject cookedPancake;
    [SerializeField]
    private GameObject overcookedPancake;

    [Header("Particles")]
    [SerializeField]
    private ParticleSystem cookParticles;
    [SerializeField]
    private ParticleSystem burnParticles;

    [Header("Sounds")]
    [SerializeField]
    private AudioClip cookClip;
    [SerializeField]
    private AudioClip readyClip;
    [SerializeField]
    private AudioClip panToDishClip;

    public static event Action OnPancakePanCook = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=
    public static event Action OnPancakeClick = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=
    public static event Action OnBurnPancakePan = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=
    public static event Action OnGarbagePancakePan = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=

    /// <summary>
    /// True while the pan holds a pancake in any state; PancakeZone only adds dough to pans where
    /// this is false.
    /// </summary>
    private bool enable = false;
    private bool cooked = false;
    /// <summary>
    /// Set only when the overcook timer ends on a level that allows burning; until then a cooked
    /// pancake stays servable.
    /// </summary>
    private bool overcooked = false;

    private float cookTime;
    private float overcookTime;

    private GameController gameController;
    private PancakeZone pancakeZone;
    private AudioManager audioManager;

    public bool Enable { get => enable; }
    /// <summary>
    /// Must be set before the first click, since serving calls into this zone; PancakeZone assigns
    /// it for every pan during its setup.
    /// </summary>
    public PancakeZone PancakeZone { set => pancakeZone = value; }

    void Awake()
    {
        audioManager = AudioManager.Instance;
    }
    void Start()
    {
        gameController = GameController.Instance;

        // Obtenemos los tiempos de cocción de las tortitas
        PancakeUpgradesSO upgradesSO = (PancakeUpgradesSO)gameController.CurrentUpgrades;
        if (!gameController.CurrentLevel.EventLevel)
        {
            // Upgrade tables are indexed from zero while pan levels start at one, so pan level 2
            // reads entry 1; a level of 0 would index out of range.
            cookTime = upgradesSO.CookTimePancakePan[PlayerData.pancakePansLevel - 1];
            overcookTime = upgradesSO.OverCookTimePancakePan[PlayerData.pancakePansLevel - 1];
        }
        else
        {
            cookTime = upgradesSO.CookTimePancakePan[PlayerData.pancakeEventPansLevel - 1];
            overcookTime = upgradesSO.OverCookTimePancakePan[PlayerData.pancakeEventPansLevel - 1];
        }

        instantCook.SetActive(false);
        cookParticles.gameObject.SetActive(false);
        burnParticles.gameObject.SetActive(false);
        noBurn.SetActive(gameController.EnableNoBurn);

        // Limpiamos la sartén
        ClearPan();
    }
    void OnEnable()
    {
        cookTimer.OnTimerFinish += OnTimerFinished;
        overcookTimer.OnTimerFinish += OnTimerFinished;

        // Each unpause shows the no-burn marker again while that power-up is on.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }
    void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
        overcookTimer.OnTimerFinish -= OnTimerFinished;

        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    private void ClearPan()
    {
        enable = false;
        cooked = false;
        overcooked = false;

        rawPancake.SetActive(false);
        cookedPancake.SetActive(false);
        overcookedPancake.SetActive(false);

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
        cookParticles.gameObject.SetActive(false);

        cookParticles.Stop();
        burnParticles.Stop();

    }
    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);

        // With instant cook on, only the cooking sound is skipped; the timer still starts with the
        // normal cook time.
        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(cookClip);
        }

        cookParticles.gameObject.SetActive(true);
        cookParticles.Play();
    }

    private void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    public void AddPancake()
    {
        enable = true;
        rawPancake.SetActive(true);

        StartCookTimer();
    }
    public void OnClickPancakePan()
    {
        // A cooked pancake goes to the first plate that accepts it; the pan is cleared only if a
        // plate took it, so with every plate full it stays in the pan and can be clicked again.
        if (cooked && !overcooked)
        {
            if (pancakeZone.AddPancakeToPlate())
            {
                ClearPan();
                OnPancakeClick();
            }

            // This sound plays after any click on a cooked pancake, whether or not a plate took
            // it.
            audioManager.PlaySfxClip(panToDishClip);
        }
        else if (overcooked)
        {
            // A burnt pancake can only be thrown away; clicks on a raw pancake or an empty pan
            // match neither branch and do nothing.
            ClearPan();
            OnGarbagePancakePan();
        }
    }
    private void OnTimerFinished()
    {
        // The first timer end means the cook timer finished: show the cooked pancake and start the
        // overcook countdown.
        if (!cooked)
        {
            cooked = true;

            rawPancake.SetActive(false);
            cookedPancake.SetActive(true);
            if (gameController.EnableInstantCook)
            {
                instantCook.SetActive(true);
            }

            audioManager.PlaySfxClip(readyClip);

            OnPancakePanCook();

            StartOvercookTimer();
        }
        else
        {
            // On levels flagged CantBurn the overcook end is ignored, so the pancake stays cooked
            // and servable until it is clicked.
            if (!gameController.CurrentLevel.CantBurn)
            {
                overcooked = true;

                cookedPancake.SetActive(false);
                overcookedPancake.SetActive(true);
                cookParticles.Stop();
                burnParticles.gameObject.SetActive(true);
                burnParticles.Play();

                OnBurnPancakePan();
            }
        }
    }

    void NoBurn()
    {
        // Only ever shows the marker; turning the power-up off does not hide it here.
        if (GameController.Instance.EnableNoBurn)
        {
            noBurn.SetActive(true);
        }
    }
}
