/*
 * Holds one espeto order on a plate. Sardines are placed as a batch, then optionally a lemon, and
 * each addition shows models, records elements and plays the add animation. Clicking sells through
 * the game manager. On success a menu copy with the same ingredients moves to the client's menu
 * position, the plate is cleared and OnEspetoSell is raised. The price adds one menu entry per
 * recorded element, so each sardine is charged separately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EspetoPlate : Product
{
    [Header("Plate")]
    [SerializeField] GameObject[] sardines;
    [SerializeField] GameObject lemon;

    [Space]
    [SerializeField] MenuEspetos menuEspetosPrefab;

    internal static event Action OnEspetoSell = delegate { };

    EspetosGameManager gameManager;
    Animator animator;

    private void Start()
    {
        gameManager = (EspetosGameManager)GameManager.Instance;
        animator = GetComponent<Animator>();

        productElements = new List<EspetosElements>();
        productType = ProductType.Espetos;

        // The plate starts with every sardine and the lemon hidden and no recorded elements.
        ClearPlate();
    }

    private void ClearPlate()
    {
        productElements.Clear();

        foreach (GameObject sardine in sardines)
        {
            sardine.SetActive(false);
        }

        lemon.SetActive(false);
    }

    private void SellEspetos()
    {
        Client client = gameManager.SellProduct(this);
        
        if (client != null) //If the player receives money
        {
            MenuEspetos menu = Instantiate(menuEspetosPrefab, transform);

            foreach (EspetosElements ingredient in productElements)
            {
                menu.AddIngredient(ingredient);
            }

            menu.InitMove(client.GetMenuPosition());

            // Runs after the ingredient copy, since ClearPlate empties productElements.
            ClearPlate();
            OnEspetoSell();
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

        foreach (EspetosElements element in productElements)
        {
            switch (element)
            {
                case EspetosElements.Sardine:
                    // Each sardine adds Espetos[espetoLevel - 1]. Three sardines and a lemon at
                    // levels 1 and 2 cost 3 × Espetos[0] + EspetosLemon[1].
                    price += gameManager.Menu.Espetos[PlayerData.espetoLevel - 1];
                    break;

                case EspetosElements.Lemon:
                    price += gameManager.Menu.EspetosLemon[PlayerData.espetoLemonLevel - 1];
                    break;
            }
        }

        return price;
    }

    /// <summary>
    /// Returns true on success, unlike the other plates' add methods. It fills sardines[0] to
    /// sardines[quantity - 1] and records one Sardine per object, so quantity is expected to be at
    /// most sardines.Length. A plate whose first sardine is already showing counts as taken.
    /// </summary>
    internal bool AddEspetoToDish(int quantity)
    {
        if (!sardines[0].activeInHierarchy)
        {
            for (int i = 0; i < quantity; i++)
            {
                sardines[i].SetActive(true);
                productElements.Add(EspetosElements.Sardine);
            }

            animator.SetTrigger("AddElement");

            return true;
        }

        return false;
    }

    internal bool AddLemonToDish()
    {
        // A lemon needs sardines already on the plate and is accepted only once.
        if (sardines[0].activeInHierarchy && !lemon.activeInHierarchy)
        {
            lemon.SetActive(true);
            productElements.Add(EspetosElements.Lemon);

            animator.SetTrigger("AddElement");

            return true;
        }

        return false;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellEspetos();
    }
}
