/*
 * Runs one cheesecake oven as a small state machine driven by taps and two timers. The first tap
 * closes the door and starts the cook timer. When it ends the cake counts as cooked and the
 * overcook timer starts, and when that one ends too the cake burns and OnCheesecakeBurn fires.
 * Tapping a cooked cake fills the display slots and resets the oven, while tapping a burnt one
 * raises OnGarbageCheesecake and resets it. Both timers report to the same handler, which tells
 * them apart by the cooked flag.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CheeseCakeFurnace : MonoBehaviour, IPointerDownHandler {

    [Header("Timers")]
    [SerializeField] private Timer cookTimer = null;
    [SerializeField] private Timer overcookTimer = null;
    [Header("Graphics")]
    [SerializeField] private GameObject enablePanel = null;
    [SerializeField] private GameObject[] cheesecakes = null;
    [Space]
    [SerializeField] private GameObject cookingCheesecake = null;
    [SerializeField] private GameObject overcookCheesecake = null;
    [Space]
    [SerializeField] private ParticleSystem overcookParticles = null;
    [Space]
    [SerializeField] private ParticleSystem unlockParticles = null;
    [Header("Power Ups")]
    [SerializeField] private GameObject instantCook = null;
    [Space]
    [SerializeField] private Image furnace = null;
    [SerializeField] private Image closeDoor = null;
    [SerializeField] private Image openDoor = null;
    [Space]
    [SerializeField] private Sprite noBurnFurnace = null;
    [SerializeField] private Sprite noBurnCloseDoor = null;
    [SerializeField] private Sprite noBurnOpenDoor = null;
    [Header("Audio")]
    [SerializeField] private AudioClip startClip = null;
    [SerializeField] private AudioClip finishClip = null;
    [SerializeField] private AudioClip openClip = null;

    private bool enable = false;
    private bool cooked = false;
    private bool overcooked = false;
    private float cookTime;
    private float overcookTime;
    private AudioManager audioManager;
    private GameController gameController;
    private GameInterfaceManager gameInterfaceManager;

    void Start()
    {
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
        audioManager = AudioManager.Instance;

        // Level 0 turns the whole oven off before any timings are read, so the level-minus-one
        // lookups below never run with index -1.
        if (PlayerData.cheesecakeFurnaceLevel == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            if (!PlayerData.steakhouseCheesecakeFurnaceUnlock)
            {
                // On the first visit after unlocking, a coroutine plays the unlock particles after
                // a short delay and saves the unlock flag.
                StartCoroutine(WaitParticles());
            }
        }

        SteakhouseUpgradeSO upgrades = (SteakhouseUpgradeSO) gameController.CurrentUpgrades;
        // Timings come from the upgrade asset's per-level arrays, so level 1 reads index 0.
        cookTime = upgrades.CookTimeCheesecake[PlayerData.cheesecakeFurnaceLevel - 1];
        overcookTime = upgrades.OvercookTimeCheesecake[PlayerData.cheesecakeFurnaceLevel - 1];

        overcookParticles.gameObject.SetActive(false);
        instantCook.SetActive(false);

        NoBurn();
        ClearFurnace();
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

    private void ClearFurnace()
    {
        // Puts the oven in its idle state: door open, no cake inside and every display slot
        // hidden. DisableFurnace does the same reset but leaves the slots as they are.
        enable = false;
        cooked = false;
        overcooked = false;
        enablePanel.SetActive(false);
        closeDoor.gameObject.SetActive(false);
        openDoor.gameObject.SetActive(true);
        cookingCheesecake.SetActive(false);
        overcookCheesecake.SetActive(false);
        foreach(GameObject cheesecake in cheesecakes)
        {
            cheesecake.SetActive(false);
        }
        overcookParticles.Stop();
    }

    private void EnableFurnace()
    {
        // This guard stops a second tap from restarting the cook timer while a cake is already
        // inside.
        if (!enable)
        {
            enable = true;
            enablePanel.SetActive(true);
            closeDoor.gameObject.SetActive(true);
            openDoor.gameObject.SetActive(false);
            cookingCheesecake.SetActive(true);
            overcookCheesecake.SetActive(false);
            StartCookTimer();
        }
    }

    private void DisableFurnace()
    {
        enable = false;
        cooked = false;
        overcooked = false;
        enablePanel.SetActive(false);
        closeDoor.gameObject.SetActive(false);
        openDoor.gameObject.SetActive(true);
        cookingCheesecake.SetActive(false);
        overcookCheesecake.SetActive(false);
        // Besides resetting the flags and the door, this animates the overcook timer out and stops
        // the burn particles. Cakes already placed in the display slots stay visible.
        overcookTimer.AnimOut();
        overcookParticles.Stop();
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
    }

    private void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        bool enableAuxCheese = false;

        if (!enable) {
            EnableFurnace();
            audioManager.PlaySfxClip(startClip);
        }
        else
        {
            // A tap while the cake is still cooking matches neither branch and is ignored.
            if (cooked)
            {
                if (!overcooked)
                {
                    // Only the first cheesecakeFurnaceLevel slots count, so cheesecakes needs at
                    // least that many entries. If any of these slots is empty, all of them are
                    // filled and the oven resets. If they are all full, the tap does nothing and
                    // the cake stays in the oven.
                    for (int i = 0; i < PlayerData.cheesecakeFurnaceLevel; i++)
                    {
                        if (!cheesecakes[i].activeSelf)
                        {
                            enableAuxCheese = true;
                        }
                    }
                    if (enableAuxCheese)
                    {
                        for (int i = 0; i < PlayerData.cheesecakeFurnaceLevel; i++)
                        {
                            cheesecakes[i].SetActive(true);
                        }
                        audioManager.PlaySfxClip(openClip);
                        DisableFurnace();
                    }
                }
                else
                {
                    OnGarbageCheesecake.Invoke();
                    DisableFurnace();
                }
            }
        }
    }

    private void OnTimerFinished()
    {
        // The cooked flag tells which timer finished. False means the cook timer ended, so the
        // cake is marked cooked and the overcook timer begins. True means the overcook timer
        // ended, so the cake burns.
        if (!cooked)
        {
            cooked = true;
            // The instant-cook marker is shown only while that power-up is on.
            instantCook.SetActive(gameController.EnableInstantCook);
            audioManager.PlaySfxClip(finishClip);
            StartOvercookTimer();
        }
        else
        {
            overcooked = true;
            cookingCheesecake.SetActive(false);
            overcookCheesecake.SetActive(true);
            overcookParticles.gameObject.SetActive(true);
            overcookParticles.Play();
            OnCheesecakeBurn.Invoke();
        }
    }

    private void NoBurn()
    {
        if (GameController.Instance.EnableNoBurn)
        {
            furnace.sprite = noBurnFurnace;
            closeDoor.sprite = noBurnCloseDoor;
            openDoor.sprite = noBurnOpenDoor;
        }
    }

    private IEnumerator WaitParticles()
    {
        // The 0.25 second wait delays the unlock particles and sound slightly after the scene
        // starts.
        yield return new WaitForSeconds(0.25f);
        unlockParticles.gameObject.SetActive(true);
        unlockParticles.Play();
        PlayerData.steakhouseCheesecakeFurnaceUnlock = true;
        gameInterfaceManager.PlayNewElementSound();
    }

    /// <summary>
    /// Both events start with an empty delegate, so Invoke works even when nothing is subscribed.
    /// </summary>
    public static event Action OnGarbageCheesecake = delegate { };
    public static event Action OnCheesecakeBurn = delegate { };
}
