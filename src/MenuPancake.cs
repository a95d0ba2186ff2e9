/*
 * Shows the pancake a customer receives after a sale, as a moving copy built from a plate's
 * ingredients. AddIngredient records each element and switches on the matching graphic layer. The
 * Pancake element first hides every topping, so replaying a plate's list, which starts with
 * Pancake, shows exactly the toppings that list holds.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuPancake : MovementProduct
{
    [SerializeField]
    private GameObject pancake;
    [SerializeField]
    private GameObject chocolate;
    [SerializeField]
    private GameObject cream;
    [SerializeField]
    private GameObject banana;
    [SerializeField]
    private GameObject strawberries;

    /// <summary>
    /// Ingredients in the order they were added; duplicates are kept as given.
    /// </summary>
    private List<PancakeElements> pancakeElements = new List<PancakeElements>();

    public void AddIngredient(PancakeElements pancakeIngredients)
    {
        pancakeElements.Add(pancakeIngredients);

        // An element with no matching case is recorded but changes no graphic.
        switch (pancakeIngredients)
        {
            case PancakeElements.Pancake:
                {
                    pancake.SetActive(true);
                    chocolate.SetActive(false);
                    cream.SetActive(false);
                    banana.SetActive(false);
                    strawberries.SetActive(false);
                    break;
                }
            case PancakeElements.Chocolate:
                {
                    chocolate.SetActive(true);
                    break;
                }
            case PancakeElements.Cream:
                {
                    cream.SetActive(true);
                    break;
                }
            case PancakeElements.Banana:
                {
                    banana.SetActive(true);
                    break;
                }
            case PancakeElements.Strawberries:
                {
                    strawberries.SetActive(true);
                    break;
                }
        }
    }
}
