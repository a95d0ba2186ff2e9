/*
 * Records each ingredient added to a soup menu icon and swaps its Image sprite to the plain or
 * garnished soup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuSoup : MovementProduct
{
    [SerializeField] private Sprite simpleSoup = default;
    [SerializeField] private Sprite fullSoup = default;

    private Image image;

    private List<SoupElements> soupElements = new List<SoupElements>();

    /// <summary>
    /// For an active object Awake runs during Instantiate, so image is set before a caller can
    /// reach AddIngredient.
    /// </summary>
    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void AddIngredient(SoupElements soupIngredients)
    {
        soupElements.Add(soupIngredients);

        switch (soupIngredients)
        {
            case SoupElements.Soup:
                image.sprite = simpleSoup;
                break;
            case SoupElements.Garrison:
                image.sprite = fullSoup;
                break;
        }
    }
}
