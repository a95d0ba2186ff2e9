/*
 * Builds the menu picture of a sold topped dessert by showing one object per ingredient added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MenuDessertWithTopping : MovementProduct
{
    #region Variables

    /// <summary>
    /// Needs at least five objects, indexed by the cases below.
    /// </summary>
    [SerializeField] private GameObject[] cupkcakesMenuObjects;

    /// <summary>
    /// Records ingredients in arrival order for the Topping3 check.
    /// </summary>
    private List<DessertElements> cupcakesElements = new List<DessertElements>();

    #endregion

    #region Methods
    internal void AddIngredient(DessertElements ingredient)
    {
        switch (ingredient)
        {
            case DessertElements.Dessert:
                cupkcakesMenuObjects[0].SetActive(true);
                break;
            case DessertElements.Topping1:
                cupkcakesMenuObjects[1].SetActive(true);
                break;
            case DessertElements.Topping2:
                cupkcakesMenuObjects[2].SetActive(true);
                break;
            case DessertElements.Topping3:
                // Which Topping3 object shows depends on ingredients added earlier, so Topping3
                // must come after Topping1 or Topping2. With neither, nothing is shown, but
                // Topping3 is still recorded.
                if (cupcakesElements.Contains(DessertElements.Topping1))
                {
                    cupkcakesMenuObjects[3].SetActive(true);
                }else if (cupcakesElements.Contains(DessertElements.Topping2))
                {
                    cupkcakesMenuObjects[4].SetActive(true);
                }
                break;
            default:
                break;
        }
        cupcakesElements.Add(ingredient);
    }
    #endregion


}
