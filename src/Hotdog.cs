/*
 * Builds a hotdog from buns, sausage and sauce, added in that order, and sells it on click. Each
 * accepted ingredient is shown, recorded in productElements and animated. The recorded list sets
 * the price and is copied onto a ClientHotdog that flies to the buyer. The hotdog clears after a
 * sale, or when OnProductRemoved names it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Hotdog : Product
{
    // Event
    internal static event Action OnHotdogSell = delegate { };

    [SerializeField]
    private GameObject sausage;
    [SerializeField]
    private GameObject[] buns;
    [SerializeField]
    private GameObject sauce;

    [SerializeField]
    private ClientHotdog clientHotdogPrefab;

    private BurgerGameManager gameManager;
    private Animator animator;

    private void Start()
    {
        gameManager = (BurgerGameManager)GameManager.Instance;
        animator = GetComponent<Animator>();

        // The list is created here, so AddIngredient and Contain work only after Start.
        productElements = new List<HotdogIngredients>();
        productType = ProductType.HotDog;

        ResetHotdog();
    }

    private void ResetHotdog()
    {
        productElements.Clear();

        for(int i = 0; i < buns.Length; i++)
        {
            buns[i].SetActive(false);
        }

        sausage.SetActive(false);
        sauce.SetActive(false);
    }

    private void SellHotdog()
    {
        // A null client means nobody took the hotdog, so it stays as built.
        Client client = gameManager.SellProduct(this);

        if(client != null)
        {
            ClientHotdog clientHotdog = Instantiate(clientHotdogPrefab, transform);
            foreach (HotdogIngredients hotdogElement in productElements)
            {
                clientHotdog.AddIngredient(hotdogElement);
            }
            // Ingredients are copied to the ClientHotdog before ResetHotdog clears the list.
            clientHotdog.InitMove(client.GetMenuPosition());
            ResetHotdog();
            OnHotdogSell();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        // Any other product passed here is ignored.
        if (product == this)
        {
            ResetHotdog();
        }
    }

    internal bool AddIngredient(HotdogIngredients hotdogIngredient)
    {
        switch (hotdogIngredient)
        {
            // Buns need nothing before them and are not checked for duplicates here; HotdogHolder
            // calls Contain before adding.
            case HotdogIngredients.Buns:
                for (int i = 0; i < buns.Length; i++)
                {
                    buns[i].SetActive(true);
                }
                productElements.Add(hotdogIngredient);
                animator.SetTrigger("AddElement");
                return true;

            case HotdogIngredients.Sausage:
                // Sausage without buns is refused and falls through to return false.
                if (Contain(HotdogIngredients.Buns))
                {
                    sausage.SetActive(true);
                    productElements.Add(hotdogIngredient);
                    animator.SetTrigger("AddElement");
                    return true;
                }
                break;

            case HotdogIngredients.Sauce:
                if (Contain(HotdogIngredients.Buns) && Contain(HotdogIngredients.Sausage))
                {
                    sauce.SetActive(true);
                    productElements.Add(hotdogIngredient);
                    animator.SetTrigger("AddElement");
                    return true;
                }
                break;
        }

        return false;
    }

    internal override int GetPrice()
    {
        int price = 0;

        // Each recorded ingredient adds its menu price at the player's level for that ingredient,
        // indexed at level minus one. Example: buns and sausage at level 1 cost HotdogBuns[0] plus
        // HotdogSausace[0].
        foreach (HotdogIngredients hotdogIngredient in productElements)
        {
            switch (hotdogIngredient)
            {
                case HotdogIngredients.Buns:
                    price += gameManager.Menu.HotdogBuns[PlayerData.hotdogBunsLevel - 1];
                    break;
                case HotdogIngredients.Sausage:
                    price += gameManager.Menu.HotdogSausace[PlayerData.hotdogSausageLevel - 1];
                    break;
                case HotdogIngredients.Sauce:
                    price += gameManager.Menu.HotdogSauce[PlayerData.hotdogSauceLevel - 1];
                    break;
            }
        }
        return price;
    }

    internal bool Contain(HotdogIngredients hotdogIngredient)
    {
        return productElements.Contains(hotdogIngredient);
    }

    public override void OnClickProduct()
    {
        // The base click handling runs before the sale attempt.
        ProductClick(this);
        SellHotdog();
    }
}
