/*
 * Runs a cooking station that, when pressed, starts a cook timer and fills idle plates when it
 * finishes. A press is ignored while cooking, so the timer cannot be restarted mid-cook. The
 * finish callback fills plates and clears the flag, which lets the next press start again.
 * InitBasicZone must run first to set the cook time, the quantity and which plates are visible.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BasicZone : MonoBehaviour, IPointerDownHandler
{
    #region Variables

    [SerializeField] private Animator animator;
    [SerializeField] private BasicPlate[] plates;

    [Header("Timers")]
    [SerializeField] private Timer cookTimer;

    [Header("Audio")]
    [SerializeField] private AudioClip enableClip;

    private float cookTime;
    private int quantity;
    private bool enable;

    private AudioManager audioManager;
    #endregion

    #region Methods

    private void Start()
    {
        audioManager = AudioManager.Instance;
        enable = false;
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled zone from reacting to
        // its timer.
        cookTimer.OnTimerFinish += OnCooktimerFinished;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnCooktimerFinished;
    }

    private void EnablePlate()
    {
        int filledCount = 0;
        foreach (var plate in plates)
        {
            // filledCount limits filling to quantity. Plates that are hidden or already full are
            // skipped, so fewer than quantity may be filled.
            if (!plate.Enable && plate.gameObject.activeInHierarchy && filledCount < quantity)
            {
                plate.EnablePlate();
                filledCount++;
            }
        }
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        animator.SetBool("Enable", true);
        audioManager.PlaySfxClip(enableClip);
    }

    internal virtual void InitBasicZone(ProductType productType, float cookTime, int price, int quantity)
    {
        this.cookTime = cookTime;
        this.quantity = quantity;

        for (int i = 0; i < plates.Length; i++)
        {
            plates[i].InitPlate(productType, price);
            // Only the first quantity plates stay visible: with three plates and quantity 2,
            // plates 0 and 1 show and plate 2 hides.
            plates[i].gameObject.SetActive(i < quantity);
        }
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        // The flag is cleared only when the cook timer finishes, so presses during cooking do
        // nothing.
        if (!enable)
        {
            StartCookTimer();
            enable = true;
        }
    }

    private void OnCooktimerFinished()
    {
        EnablePlate();
        enable = false;
        animator.SetBool("Enable", false);
    }

    #endregion


}
