/*
 * Manages the row of burger plates and the lettuce and cheese dispensers. Start shows a dispenser
 * only when its upgrade level is nonzero. On the first unlock it plays the dispenser's first-time
 * animation and sound and saves the unlock flag. Start keeps only the first burgerDishLevel plates
 * active and hides the whole holder when that level is 0. Each ingredient click offers the
 * ingredient to the plates in order. It plays a sound on success and a "Click" animation on the
 * dispenser otherwise.
 */
using UnityEngine;

public class BurgerHolder : MonoBehaviour
{
    [SerializeField]
    private Burger[] burgers;
    [SerializeField]
    private GameObject lettuce;
    [SerializeField]
    private GameObject cheese;
    [SerializeField]
    private Animator bunsAnimator;

    [Header("Audio")]
    [SerializeField]
    private AudioClip food2Dish;
    [SerializeField]
    private AudioClip dropFood;

    private int maxDish;

    private AudioManager audioManager;

    private GameInterfaceManager gameInterfaceManager;

    private Animator lettuceAnimator;
    private Animator cheeseAnimator;

    private void Awake()
    {
        // The singletons are fetched in Awake so they are ready when Start plays the unlock sound.
        gameInterfaceManager = GameInterfaceManager.Instance;
        audioManager = AudioManager.Instance;
    }

    void Start()
    {
        maxDish = PlayerData.burgerDishLevel;
        lettuce.SetActive(PlayerData.burgerLettuceLevel != 0);
        cheese.SetActive(PlayerData.burgerCheeseLevel != 0);
        if (lettuce.activeSelf)
        {
            lettuceAnimator = lettuce.GetComponent<Animator>();
            if (!PlayerData.burgerLettuceUnlock)
            {
                // The unlock flag is saved right after the trigger, so the first-time animation
                // and sound play only once across sessions.
                lettuceAnimator.SetTrigger("FirstTime");
                PlayerData.burgerLettuceUnlock = true;
                gameInterfaceManager.PlayNewElementSound();
                
            }
        }
        if (cheese.activeSelf)
        {
            cheeseAnimator = cheese.GetComponent<Animator>();
            if (!PlayerData.burgerCheeseUnlock)
            {
                cheeseAnimator.SetTrigger("FirstTime");
                PlayerData.burgerCheeseUnlock = true;
                gameInterfaceManager.PlayNewElementSound();
            }
        }

        if(maxDish == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // Plates at or beyond burgerDishLevel are hidden. With level 2 and four plates, indices 2
        // and 3 go inactive.
        for (int i = maxDish; i < burgers.Length; i++)
        {
            burgers[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scans the plates in array order and skips inactive plates and plates that already hold the
    /// ingredient, so a click fills at most one plate. Example: buns clicked while plate 0 already
    /// has buns go to plate 1. Returns false when no plate accepts, including when
    /// Burger.AddIngredient's order rule refuses.
    /// </summary>
    public bool AddBurgerIngredient(BurgerIngredients burgerIngredients)
    {
        foreach (Burger burger in burgers)
        {
            if (burger.gameObject.activeInHierarchy)
            {
                if (!burger.Contain(burgerIngredients))
                {
                    if (burger.AddIngredient(burgerIngredients))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void OnBurgerBunsClick()
    {
        if (AddBurgerIngredient(BurgerIngredients.Buns))
        {
            audioManager.PlaySfxClip(food2Dish);
        } else
        {
            bunsAnimator.SetTrigger("Click");
        }
    }

    public void OnLettuceClick()
    {
        if (AddBurgerIngredient(BurgerIngredients.Lettuce))
        {
            audioManager.PlaySfxClip(dropFood);
        }
        else
        {
            lettuceAnimator.SetTrigger("Click");
        }
    }

    public void OnCheeseClick()
    {
        if (AddBurgerIngredient(BurgerIngredients.Cheese))
        {
            audioManager.PlaySfxClip(dropFood);
        }
        else
        {
            cheeseAnimator.SetTrigger("Click");
        }
    }
}
