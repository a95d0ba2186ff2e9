using System.Collections.Generic;
using UnityEngine;

public class MenuCocido : MovementProduct
{
    #region Variables

    [SerializeField] private GameObject[] ingredients;

    private List<CocidoElements> cocidoElements = new List<CocidoElements>();

    #endregion

    #region Methods

    internal void AddIngredient(CocidoElements cocidoIngredient)
    {
        // The first ingredient hides every default child, so the icon shows only the ingredients
        // added after that.
        if (cocidoElements.Count == 0)
        {
            foreach (var item in ingredients)
            {
                item.SetActive(false);
            }
        }
        cocidoElements.Add(cocidoIngredient);
        // Indexed by the enum value, so the children follow the order of CocidoElements: soup,
        // meat, vegetables, chickpeas.
        ingredients[(int)cocidoIngredient].SetActive(true);
    }

    #endregion
}
