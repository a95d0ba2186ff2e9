/*
 * Runs the gazpacho bowl that refills several plates at once. Start disables the whole bowl when
 * gazpachoBowlLevel is zero. Otherwise it reads the refill time for that level, keeps as many
 * plates active as the level, and shows the garrison dispenser only with a nonzero garrison level.
 * Pressing the bowl starts a CookTimer when the bowl is idle and a plate is empty, and when the
 * timer finishes every active plate gets gazpacho. Garrison clicks and zone clicks go to the first
 * plate that accepts them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class GazpachoBowl : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] CookTimer gazpachoBowlTimer;
    [SerializeField] GameObject instantCook;
    [SerializeField] GazpachoPlate[] gazpachoPlates;

    [Header("Animation")]
    [SerializeField] Animator bowlAnimator;
    [SerializeField] Animator garrisonAnimator;

    [Header("Audio")]
    [SerializeField] AudioClip startClip;
    [SerializeField] AudioClip serveClip;
    [SerializeField] AudioClip garrisonClip;

    /// <summary>
    /// Refill duration passed to the timer, taken from the upgrade table at index gazpachoBowlLevel
    /// - 1.
    /// </summary>
    float cookTime;

    /// <summary>
    /// True while a refill timer runs, which blocks a second refill.
    /// </summary>
    bool gazpachoBowlRefill;

    GameController gameController;
    AudioManager audioManager;

    private void Awake()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;
    }

    private void Start()
    {
        if(PlayerData.gazpachoBowlLevel == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        EspetosUpgradeSO espetosUpgrade = (EspetosUpgradeSO)gameController.CurrentUpgrades;

        cookTime = espetosUpgrade.RefillTimeGazpacho[PlayerData.gazpachoBowlLevel - 1];

        for (int i = 0; i < gazpachoPlates.Length; i++)
        {
            gazpachoPlates[i].gameObject.SetActive(i < PlayerData.gazpachoBowlLevel);
        }

        garrisonAnimator.gameObject.SetActive(PlayerData.gazpachoGarrisonLevel!=0);
        
        gazpachoBowlTimer.gameObject.SetActive(false);
        instantCook.SetActive(false);
    }

    /// <summary>
    /// Subscribed in OnEnable and removed in OnDisable, so disabling the bowl in Start also drops
    /// the timer callback.
    /// </summary>
    private void OnEnable()
    {
        gazpachoBowlTimer.OnTimerFinish += OnTimerFinished;
    }

    private void OnDisable()
    {
        gazpachoBowlTimer.OnTimerFinish -= OnTimerFinished;
    }

    private void InitBowl()
    {
        gazpachoBowlRefill = true;
        bowlAnimator.SetBool("Enable", true);
        gazpachoBowlTimer.gameObject.SetActive(true);

        gazpachoBowlTimer.InitTimer(cookTime, false);
        // With instant cook on, the start sound is skipped.
        if(!gameController.EnableInstantCook) audioManager.PlaySfxClip(startClip);
    }

    private void AddGazpacho()
    {
        // Only the first gazpachoBowlLevel plates are filled, matching the plates kept active in
        // Start. Plates that are already full ignore the call.
        for (int i = 0; i < PlayerData.gazpachoBowlLevel; i++)
        {
            gazpachoPlates[i].AddGazpacho();
        }

        audioManager.PlaySfxClip(serveClip);
    }

    private void AddGarrison()
    {
        foreach (GazpachoPlate plate in gazpachoPlates)
        {
            // Inactive or unfilled plates return true here, so the garrison goes to the first
            // plate showing full gazpacho.
            if(!plate.AddGarrison())
            {
                garrisonAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(garrisonClip);
                break;
            }
        }
    }

    private void OnTimerFinished()
    {
        gazpachoBowlRefill = false;
        if (gameController.EnableInstantCook) instantCook.SetActive(true);
        bowlAnimator.SetBool("Enable", false);
        AddGazpacho();
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        bool isEmpty = false;

        // Example: at level 2, with plate 0 filled and plate 1 empty, a press starts a refill.
        // With both plates filled, nothing happens.
        for (int i = 0; i < PlayerData.gazpachoBowlLevel; i++)
        {
            if(gazpachoPlates[i].ProductElements.Count == 0)
            {
                isEmpty = true;
                break;
            }
        }

        if (!gazpachoBowlRefill && isEmpty)
        {
            InitBowl();
        }
    }

    public void OnGarrisonClick()
    {
        AddGarrison();
    }

    public void OnClickGazpachoZone()
    {
        // Tries plates in order and stops at the first one that sells.
        for (int i = 0; i < gazpachoPlates.Length; i++)
        {
            if (gazpachoPlates[i].SellGazpacho())
                break;
        }
    }
}
