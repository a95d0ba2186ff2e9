/*
 * Sets up drinks that take toppings plus the topping buttons, and routes a topping button press to
 * the first active drink that accepts it.
 */
using UnityEngine;

public class DrinkZoneWithToppings : MonoBehaviour
{
    [SerializeField] private DrinkWithTopping[] drinks;
    [SerializeField] private GameObject[] toppings;

    internal void InitDrinkZone(ProductType productType, float refillTime, int[] price, int quantity, bool[] toppingEnable)
    {
        for (int i = 0; i < drinks.Length; i++)
        {
            // Drinks here are given no zone, so their refill skips the zone notification.
            drinks[i].InitDrink(productType, refillTime, price);
            drinks[i].gameObject.SetActive(i < quantity);
        }

        for (int i = 0; i < toppings.Length; i++)
        {
            // toppingEnable needs at least as many entries as there are topping buttons, or the
            // indexing throws.
            toppings[i].SetActive(toppingEnable[i]);
        }
    }

    void AddTopping(DrinkElements drinkElements)
    {
        foreach (DrinkWithTopping drink in drinks)
        {
            if (drink.gameObject.activeSelf)
            {
                if (drink.AddTopping(drinkElements))
                {
                    break;
                }
            }
        }
    }

    public void OnAddTopping(int toppingIndex)
    {
        // Button index 0 maps to element value 1, matching the offset that
        // DrinkWithTopping.AddTopping uses for its graphics.
        AddTopping((DrinkElements)(toppingIndex + 1));
    }
}
