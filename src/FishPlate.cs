/*
 * Holds one fish order. Fish goes on first, then potatoes and onions in either order, each placed
 * at most once with its model shown, the element recorded and the add animation played. Selling
 * goes through the game manager. When a client is returned, a menu copy of the ingredients is
 * spawned and moved to that client, the plate is emptied and OnFishSell is raised. The price sums
 * one menu entry per element, each chosen by its upgrade level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FishPlate : Product
{
    [SerializeField] GameObject fish, potatoes, onions;
    [SerializeField] MenuFish menuFishPrefab;

    internal static event Action OnFishSell = delegate { };

    EspetosGameManager gameManager;
    Animator animator;

    private void Start()
    {
        gameManager = (EspetosGameManager)GameManager.Instance;
        animator = GetComponent<Animator>();

        productElements = new List<FishElements>();
        productType = ProductType.Fish;

        // The plate starts empty with all three models hidden.
        ClearPlate();
    }

    private void ClearPlate()
    {
        productElements.Clear();

        fish.SetActive(false);
        potatoes.SetActive(false);
        onions.SetActive(false);
    }

    private void SellFish()
    {
        Client client = gameManager.SellProduct(this);

        if (client != null) //If the player receives money
        {
            MenuFish menu = Instantiate(menuFishPrefab, transform);

            foreach (FishElements ingredient in productElements)
            {
                menu.AddIngredient(ingredient);
            }

            menu.InitMove(client.GetMenuPosition());

            // Must follow the ingredient copy, because ClearPlate empties productElements.
            ClearPlate();
            OnFishSell();
        }
    }

    protected override void OnProductRemoved(Product product) //When any plate is removed from station
    {
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal override int GetPrice()
    {
        int price = 0;

        foreach (FishElements element in productElements)
        {
            switch (element)
            {
                case FishElements.Fish:
                    // Worked example: fish, potatoes and onions at levels 1, 2 and 1 add Fish[0] +
                    // FishPotatoes[1] + FishOnions[0].
                    price += gameManager.Menu.Fish[PlayerData.fishLevel - 1];
                    break;

                case FishElements.Potatoes:
                    price += gameManager.Menu.FishPotatoes[PlayerData.fishPotatoesLevel - 1];
                    break;

                case FishElements.Onions:
                    price += gameManager.Menu.FishOnions[PlayerData.fishOnionsLevel - 1];
                    break;
            }
        }

        return price;
    }

    /// <summary>
    /// Returns false when the fish was placed and true when the plate already had one. FishZone
    /// reads false as success.
    /// </summary>
    internal bool AddFish()
    {
        if (!fish.activeSelf)
        {
            fish.SetActive(true);
            productElements.Add(FishElements.Fish);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    internal bool AddPotatoes()
    {
        // Potatoes need a fish already on the plate and are accepted only once.
        if (!potatoes.activeSelf && fish.activeSelf)
        {
            potatoes.SetActive(true);
            productElements.Add(FishElements.Potatoes);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    internal bool AddOnions()
    {
        // Same rule as potatoes: onions need fish and are accepted only once.
        if (!onions.activeSelf && fish.activeSelf)
        {
            onions.SetActive(true);
            productElements.Add(FishElements.Onions);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellFish();
    }
}
