/*
 * A moving menu copy of a sold espeto plate that shows one sardine model per sardine received,
 * plus the lemon.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuEspetos : MovementProduct
{
    [SerializeField] GameObject[] sardine;
    [SerializeField] GameObject lemon;

    int sardineQuantity;

    List<EspetosElements> espetosElements = new List<EspetosElements>();

    public void AddIngredient(EspetosElements espetosIngredients)
    {
        // On the first call all sardine models are hidden, so only the sardines received are
        // shown.
        if(sardineQuantity == 0)
        {
            foreach (GameObject sardineObject in sardine)
            {
                sardineObject.SetActive(false);
            }
        }

        espetosElements.Add(espetosIngredients);

        switch (espetosIngredients)
        {
            case EspetosElements.Sardine:
                // Sardines fill slots in order: Sardine, Sardine, Lemon shows sardine[0],
                // sardine[1] and the lemon.
                sardine[sardineQuantity].SetActive(true);
                lemon.SetActive(false);
                sardineQuantity++;
                break;

            case EspetosElements.Lemon:
                lemon.SetActive(true);
                break;
        }
    }
}
