/*
 * A plate assembled from fryer ingredients in a fixed order and sold to a client. AddIngredient
 * accepts Element1 at any time, MainElement only after Element1 and Element2 only after
 * MainElement, each at most once. A click raises the shared click event and tries to sell. On a
 * sale, the elements are copied to a new menu object sent to the client, the plate is emptied and
 * a static event fires. A garbage removal of this plate just empties it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FryerPlate : Product
{
    [SerializeField] GameObject[] ingredients;

    [SerializeField] MenuFryer menuFryerPrefab;

    [Header("Audio")]
    [SerializeField] AudioClip food2DishSound;
    [SerializeField] AudioClip sauceSound;

    CocidoGameManager gameManager;
    AudioManager audioManager;
    protected Animator animator;

    int[] prices;

    internal static event Action OnFryerSell = delegate { };

    void Start()
    {
        // The game manager singleton must be a CocidoGameManager here, or the cast throws.
        gameManager = (CocidoGameManager)GameManager.Instance;
        audioManager = AudioManager.Instance;
        animator = GetComponent<Animator>();
        productElements = new List<FryerElements>();
        ClearPlate();
    }

    void ClearPlate()
    {
        productElements.Clear();

        foreach (var item in ingredients)
        {
            item.SetActive(false);
        }
    }

    /// <summary>
    /// index serves both as the graphic slot and as the element value, so the ingredients array
    /// must follow the enum order; index 2 gets the sauce sound.
    /// </summary>
    void EnableIngredient(int index)
    {
        ingredients[index].SetActive(true);

        if (index == 2)
        {
            audioManager.PlaySfxClip(sauceSound);
        }
        else
        {
            audioManager.PlaySfxClip(food2DishSound);
        }

        productElements.Add((FryerElements)index);
    }

    void SellFryer()
    {
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            MenuFryer menuFryer = Instantiate(menuFryerPrefab, transform);

            foreach (FryerElements fryerIngredient in productElements)
            {
                menuFryer.AddIngredient(fryerIngredient);
            }

            menuFryer.InitMove(currentClient.GetMenuPosition());
            ClearPlate();

            OnFryerSell();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal void InitPlate(ProductType productType, int[] price)
    {
        this.productType = productType;
        prices = price;
    }

    /// <summary>
    /// Prices are looked up by element, not by enum order: Element1 uses prices[0], MainElement
    /// prices[1] and Element2 prices[2]. With prices {2, 5, 1}, a plate holding Element1 and
    /// MainElement is worth 7.
    /// </summary>
    internal override int GetPrice()
    {
        int price = 0;
        foreach (var item in productElements)
        {
            switch (item)
            {
                case FryerElements.MainElement:
                    price += prices[1];
                    break;
                case FryerElements.Element1:
                    price += prices[0];
                    break;
                case FryerElements.Element2:
                    price += prices[2];
                    break;
            }
        }

        return price;
    }

    internal bool AddIngredient(int index)
    {
        FryerElements fryerElements = (FryerElements)index;
        if (!productElements.Contains(fryerElements))
        {
            switch (fryerElements)
            {
                case FryerElements.MainElement:
                    if (productElements.Contains(FryerElements.Element1))
                    {
                        EnableIngredient(index);
                        animator.SetTrigger("AddElement");
                        return true;
                    }
                    // A main element is refused while Element1 is not yet on the plate.
                    break;
                case FryerElements.Element1:
                    EnableIngredient(index);
                    animator.SetTrigger("AddElement");
                    return true;
                case FryerElements.Element2:
                    if (productElements.Contains(FryerElements.MainElement))
                    {
                        EnableIngredient(index);
                        animator.SetTrigger("AddElement");
                        return true;
                    }
                    break;
            }
        }

        return false;
    }

    public override void OnClickProduct()
    {
        // The click event is raised and a sale attempted whatever the plate holds.
        ProductClick(this);
        SellFryer();
    }
}
