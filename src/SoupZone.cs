/*
 * Runs the soup station: a press fills the pot and starts a cook timer, and when the timer
 * finishes the pot empties and as many soup plates appear as the pot level. Start reads PlayerData
 * and the upgrades to hide the zone or garnish, set the cook time and reset the pot, while
 * OnEnable and OnDisable tie the timer's finish event to OnTimerFinished. The enable flag links
 * the press to the timer callback so only one cook runs at a time.
 */
using UnityEngine;

public class SoupZone : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField] private Timer cookTimer = default;
    [SerializeField] private GameObject instantCook = default;

    [Header("Graphics")]
    [SerializeField] private Animator soupIngredientsAnimator = default;
    [SerializeField] private GameObject emptyPot = default;
    [SerializeField] private GameObject fullPot = default;
    [SerializeField] private GameObject soupGarrison = default;
    [SerializeField] private SoupPlate[] soups = default;

    [Header("Audio")]
    [SerializeField] private AudioClip cookClip = default;
    [SerializeField] private AudioClip finishClip = default;
    [SerializeField] private AudioClip garrisonClip = default;

    /// <summary>
    /// True from the moment ingredients go in until the timer finishes; while true, further presses
    /// are ignored.
    /// </summary>
    private bool enable;
    private float cookTime;

    private AudioManager audioManager;
    private GameController gameController;
    private GameInterfaceManager gameInterfaceManager;
    private Animator soupGarrisonAnimator;

    void Start()
    {
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
        audioManager = AudioManager.Instance;

        // A pot level of 0 hides the whole zone; deactivating it also runs OnDisable, which
        // removes the timer handler.
        if (PlayerData.soupPotLevel == 0)
            gameObject.SetActive(false);
        
        else
        {
            if (PlayerData.soupGarrisonLevel == 0)
                soupGarrison.SetActive(false);
            
            else
            {
                soupGarrisonAnimator = soupGarrison.GetComponent<Animator>();

                // The unlock animation and sound play once; setting the flag stops them on later
                // Start calls while it stays true.
                if (!PlayerData.steakhouseSoupIngredientsUnlock)
                {
                    soupGarrisonAnimator.SetTrigger("FirstTime");
                    gameInterfaceManager.PlayNewElementSound();
                    PlayerData.steakhouseSoupIngredientsUnlock = true;
                }
            }

            SteakhouseUpgradeSO steakhouseUpgrades = (SteakhouseUpgradeSO)gameController.CurrentUpgrades;
            // Levels start at 1 and the array at 0, so pot level 2 reads CookTimeSoup[1].
            cookTime = steakhouseUpgrades.CookTimeSoup[PlayerData.soupPotLevel - 1];
            instantCook.SetActive(false);
            ClearPot();
        }
    }

    /// <summary>
    /// OnEnable runs before Start, so the handler is attached before the timer can be started.
    /// </summary>
    private void OnEnable()
    {
        cookTimer.OnTimerFinish += OnTimerFinished;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnTimerFinished;
    }

    private void ClearPot()
    {
        enable = false;
        emptyPot.SetActive(true);
        fullPot.SetActive(false);
        cookTimer.gameObject.SetActive(false);

        foreach (SoupPlate soup in soups)
            soup.gameObject.SetActive(false);
    }

    private void AddIngredientsToPot()
    {
        if (!enable)
        {
            enable = true;
            emptyPot.SetActive(false);
            fullPot.SetActive(true);
            soupIngredientsAnimator.SetTrigger("Click");
            StartCookTimer();
        }
    }

    private void AddGarrisonToSoup()
    {
        // Plates are tried in array order and hidden ones are skipped; the garnish animation and
        // sound play only when AddGarrison returns false.
        foreach(SoupPlate soup in soups)
        {
            if (soup.gameObject.activeSelf)
            {
                //Hay que poner la Garnish en al menos uno
                if (!soup.AddGarrison())
                {
                    soupGarrisonAnimator.SetTrigger("Click");
                    audioManager.PlaySfxClip(garrisonClip);
                    break; //break para que solo se pueda poner en uno, sino en los tres.
                }
            }
        }
    }

    private void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);

        // The cook sound is skipped when instant cooking is on.
        if (!gameController.EnableInstantCook)
            audioManager.PlaySfxClip(cookClip);
    }

    public void OnAddIngredientsToPot()
    {
        AddIngredientsToPot();
    }

    public void OnAddGarrisonToSoup()
    {
        AddGarrisonToSoup();
    }

    private void OnTimerFinished()
    {
        enable = false;
        emptyPot.SetActive(true);
        fullPot.SetActive(false);
        audioManager.PlaySfxClip(finishClip);

        if (gameController.EnableInstantCook)
            instantCook.SetActive(true);

        // Shows the first soupPotLevel plates, e.g. level 2 shows soups[0] and soups[1]; plates
        // already shown stay active.
        for (int i = 0; i < PlayerData.soupPotLevel; i++)
            soups[i].gameObject.SetActive(true);
    }
}
