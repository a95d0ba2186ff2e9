/*
 * Drives the fish station: raw fish goes to grills, while fish, potatoes and onions go to plates.
 * Start hides the potato and onion dispensers whose level is zero and caches their animators
 * otherwise. It then keeps only the first fishGrillLevel grills and fishDishLevel plates active
 * and gives each grill a reference back to this zone. The public On methods are the click entry
 * points, and each addition goes to the first active target that accepts it.
 */
using UnityEngine;

public class FishZone : MonoBehaviour
{
    [SerializeField] Animator rawFishAnimator;
    [SerializeField] GameObject fishPotatoes, fishOnions;

    [Space]
    [SerializeField] FishGrill[] fishGrills;
    [SerializeField] FishPlate[] fishPlates;

    [Header("Audio")]
    [SerializeField] AudioClip garrisonClip;

    AudioManager audioManager;

    Animator fishPotatoesAnimator, fishOnionsAnimator;

    private void Start()
    {
        audioManager = AudioManager.Instance;

        if (PlayerData.fishPotatoesLevel == 0) fishPotatoes.SetActive(false);
        else fishPotatoesAnimator = fishPotatoes.GetComponent<Animator>();

        if (PlayerData.fishOnionsLevel == 0) fishOnions.SetActive(false);
        else fishOnionsAnimator = fishOnions.GetComponent<Animator>();

        EnableFishZone();
    }

    private void EnableFishZone()
    {
        for (int i = 0; i < fishGrills.Length; i++)
        {
            fishGrills[i].FishZone = this;
            fishGrills[i].gameObject.SetActive(i < PlayerData.fishGrillLevel);
        }

        for (int i = 0; i < fishPlates.Length; i++)
        {
            fishPlates[i].gameObject.SetActive(i < PlayerData.fishDishLevel);
        }
    }

    private void AddFishToGrill()
    {
        foreach (FishGrill fishGrill in fishGrills)
        {
            // Picks the first active grill whose Enable is false. If none qualifies, the click
            // does nothing.
            if(fishGrill.gameObject.activeInHierarchy && !fishGrill.Enable)
            {
                rawFishAnimator.SetTrigger("Click");
                fishGrill.AddFish();
                break;
            }
        }
    }
    
    private void AddPotatoes()
    {
        foreach (FishPlate fishPlate in fishPlates)
        {
            // AddPotatoes returns false on success, so the loop stops at the first active plate
            // that took the potatoes. Only then do the dispenser animation and sound play.
            if (fishPlate.gameObject.activeInHierarchy && !fishPlate.AddPotatoes())
            {
                fishPotatoesAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(garrisonClip);
                break;
            }
        }
    }

    private void AddOnions()
    {
        foreach (FishPlate fishPlate in fishPlates)
        {
            // Same pattern as potatoes: the first active plate that accepts onions triggers the
            // dispenser feedback.
            if (fishPlate.gameObject.activeInHierarchy && !fishPlate.AddOnions())
            {
                fishOnionsAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(garrisonClip);
                break;
            }
        }
    }

    /// <summary>
    /// Returns true when an active plate accepted the fish. Returns false when every active plate
    /// already holds one.
    /// </summary>
    public bool AddFishToPlate()
    {
        foreach (FishPlate plate in fishPlates)
        {
            if (plate.gameObject.activeInHierarchy && !plate.AddFish())
            {
                return true;
            }
        }

        return false;
    }

    public void OnAddFish()
    {
        AddFishToGrill();
    }

    public void OnAddPotatoes()
    {
        AddPotatoes();
    }

    public void OnAddOnions()
    {
        AddOnions();
    }
}
