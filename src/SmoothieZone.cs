/*
 * Runs the smoothie machine: it shows as many cups as the machine level allows, sells from the
 * first full cup on request and refills all cups with one shared timer. On normal levels a sale
 * starts the refill timer if it is not already running; on event levels the timer starts only
 * through OnEnableSmoothieMachine. When the timer ends every cup is refilled and the machine
 * animation is switched off.
 */
using UnityEngine;

public class SmoothieZone : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField]
    private CookTimer cookTimer;

    [Header("PowerUps")]
    [SerializeField]
    private GameObject instantCook;

    [Header("Smoothie Zone")]
    [SerializeField]
    private Animator smoothieMachine;
    [SerializeField]
    private Smoothie[] smoothies;

    [Header("Audio")]
    [SerializeField]
    private AudioClip smoothieSound;

    private float cookTime;
    private AudioManager audioManager;
    private GameController gameController;
    void Awake()
    {
        audioManager = AudioManager.Instance;
    }
    void Start()
    {
        gameController = GameController.Instance;

        PancakeUpgradesSO upgradesSO = (PancakeUpgradesSO)GameController.Instance.CurrentUpgrades;
        if (!gameController.CurrentLevel.EventLevel)
        {
            // Machine level 1 reads refill time entry 0; the same level count sets how many cups
            // are active.
            cookTime = upgradesSO.RefillTimeSmoothie[PlayerData.smoothieMachineLevel - 1];
        }
        else
        {
            cookTime = upgradesSO.RefillTimeSmoothie[PlayerData.pancakeEventSmoothieMachineLevel - 1];
        }

        instantCook.SetActive(false);
        EnableSmoothies();
    }
    void OnEnable()
    {
        cookTimer.OnTimerFinish += OnTimerFinished;
    }
    void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
    }
    void EnableSmoothies()
    {
        if (!gameController.CurrentLevel.EventLevel)
        {
            for (int i = 0; i < smoothies.Length; i++)
            {
                smoothies[i].gameObject.SetActive(i < PlayerData.smoothieMachineLevel);
            }
        }
        else
        {
            for (int i = 0; i < smoothies.Length; i++)
            {
                smoothies[i].gameObject.SetActive(i < PlayerData.pancakeEventSmoothieMachineLevel);
            }
        }
    }

    public void OnSellSmoothie()
    {
        foreach (var smoothie in smoothies)
        {
            // Stops at the first active cup that actually sells, so one press sells at most one
            // smoothie.
            if (smoothie.gameObject.activeSelf && smoothie.SellSmoothie())
            {
                // A running timer is not restarted, so cups sold during a refill wait for the same
                // countdown.
                if (!cookTimer.gameObject.activeSelf)
                {
                    if (!gameController.CurrentLevel.EventLevel)
                    {
                        cookTimer.gameObject.SetActive(true);
                        cookTimer.InitTimer(cookTime, false);

                        if (!gameController.EnableInstantCook)
                        {
                            audioManager.PlaySfxClip(smoothieSound);
                        }
                    }

                    if (smoothieMachine != null)
                    {
                        smoothieMachine.SetBool("Enable", true);
                    }
                }
                break;
            }
        }
    }
    public void OnEnableSmoothieMachine()
    {
        // Has effect only on event levels and only while the timer is inactive.
        if(gameController.CurrentLevel.EventLevel && !cookTimer.gameObject.activeInHierarchy)
        {
            cookTimer.gameObject.SetActive(true);
            cookTimer.InitTimer(cookTime, false);

            if (!gameController.EnableInstantCook)
            {
                audioManager.PlaySfxClip(smoothieSound);
            }
        }
    }
    private void OnTimerFinished()
    {
        // Every cup is refilled at once, including cups whose objects are hidden.
        foreach (var smoothie in smoothies)
        {
            smoothie.ClearSmoothie();
        }

        // The instant-cook marker appears after a refill whenever that power-up is on.
        instantCook.SetActive(gameController.EnableInstantCook);
        if (smoothieMachine != null)
        {
            smoothieMachine.SetBool("Enable", false);
        }
    }
}
