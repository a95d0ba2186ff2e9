using System;
using UnityEngine;

/// <summary>
/// The gift on the world map. Once its wait is over a tap opens it and sets the next one a day
/// later; the open animation's event (WorldEvents.PresentOpen) then sends PlayerData.spawnCocktails
/// cocktails to the banner. A tap while waiting shows the time left in the present panel.
/// </summary>
public class Present : MonoBehaviour
{
    [SerializeField] private WorldCooktail cooktailPrefab;

    [Header("Audio")]
    [SerializeField] private AudioClip openClip;

    public static event Action OnPresentClick = delegate { };

    private Animator animator;
    private AudioManager audioManager;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void Start()
    {
        audioManager = AudioManager.Instance;
    }

    private void OnEnable()
    {
        WorldEvents.OnPresentOpen += OnPresentOpened;
    }

    private void OnDisable()
    {
        WorldEvents.OnPresentOpen -= OnPresentOpened;
    }

    public void OnClickPresent()
    {
        // shotReward holds the DateTime of the next gift in ToBinary form; 0 means it is due now.
        DateTime openTime = DateTime.FromBinary(PlayerData.shotReward);

        if (openTime.Subtract(DateTime.Now).TotalSeconds <= 0)
        {
            // Set before OnPresentClick, so the banner restarts its countdown on the new time.
            PlayerData.shotReward = DateTime.Now.AddDays(1).ToBinary();
            PlayerData.cocktailUnlock = true;

            animator.SetTrigger("Open");
            audioManager.PlaySfxClip(openClip);
        }
        else
        {
            // Hours and minutes only, as the banner shows them.
            TimeSpan timeLeft = openTime.Subtract(DateTime.Now);
            WorldInterfaceManager.Instance.ShowInfoPanel(timeLeft.Hours.ToString("00") + ":" + timeLeft.Minutes.ToString("00"), true);
        }

        OnPresentClick();
    }

    /// <summary>
    /// The first-opening listeners read presentUnlock while it is still false, since they
    /// subscribe at startup, before the map's present, and so run first.
    /// </summary>
    private void OnPresentOpened()
    {
        for (int i = 0; i < PlayerData.spawnCocktails; i++)
        {
            // Each cocktail arcs to a random point above the present, then flies to the banner.
            WorldCooktail cooktail = Instantiate(cooktailPrefab, transform);
            cooktail.InitCooktail(WorldInterfaceManager.Instance.CocktailsBanner.transform, new Vector2(UnityEngine.Random.Range(-250f, 250f), UnityEngine.Random.Range(100f, 300f)));
        }

        PlayerData.presentUnlock = true;
    }
}
