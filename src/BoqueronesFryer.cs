/*
 * Runs one fryer station as a small state machine held in three flags. A boquerones tap starts a
 * batch and the cook timer. When the cook timer ends the overcook timer runs, and when that ends
 * the batch burns. A fryer tap on a cooked batch hands a portion to each unlocked plate, while a
 * tap on a burnt batch empties the fryer and raises OnGarbageFryer. Start reads the cook times for
 * the current fryer level, and at level zero it switches the whole station off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BoqueronesFryer : MonoBehaviour
{
    [SerializeField] CookTimer cookTimer = null;
    [SerializeField] OvercookTimer overcookTimer = null;
    /// <summary>
    /// Only the first boqueronesFryerLevel plates are used, so the array needs at least that many
    /// entries.
    /// </summary>
    [SerializeField] BoqueronesPlate[] boqueronesPlates = null;

    [Header("Graphics")]
    [SerializeField] Sprite fryerOff = null;
    [SerializeField] Sprite fryerOn = null;
    [SerializeField] Sprite fryerBurn = null;

    [Header("PowerUps")]
    [SerializeField] GameObject instantCook = null;
    [SerializeField] GameObject noBurn = null;

    [Header("Animation")]
    [SerializeField] Animator boqueronesAnimator = null;
    [SerializeField] Animator garrisonAnimator = null;

    [Header("Particles")]
    [SerializeField] ParticleSystem fryerParticles = null;
    [SerializeField] ParticleSystem cookParticles = null;
    [SerializeField] ParticleSystem burnParticles = null;
    
    [Header("Audio")]
    [SerializeField] AudioClip fryerSound = null;
    [SerializeField] AudioClip garrisonSound = null;

    float cookTime;
    float overcookTime;

    /// <summary>
    /// boqueronesFryerCooking blocks a new batch until ClearFryer runs. cooked and overCooked are
    /// set by the two timers and only ClearFryer resets them, so a burnt batch still has cooked
    /// true.
    /// </summary>
    bool boqueronesFryerCooking;
    bool cooked;
    bool overCooked;

    GameController gameController = null;
    AudioManager audioManager = null;

    Image image;

    #region Actions
    /// <summary>
    /// Both events start with an empty delegate, so raising them with no subscribers does not
    /// throw.
    /// </summary>
    public static event Action OnGarbageFryer = delegate { };
    public static event Action OnBurnFryer = delegate { };
    #endregion

    void Awake()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;
        image = GetComponent<Image>();
    }

    void Start()
    {
        // Level zero means the fryer is not unlocked; deactivating the object also runs OnDisable,
        // which removes the timer handlers.
        if (PlayerData.boqueronesFryerLevel == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            // The cast throws InvalidCastException unless the current upgrades are an
            // EspetosUpgradeSO. Both time tables are indexed by level minus one, so level 2 reads
            // index 1.
            var upgrades = (EspetosUpgradeSO)gameController.CurrentUpgrades;

            //Getting Current Times
            cookTime = upgrades.CookTimeBoquerones[PlayerData.boqueronesFryerLevel - 1];
            overcookTime = upgrades.OvercookTimeBoquerones[PlayerData.boqueronesFryerLevel - 1];

            //Unlock Plates
            for (int i = 0; i < boqueronesPlates.Length; i++)
            {
                // With level 2 and three plates, plates 0 and 1 are shown and plate 2 is hidden.
                boqueronesPlates[i].gameObject.SetActive(i < PlayerData.boqueronesFryerLevel);
            }

            //Unlock Garrison
            garrisonAnimator.gameObject.SetActive(PlayerData.boqueronesSaladLevel != 0);

            //Deactivate Timers
            cookTimer.gameObject.SetActive(false);
            overcookTimer.gameObject.SetActive(false);

            //Deactivate Powerup
            instantCook.SetActive(false);

            //Clear Fryer
            ClearFryer();
            NoBurn();
        }
    }

    void OnEnable()
    {
        cookTimer.OnTimerFinish += OnCookTimerFinish;
        overcookTimer.OnTimerFinish += OnOvercookTimerFinish;
        // The unpause handler re-applies the no-burn marker; because the event is static,
        // OnDisable has to remove it again.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnCookTimerFinish;
        overcookTimer.OnTimerFinish -= OnOvercookTimerFinish;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    /// <summary>
    /// Returns the station to idle: flags off, idle sprite, all particles stopped and hidden, and
    /// both timers hidden.
    /// </summary>
    void ClearFryer()
    {
        cooked = false;
        overCooked = false;
        boqueronesFryerCooking = false;

        image.sprite = fryerOff;

        fryerParticles.gameObject.SetActive(false);
        fryerParticles.Stop();
        cookParticles.gameObject.SetActive(false);
        cookParticles.Stop();
        burnParticles.gameObject.SetActive(false);
        burnParticles.Stop();

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
    }

    void InitFryer()
    {
        boqueronesFryerCooking = true;

        image.sprite = fryerOn;

        fryerParticles.gameObject.SetActive(true);
        fryerParticles.Play();
        cookParticles.gameObject.SetActive(true);
        cookParticles.Play();

        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);

        // The start sound is skipped while instant cook is on.
        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(fryerSound);
        }
    }

    /// <summary>
    /// Gives one portion to each unlocked plate in order. If every plate accepts, the fryer stays
    /// cooked and can serve again. If any plate refuses, the batch is dropped once the loop ends.
    /// Example: at level 2, plate 0 accepts and plate 1 is full, so garbage becomes true and the
    /// fryer clears.
    /// </summary>
    void AddBoquerones()
    {
        bool garbage = false;

        for (int i = 0; i < PlayerData.boqueronesFryerLevel; i++)
        {
            if (!boqueronesPlates[i].AddBoquerones())
            {
                if (!garbage) //Get In Only One Time
                {
                    garbage = true;
                }
            }
        }
        if (garbage)
        {
            ClearFryer();
        }
    }

    /// <summary>
    /// Tries every plate in the array, unlocked or not. At the first plate that refuses, the
    /// garrison animation and sound play, and the plates after it are not tried.
    /// </summary>
    void AddSalad()
    {
        foreach (var item in boqueronesPlates)
        {
            if (!item.AddSalad())
            {
                garrisonAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(garrisonSound);
                break;
            }
        }
    }

    /// <summary>
    /// Taps while idle or still cooking match no branch and do nothing. overCooked is checked
    /// because cooked stays true after burning.
    /// </summary>
    public void OnFryerClick()
    {
        if (cooked && !overCooked)
        {
            AddBoquerones();
        }
        else if (overCooked)
        {
            ClearFryer();
            OnGarbageFryer();
        }
    }

    public void OnBoqueronesClick()
    {
        // Ignored while a batch is in progress.
        if (!boqueronesFryerCooking)
        {
            boqueronesAnimator.SetTrigger("Click");
            InitFryer();
        }
    }

    public void OnSaladClick()
    {
        AddSalad();
    }

    /// <summary>
    /// The cook timer is swapped for the overcook timer, whose finish burns the batch.
    /// </summary>
    void OnCookTimerFinish()
    {
        cooked = true;

        if (gameController.EnableInstantCook)
        {
            instantCook.SetActive(true);
        }

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(overcookTime, false);
    }

    /// <summary>
    /// Burning does not clear the fryer; it waits for a fryer tap, which clears it and raises
    /// OnGarbageFryer.
    /// </summary>
    void OnOvercookTimerFinish()
    {
        overCooked = true;
        
        image.sprite = fryerBurn;
        cookParticles.Stop();
        burnParticles.gameObject.SetActive(true);
        burnParticles.Play();

        overcookTimer.gameObject.SetActive(false);
        OnBurnFryer();
    }

    /// <summary>
    /// Only ever activates the no-burn marker; it is called at Start and on every unpause.
    /// </summary>
    void NoBurn()
    {
        if (GameController.Instance.EnableNoBurn)
        {
            noBurn.SetActive(true);
        }
    }
}
