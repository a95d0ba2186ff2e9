/*
 * Builds the paella plate that is sent to a client. It derives from MovementProduct, and as
 * ingredients are fed in one at a time, it records each one and shows the matching child object.
 * The plate ends up showing only the ingredients it was given.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuPaella : MovementProduct
{
    [SerializeField] private GameObject rice;
    [SerializeField] private GameObject fideua;
    [SerializeField] private GameObject chicken;
    [SerializeField] private GameObject rabbit;
    [SerializeField] private GameObject shellfish;
    [SerializeField] private GameObject vegetables;

    //variables
    private List<PaellaElements> paellaElements = new List<PaellaElements>();

    public void AddIngredient(PaellaElements paellaIngredients)
    {
        // On the first ingredient, all six visuals are hidden to clear whatever the prefab shows
        // by default. Later calls skip this step, so ingredients added earlier stay visible.
        if (paellaElements.Count == 0)
        {
            rice.SetActive(false);
            fideua.SetActive(false);
            chicken.SetActive(false);
            rabbit.SetActive(false);
            shellfish.SetActive(false);
            vegetables.SetActive(false);
        }

        // Duplicates are recorded again but only re-show the same object. A value outside the six
        // cases is recorded with no visual.
        paellaElements.Add(paellaIngredients);

        switch (paellaIngredients)
        {
            case PaellaElements.Rice: rice.SetActive(true); break;
            case PaellaElements.Fideua: fideua.SetActive(true); break;
            case PaellaElements.Chicken: chicken.SetActive(true); break;
            case PaellaElements.Rabbit: rabbit.SetActive(true); break;
            case PaellaElements.Shellfish: shellfish.SetActive(true); break;
            case PaellaElements.Vegetables: vegetables.SetActive(true); break;
        }
    }
}
