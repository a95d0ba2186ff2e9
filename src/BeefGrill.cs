/*
 * Runs one grill slot through empty, raw, cooked and burnt states. AddBeef shows raw meat and
 * starts the cook timer. When that timer ends, OnTimerFinished swaps to cooked meat and starts the
 * overcook timer, and when the second timer ends the meat burns and OnBurnBeefGrill fires. A click
 * on cooked meat hands it to the assigned BeefZone, while a click on burnt meat empties the grill
 * and fires OnGarbageBeefGrill. Cook and overcook durations come from the steakhouse upgrade
 * tables at the player's grill level.
 */
using System;
using UnityEngine;

public class BeefGrill : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField] private Timer cookTimer;
    [SerializeField] private Timer overcookTimer;
    [SerializeField] private GameObject instantCook;

    [Header("Food")]
    [SerializeField] private GameObject rawBeef;
    [SerializeField] private GameObject cookedBeef;
    [SerializeField] private GameObject overcookedBeef;

    [Header("Audio")]
    [SerializeField] private AudioClip grillSound;

    /// <summary>
    /// Both events start with an empty handler, so they can be raised without a null check even
    /// when nobody subscribes.
    /// </summary>
    public static event Action OnGarbageBeefGrill = () => { };
    public static event Action OnBurnBeefGrill = () => { };

    bool enable;
    bool cooked;
    bool overcooked;
    float cookTime;
    float overcookTime;

    AudioManager audioManager;
    GameController gameController;
    BeefZone beefZone;

    public bool Enable => enable;

    /// <summary>
    /// Must be set before cooked meat is clicked, since OnClickBeefGrill calls into it.
    /// </summary>
    public BeefZone BeefZone { set => beefZone = value; }

    private void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;

        SteakhouseUpgradeSO steakhouseUpgradeSO = (SteakhouseUpgradeSO)gameController.CurrentUpgrades;
        // Grill levels start at 1, so level 1 reads index 0 of each table.
        cookTime = steakhouseUpgradeSO.CookTimeBeefGrill[PlayerData.beefGrillLevel - 1];
        overcookTime = steakhouseUpgradeSO.OvercookTimeBeefGrill[PlayerData.beefGrillLevel - 1];

        instantCook.SetActive(false);

        ClearGrill();
    }

    private void OnEnable()
    {
        // Both timers report to one handler; the cooked flag tells which of them finished.
        cookTimer.OnTimerFinish += OnTimerFinished;
        overcookTimer.OnTimerFinish += OnTimerFinished;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
        overcookTimer.OnTimerFinish -= OnTimerFinished;
    }

    private void ClearGrill()
    {
        enable = false;
        cooked = false;
        overcooked = false;

        rawBeef.SetActive(false);
        cookedBeef.SetActive(false);
        overcookedBeef.SetActive(false);
        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime);

        // In instant-cook mode only the grill sound is skipped; the timer still starts.
        if (gameController.EnableInstantCook == false)
        {
            audioManager.PlaySfxClip(grillSound);
        }
    }

    private void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime);
    }

    public void AddBeef()
    {
        enable = true;
        rawBeef.SetActive(true);
        StartCookTimer();
    }

    public void OnClickBeefGrill()
    {
        // Raw meat matches neither branch, so clicks are ignored until the first timer ends. If
        // the zone refuses the meat, the grill keeps it.
        if (cooked && overcooked == false)
        {
            if (beefZone.AddBeefToPlate())
            {
                ClearGrill();
            }
        }
        else if (overcooked)
        {
            ClearGrill();
            OnGarbageBeefGrill();
        }
    }

    private void OnTimerFinished()
    {
        // A timer end after cooked is already set means the overcook timer ran out.
        if (cooked == false)
        {
            cooked = true;
            rawBeef.SetActive(false);
            cookedBeef.SetActive(true);

            if (gameController.EnableInstantCook)
            {
                instantCook.SetActive(true);
            }

            StartOvercookTimer();
        }
        else
        {
            overcooked = true;
            cookedBeef.SetActive(false);
            overcookedBeef.SetActive(true);

            OnBurnBeefGrill();
        }
    }
}
