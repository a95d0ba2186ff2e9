/*
 * Runs one pancake pan through the stages empty, raw, cooked and burnt. Both timers report to one
 * handler, which uses the cooked flag to tell the cook finish from the overcook finish. It needs
 * InitPan and the PancakeZone setter before AddPancake. Clicking a cooked pancake asks the zone to
 * move it onto a plate, and clicking a burnt one discards it. Static events announce cooking,
 * moving, burning and discarding.
 */
using System;
using UnityEngine;

public class ChristmasPancakePan : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField] CookTimer cookTimer;
    [SerializeField] OvercookTimer overcookTimer;

    [Header("PowerUps")]
    [SerializeField] GameObject instantCook;
    [SerializeField] GameObject noBurn; 

    [Header("Pancake")]
    [SerializeField] GameObject rawPancake;
    [SerializeField] GameObject cookedPancake;
    [SerializeField] GameObject overcookedPancake;

    [Header("Particles")]
    [SerializeField] ParticleSystem cookParticles;
    [SerializeField] ParticleSystem burnParticles;

    [Header("Sounds")]
    [SerializeField] AudioClip cookClip;
    [SerializeField] AudioClip readyClip;
    [SerializeField] AudioClip panToDishClip;

    public static event Action OnPancakePanCook = delegate { };
    public static event Action OnPancakeClick = delegate { };
    public static event Action OnBurnPancakePan = delegate { };
    public static event Action OnGarbagePancakePan = delegate { };

    AudioSource audioSource;
    /// <summary>
    /// enable marks the pan as holding a pancake; the zone hands dough only to pans where it is
    /// false.
    /// </summary>
    bool enable;
    /// <summary>
    /// cooked and overcooked record the stage; OnTimerFinished reads cooked to tell which timer
    /// ended.
    /// </summary>
    bool cooked;
    bool overcooked;

    GameController gameController;
    ChristmasPancakeZone pancakeZone;
    float cookTime;
    float overcookTime;

    public bool Enable { get => enable; }
    public ChristmasPancakeZone PancakeZone { set => pancakeZone = value; }

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    void Start()
    {
        gameController = GameController.Instance;
        instantCook.SetActive(false);
        cookParticles.gameObject.SetActive(false);
        burnParticles.gameObject.SetActive(false);
        noBurn.SetActive(gameController.EnableNoBurn);
        // The pan starts empty, with every pancake stage, timer and effect hidden or stopped.
        ClearPan();
    }

    private void OnEnable()
    {
        cookTimer.OnTimerFinish += OnTimerFinished;
        overcookTimer.OnTimerFinish += OnTimerFinished;
        // These subscriptions are undone in OnDisable, so a disabled pan gets no timer or unpause
        // calls.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }
    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
        overcookTimer.OnTimerFinish -= OnTimerFinished;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    void ClearPan()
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
        audioSource.Stop();
    }

    void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        audioSource.clip = cookClip;
        audioSource.Play();
        cookParticles.gameObject.SetActive(true);
        cookParticles.Play();
    }

    void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    /// <summary>
    /// Must run before AddPancake, because StartCookTimer uses the stored times.
    /// </summary>
    internal void InitPan(int cookTime, int overcookTime)
    {
        this.cookTime = cookTime;
        this.overcookTime = overcookTime;
    }

    internal void AddPancake()
    {
        enable = true;
        rawPancake.SetActive(true);
        StartCookTimer();
    }

    public void OnClickPancakePan()
    {
        if(cooked && !overcooked)
        {
            // AddPancakeToPlate returns false when no active plate takes the pancake, and the pan
            // then keeps it.
            if (pancakeZone.AddPancakeToPlate())
            {
                ClearPan();
                OnPancakeClick();
            }
            // The sound is set after ClearPan, whose audioSource.Stop would otherwise cut it. It
            // plays even when no plate took the pancake.
            audioSource.clip = panToDishClip;
            audioSource.Play();
        }
        else if (overcooked)
        {
            // A burnt pancake can only be thrown away; clicks while empty or raw do nothing.
            ClearPan();
            OnGarbagePancakePan();
        }
    }

    void OnTimerFinished()
    {
        if (!cooked)
        {
            cooked = true;
            rawPancake.SetActive(false);
            cookedPancake.SetActive(true);
            if (gameController.EnableInstantCook)
            {
                instantCook.SetActive(true);
            }
            audioSource.clip = readyClip;
            audioSource.Play();
            OnPancakePanCook();

            // The overcook countdown starts as soon as the pancake is ready.
            StartOvercookTimer();
        }
        else if(!gameController.CurrentLevel.CantBurn)
        {
            // Reached when the overcook timer ends. On levels with CantBurn this branch is skipped
            // and the pancake stays cooked.
            overcooked = true;
            cookedPancake.SetActive(false);
            overcookedPancake.SetActive(true);
            cookParticles.Stop();
            burnParticles.gameObject.SetActive(true);
            burnParticles.Play();
            OnBurnPancakePan();
        }
    }

    /// <summary>
    /// Runs on level unpause to show the no-burn marker again when that power-up is enabled.
    /// </summary>
    void NoBurn()
    {
        if (GameController.Instance.EnableNoBurn)
        {
            noBurn.SetActive(true);
        }
    }
}
