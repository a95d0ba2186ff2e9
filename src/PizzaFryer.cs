/*
 * Runs a fryer that cooks chicken wings and shows them in a holder of wing slots. Pressing the
 * fryer starts the StartCookWings coroutine. It lights the green lamp and the particles, then
 * waits the upgrade-based cook time, or one fixed update in instant-cook mode. After that it shows
 * as many wing slots as the fryer level allows. The sauce button sauces the first shown normal
 * wing, selling tries each shown wing in order, and the garbage event removes the first shown
 * wing. fryerCooking keeps a second batch from starting while one is cooking.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class PizzaFryer : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] private Timer fryerTimer;
    [SerializeField] private GameObject greenLight;
    [SerializeField] private GameObject redLight;
    [SerializeField] private Holder wingsHolder;
    [SerializeField] private ParticleSystem particles;
    [SerializeField] private ParticleSystem fryerParticles;
    [SerializeField] private GameObject instantCook;
    [SerializeField] private Animator bbqSauce;

    [Header("Audio")]
    [SerializeField] private AudioClip fryerSound;
    [SerializeField] private AudioClip bbqSauceSound;

    int maxChikenWings;
    float cookTime;

    bool fryerCooking = false;

    public static event Action OnDontSellWings = () => { };
    Animator animator;

    AudioManager audioManager;
    PizzaGameManager gameManager;
    GameController gameController;
    GameInterfaceManager gameInterfaceManager;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;

        animator = GetComponent<Animator>();
        particles.Stop();
        particles.gameObject.SetActive(false);
        fryerParticles.Stop();
        fryerParticles.gameObject.SetActive(false);
    }

    private void Start()
    {
        gameManager = (PizzaGameManager)GameManager.Instance;

        PizzaUpgradesSO pizzaUpgradesSO = (PizzaUpgradesSO)gameController.CurrentUpgrades;
        // Unlike the grill tables, the fryer time table is indexed by the level as stored, without
        // subtracting one.
        cookTime = pizzaUpgradesSO.FryerTime[PlayerData.fryerLevel];

        // Example: level 0 gives 1 wing and level 1 gives 2; level 2 would give 3, which the next
        // line turns into 2.
        maxChikenWings = PlayerData.fryerLevel + 1;

        maxChikenWings = maxChikenWings < 3 ? maxChikenWings : 2;

        instantCook.SetActive(false);

        // Only the first time a fryer appears is the flag saved and the new-element animation and
        // sound played.
        if (PlayerData.fryerUnlock == false)
        {
            PlayerData.fryerUnlock = true;
            animator.Play("FryerNew");
            gameInterfaceManager.PlayNewElementSound();
        }

        // All wing slots start hidden until a batch is cooked.
        foreach (Transform wing in wingsHolder.HolderElements)
        {
            wing.gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        Garbage.OnWingsRemove += OnWingsRemoved;
    }

    private void OnDisable()
    {
        Garbage.OnWingsRemove -= OnWingsRemoved;
    }
    private bool AddSauce()
    {
        foreach (Transform w in wingsHolder.HolderElements)
        {
            ChickenWing wing = w.GetComponent<ChickenWing>();

            // Only the first shown wing that is still of normal type gets sauce; false means no
            // wing qualified.
            if (w.gameObject.activeInHierarchy && wing.ChickenWingType == ChickenWingType.Normal)
            {
                audioManager.PlaySfxClip(bbqSauceSound);
                wing.AddSauce();
                return true;
            }
        }
        return false;
    }

    public void OnPointerDown(PointerEventData pointerEventData)
    {
        int wingActive = 0;

        foreach (Transform w in wingsHolder.HolderElements)
        {
            if (w.gameObject.activeInHierarchy)
            {
                wingActive++;
            }
        }

        // A new batch starts only when the fryer is idle and the count of shown wings is not
        // exactly two.
        if (fryerCooking == false && wingActive != 2)
        {
            StartCoroutine(StartCookWings());
        }
    }

    public void OnClickSauce()
    {
        // The sauce bottle animation plays only when no wing could take sauce.
        if (AddSauce() == false)
        {
            bbqSauce.SetTrigger("AddElement");
        }
    }

    public void OnSellWings()
    {
        foreach (Transform w in wingsHolder.HolderElements)
        {
            ChickenWing wing = w.GetComponent<ChickenWing>();

            // Stops after the first sale. Each shown wing the manager refuses raises
            // OnDontSellWings before the next one is tried, and hidden slots are skipped.
            if (w.gameObject.activeInHierarchy && gameManager.SellChickenWing(wing))
            {
                break;
            }
            else
            {
                if (w.gameObject.activeInHierarchy)
                {
                    OnDontSellWings();
                }
            }
        }
    }

    void OnWingsRemoved()
    {
        foreach (Transform w in wingsHolder.HolderElements)
        {
            ChickenWing wing = w.GetComponent<ChickenWing>();

            if (w.gameObject.activeInHierarchy)
            {
                wing.RemoveWing();
                break;
            }
        }
    }

    IEnumerator StartCookWings()
    {
        float initTime = Time.time;
        bool timerActive = false;

        fryerCooking = true;
        
        greenLight.SetActive(true);
        redLight.SetActive(false);

        particles.gameObject.SetActive(true);
        particles.Play();
        fryerParticles.gameObject.SetActive(true);
        fryerParticles.Play();

        if (GameController.Instance.EnableInstantCook == false)
        {
            audioManager.PlaySfxClip(fryerSound);
            fryerTimer.gameObject.SetActive(true);
            fryerTimer.InitTimer(cookTime);
            timerActive = true;
            yield return new WaitForSeconds(cookTime);
        }
        else
        {
            if (timerActive)
            {
                fryerTimer.AnimOut();
            }
            yield return new WaitForFixedUpdate();
            instantCook.SetActive(true);
        }

        // Shows slots 0 up to maxChikenWings minus one; slots already shown stay shown.
        for (int i = 0; i < maxChikenWings; i++)
        {
            wingsHolder.HolderElements[i].gameObject.SetActive(true);
        }

        greenLight.SetActive(false);
        redLight.SetActive(true);

        fryerParticles.gameObject.SetActive(false);
        fryerParticles.Stop();
        particles.gameObject.SetActive(false);
        particles.Stop();

        // Cleared last, so presses during the whole wait are ignored.
        fryerCooking = false;
    }
}
