/*
 * Runs a fryer that cooks one batch per click and then shows potato portions in a holder. A click
 * while idle sets fryerCooking and starts the particles, the timer and the sound. The timer's
 * finish clears the flag, stops the particles and shows the first maxPotatoes holder elements. The
 * fryer level sets both the portion count and, minus one, the cook time; level zero hides the
 * fryer.
 */
using UnityEngine;

public class PotatoFryer : MonoBehaviour
{
    [SerializeField]
    private Animator fryerAnimator;
    [SerializeField]
    private Timer fryerTimer;
    [SerializeField]
    private GameObject instantCook;
    [SerializeField]
    private Holder potatoHolder;
    [SerializeField]
    private ParticleSystem particles;
    [SerializeField]
    private ParticleSystem fryerParticles;

    [Header("Audio")]
    [SerializeField]
    private AudioClip fryerSound;

    private float cookTime;
    private int maxPotatoes;

    private bool fryerCooking;

    private AudioManager audioManager;
    private GameController gameController;
    private GameInterfaceManager gameInterfaceManager;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
    }

    private void Start()
    {
        maxPotatoes = PlayerData.fryerPotatoLevel;

        // Returns before the upgrade lookup, so level zero never indexes the table.
        if (maxPotatoes == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        BurgerUpgradesSO upgrades = (BurgerUpgradesSO) gameController.CurrentUpgrades;

        cookTime = upgrades.CookTimePotatoesFryer[PlayerData.fryerPotatoLevel - 1];

        // Every portion starts hidden, including those past the level.
        foreach (Transform potato in potatoHolder.HolderElements)
        {
            potato.gameObject.SetActive(false);
        }

        if (!PlayerData.burgerFryerUnlock)
        {
            fryerAnimator.SetTrigger("FirstTime");
            PlayerData.burgerFryerUnlock = true;
            gameInterfaceManager.PlayNewElementSound();
        }

        fryerTimer.gameObject.SetActive(false);
        instantCook.SetActive(false);
        particles.gameObject.SetActive(false);
        particles.Stop();
        fryerParticles.gameObject.SetActive(false);
        fryerParticles.Stop();
    }

    private void OnEnable()
    {
        fryerTimer.OnTimerFinish += OnTimerFinished;
    }

    private void OnDisable()
    {
        fryerTimer.OnTimerFinish -= OnTimerFinished;
    }

    private void InitFryer()
    {
        fryerCooking = true;
        particles.gameObject.SetActive(true);
        particles.Play();
        fryerParticles.gameObject.SetActive(true);
        fryerParticles.Play();
        fryerTimer.gameObject.SetActive(true);
        fryerTimer.InitTimer(cookTime);
        // The sound is skipped when instant cook is on.
        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(fryerSound);
        }
    }

    private void AddPotatoes()
    {
        // Example: level 3 shows elements 0 to 2; elements already shown are just set active
        // again.
        for (int i = 0; i < maxPotatoes; i++)
        {
            potatoHolder.HolderElements[i].gameObject.SetActive(true);
        }
    }

    private void OnTimerFinished()
    {
        fryerCooking = false;
        if (gameController.EnableInstantCook)
        {
            instantCook.SetActive(true);
        }
        particles.gameObject.SetActive(false);
        particles.Stop();
        fryerParticles.gameObject.SetActive(false);
        fryerParticles.Stop();
        AddPotatoes();
    }

    public void OnFryerClick()
    {
        // Clicks during cooking are ignored. A new batch can start once the timer finishes, even
        // while portions are still shown.
        if (!fryerCooking)
        {
            InitFryer();
        }
    }
}
