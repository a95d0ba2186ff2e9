/*
 * A moving menu copy of a sold boquerones plate: each ingredient passed in is recorded and its
 * model switched on.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuBoquerones : MovementProduct
{
    [SerializeField] GameObject boquerones, salad;

    List<BoqueronesElements> boqueronesElements = new List<BoqueronesElements>();

    public void AddIngredient(BoqueronesElements boqueronesIngredients)
    {
        boqueronesElements.Add(boqueronesIngredients);

        switch (boqueronesIngredients)
        {
            // Boquerones also hide the salad, so a menu rebuilt in plate order shows salad only
            // when it was added after them.
            case BoqueronesElements.Boquerones:
                boquerones.SetActive(true);
                salad.SetActive(false);
                break;

            case BoqueronesElements.Salad:
                salad.SetActive(true);
                break;
        }
    }
}
