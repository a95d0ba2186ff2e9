/*
 * Runs the bread station: a press starts one cook timer, its finish shows up to
 * PlayerData.cocidoBread hidden breads, and OnAddBread hands the last visible bread to the fryer
 * zone. InitZone must run first, since it hides every bread and sets cookTime. The enable flag
 * blocks a second timer until the finish event clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class BreadZone : MonoBehaviour, IPointerDownHandler
{
    // Scripts
    [SerializeField] private FryerZone fryerZone;

    // Animator
    [SerializeField] private Animator basket;
    [SerializeField] private Animator bread;

    [SerializeField] private GameObject[] breads;

    private AudioManager audioManager;
    private GameController gameController;

    [Header("Timers")]
    [SerializeField] private Timer cookTimer;

    [Header("Audio")]
    [SerializeField] private AudioClip breadClip;

    private float cookTime;

    private bool enable;

    private void Start()
    {
        audioManager = AudioManager.Instance;
        gameController = GameController.Instance;

    }

    private void OnEnable()
    {
        // Subscritions
        cookTimer.OnTimerFinish += OnCooktimerFinished;
    }

    private void OnDisable()
    {
        // Subscritions
        cookTimer.OnTimerFinish -= OnCooktimerFinished;
    }


    /// <summary>
    /// Shows at most cocidoBread inactive breads in array order; e.g. with cocidoBread 2 and slots
    /// [off, on, off, off], slots 0 and 2 are shown and slot 3 stays hidden.
    /// </summary>
    private void EnableBread()
    {
        int exit = 0;
        foreach (var item in breads)
        {
            if (!item.activeInHierarchy && exit < PlayerData.cocidoBread)
            {
                item.SetActive(true);
                exit++;
            } 
        }
    }

    private void StartCookTimer()
    {
        // Timer
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);
        bread.SetBool("Enable",true);
        // Audio
        if(!gameController.EnableInstantCook)
            audioManager.PlaySfxClip(breadClip);
    }

    /// <summary>
    /// Hides every bread and reads cookTime at index cocidoBread - 1, as levels start at 1, so
    /// level 1 reads the first entry.
    /// </summary>
    internal void InitZone()
    {
        // Ref
        CocidoUpgradeSO cocidoUpgrade = (CocidoUpgradeSO)GameController.Instance.CurrentUpgrades;
        enable = false;
        foreach (var item in breads)
        {
            item.SetActive(false);
        }

        // Init values
        cookTime = cocidoUpgrade.CookTimeBread[PlayerData.cocidoBread - 1];
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        if (!enable)
        {
            StartCookTimer();
            enable = true;
        }
    }

    public void OnAddBread()
    {
        // Scans from the end so the highest-index visible bread goes first; a bread is hidden only
        // when the fryer accepts it, and if none is handed over by index 0 the basket plays its
        // AddElement trigger.
        for (int i = breads.Length - 1; i >= 0; i--)
        {
            if (breads[i].activeInHierarchy && fryerZone.AddIngredient(1))
            {
                breads[i].SetActive(false);
                break;
            }
            if (i == 0)
                basket.SetTrigger("AddElement");
        }

    }

    // Events
    private void OnCooktimerFinished()
    {
        EnableBread();
        enable = false;
        bread.SetBool("Enable", false);
    }

}
