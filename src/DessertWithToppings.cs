/*
 * Extends the dessert with toppings that the player adds before selling. productElements starts
 * with the base Dessert element and grows with each accepted topping. It drives which topping
 * objects show, the sale price and the ingredients copied into the menu object. Topping1 and
 * Topping2 exclude each other, and Topping3 needs one of them first. Selling or discarding resets
 * the list and hides the toppings.
 */
using System.Collections.Generic;
using UnityEngine;

public class DessertWithToppings : Dessert
{
    #region Variables

    [Header("Graphics")]
    [SerializeField] protected GameObject[] toppings;

    [Header("Audio")]
    [SerializeField] protected AudioClip[] toppingAudios;

    private Animator animator;
    private AudioSource audioSource;
    #endregion

    #region Methods

    protected override void Start()
    {
        base.Start();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        foreach (var toping in toppings)
        {
            toping.SetActive(false);
        }
        // The list is built here, so AddTopping and GetPrice need Start to have run.
        productElements = new List<DessertElements>();
        productElements.Add(DessertElements.Dessert);

    }

    private void SellDessert()
    {
        Client client = gameManager.SellProduct(this);
        if (client != null)
        {
            // The menu prefab must be a MenuDessertWithTopping, because the cast result is used
            // directly. Ingredients are copied in list order, which the menu relies on for
            // Topping3.
            MenuDessertWithTopping menu = Instantiate(menuDessertPrefab, transform) as MenuDessertWithTopping;
            foreach (DessertElements ingredient in productElements)
            {
                menu.AddIngredient(ingredient);
            }
            menu.transform.SetParent(transform.parent);
            menu.InitMove(client.GetMenuPosition());
            ClearDessert();
            gameObject.SetActive(false);
        }
    }

    private void ClearDessert()
    {
        productElements.Clear();
        productElements.Add(DessertElements.Dessert);
        foreach (var topping in toppings)
        {
            topping.SetActive(false);
        }
    }

    private void AddToppingToList(DessertElements dessertElements)
    {
        // Topping3's object depends on the earlier topping: with Topping1 it shows toppings[2],
        // and with Topping2 it shows toppings[3].
        if (dessertElements == DessertElements.Topping3)
        {
            if (productElements.Contains(DessertElements.Topping1))
            {
                toppings[2].SetActive(true);
            }else if (productElements.Contains(DessertElements.Topping2))
            {
                toppings[3].SetActive(true);
            }
            
        }
        else
        {
            // Other toppings map to the object one below their enum value, and the audio clips
            // below are indexed the same way.
            toppings[(int)dessertElements - 1].SetActive(true);
        }
        productElements.Add(dessertElements);
        animator.SetTrigger("AddElement");
        audioSource.clip = toppingAudios[(int)dessertElements - 1];
        audioSource.Play();
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearDessert();
            GarbageDessert();
            gameObject.SetActive(false);
        }
    }

    internal override void InitDessert(ProductType productType, int[] dessertPrice)
    {
        this.productType = productType;
        this.dessertPrice = dessertPrice;
    }

    internal override int GetPrice()
    {
        int price = 0;
        // Sums the price entry indexed by each element's enum value, so the price array needs an
        // entry for every value used. A dessert with one topping adds two entries.
        foreach (DessertElements toppingElements in productElements)
        {
            price = price + this.dessertPrice[(int)toppingElements];
        }
        return price;
    }

    internal bool AddTopping(DessertElements dessertElements)
    {
        if (gameObject.activeSelf)
        {
            if (dessertElements == DessertElements.Topping1 || dessertElements == DessertElements.Topping2)
            {
                // Only one of Topping1 and Topping2 is accepted per dessert.
                if (!productElements.Contains(DessertElements.Topping1) && !productElements.Contains(DessertElements.Topping2))
                {
                    AddToppingToList(dessertElements);
                    return true;
                }
            }
            else if (dessertElements == DessertElements.Topping3)
            {
                if (!productElements.Contains(DessertElements.Topping3) && (productElements.Contains(DessertElements.Topping1) || productElements.Contains(DessertElements.Topping2)))
                {
                    AddToppingToList(dessertElements);
                    return true;
                }
            }
        }
        // False lets MultiOvenZone try the next dessert.
        return false;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellDessert();
    }
    #endregion


}
