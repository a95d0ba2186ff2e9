/*
 * Holds one gazpacho order, filled by the bowl rather than by single clicks. A plate shows an
 * empty model until AddGazpacho swaps it for a full one. AddGarrison then swaps the full model for
 * the garrison model and records a second element. Selling returns whether a client took the
 * order. On success a menu copy of the ingredients moves to the client, the plate is reset to
 * empty and OnGazpachoSell is raised.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GazpachoPlate : Product
{
    [SerializeField] GameObject gazpachoEmpty, gazpachoFull;
    [SerializeField] GameObject garrison;
    [SerializeField] MenuGazpacho menuGazpachoPrefab;

    internal static event Action OnGazpachoSell = delegate { };

    EspetosGameManager gameManager;
    Animator animator;

    private void Start()
    {
        gameManager = (EspetosGameManager)GameManager.Instance;
        animator = GetComponent<Animator>();

        productElements = new List<GazpachoElements>();
        productType = ProductType.Gazpacho;

        ClearPlate();
    }

    private void ClearPlate()
    {
        productElements.Clear();

        // The empty model stays visible while no gazpacho is present.
        gazpachoEmpty.SetActive(true);
        gazpachoFull.SetActive(false);
        garrison.SetActive(false);
    }

    protected override void OnProductRemoved(Product product) //When any plate is removed from station
    {
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal bool SellGazpacho()
    {
        // The click is reported on every attempt, even when no client buys.
        ProductClick(this);
        
        Client client = gameManager.SellProduct(this);

        if (client != null) //If the player receives money
        {
            MenuGazpacho menu = Instantiate(menuGazpachoPrefab, transform);

            foreach (GazpachoElements ingredient in productElements)
            {
                menu.AddIngredient(ingredient);
            }

            menu.InitMove(client.GetMenuPosition());

            // Runs after the ingredient copy, since ClearPlate empties productElements.
            ClearPlate();
            OnGazpachoSell();

            return true;
        }

        return false;
    }

    internal override int GetPrice()
    {
        int price = 0;

        foreach (GazpachoElements element in productElements)
        {
            switch (element)
            {
                case GazpachoElements.Gazpacho:
                    // Example: gazpacho and garrison at levels 1 and 3 cost Gazpacho[0] +
                    // GazpachoGarrison[2].
                    price += gameManager.Menu.Gazpacho[PlayerData.gazpachoLevel - 1];
                    break;

                case GazpachoElements.Garrison:
                    price += gameManager.Menu.GazpachoGarrison[PlayerData.gazpachoGarrisonLevel - 1];
                    break;
            }
        }

        return price;
    }

    internal bool AddGazpacho() //Add bowl gazpacho to plates
    {
        // Checks the recorded elements rather than the models, so a plate already holding gazpacho
        // returns true and is left unchanged.
        if (!productElements.Contains(GazpachoElements.Gazpacho))
        {
            gazpachoEmpty.SetActive(false);
            gazpachoFull.SetActive(true);
            productElements.Add(GazpachoElements.Gazpacho);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    internal bool AddGarrison()
    {
        // Requires the full model to be showing. Because the garrison hides that model, a second
        // garrison is refused. Returns false on success.
        if (!garrison.activeInHierarchy && gazpachoFull.activeInHierarchy)
        {
            gazpachoFull.SetActive(false);
            garrison.SetActive(true);
            productElements.Add(GazpachoElements.Garrison);

            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    public override void OnClickProduct()
    {
        SellGazpacho();
    }
}
