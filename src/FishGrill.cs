/*
 * Runs one grill slot. AddFish puts a raw fish on and starts the cook timer. Both timers report to
 * one handler, which uses the cooked flag to tell whether cooking or overcooking has ended. A tap
 * on cooked fish asks the FishZone to plate it and clears the grill on success. A tap on burnt
 * fish clears the grill and raises OnGarbageFishGrill.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FishGrill : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField] CookTimer cookTimer = null;
    [SerializeField] OvercookTimer overcookTimer = null;

    [Header("PowerUps")]
    [SerializeField] GameObject instantCook = null;
    [SerializeField] GameObject noBurn = null;

    [Header("Food")]
    [SerializeField] GameObject rawFish = null;
    [SerializeField] GameObject cookedFish = null;
    [SerializeField] GameObject overcookedFish = null;
    [SerializeField] ParticleSystem fryerParticles = null;

    [Header("Audio")]
    [SerializeField] AudioClip startClip = null;
    [SerializeField] AudioClip cookedClip = null;

    /// <summary>
    /// True from AddFish until ClearGrill and exposed read-only through Enable. AddFish does not
    /// check it itself.
    /// </summary>
    bool enable = false;

    bool cooked = false;
    bool overcooked = false;

    float cookTime;
    float overcookTime;

    GameController gameController = null;
    AudioManager audioManager = null;
    FishZone fishZone = null;
    Animator animator = null;

    #region Actions
    public static event Action OnGarbageFishGrill = delegate { };
    public static event Action OnBurnFishGrill = delegate { };
    #endregion

    #region Properties
    public bool Enable { get { return enable; } }
    /// <summary>
    /// Write-only. It must be assigned before a tap on cooked fish, since OnClickFishGrill calls it
    /// without a null check.
    /// </summary>
    public FishZone FishZone { set { fishZone = value; } }
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;
        animator = GetComponent<Animator>();

        // The cast throws InvalidCastException unless the upgrades are an EspetosUpgradeSO. Both
        // tables are indexed by grill level minus one, so the level must be at least 1.
        var upgrades = (EspetosUpgradeSO)gameController.CurrentUpgrades;

        //Getting Current Times
        cookTime = upgrades.CookTimeFishGrill[PlayerData.fishGrillLevel - 1];
        overcookTime = upgrades.OvercookTimeFishGrill[PlayerData.fishGrillLevel - 1];

        //Deactivate Powerup
        instantCook.SetActive(false);

        ClearGrill();
        NoBurn();
    }

    void OnEnable()
    {
        // The shared handler relies on the cook timer finishing first. The overcook timer starts
        // only after cooked is set, so its finish is taken as burning.
        cookTimer.OnTimerFinish += OnTimerFinished;
        overcookTimer.OnTimerFinish += OnTimerFinished;
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
        overcookTimer.OnTimerFinish -= OnTimerFinished;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    void ClearGrill()
    {
        enable = false;
        cooked = false;
        overcooked = false;

        rawFish.SetActive(false);
        cookedFish.SetActive(false);
        overcookedFish.SetActive(false);

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);

        fryerParticles.gameObject.SetActive(false);
        fryerParticles.Stop();
    }

    void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        fryerParticles.gameObject.SetActive(true);
        fryerParticles.Play();

        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(startClip);
        }
    }

    void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    /// <summary>
    /// Shows the raw fish, triggers the start animation and begins cooking; the start sound is
    /// skipped under instant cook.
    /// </summary>
    public void AddFish()
    {
        enable = true;

        rawFish.SetActive(true);
        animator.SetTrigger("Start");

        StartCookTimer();
    }

    public void OnClickFishGrill()
    {
        if (cooked && !overcooked)
        {
            // The grill is cleared only when the zone accepts the fish. Otherwise it stays cooked
            // and the overcook timer keeps running.
            if (fishZone.AddFishToPlate())
            {
                ClearGrill();
            }
        }
        else if(overcooked)
        {
            ClearGrill();
            OnGarbageFishGrill();
        }
    }

    void OnTimerFinished()
    {
        // cooked is still false only when the cook timer has just ended.
        if (!cooked)
        {
            cooked = true;

            rawFish.SetActive(false);
            cookedFish.SetActive(true);

            if (gameController.EnableInstantCook)
            {
                instantCook.SetActive(true);
            }

            audioManager.PlaySfxClip(cookedClip);
            StartOvercookTimer(); 
        }
        else
        {
            // Second finish: the fish burns and stays on the grill until a tap clears it.
            overcooked = true;

            cookedFish.SetActive(false);
            overcookedFish.SetActive(true);
            OnBurnFishGrill();
        }
    }
    /// <summary>
    /// Only ever activates the marker; it runs at Start and on each unpause.
    /// </summary>
    void NoBurn()
    {
        if (GameController.Instance.EnableNoBurn)
        {
            noBurn.SetActive(true);
        }
    }
}
