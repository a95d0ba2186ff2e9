/*
 * Groups a row of plain drinks with their taps, sets them up from level data and routes a click on
 * the zone to the first drink that is full.
 */
using UnityEngine;

public class DrinkZone : MonoBehaviour
{
    [SerializeField] Animator animator;

    [SerializeField] protected Drink[] drinks;
    [SerializeField] protected GameObject[] taps;

    internal virtual void InitDrinkZone(ProductType productType, float refillTime, int price, int quantity)
    {
        for (int i = 0; i < drinks.Length; i++)
        {
            drinks[i].DrinkZone = this;
            drinks[i].InitDrink(productType, refillTime, price);
            // Only the first quantity drinks and taps are active; a quantity above the array
            // length activates all of them.
            drinks[i].gameObject.SetActive(i < quantity);
        }

        for (int i = 0; i < taps.Length; i++)
        {
            taps[i].gameObject.SetActive(i < quantity);
        }
    }

    internal void CheckDrinks()
    {
        if (animator != null)
        {
            animator.SetTrigger("Enable");
        }
    }

    public void OnClickDrinkZone()
    {
        // Array order decides which drink sells; refilling drinks report Enable false and are
        // skipped, and nothing happens if every drink is refilling.
        for (int i = 0; i < drinks.Length; i++)
        {
            if (drinks[i].Enable)
            {
                drinks[i].OnClickProduct();
                break;
            }
        }
    }
}
