using System;
using UnityEngine;

/// <summary>
/// The stew pot. Chickpeas go in and cook once the fire is lit; the vegetables then go in for a
/// second cook. Each finished cook starts the burn countdown. A cooked pot is tapped to fill the
/// trays, and a burnt one is thrown away on tap.
/// </summary>
public class CocidoZone : MonoBehaviour
{
    [Header("Timers")]
    [SerializeField] private CookTimer cookTimer;
    [SerializeField] private OvercookTimer overcookTimer;

    [Header("PowerUps")]
    [SerializeField] private GameObject instantCook;
    [SerializeField] private GameObject noBurn;

    [Header("Graphics")]
    [SerializeField] private GameObject chickpeas;
    [SerializeField] private GameObject vegetables;
    [SerializeField] private GameObject fire;
    [SerializeField] private GameObject cookedPot;
    [SerializeField] private GameObject overcookedPot;

    [Space]
    [SerializeField] private CocidoIngredientPlate[] ingredientPlates;
    [SerializeField] private Cocido[] cocidos;

    [Header("Audio")]
    [SerializeField] private AudioClip addClip;
    [SerializeField] private AudioClip cookClip;
    [SerializeField] private AudioClip finishClip;

    // Events
    public static event Action OnBurnCocido = delegate { };
    public static event Action OnGarbageCocido = delegate { };
    public static event Action OnCocidoAddChickpeas = delegate { };
    public static event Action OnCocidoEnableFire = delegate { };
    public static event Action OnCocidoAddVegetables = delegate { };

    private bool chickpeasAdded;
    private bool fireEnabled;
    private bool chickpeasCooked;
    private bool vegetablesAdded;
    private bool cooked;
    private bool overcooked;

    private CocidoUpgradeSO upgrades;
    private AudioManager audioManager;
    private GameController gameController;

    private void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;

        // CocidoGameManager does not initialise this zone, so it reads the upgrades itself.
        upgrades = (CocidoUpgradeSO)gameController.CurrentUpgrades;

        instantCook.SetActive(false);

        // Trays start empty and plates hidden; serving the first pot fills and shows them.
        foreach (CocidoIngredientPlate ingredientPlate in ingredientPlates)
        {
            ingredientPlate.ClearPlate();
        }
        foreach (Cocido cocido in cocidos)
        {
            cocido.gameObject.SetActive(false);
        }

        NoBurn();
        ClearPot();
    }

    private void OnEnable()
    {
        GameInterfaceManager.OnLevelUnpause += NoBurn;
        cookTimer.OnTimerFinish += OnCookTimerFinished;
        overcookTimer.OnTimerFinish += OnOvercookTimerFinished;
    }

    private void OnDisable()
    {
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
        cookTimer.OnTimerFinish -= OnCookTimerFinished;
        overcookTimer.OnTimerFinish -= OnOvercookTimerFinished;
    }

    void ClearPot()
    {
        chickpeasAdded = false;
        fireEnabled = false;
        chickpeasCooked = false;
        vegetablesAdded = false;
        cooked = false;
        overcooked = false;

        chickpeas.SetActive(false);
        vegetables.SetActive(false);
        fire.SetActive(false);
        cookedPot.SetActive(false);
        overcookedPot.SetActive(false);

        cookTimer.gameObject.SetActive(false);
        overcookTimer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Times are read when cooking starts, since the pot level may still be 0 at Start, before
    /// CocidoGameManager raises it to 1.
    /// </summary>
    void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(upgrades.CookTimeCocido[PlayerData.cocidoPot - 1], false);

        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(cookClip);
        }
    }

    void StartOvercookTimer()
    {
        overcookTimer.gameObject.SetActive(true);
        overcookTimer.InitTimer(upgrades.OvercookTimeCocido[PlayerData.cocidoPot - 1], false);
    }

    /// <summary>
    /// Tries the shown plates in order and stops at the first one that takes the ingredient.
    /// </summary>
    internal bool AddIngredientToPlate(int index)
    {
        foreach (Cocido cocido in cocidos)
        {
            if (cocido.gameObject.activeInHierarchy && cocido.AddIngredient(index))
            {
                return true;
            }
        }

        return false;
    }

    // Input
    public void OnAddChickpeas()
    {
        // Only an empty pot takes chickpeas.
        if (!chickpeasAdded)
        {
            chickpeasAdded = true;
            chickpeas.SetActive(true);
            audioManager.PlaySfxClip(addClip);

            OnCocidoAddChickpeas();
        }
    }

    public void OnEnableFire()
    {
        if (chickpeasAdded && !fireEnabled)
        {
            fireEnabled = true;
            fire.SetActive(true);
            StartCookTimer();

            OnCocidoEnableFire();
        }
    }

    public void OnAddVegetables()
    {
        // Vegetables go in once the chickpeas are cooked and before they burn; this stops the burn
        // countdown and starts the second cook.
        if (chickpeasCooked && !vegetablesAdded && !overcooked)
        {
            vegetablesAdded = true;
            vegetables.SetActive(true);
            audioManager.PlaySfxClip(addClip);

            overcookTimer.StopTimer();
            overcookTimer.gameObject.SetActive(false);
            StartCookTimer();

            OnCocidoAddVegetables();
        }
    }

    public void OnClickPot()
    {
        if (cooked && !overcooked)
        {
            // Each tray gets up to cocidoPot portions, and the plates the player owns are shown.
            foreach (CocidoIngredientPlate ingredientPlate in ingredientPlates)
            {
                ingredientPlate.AddIngredient();
            }
            for (int i = 0; i < PlayerData.cocidoPlates; i++)
            {
                cocidos[i].gameObject.SetActive(true);
            }
            audioManager.PlaySfxClip(addClip);

            ClearPot();
        }
        else if (overcooked)
        {
            ClearPot();
            OnGarbageCocido();
        }
    }

    void NoBurn()
    {
        noBurn.SetActive(GameController.Instance.EnableNoBurn);
    }

    // Events
    void OnCookTimerFinished()
    {
        // The first cook is the chickpeas; the second, after the vegetables, finishes the stew.
        if (!chickpeasCooked)
        {
            chickpeasCooked = true;
        }
        else
        {
            cooked = true;
            chickpeas.SetActive(false);
            vegetables.SetActive(false);
            cookedPot.SetActive(true);
        }

        audioManager.PlaySfxClip(finishClip);

        if (gameController.EnableInstantCook)
        {
            instantCook.SetActive(true);
        }

        StartOvercookTimer();
    }

    void OnOvercookTimerFinished()
    {
        overcooked = true;
        chickpeas.SetActive(false);
        vegetables.SetActive(false);
        cookedPot.SetActive(false);
        overcookedPot.SetActive(true);

        OnBurnCocido();
    }
}
