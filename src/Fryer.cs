/*
 * One fryer slot that moves through idle, cooking, cooked and burnt states, driven by two timers.
 * EnableFryer starts cooking from idle. When the cook timer ends, the item is cooked and the
 * overcook timer starts; when that one ends, the item is burnt and a static event fires. A click
 * on a cooked item hands ingredient 0 to the owning FryerZone and empties the slot only if a plate
 * took it. A click on a burnt item empties the slot and raises the garbage event.
 */
using System;
using UnityEngine;

public class Fryer : MonoBehaviour
{
    [SerializeField] GameObject cookFryer;
    [SerializeField] GameObject overcookFryer;
    [SerializeField] GameObject noBurn;

    [Header("Timers")]
    [SerializeField] Timer cookTimer;
    [SerializeField] Timer overcookTimer;

    [Header("Effects")]
    [SerializeField] ParticleSystem fryerParticles;

    [Header("Audio")]
    [SerializeField] AudioClip fryerSound;
    [SerializeField] AudioClip finishSound;

    /// <summary>
    /// enable marks the fryer as occupied, cooked and overCooked record how far the item has gone,
    /// and ClearFryer resets all three.
    /// </summary>
    bool enable;
    bool cooked;
    bool overCooked;

    float cookTime;
    float overcookTime;

    FryerZone fryerZone;
    AudioManager audioManager;
    GameController gameController;

    public static event Action OnBurnFryer = delegate { };
    public static event Action OnGarbageFryer = delegate { };

    private void Start()
    {
        audioManager = AudioManager.Instance;
        gameController = GameController.Instance;

        NoBurn();
    }

    private void OnEnable()
    {
        // The no-burn marker is refreshed on each unpause as well as in Start, following the
        // controller's current setting.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
        cookTimer.OnTimerFinish += OnCooktimerFinished;
        overcookTimer.OnTimerFinish += OnOvercooktimerFinished;
    }

    private void OnDisable()
    {
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
        cookTimer.OnTimerFinish -= OnCooktimerFinished;
        overcookTimer.OnTimerFinish -= OnOvercooktimerFinished;
    }

    void ClearFryer()
    {
        enable = false;
        cooked = false;
        overCooked = false;

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
        cookFryer.SetActive(false);
        overcookFryer.SetActive(false);
        fryerParticles.gameObject.SetActive(false);
    }

    void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        fryerParticles.gameObject.SetActive(true);
        cookFryer.SetActive(true);

        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(fryerSound);
        }
    }

    void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    /// <summary>
    /// Called by FryerZone; stores the zone used on pick-up and hides the cooking graphics without
    /// touching the state flags.
    /// </summary>
    internal void InitFryer(FryerZone fryerZone, float cookTime, float overcookTime)
    {
        this.fryerZone = fryerZone;
        this.cookTime = cookTime;
        this.overcookTime = overcookTime;

        cookFryer.SetActive(false);
        overcookFryer.SetActive(false);
        fryerParticles.gameObject.SetActive(false);
    }

    internal bool EnableFryer()
    {
        if (!enable)
        {
            enable = true;
            StartCookTimer();
            return true;
        }

        return false;
    }

    public void OnFryerClick()
    {
        // Clicks while the item is still cooking fall through both branches and do nothing.
        if (cooked && !overCooked)
        {
            // If every plate refuses, the cooked item stays in the fryer and can still burn.
            if (fryerZone.AddIngredient(0))
            {
                ClearFryer();
            }
        }
        else if (overCooked)
        {
            ClearFryer();
            OnGarbageFryer();
        }
    }

    void NoBurn()
    {
        noBurn.SetActive(GameController.Instance.EnableNoBurn);
    }

    void OnCooktimerFinished()
    {
        cooked = true;
        audioManager.PlaySfxClip(finishSound);
        // Overcooking starts only after cooking ends, so the item burns cookTime + overcookTime
        // after it went in; for example cookTime 5 and overcookTime 3 burn at 8.
        StartOvercookTimer();
    }

    void OnOvercooktimerFinished()
    {
        overCooked = true;
        cookFryer.SetActive(false);
        overcookFryer.SetActive(true);
        OnBurnFryer();
    }
}
