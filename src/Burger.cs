/*
 * A burger plate on the counter that collects ingredients in a fixed order, shows them through
 * animator flags, prices them from the player's upgrade levels and offers itself for sale when
 * clicked. Start caches the game manager and fills the inherited element list and product type.
 * AddIngredient enforces the stacking order. A click runs ProductClick and then SellBurger: if a
 * client accepts the burger, a ClientBurger copy is spawned and flies to that client's menu, the
 * plate is cleared and OnBurgerSell fires. ResetBurger also runs when the base class reports this
 * plate as removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Burger : Product
{
    [SerializeField]
    private Animator burgerAnimator;
    [SerializeField]
    private ClientBurger clientBurgerPrefab;

    private BurgerGameManager gameManager;
    /// <summary>
    /// Raised once per successful sale. It starts with an empty delegate, so Invoke needs no null
    /// check.
    /// </summary>
    internal static event Action OnBurgerSell = delegate { };
    private Animator animator;

    private void Start()
    {
        gameManager = (BurgerGameManager)GameManager.Instance;
        animator = GetComponent<Animator>();
        productElements = new List<BurgerIngredients>();
        productType = ProductType.Burger;
    }

    private void ResetBurger()
    {
        productElements.Clear();
        // Clearing the list first keeps Contain false for every ingredient. The "Void" trigger
        // plus the four cleared bools return the display to an empty plate.
        burgerAnimator.SetTrigger("Void");
        burgerAnimator.SetBool("Buns", false);
        burgerAnimator.SetBool("Meat", false);
        burgerAnimator.SetBool("Lettuce", false);
        burgerAnimator.SetBool("Cheese", false);
    }

    private void SellBurger()
    {
        // SellProduct gives back the accepting client or null. On null the plate keeps its
        // ingredients and nothing is spawned.
        Client returnedClient = gameManager.SellProduct(this);
        if(returnedClient != null)
        {
            ClientBurger clientBurger = Instantiate(clientBurgerPrefab, transform);
            // The ingredients are copied to the flying burger before ResetBurger clears the list.
            // Swapping these steps would send an empty burger.
            foreach (BurgerIngredients element in productElements)
            {
                clientBurger.AddIngredient(element);
            }
            clientBurger.InitMove(returnedClient.GetMenuPosition());
            ResetBurger();

            OnBurgerSell.Invoke();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ResetBurger();
        }
    }

    /// <summary>
    /// Returns true only when the ingredient is placed. Buns are taken at any time, meat needs
    /// buns, and lettuce and cheese need both buns and meat. This method does not reject a repeat;
    /// BurgerHolder checks Contain before calling it.
    /// </summary>
    internal bool AddIngredient(BurgerIngredients burgerIngredient)
    {
        switch (burgerIngredient)
        {
            case BurgerIngredients.Buns:
                burgerAnimator.SetBool("Buns", true);
                productElements.Add(burgerIngredient);
                animator.SetTrigger("AddElement");
                return true;
            case BurgerIngredients.Meat:
                if (Contain(BurgerIngredients.Buns)) { 
                    burgerAnimator.SetBool("Meat", true);
                    productElements.Add(burgerIngredient);
                    animator.SetTrigger("AddElement");
                    return true;
                }
                break;
            case BurgerIngredients.Lettuce:
                if (Contain(BurgerIngredients.Buns) && Contain(BurgerIngredients.Meat))
                {
                    burgerAnimator.SetBool("Lettuce", true);
                    productElements.Add(burgerIngredient);
                    animator.SetTrigger("AddElement");
                    return true;
                }
                break;
            case BurgerIngredients.Cheese:
                if (Contain(BurgerIngredients.Buns) && Contain(BurgerIngredients.Meat))
                {
                    burgerAnimator.SetBool("Cheese", true);
                    productElements.Add(burgerIngredient);
                    animator.SetTrigger("AddElement");
                    return true;
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// Adds one menu price per ingredient, each read at the upgrade level minus one. Example: buns
    /// at level 2 and meat at level 1 give BurgerBuns[1] + BurgerMeat[0].
    /// </summary>
    internal override int GetPrice()
    {
        int price = 0;
        foreach (BurgerIngredients element in productElements)
        {
            switch (element)
            {
                case BurgerIngredients.Buns:
                    price += gameManager.Menu.BurgerBuns[PlayerData.burgerBunsLevel - 1];
                    break;
                case BurgerIngredients.Meat:
                    price += gameManager.Menu.BurgerMeat[PlayerData.burgerMeatLevel - 1];
                    break;
                case BurgerIngredients.Lettuce:
                    price += gameManager.Menu.BurgerLettuce[PlayerData.burgerLettuceLevel - 1];
                    break;
                case BurgerIngredients.Cheese:
                    price += gameManager.Menu.BurgerCheese[PlayerData.burgerCheeseLevel - 1];
                    break;
            }
        }
        return price;
    }
 
    internal bool Contain(BurgerIngredients burgerIngredient)
    {
        return productElements.Contains(burgerIngredient);
    }

    public override void OnClickProduct()
    {
        // ProductClick runs before SellBurger, so the base click handling happens even when no
        // client accepts the burger.
        ProductClick(this);
        SellBurger();
    }
}
