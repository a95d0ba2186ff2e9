/*
 * Builds the menu picture of a sold drink by showing an object for the drink and for each of two
 * toppings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MenuDrinkWithTopping : MovementProduct
{
    #region Variables

    /// <summary>
    /// Needs at least three objects, one per handled case.
    /// </summary>
    [SerializeField] private GameObject[] drinkMenuObjects;

    private List<DrinkElements> drinkElements = new List<DrinkElements>();

    #endregion

    #region Methods
    internal void AddIngredient(DrinkElements ingredient)
    {
        switch (ingredient)
        {
            case DrinkElements.Drink:
                drinkMenuObjects[0].SetActive(true);
                break;
            case DrinkElements.Topping1:
                drinkMenuObjects[1].SetActive(true);
                break;
            case DrinkElements.Topping2:
                drinkMenuObjects[2].SetActive(true);
                break;
            // Any other element shows nothing but is still added to the list.
            default:
                break;
        }
        drinkElements.Add(ingredient);
    }
    #endregion


}
