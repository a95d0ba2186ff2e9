/*
 * Builds the menu picture of a fried order by showing the object at each ingredient's enum value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MenuFryer : MovementProduct
{
    #region Variables

    [SerializeField] private GameObject[] ingredients;

    private List<FryerElements> fryerElements = new List<FryerElements>();

    #endregion

    #region Methods

    internal void AddIngredient(FryerElements fryerIngredients)
    {
        // The first ingredient hides every preset object, so only added ingredients stay visible.
        if (fryerElements.Count == 0)
        {
            foreach (var item in ingredients)
            {
                item.SetActive(false);
            }
        }
        fryerElements.Add(fryerIngredients);
        ingredients[(int)fryerIngredients].SetActive(true);
    }

    #endregion


}
