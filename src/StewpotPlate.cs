/*
 * A plate of stew that appears on the stewpot's signal and accepts up to two garnishes. After each
 * clear it holds just the Stew element. AddGarrison adds each garnish once, swaps the plate sprite
 * and plays an animation and a sound. A click raises the shared click event and tries to sell. On
 * a sale, the elements are copied into a menu object sent to the client, and the plate is emptied
 * and hidden until the pot serves it again. A garbage removal empties and hides it the same way.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StewpotPlate : Product
{
    [Header("Sprites")]
    [SerializeField] Sprite simplePlate;
    [SerializeField] Sprite fullPlate;
    [SerializeField] Sprite[] garrisonPlate;

    [Space]
    [SerializeField] MenuStewpot menuStewpotPrefab;

    [Header("Audio")]
    [SerializeField] AudioClip food2Dish;

    int[] platePrice;

    Image image;
    Animator animator;
    AudioManager audioManager;
    GameManager gameManager;

    internal static event Action OnStewpotSell = delegate { };

    private void Awake()
    {
        // The displayed sprite sits on the first child's Image, so the prefab needs that child.
        image = transform.GetChild(0).GetComponent<Image>();

        animator = GetComponent<Animator>();

        audioManager = AudioManager.Instance;
    }

    void Start()
    {
        gameManager = GameManager.Instance;
        productElements = new List<StewpotElements>();
        ClearPlate();
    }

    void ClearPlate()
    {
        productElements.Clear();
        productElements.Add(StewpotElements.Stew);
        image.sprite = simplePlate;
    }

    void SellPlate()
    {
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            MenuStewpot menuStewpot = Instantiate(menuStewpotPrefab, transform);

            foreach (StewpotElements stewpotIngredient in productElements)
            {
                menuStewpot.AddIngredient(stewpotIngredient);
            }

            // Reparented before the plate hides itself below, so the menu object is not
            // deactivated along with it.
            menuStewpot.transform.SetParent(transform.parent);
            menuStewpot.InitMove(currentClient.GetMenuPosition());
            ClearPlate();

            OnStewpotSell();

            gameObject.SetActive(false);
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearPlate();
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With platePrice {4, 2, 3}, a plate holding Stew and Garrison2 is worth 4 + 3 = 7.
    /// </summary>
    internal override int GetPrice()
    {
        int price = 0;

        foreach (var item in productElements)
        {
            switch (item)
            {
                case StewpotElements.Stew:
                    price += platePrice[0];
                    break;
                case StewpotElements.Garrison1:
                    price += platePrice[1];
                    break;
                case StewpotElements.Garrison2:
                    price += platePrice[2];
                    break;
            }
        }

        return price;
    }

    internal bool AddGarrison(StewpotElements stewpotElement)
    {
        if (!productElements.Contains(stewpotElement))
        {
            // Count 1 means only the stew is there, so the first garnish picks its own sprite; the
            // second garnish, whichever it is, switches to the full plate.
            if (productElements.Count == 1)
            {
                switch (stewpotElement)
                {
                    case StewpotElements.Garrison1:
                        image.sprite = garrisonPlate[0];
                        break;
                    case StewpotElements.Garrison2:
                        image.sprite = garrisonPlate[1];
                        break;
                }
            }
            else
            {
                image.sprite = fullPlate;
            }

            productElements.Add(stewpotElement);
            animator.SetTrigger("AddElement");
            audioManager.PlaySfxClip(food2Dish);
            return true;
        }
        return false;
    }

    internal void InitPlate(ProductType productType, int[] platePrice)
    {
        this.productType = productType;
        this.platePrice = platePrice;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellPlate();
    }
}
