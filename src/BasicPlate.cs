/*
 * Shows a plate that BasicZone fills and the player sells by clicking. A filled plate takes a
 * click and asks GameManager for a client. If a client is returned, the plate sends a menu object
 * toward it, empties itself and raises OnBasicSell. Otherwise the plate stays full. Product type
 * and price come from InitPlate and are reported through GetPrice.
 */
using System;
using UnityEngine;

public class BasicPlate : Product
{
    #region Variables
    /// <summary>
    /// This  multicast delegate calls all elements on event
    /// </summary>
    internal static event Action OnBasicSell = delegate { };
    [Header("Menu")]
    [SerializeField] protected MovementProduct menuPrefab;

    [Header("Graphics")]
    [SerializeField] protected GameObject emptyPlate;
    [SerializeField] protected GameObject fullPlate;
    [Header("Audio")]
    [SerializeField] protected AudioClip food2Dish;


    /// <summary>
    /// True only between EnablePlate and the next ClearPlate; OnClickProduct ignores clicks while
    /// it is false.
    /// </summary>
    protected bool enable;
    protected int price;

    protected GameManager gameManager;
    protected AudioManager audioManager;
    protected Animator animator;
    #endregion

    #region Properties
    internal bool Enable { get => enable; }
    #endregion

    #region Methods
    protected virtual void Start()
    {
        gameManager = GameManager.Instance;
        audioManager = AudioManager.Instance;
        animator = GetComponent<Animator>();
        ClearPlate();
    }

    protected virtual void ClearPlate()
    {
        enable = false;
        emptyPlate.SetActive(true);
        fullPlate.SetActive(false);
    }

    protected virtual void SellProduct()
    {
        // A null client means no one took the product, so the plate stays full and no event fires.
        Client client = gameManager.SellProduct(this);
        if (client != null)
        {
            StartCoroutine(MoveProduct(client.GetMenuPosition(), menuPrefab.gameObject));
            ClearPlate();
            OnBasicSell();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        // Removal events carry the removed product or null, so only the matching plate clears
        // itself.
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal virtual void InitPlate(ProductType productType, int price)
    {
        this.productType = productType;
        this.price = price;
    }

    internal override int GetPrice()
    {
        return price;
    }

    internal void EnablePlate()
    {
        enable = true;
        fullPlate.SetActive(true);
        audioManager.PlaySfxClip(food2Dish);
        animator.SetTrigger("AddElement");
    }

    public override void OnClickProduct()
    {
        if (enable)
        {
            ProductClick(this);
            SellProduct();
        }
    }
    #endregion



}
