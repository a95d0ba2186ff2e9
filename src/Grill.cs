/*
 * Runs one grill slot through raw, cooked and burnt stages using two timers that share one finish
 * handler. EnableFood shows raw food and starts the cook timer. When that timer ends, the cooked
 * flag is set and the overcook timer starts; the next finish marks the food burnt and raises
 * OnGrillBurn. A click on cooked food offers it to the game manager by grill type and clears the
 * grill only if accepted. A click on burnt food clears the grill and raises OnGarbageGrill; clicks
 * on raw or empty grills do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Grill : MonoBehaviour
{
    // Events
    public static event Action OnGarbageGrill = delegate { };
    /// <summary>
    /// Both events start with an empty delegate, so raising them with no listeners does not throw.
    /// </summary>
    public static event Action OnGrillBurn = delegate { };

    [Header("Timers")]
    [SerializeField]
    private Timer cookTimer;
    [SerializeField]
    private Timer overcookTimer;
    [SerializeField]
    private GameObject instantCook;

    [Header("Food Images")]
    [SerializeField]
    private Image grillFood;
    [SerializeField]
    private Sprite rawFood;
    [SerializeField]
    private Sprite cookFood;
    [SerializeField]
    private Sprite overcookFood;

    [Header("PowerUps")]
    [SerializeField]
    private GameObject grillGraphics;

    [Header("Audio")]
    [SerializeField]
    private AudioClip grillSound;
    [SerializeField]
    private AudioClip finishSound;
    [SerializeField]
    private AudioClip clickSound;

    [Header("Particles")]
    [SerializeField]
    private ParticleSystem cookSmoke;
    [SerializeField]
    private ParticleSystem overcookSmoke;

    /// <summary>
    /// True from EnableFood until ClearGrill; GrillHolder reads it through Enable to find a free
    /// grill.
    /// </summary>
    private bool enable;
    private bool cooked = false;
    private bool overcooked = false;

    private float cookTime;
    private float overcookTime;

    private GrillType grillType;

    private Animator animator;
    private AudioManager audioManager;
    private BurgerGameManager gameManager;
    private GameController gameController;

    private void Start()
    {
        gameManager = (BurgerGameManager) GameManager.Instance;
        animator = GetComponent<Animator>();
        audioManager = AudioManager.Instance;
        gameController = GameController.Instance;

        instantCook.SetActive(false);

        // The FirstTime animation plays once per player, because the PlayerData flag is set right
        // after it.
        if (!PlayerData.burgerHotdogGrillUnlock)
        {
            animator.SetTrigger("FirstTime");
            PlayerData.burgerHotdogGrillUnlock = true;
        }

        // Starts from an empty grill with smoke and timers hidden, and shows the no-burn graphics
        // to match the current setting.
        ClearGrill();
        NoBurn();
    }

    private void OnEnable()
    {
        cookTimer.OnTimerFinish += OnTimerFinished;
        overcookTimer.OnTimerFinish += OnTimerFinished;

        // The no-burn graphics are read again from GameController whenever the level unpauses.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
        overcookTimer.OnTimerFinish -= OnTimerFinished;

        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    public bool Enable
    {
        get
        {
            return enable;
        }
    }

    public float CookTime
    {
        set
        {
            this.cookTime = value;
        }
    }

    public float OvercookTime
    {
        set
        {
            this.overcookTime = value;
        }
    }

    public GrillType GrillType
    {
        set
        {
            this.grillType = value;
        }
    }

    private void UpdateFood()
    {
        grillFood.gameObject.SetActive(enable);
        animator.SetBool("Cook", enable);
    }

    private void ClearGrill()
    {
        grillFood.sprite = rawFood;
        enable = false;
        cooked = false;
        overcooked = false;

        cookSmoke.Stop();
        cookSmoke.gameObject.SetActive(false);

        overcookSmoke.Stop();
        overcookSmoke.gameObject.SetActive(false);

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);

        UpdateFood();
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime);
        cookSmoke.Play();
        cookSmoke.gameObject.SetActive(true);
        // The sizzle sound is skipped while instant cook is on.
        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(grillSound);
        }
    }

    private void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime);
    }

    private void NoBurn()
    {
        grillGraphics.SetActive(GameController.Instance.EnableNoBurn);
    }

    public void EnableFood()
    {
        enable = true;
        UpdateFood();
        StartCookTimer();
    }

    public void OnClickGrill()
    {
        if (cooked && !overcooked)
        {
            // The grill clears only if the game manager accepts this grill type; otherwise the
            // cooked food stays where it is.
            if (gameManager.CheckIngredient(grillType))
            {
                ClearGrill();
                audioManager.PlaySfxClip(clickSound);
            }
        }
        else if (overcooked)
        {
            ClearGrill();
            OnGarbageGrill();
        }
    }

    private void OnTimerFinished()
    {
        // Both timers call this handler, and the cooked flag tells which one finished. The first
        // call comes from the cook timer; the next comes from the overcook timer started here.
        if (!cooked)
        {
            cooked = true;
            grillFood.sprite = cookFood;
            if (gameController.EnableInstantCook)
            {
                instantCook.SetActive(true);
            }
            audioManager.PlaySfxClip(finishSound);
            StartOvercookTimer();
        }
        else
        {
            overcooked = true;
            // Stopping the Cook animation and swapping the cooking smoke for the overcook smoke
            // shows the burnt state until the grill is clicked.
            animator.SetBool("Cook", false);
            grillFood.sprite = overcookFood;
            cookSmoke.Stop();
            cookSmoke.gameObject.SetActive(false);
            overcookSmoke.gameObject.SetActive(true);
            overcookSmoke.Play();
            OnGrillBurn();
        }
    }
}
