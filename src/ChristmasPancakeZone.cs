/*
 * Routes the player's ingredient buttons to pans and plates. Dough goes to the first active empty
 * pan, and each topping goes to the first active plate that accepts it. Pans call
 * AddPancakeToPlate to move a cooked pancake onto the first active plate without one.
 * InitPancakeZone must run first: it links the pans back to this zone, passes the timings and
 * prices, unlocks pans and plates by level and shows only the enabled topping buttons.
 */
using UnityEngine;
using System;

public class ChristmasPancakeZone : MonoBehaviour
{
    [Header("Graphics")]
    [SerializeField] Animator pancakeDoughAnimator;

    [SerializeField] GameObject pancakeChocolate;
    [SerializeField] Animator pancakeChocolateAnimator;

    [SerializeField] GameObject pancakeCream;
    [SerializeField] Animator pancakeCreamAnimator;

    [SerializeField] GameObject pancakeBanana;
    [SerializeField] Animator pancakeBananaAnimator;

    [SerializeField] GameObject pancakeStrawberries;
    [SerializeField] Animator pancakeStrawberriesAnimator;

    [Header("Pancake Zone")]
    [SerializeField] GameObject[] panslocks;
    [SerializeField] ChristmasPancakePan[] pancakePans;
    [SerializeField] ChristmasPancakePlate[] pancakePlates;

    [Header("Sounds")]
    [SerializeField] AudioClip chocolateClip;
    [SerializeField] AudioClip bananaClip;
    [SerializeField] AudioClip creamClip;
    [SerializeField] AudioClip strawberriesClip;
    AudioSource audioSource;

    public static event Action OnPancakeDoughClick = delegate { };
    public static event Action OnPancakeChocolateClick = delegate { };

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    void AddPancakeToPan()
    {
        foreach (var pan in pancakePans)
        {
            // Dough goes to the first active pan that is empty; if every pan is busy, nothing
            // happens.
            if (pan.gameObject.activeInHierarchy)
            {
                if (!pan.Enable)
                {
                    pan.AddPancake();
                    pancakeDoughAnimator.SetTrigger("Click");
                    OnPancakeDoughClick();
                    break;
                }
            }
        }
    }

    void AddChocolate()
    {
        foreach (var plate in pancakePlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                // A plate that refuses the topping is skipped and the next one tried. Example: if
                // plate 0 already has chocolate and plate 1 holds a bare pancake, the chocolate
                // lands on plate 1.
                if (!plate.AddChocolate())
                {
                    // Only chocolate raises a static event here; the other toppings only animate
                    // and play sound.
                    OnPancakeChocolateClick();
                    pancakeChocolateAnimator.SetTrigger("Click");
                    audioSource.clip = chocolateClip;
                    audioSource.Play();
                    break;
                }
            }
        }
    }

    void AddCream()
    {
        foreach (var plate in pancakePlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                if (!plate.AddCream())
                {
                    pancakeCreamAnimator.SetTrigger("Click");
                    audioSource.clip = creamClip;
                    audioSource.Play();
                    break;
                }
            }
        }
    }

    void AddBanana()
    {
        foreach (var plate in pancakePlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                if (!plate.AddBanana())
                {
                    pancakeBananaAnimator.SetTrigger("Click");
                    audioSource.clip = bananaClip;
                    audioSource.Play();
                    break;
                }
            }
        }
    }

    void AddStrawberries()
    {
        foreach (var plate in pancakePlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                if (!plate.AddStraberries())
                {
                    pancakeStrawberriesAnimator.SetTrigger("Click");
                    audioSource.clip = strawberriesClip;
                    audioSource.Play();
                    break;
                }
            }
        }
    }

    internal void InitPancakeZone(int pansLevel, int plateLevel, int cookTime, int overcooktime, int[] pancakePrice, bool[] pancakeTopping)
    {
        for (int i = 0; i < pancakePans.Length; i++)
        {
            pancakePans[i].PancakeZone = this;
            pancakePans[i].InitPan(cookTime, overcooktime);
            // Pans with an index below pansLevel are unlocked. With pansLevel 2 and three pans,
            // pans 0 and 1 are active and lock 2 is shown.
            panslocks[i].gameObject.SetActive(i >= pansLevel);
            pancakePans[i].gameObject.SetActive(i < pansLevel);
        }

        for (int i = 0; i < pancakePlates.Length; i++)
        {
            pancakePlates[i].InitPlate(pancakePrice);
            pancakePlates[i].gameObject.SetActive(i < plateLevel);
        }

        // pancakeTopping is read by position (0 chocolate, 1 cream, 2 banana, 3 strawberries), so
        // it needs at least four entries.
        pancakeChocolate.SetActive(pancakeTopping[0]);
        pancakeCream.SetActive(pancakeTopping[1]);
        pancakeBanana.SetActive(pancakeTopping[2]);
        pancakeStrawberries.SetActive(pancakeTopping[3]);
    }

    /// <summary>
    /// Returns true when an active plate took the pancake, inverting the plate's own result.
    /// Returns false when every plate is full or inactive.
    /// </summary>
    internal bool AddPancakeToPlate()
    {
        foreach (var plate in pancakePlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                if (!plate.AddPancake())
                {
                    return true;
                }
            }
        }

        return false;
    }

    //GAME INTERFACE
    public void OnAddPancakeDough()
    {
        AddPancakeToPan();
    }

    public void OnAddChocolate()
    {
        AddChocolate();
    }

    public void OnAddCream()
    {
        AddCream();
    }

    public void OnAddBanana()
    {
        AddBanana();
    }

    public void OnAddStrawberries()
    {
        AddStrawberries();
    }
}
