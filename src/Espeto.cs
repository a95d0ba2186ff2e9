/*
 * Runs one skewer through three phases. In the add phase each tap puts a sardine on the first slot
 * that accepts it, and the first tap starts the click timer. When that timer ends, adding stops
 * and the cook timer runs, followed by the overcook timer. A tap on a cooked skewer passes the
 * sardine count to the EspetoZone and clears the skewer if the zone accepts it. A tap on a burnt
 * skewer clears it and raises OnGarbageEspeto.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Espeto : MonoBehaviour, IPointerDownHandler
{
    /// <summary>
    /// clickTime is the length of the add window, measured from the first tap.
    /// </summary>
    [Header("Timers")]
    [SerializeField] float clickTime;
    [Space]
    [SerializeField] Timer clickTimer = null;
    [SerializeField] Timer cookTimer = null;
    [SerializeField] Timer overcookTimer = null;

    [Header("PowerUps")]
    [SerializeField] GameObject instantCook = null;
    [SerializeField] GameObject noBurn = null;

    [Header("Espeto")]
    [SerializeField] Sardine[] sardines = null;

    [Header("Audio")]
    [SerializeField] AudioClip startClip = null;
    [SerializeField] AudioClip cookedClip = null;
    [SerializeField] AudioClip tapClip = null;

    /// <summary>
    /// canAddSardine is true from ClearEspeto until the click timer ends. sardinesQuantity counts
    /// the sardines actually added and is the value the zone receives.
    /// </summary>
    bool canAddSardine;
    bool cooked;
    bool overcooked;

    int sardinesQuantity;

    float cookTime;
    float overcookTime;

    GameController gameController = null;
    EspetoZone espetoZone = null;
    AudioManager audioManager = null;

    #region Actions
    public static event Action OnGarbageEspeto = delegate { };
    public static event Action OnBurnEspeto = delegate { };
    #endregion

    #region Properties
    /// <summary>
    /// Write-only. The zone must be assigned before a tap on a cooked skewer, since OnPointerDown
    /// calls it without a null check.
    /// </summary>
    public EspetoZone EspetoZone {set { espetoZone = value; }}
    #endregion

    // Start is called before the first frame update
    void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;

        // The cast throws InvalidCastException unless the upgrades are an EspetosUpgradeSO. Both
        // tables are indexed by boat level minus one, so the level must be at least 1.
        var upgrades = (EspetosUpgradeSO)gameController.CurrentUpgrades;

        //Getting Current Times
        cookTime = upgrades.CookTimeEspetos[PlayerData.espetoBoatLevel - 1];
        overcookTime = upgrades.OvercookTimeEspetosBoat[PlayerData.espetoBoatLevel - 1];

        //Deactivate Powerup
        instantCook.SetActive(false);

        ClearEspeto();
        NoBurn();
    }

    void OnEnable()
    {
        clickTimer.OnTimerFinish += OnClickTimerFinished;
        cookTimer.OnTimerFinish += OnCookTimerFinished;
        overcookTimer.OnTimerFinish += OnOvercookTimerFinished;
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    void OnDisable()
    {
        clickTimer.OnTimerFinish -= OnClickTimerFinished;
        cookTimer.OnTimerFinish -= OnCookTimerFinished;
        overcookTimer.OnTimerFinish -= OnOvercookTimerFinished;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    void ClearEspeto()
    {
        canAddSardine = true;
        cooked = false;
        overcooked = false;
        sardinesQuantity = 0;

        foreach (var sardine in sardines)
        {
            sardine.ClearSardine();
        }

        clickTimer.gameObject.SetActive(false);
        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
    }

    void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
    }

    void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    /// <summary>
    /// Taps after the add window closes but before cooking ends match no branch and do nothing.
    /// </summary>
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (canAddSardine)
        {
            // Only the first slot that accepts is filled, so each tap adds at most one sardine. A
            // tap where no slot accepts adds nothing and plays no sound.
            foreach (var sardine in sardines)
            {
                if (sardine.AddSardine())
                {
                    sardinesQuantity++;
                    audioManager.PlaySfxClip(tapClip);
                    break;
                }
            }

            // Later taps find the timer already active and do not restart it, so the first tap
            // fixes the window.
            if (!clickTimer.gameObject.activeInHierarchy)
            {
                clickTimer.gameObject.SetActive(true);
                clickTimer.InitTimer(clickTime, false);

                if (!gameController.EnableInstantCook)
                {
                    audioManager.PlaySfxClip(startClip);
                }
            }
        }
        else if (cooked && !overcooked)
        {
            // If the zone refuses, the skewer stays cooked and the overcook timer keeps running.
            if (espetoZone.AddEspetoToPlate(sardinesQuantity))
            {
                ClearEspeto();
            }
        }
        else if (overcooked)
        {
            ClearEspeto();
            OnGarbageEspeto();
        }
    }

    /// <summary>
    /// Closes the add window before cooking starts, so no sardine can be added during cooking.
    /// </summary>
    void OnClickTimerFinished()
    {
        canAddSardine = false;
        StartCookTimer();
    }

    /// <summary>
    /// Marks every sardine cooked and starts the overcook countdown. The instant cook marker shows
    /// only when that powerup is enabled.
    /// </summary>
    void OnCookTimerFinished()
    {
        cooked = true;

        foreach (var sardine in sardines)
        {
            sardine.CookSardine();
        }

        if (gameController.EnableInstantCook)
        {
            instantCook.SetActive(true);
        }

        audioManager.PlaySfxClip(cookedClip);
        StartOvercookTimer();
    }

    /// <summary>
    /// Burning leaves the skewer in place until a tap clears it.
    /// </summary>
    void OnOvercookTimerFinished()
    {
        overcooked = true;

        foreach (var sardine in sardines)
        {
            sardine.OvercookSardine();
        }
        OnBurnEspeto();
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
