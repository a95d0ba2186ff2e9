/*
 * Fills a row of hotdogs with ingredients from the buns and sauce buttons. The dish level sets how
 * many hotdogs are shown. Each click gives its ingredient to the first shown hotdog that lacks it
 * and accepts it, playing a sound on success and a Click animation when no hotdog takes it.
 */
using UnityEngine;

public class HotdogHolder : MonoBehaviour
{
    [SerializeField]
    private Hotdog[] hotdogs;

    [SerializeField]
    private GameObject sauce;
    [SerializeField]
    private Animator bunsAnimator;

    [Header("Audio")]
    [SerializeField]
    private AudioClip food2Dish;
    [SerializeField]
    private AudioClip dropFood;

    private int maxDish;
    private Animator sauceAnimator;

    private AudioManager audioManager;
    private GameInterfaceManager gameInterfaceManager;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
    }

    private void Start()
    {
        maxDish = PlayerData.hotdogDishLevel;

        // The sauce button shows whenever the sauce level is non-zero, and sauceAnimator is
        // fetched only then. This runs before the dish check, so it happens even if the holder
        // hides itself next.
        sauce.SetActive(PlayerData.hotdogSauceLevel != 0);
        if (sauce.activeSelf)
        {
            sauceAnimator = sauce.GetComponent<Animator>();
            if (!PlayerData.burgerMustaceUnlock)
            {
                sauceAnimator.SetTrigger("FirstTime");
                PlayerData.burgerMustaceUnlock = true;
                gameInterfaceManager.PlayNewElementSound();
            }
        }

        if(maxDish == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        if(!PlayerData.burgerHotdogBunsUnlock)
        {
            bunsAnimator.SetTrigger("FirstTime");
            PlayerData.burgerHotdogBunsUnlock = true;
            gameInterfaceManager.PlayNewElementSound();
        }

        // Hotdogs past the dish level are hidden; for example, level 2 with four hotdogs keeps
        // hotdogs 0 and 1.
        for (int i = maxDish; i < hotdogs.Length; i++)
        {
            hotdogs[i].gameObject.SetActive(false);
        }
    }

    public bool AddHotdogIngredient(HotdogIngredients hotdogIngredients)
    {
        foreach (Hotdog hotdog in hotdogs)
        {
            if (hotdog.gameObject.activeInHierarchy)
            {
                // Example: if the first hotdog already has buns, a buns click skips it and goes to
                // the next shown hotdog.
                if (hotdog.Contain(hotdogIngredients) == false)
                {
                    if (hotdog.AddIngredient(hotdogIngredients))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public void OnHotdogBunsClick()
    {
        if(AddHotdogIngredient(HotdogIngredients.Buns))
        {
            audioManager.PlaySfxClip(food2Dish);
        }
        else
        {
            bunsAnimator.SetTrigger("Click");
        }
    }

    public void OnHotdogSauceClick()
    {
        if (AddHotdogIngredient(HotdogIngredients.Sauce))
        {
            audioManager.PlaySfxClip(dropFood);
        }
        else
        {
            sauceAnimator.SetTrigger("Click");
        }
    }
}
