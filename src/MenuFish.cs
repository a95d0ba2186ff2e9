/*
 * A moving menu copy of a sold fish plate, where each ingredient passed in is recorded and shown.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuFish : MovementProduct
{
    [SerializeField] GameObject fish, fishPotatoes, fishOnions;
    
    List<FishElements> fishElements = new List<FishElements>();

    public void AddIngredient(FishElements fishIngredients)
    {
        fishElements.Add(fishIngredients);

        switch (fishIngredients)
        {
            // Fish resets the sides to hidden. Plates record fish first, so sides added after it
            // stay visible. For example, Fish then Onions shows the fish and onions only.
            case FishElements.Fish:
                fish.SetActive(true);
                fishPotatoes.SetActive(false);
                fishOnions.SetActive(false);
                break;

            case FishElements.Potatoes:
                fishPotatoes.SetActive(true);
                break;

            case FishElements.Onions:
                fishOnions.SetActive(true);
                break;
        }
    }
}
