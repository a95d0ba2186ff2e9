/*
 * Records each ingredient added to a beef menu icon and toggles the matching child objects so the
 * icon shows that combination.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuBeef : MovementProduct
{
    [SerializeField] private GameObject beef = default;
    [SerializeField] private GameObject mashedPod = default;
    [SerializeField] private GameObject asparagus = default;

    List<BeefElements> beefElements = new List<BeefElements>();

    public void AddIngredient(BeefElements beefIngredients)
    {
        beefElements.Add(beefIngredients);

        // Beef hides both sides, so order matters: [Beef, MashedPod] shows beef and mash, while
        // [MashedPod, Beef] ends with only beef visible.
        switch (beefIngredients)
        {
            case BeefElements.Beef:
                beef.SetActive(true);
                mashedPod.SetActive(false);
                asparagus.SetActive(false);
                break;
            case BeefElements.MashedPod:
                mashedPod.SetActive(true);
                break;
            case BeefElements.Asparagus:
                asparagus.SetActive(true);
                break;
        }
    }
}
