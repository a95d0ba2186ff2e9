/*
 * Extends the refilling drink with toppings that stack onto a full drink and are priced per
 * element. After each clear, productElements holds just the base drink element. AddTopping appends
 * at most one of each topping and shows its graphic. A sale copies every element into a new menu
 * object that travels to the client. Throwing the drink away through the garbage event starts the
 * same refill cycle as a sale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DrinkWithTopping : Drink
{
    [SerializeField] protected GameObject[] toppings;

    [Header("Audio")]
    [SerializeField] protected AudioClip addElementSound;
    [SerializeField] protected AudioClip refillSound;

    Animator animator;

    /// <summary>
    /// Price per element, indexed by the element's integer value; it must have an entry for every
    /// value that can reach productElements.
    /// </summary>
    int[] drinkWithToppingPrice;

    public static event Action OnGarbageDrink = delegate { };

    protected override void Start()
    {
        // Every drink starts with the base element, so GetPrice always counts at least its price;
        // the list must exist before base.Start clears the drink (ClearDrink adds the base).
        productElements = new List<DrinkElements>();
        base.Start();

        animator = GetComponent<Animator>();

        foreach (var topping in toppings)
        {
            topping.SetActive(false);
        }
    }

    protected override void ClearDrink()
    {
        base.ClearDrink();

        foreach (var topping in toppings)
        {
            topping.SetActive(false);
        }

        productElements.Clear();
        productElements.Add(DrinkElements.Drink);
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            StartRefillTimer();
            audioManager.PlaySfxClip(refillSound);
            // A discarded drink refills exactly as a sold one does; only this static event marks
            // it as discarded.
            OnGarbageDrink();
        }
    }

    protected override void SellDrink()
    {
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            MenuDrinkWithTopping menudDrinkWithTopping = Instantiate(menuPrefab, transform) as MenuDrinkWithTopping;

            foreach (DrinkElements drinkElements in productElements)
            {
                menudDrinkWithTopping.AddIngredient(drinkElements);
            }

            // The menu is created under the drink so it starts at the drink's position, then moved
            // to the drink's parent before it travels.
            menudDrinkWithTopping.transform.SetParent(transform.parent);
            menudDrinkWithTopping.InitMove(currentClient.GetMenuPosition());
            StartRefillTimer();

            audioManager.PlaySfxClip(refillSound);
        }
    }

    /// <summary>
    /// Used instead of the base overload: the price array replaces the single price, so the
    /// inherited price field stays unset.
    /// </summary>
    internal void InitDrink(ProductType productType, float refillTime, int[] price)
    {
        this.productType = productType;
        this.refillTime = refillTime;
        drinkWithToppingPrice = price;
    }

    /// <summary>
    /// Sums the price of each element held. For example, with a price array {5, 2, 3} and elements
    /// whose values are 0 and 2, the total is 5 + 3 = 8.
    /// </summary>
    internal override int GetPrice()
    {
        int price = 0;
        foreach (var item in productElements)
        {
            price += drinkWithToppingPrice[(int)item];
        }

        return price;
    }

    internal bool AddTopping(DrinkElements drinkElements)
    {
        // Toppings are refused while refilling, when the full graphic is hidden, and when the same
        // topping is already on the drink.
        if (fullDrink.activeInHierarchy && !productElements.Contains(drinkElements))
        {
            // Topping graphics are offset by one from the element value, so value 1 shows
            // toppings[0].
            toppings[(int)drinkElements - 1].SetActive(true);
            productElements.Add(drinkElements);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(addElementSound);
            return true;
        }
        return false;
    }

    public override void OnClickProduct()
    {
        if (enable)
        {
            ProductClick(this);
            SellDrink();
        }
    }
}
