/*
 * A moving menu copy of a sold gazpacho plate, showing either the plain gazpacho or the garrison
 * model.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuGazpacho : MovementProduct
{
    [SerializeField] GameObject gazpacho;
    [SerializeField] GameObject garrison;

    List<GazpachoElements> gazpachoElements = new List<GazpachoElements>();

    public void AddIngredient(GazpachoElements gazpachoIngredients)
    {
        gazpachoElements.Add(gazpachoIngredients);

        switch (gazpachoIngredients)
        {
            case GazpachoElements.Gazpacho:
                gazpacho.SetActive(true);
                garrison.SetActive(false);
                break;

            // Garrison replaces the plain model, mirroring the plate: Gazpacho then Garrison
            // leaves only the garrison shown.
            case GazpachoElements.Garrison:
                gazpacho.SetActive(false);
                garrison.SetActive(true);
                break;
        }
    }
}
