/*
 * Represents a finished dessert that the player sells by clicking. A sale needs GameManager to
 * return a client; the dessert then sends a menu object to that client, hides itself and raises
 * OnDessertSell. Garbage removal hides it and raises OnGarbageDessert. Prices come from
 * InitDessert, and this base reports the first entry.
 */
using System;
using UnityEngine;

public class Dessert : Product
{
    #region Variables

    /// <summary>
    /// This  multicast delegate calls all elements on event
    /// </summary>
    internal static event Action OnGarbageDessert = delegate { };
    internal static event Action OnDessertSell = delegate { };

    [SerializeField]
    protected MovementProduct menuDessertPrefab;
    protected int[] dessertPrice;
    protected GameManager gameManager;

    #endregion

    #region Methods

    protected virtual void Start()
    {
        gameManager = GameManager.Instance;
    }

    private void SellDessert()
    {
        // A null client leaves the dessert visible and unsold.
        Client client = gameManager.SellProduct(this);
        if (client != null)
        {
            MovementProduct menu = Instantiate(menuDessertPrefab, transform);
            // Reparenting to the dessert's parent keeps the menu active when the dessert is
            // deactivated below.
            menu.transform.SetParent(transform.parent);
            menu.InitMove(client.GetMenuPosition());
            gameObject.SetActive(false);
            OnDessertSell();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            gameObject.SetActive(false);
            GarbageDessert();
        }
    }

    protected void GarbageDessert()
    {
        OnGarbageDessert();
    }
    internal virtual void InitDessert(ProductType productType, int[] dessertPrice)
    {
        this.productType = productType;
        this.dessertPrice = dessertPrice;
    }

    internal override int GetPrice()
    {
        // Needs a non-empty price array from InitDessert.
        return dessertPrice[0];
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellDessert();
    }
    #endregion
}
