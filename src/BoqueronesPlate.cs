/*
 * Holds one boquerones order on a plate. Callers place boquerones first and then salad, and each
 * step shows its model, records the element and plays the add animation. Clicking the plate asks
 * the game manager to sell it. When a client is returned, a menu copy with the same ingredients is
 * spawned and sent to that client, the plate is emptied and OnBoqueronesSell is raised. The price
 * is the sum of per-element menu prices, each picked by the player's upgrade level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoqueronesPlate : Product
{
    [SerializeField] GameObject boquerones, salad;
    [SerializeField] MenuBoquerones menuBoqueronesPrefab;

    /// <summary>
    /// Starts with an empty delegate so raising it with no subscribers does not throw.
    /// </summary>
    internal static event Action OnBoqueronesSell = delegate { };

    EspetosGameManager gameManager;
    Animator animator;

    private void Start()
    {
        gameManager = (EspetosGameManager)GameManager.Instance;
        animator = GetComponent<Animator>();

        productElements = new List<BoqueronesElements>();
        productType = ProductType.Boquerones;

        // The plate starts with both models hidden and no recorded elements.
        ClearPlate();
    }

    private void ClearPlate()
    {
        productElements.Clear();

        boquerones.SetActive(false);
        salad.SetActive(false);
    }

    private void SellBoquerones()
    {
        Client client = gameManager.SellProduct(this);

        if (client != null) //If the player receives money
        {
            MenuBoquerones menu = Instantiate(menuBoqueronesPrefab, transform);

            foreach (BoqueronesElements ingredient in productElements)
            {
                menu.AddIngredient(ingredient);
            }
            
            menu.InitMove(client.GetMenuPosition());

            // Cleared only after the ingredients are copied to the menu, because ClearPlate
            // empties productElements.
            ClearPlate();
            OnBoqueronesSell();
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

        foreach (BoqueronesElements element in productElements)
        {
            switch (element)
            {
                case BoqueronesElements.Boquerones:
                    // Levels are 1-based, so boqueronesLevel 2 reads Boquerones[1]. A plate with
                    // boquerones and salad at levels 2 and 1 costs Boquerones[1] +
                    // BoqueronesSalad[0].
                    price += gameManager.Menu.Boquerones[PlayerData.boqueronesLevel - 1];
                    break;

                case BoqueronesElements.Salad:
                    price += gameManager.Menu.BoqueronesSalad[PlayerData.boqueronesSaladLevel - 1];
                    break;
            }
        }

        return price;
    }

    /// <summary>
    /// Returns false when the boquerones were placed and true when the plate already had them, so
    /// callers treat false as success.
    /// </summary>
    internal bool AddBoquerones()
    {
        if (!boquerones.activeSelf)
        {
            boquerones.SetActive(true);
            productElements.Add(BoqueronesElements.Boquerones);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    internal bool AddSalad()
    {
        // Salad is only accepted on top of boquerones, and only once. Otherwise nothing changes
        // and true is returned.
        if (!salad.activeSelf && boquerones.activeSelf)
        {
            salad.SetActive(true);
            productElements.Add(BoqueronesElements.Salad);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    public override void OnClickProduct()
    {
        // The click is reported before the sale is attempted, whether or not a client buys.
        ProductClick(this);
        SellBoquerones();
    }
}
