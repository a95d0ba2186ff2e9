/*
 * One soup plate that always holds the soup base, can take one garnish, and is sold by tapping it.
 * Its element list drives both the sprite and the price. A sale or a removal resets the plate to
 * the base alone and hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoupPlate : Product
{

    [Header("Sprites")]
    [SerializeField] private Sprite simpleSoup = null;
    [SerializeField] private Sprite fullSoup = null;
    [Space] [SerializeField] private MenuSoup menuSoupPrefab = null;

    private Image image;
    private Animator animator;
    private bool isFullSoup;
    private SteakhouseGameManager gameManager;

    /// <summary>
    /// Image and Animator are cached in Awake so they already exist when Start calls ClearSoup.
    /// </summary>
    private void Awake()
    {
        image = GetComponent<Image>();
        animator = GetComponent<Animator>();
    }

    void Start()
    {
        gameManager = (SteakhouseGameManager)GameManager.Instance;
        productElements = new List<SoupElements>();
        productType = ProductType.Soup;
        ClearSoup();
    }

    private void ClearSoup()
    {
        productElements.Clear();
        // Resetting adds the soup base back, so every plate is priced with at least the base.
        productElements.Add(SoupElements.Soup);
        isFullSoup = false;
        image.sprite = simpleSoup;
    }

    private void SellSoup()
    {
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            MenuSoup soupMenu = Instantiate(menuSoupPrefab, transform);
            foreach (SoupElements element in productElements)
            {
                soupMenu.AddIngredient(element);
            }
            // The menu is created under the plate and then moved to the plate's parent, so it
            // stays visible after the plate is deactivated below.
            soupMenu.transform.SetParent(transform.parent);
            soupMenu.InitMove(currentClient.GetMenuPosition());
            ClearSoup();
            gameObject.SetActive(false);
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearSoup();
            gameObject.SetActive(false);
        }
    }

    internal override int GetPrice()
    {
        // For example, a soup with garnish costs Soup[soupIngredientsLevel - 1] plus
        // SoupGarrison[soupGarrisonLevel - 1].
        int totalPrice = 0;
        foreach(SoupElements element in productElements)
        {
            switch (element)
            {
                case SoupElements.Soup:
                    totalPrice += gameManager.Menu.Soup[PlayerData.soupIngredientsLevel - 1];
                    break;
                case SoupElements.Garrison:
                    totalPrice += gameManager.Menu.SoupGarrison[PlayerData.soupGarrisonLevel - 1];
                    break;
            }
        }
        return totalPrice;
    }

    internal bool AddGarrison()
    {
        // Garnish is accepted once per plate. The method returns false when it adds the garnish
        // and true when the soup already has one.
        if (!isFullSoup)
        {
            image.sprite = fullSoup;
            isFullSoup = true;
            productElements.Add(SoupElements.Garrison);
            animator.SetTrigger("AddElement");

            return false;
        }

        return true;
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellSoup();
    }
}
