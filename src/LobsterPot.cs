/*
 * One pot on the lobster station. LobsterZone drops a lobster in, then a cook timer runs, followed
 * by an overcook timer after which the lobster burns. Tapping a cooked lobster tries to move it to
 * a plate through LobsterZone and empties the pot only if a plate took it. Tapping a burnt lobster
 * empties the pot and raises OnGarbageLobsterPot. The LobsterZone property must be set before the
 * pot is tapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LobsterPot : MonoBehaviour
{

    [Header("Timers")]
    [SerializeField] private Timer cookTimer = null;
    [SerializeField] private Timer overcookTimer = null;
    [Header("Food")]
    [SerializeField] private GameObject overcookedPot = null;
    [Header("Power Ups")]
    [SerializeField] private GameObject instantCook = null;
    [Space]
    [SerializeField] private Image emptyPot = null;
    [SerializeField] private Image cookedPot = null;
    [SerializeField] private Image hob = null;
    [Space]
    [SerializeField] private Sprite noBurnEmptyPot = null;
    [SerializeField] private Sprite noBurnCookedPot = null;
    [SerializeField] private Sprite noBurnHob = null;
    [Header("Audio")]
    [SerializeField] private AudioClip boilingSound = null;

    private bool enable;
    private bool cooked;
    private bool overcooked;
    private float cookTime;
    private float overcookTime;
    public static event Action OnGarbageLobsterPot = delegate { };
    public static event Action OnBurnLobsterPot = delegate { };
    private AudioManager audioManager;
    private GameController gameController;
    private LobsterZone lobsterZone;

    public bool Enable { get { return enable; } }
    public LobsterZone LobsterZone { set { lobsterZone = value; } }

    void Start()
    {
        audioManager = AudioManager.Instance;
        gameController = GameController.Instance;

        // At level 0 the pot skips its setup, so the timings stay 0 and ClearPot is not called.
        if (PlayerData.lobsterPotLevel == 0)
        {
            return;
        }

        SteakhouseUpgradeSO upgrades = (SteakhouseUpgradeSO)gameController.CurrentUpgrades;
        cookTime = upgrades.CookTimeLobster[PlayerData.lobsterPotLevel - 1];
        overcookTime = upgrades.OvercookTimeLobster[PlayerData.lobsterPotLevel - 1];

        instantCook.SetActive(false);

        NoBurn();
        ClearPot();
    }

    private void OnEnable()
    {
        cookTimer.OnTimerFinish += OnTimerFinished;
        overcookTimer.OnTimerFinish += OnTimerFinished;
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
        overcookTimer.OnTimerFinish -= OnTimerFinished;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    private void ClearPot()
    {
        enable = false;
        cooked = false;
        overcooked = false;
        emptyPot.gameObject.SetActive(true);
        cookedPot.gameObject.SetActive(false);
        overcookedPot.SetActive(false);
        cookTimer.gameObject.SetActive(false);
        // Both timer objects are hidden so an empty pot shows no countdown.
        overcookTimer.gameObject.SetActive(false);
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        if (!gameController.EnableInstantCook) audioManager.PlaySfxClip(boilingSound);
    }

    private void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    public void AddLobster()
    {
        // There is no check here for a pot already in use. LobsterZone only calls this on pots
        // whose Enable is false.
        enable = true;
        emptyPot.gameObject.SetActive(false);
        cookedPot.gameObject.SetActive(true);
        StartCookTimer();
    }

    public void OnClickLobsterPot()
    {
        // Taps on an empty pot, or while the lobster is still cooking, match neither branch and
        // are ignored.
        if (cooked && !overcooked)
        {
            // If every plate refuses, the cooked lobster stays in the pot.
            if (lobsterZone.AddLobsterToPlate()) ClearPot();
        }
        else if (overcooked)
        {
            ClearPot();
            OnGarbageLobsterPot.Invoke();
        }
    }

    private void OnTimerFinished()
    {
        // One handler serves both timers. If cooked is false, the cook timer ended, so the lobster
        // is ready and the overcook countdown starts. Otherwise the overcook timer ended and the
        // lobster burns.
        if (!cooked)
        {
            cooked = true;
            if (gameController.EnableInstantCook)
            {
                instantCook.SetActive(true);
            }
            StartOvercookTimer();
        }
        else
        {
            overcooked = true;
            cookedPot.gameObject.SetActive(false);
            overcookedPot.SetActive(true);
            OnBurnLobsterPot.Invoke();
        }
    }

    private void NoBurn()
    {
        if (GameController.Instance.EnableNoBurn)
        {
            emptyPot.sprite = noBurnEmptyPot;
            cookedPot.sprite = noBurnCookedPot;
            hob.sprite = noBurnHob;
        }
    }

}
