/*
 * A cocido plate that holds each ingredient kind at most once, shows its model and prices the set
 * from the current menu. A click tries to sell it through the game manager; when a client takes
 * it, a menu copy listing the same ingredients moves to that client, OnCocidoSell fires and the
 * plate empties. Removal of this product also empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Cocido : Product
{
    [SerializeField] private GameObject[] ingredients;
    [Space]
    [SerializeField] private MenuCocido menuCocidoPrefab;

    [Header("Audio")]
    [SerializeField] private AudioClip food2Dish;


    private CocidoGameManager gameManager;
    private AudioManager audioManager;

    protected Animator animator;

    // Events
    internal static event Action OnCocidoSell = delegate { };

    private void Start()
    {
        gameManager = (CocidoGameManager)GameManager.Instance;
        audioManager = AudioManager.Instance;

        animator = GetComponent<Animator>();

        productElements = new List<CocidoElements>();

        productType = ProductType.Cocido;

        ClearPlate();
    }

    private void ClearPlate()
    {
        foreach (GameObject item in ingredients)
        {
            item.SetActive(false);
        }
        productElements.Clear();
    }

    private void SellCocido()
    {
        Client client = gameManager.SellProduct(this);

        if (client != null)
        {
            // The copy is parented to this plate and filled before ClearPlate empties
            // productElements.
            MenuCocido cocidoMenu = Instantiate<MenuCocido>(menuCocidoPrefab, transform);
            foreach (CocidoElements ingredient in productElements)
            {
                cocidoMenu.AddIngredient(ingredient);
            }

            // Move cocido menu to client menu
            cocidoMenu.InitMove(client.GetMenuPosition());
            // Events
            OnCocidoSell();
            // Clear cocido plate
            ClearPlate();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearPlate();
        }
    }

    /// <summary>
    /// Soup, Meat and Vegetables each add the same ingredient-level price and Chickpeas its own;
    /// e.g. Soup plus Chickpeas at levels 2 and 1 gives CocidoIngredients[1] + Chickpeas[0]. An
    /// empty plate costs 0.
    /// </summary>
    internal override int GetPrice()
    {
        CocidoMenuSO menu = (CocidoMenuSO)gameController.CurrentMenu;
        int price = 0;
        foreach (CocidoElements element in productElements)
        {
            switch (element)
            {
                case CocidoElements.Soup:
                    price += menu.CocidoIngredients[PlayerData.cocidoIngredients - 1];
                    break;
                case CocidoElements.Meat:
                    price += menu.CocidoIngredients[PlayerData.cocidoIngredients - 1];
                    break;
                case CocidoElements.Vegetables:
                    price += menu.CocidoIngredients[PlayerData.cocidoIngredients - 1];
                    break;
                case CocidoElements.Chickpeas:
                    price += menu.Chickpeas[PlayerData.cocidoChickpeas - 1];
                    break;
                default:
                    break;
            }
        }

        return price;
    }

    /// <summary>
    /// The index is both the slot in ingredients and the CocidoElements value; a repeat returns
    /// false, leaving the caller to keep its item.
    /// </summary>
    internal bool AddIngredient(int index)
    {
        if (!productElements.Contains((CocidoElements)index))
        {
            ingredients[index].SetActive(true);
            productElements.Add((CocidoElements)index);

            // Sfx
            audioManager.PlaySfxClip(food2Dish);

            // Anim
            animator.SetTrigger("AddElement");

            return true;
        }
        return false;
    }

    public override void OnClickProduct()
    {
        SellCocido();
        // Runs whether or not the sale found a client.
        ProductClick(this);
    }
}
