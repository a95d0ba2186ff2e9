/*
 * Runs one dessert oven through idle, cooking, cooked and burnt states. In single mode, a click on
 * an idle oven calls EnableFurnace, which starts the cook timer. In multi-oven mode, clicks never
 * start cooking, so EnableFurnace must be called from outside. When the cook timer finishes, the
 * oven is marked cooked and the overcook timer starts; when that finishes, the oven is marked
 * burnt. Clicking a cooked oven places desserts and resets it, while clicking a burnt oven raises
 * OnGarbageDessert and resets it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DessertOven : MonoBehaviour, IPointerDownHandler
{
    #region Variables

    /// <summary>
    /// This  multicast delegate calls all elements on event
    /// </summary>
    public static event Action OnGarbageDessert = delegate { };
    public static event Action OnBurnDessert = delegate { };


    [Header("Timers")]
    [SerializeField] private Timer cookTimer;
    [SerializeField] private Timer overcookTimer;

    [Header("Power Ups")]
    [SerializeField] private GameObject instantCook;

    [Header("Graphics")]
    [SerializeField] private Dessert[] desserts;
    [SerializeField] private Image ovenImage;
    [SerializeField] private Sprite ovenOn;
    [SerializeField] private Sprite ovenOff;
    [SerializeField] private Sprite ovenOnNoBurn;
    [SerializeField] private Sprite ovenOffNoBurn;

    [Space]
    [SerializeField] private ParticleSystem overCookSmokeParticles;

    [Header("Audio")]
    [SerializeField] private AudioClip startClip;
    [SerializeField] private AudioClip finishClip;
    [SerializeField] private AudioClip openClip;

    /// <summary>
    /// enable, cooked and overcooked are reset together by ClearFurnace and DisableFurnace. cooked
    /// is set only by the cook timer, and overcooked only by the overcook timer.
    /// </summary>
    private bool enable;
    private bool cooked;
    private bool overcooked;
    private bool multiOven;
    /// <summary>
    /// Selects the no-burn oven sprites; NoBurn only ever sets it to true.
    /// </summary>
    private bool noBurn;
    /// <summary>
    /// Number of leading dessert slots in use; it must not exceed the length of the desserts array.
    /// </summary>
    private int maxDesserts;
    private float cookTime;
    private float overcookTime;
    private AudioManager audioManager;
    private GameController gameController;
    #endregion

    #region Properties
    internal bool Enable { get => enable; }
    #endregion

    #region Methods

    private void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;
        instantCook.SetActive(false);
        // Starting cleared hides every dessert slot and the smoke, whatever the scene had active.
        ClearFurnace();
        NoBurn();
    }

    private void OnEnable()
    {
        cookTimer.OnTimerFinish += OnCookTimerFinished;
        overcookTimer.OnTimerFinish += OnOvercookTimerFinished;
        // Unpausing rechecks the no-burn setting and redraws the oven.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnCookTimerFinished;
        overcookTimer.OnTimerFinish -= OnOvercookTimerFinished;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    private void ClearFurnace()
    {
        enable = false;
        cooked = false;
        overcooked = false;
        foreach (var dessert in desserts)
        {
            dessert.gameObject.SetActive(false);
        }
        overCookSmokeParticles.gameObject.SetActive(false);
    }

    private void AddDessert()
    {
        // Outside multi-oven mode, a cooked batch activates every slot up to maxDesserts at once.
        // In multi-oven mode, each batch fills only the first free slot.
        if (!multiOven)
        {
            AddMultipleDessert();
        }
        else
        {
            AddOneDessert();
        }
    }

    private bool CanAddDessert()
    {
        // True if any of the first maxDesserts slots is hidden. When all of them are shown, the
        // click does nothing and the overcook timer keeps running.
        bool canAdd = false;
        for (int i = 0; i < maxDesserts; i++)
        {
            if (!desserts[i].gameObject.activeSelf)
            {
                canAdd = true;
            }
        }
        return canAdd;
    }

    private void AddMultipleDessert()
    {
        if (CanAddDessert())
        {
            for (int i = 0; i < maxDesserts; i++)
            {
                desserts[i].gameObject.SetActive(true);
            }
            audioManager.PlaySfxClip(openClip);
            DisableFurnace();
        }
    }

    private void AddOneDessert()
    {
        if (CanAddDessert())
        {
            for (int i = 0; i < maxDesserts; i++)
            {
                if (!desserts[i].gameObject.activeSelf)
                {
                    desserts[i].gameObject.SetActive(true);
                    break;
                }
            }
            audioManager.PlaySfxClip(openClip);
            DisableFurnace();
        }
    }

    private void DisableFurnace()
    {
        // Unlike ClearFurnace, this leaves placed desserts visible and plays the overcook timer's
        // exit animation.
        enable = false;
        cooked = false;
        overcooked = false;
        overcookTimer.AnimOut();
        UpdateGraphics();
        overCookSmokeParticles.gameObject.SetActive(false);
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

    private void UpdateGraphics()
    {
        if (enable)
        {
            if (ovenImage != null)
            {
                if (!noBurn)
                {
                    ovenImage.sprite = ovenOn;
                }
                else
                {
                    ovenImage.sprite = ovenOnNoBurn;
                }
                // With no on sprite, the oven image is hidden while the oven is on and shown again
                // when it is off.
                if (ovenOn == null)
                {
                    ovenImage.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (ovenImage != null)
            {
                if (!noBurn)
                {
                    ovenImage.sprite = ovenOff;
                }
                else
                {
                    ovenImage.sprite = ovenOffNoBurn;
                }
                if (ovenOn == null)
                {
                    ovenImage.gameObject.SetActive(true);
                }
            }
        }

    }

    internal void EnableFurnace()
    {
        enable = true;
        StartCookTimer();
        UpdateGraphics();
        audioManager.PlaySfxClip(startClip);
    }

    internal void InitOven(ProductType productType, float cookTime, float overcookTime, int maxDesserts, int[] dessertPrice, bool multiOven = false)
    {
        this.cookTime = cookTime;
        this.overcookTime = overcookTime;
        this.maxDesserts = maxDesserts;
        this.multiOven = multiOven;

        foreach (var desser in desserts)
        {
            desser.InitDessert(productType, dessertPrice);
        }
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // Example: an idle single-mode oven starts cooking. An idle multi-oven one falls through
        // to the cooked check, which is false after a reset, so the click is ignored.
        if (!enable && !multiOven)
        {
            EnableFurnace();
        }
        else if (cooked)
        {
            if (!overcooked)
            {
                AddDessert();
            }
            else
            {
                // Burnt desserts are discarded rather than placed; Garbage subscribes to this
                // event.
                OnGarbageDessert();
                DisableFurnace();
            }
        }
    }

    private void OnCookTimerFinished()
    {
        cooked = true;
        // The instant-cook power-up appears only when GameController allows it.
        instantCook.SetActive(gameController.EnableInstantCook);
        audioManager.PlaySfxClip(finishClip);
        StartOvercookTimer();
    }

    private void OnOvercookTimerFinished()
    {
        overcooked = true;
        overCookSmokeParticles.gameObject.SetActive(true);
        // Smoke and OnBurnDessert mark the batch as burnt; the next click discards it.
        OnBurnDessert();
    }

    private void NoBurn()
    {
        if(GameController.Instance.EnableNoBurn)
        {
            noBurn = true;
        }
        UpdateGraphics();
    }
    #endregion
}
