/*
 * Assembles one pancake on a plate, sells it on click and prices it from a per-element table. Each
 * Add method shows its graphic, records its element and returns false on success or true when
 * refused, and the zone relies on this inverted result. Toppings need the pancake base and exclude
 * certain other toppings. A sale creates a flying menu copy for the served client and empties the
 * plate.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ChristmasPancakePlate : Product
{
    [Header("Graphics")]
    [SerializeField] GameObject pancake;
    [SerializeField] GameObject chocolate;
    [SerializeField] GameObject cream;
    [SerializeField] GameObject banana;
    [SerializeField] GameObject strawberries;

    [Space]
    [SerializeField] MenuPancake menuPancakePrefab;

    /// <summary>
    /// Prices indexed by the integer value of PancakeElements, supplied by InitPlate.
    /// </summary>
    int[] pancakePrice;
    ChristmasGameManager gameManager;

    internal static event Action OnPancakeSell = delegate { };
    internal static event Action OnPancakeClick = delegate { };

    void Start()
    {
        gameManager = (ChristmasGameManager)GameManager.Instance;
        productElements = new List<PancakeElements>();
        productType = ProductType.Pancake;
        // productElements and productType are set before ClearPlate empties the list.
        ClearPlate();
    }

    void ClearPlate()
    {
        productElements.Clear();
        pancake.SetActive(false);
        chocolate.SetActive(false);
        cream.SetActive(false);
        banana.SetActive(false);
        strawberries.SetActive(false);
    }

    void SellPancake()
    {
        // SellProduct returns the client served, or null when none accepted; in that case the
        // plate keeps its contents.
        Client client = gameManager.SellProduct(this);
        if (client != null)
        {
            MenuPancake menuPancakeSold = Instantiate(menuPancakePrefab, transform);

            for (int i = 0; i < productElements.Count; i++)
            {
                menuPancakeSold.AddIngredient((PancakeElements)productElements[i]);
            }
            // A copy of the contents flies to the client's menu before the plate is cleared.
            menuPancakeSold.InitMove(client.GetMenuPosition());
            ClearPlate();
            OnPancakeSell();
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal void InitPlate(int[] pancakePrice)
    {
        this.pancakePrice = pancakePrice;
    }

    internal override int GetPrice()
    {
        int productPrice = 0;
        foreach (PancakeElements element in productElements)
        {
            // Each element adds its price by enum index. Example: Pancake and Chocolate sum
            // pancakePrice[(int)PancakeElements.Pancake] and
            // pancakePrice[(int)PancakeElements.Chocolate].
            productPrice += pancakePrice[(int)element];
        }
        return productPrice;
    }

    /// <summary>
    /// Returns true when the plate already has a pancake, which tells the zone to try the next
    /// plate.
    /// </summary>
    internal bool AddPancake()
    {
        if (!pancake.activeSelf)
        {
            pancake.SetActive(true);
            productElements.Add(PancakeElements.Pancake);
            return false;
        }
        else
        {
            return true;
        }
    }

    internal bool AddChocolate()
    {
        // Chocolate rules out cream and banana, cream rules out strawberries, and banana rules out
        // strawberries. The only two-topping plates are therefore chocolate with strawberries and
        // cream with banana.
        if (!chocolate.activeSelf && !cream.activeSelf && !banana.activeSelf && pancake.activeSelf)
        {
            chocolate.SetActive(true);
            productElements.Add(PancakeElements.Chocolate);
            return false;
        }
        else
        {
            return true;
        }
    }

    internal bool AddCream()
    {
        if (!cream.activeSelf && !chocolate.activeSelf && !strawberries.activeSelf && pancake.activeSelf)
        {
            cream.SetActive(true);
            productElements.Add(PancakeElements.Cream);
            return false;
        }
        else
        {
            return true;
        }
    }

    internal bool AddBanana()
    {
        if (!banana.activeSelf && !strawberries.activeSelf && !chocolate.activeSelf && pancake.activeSelf)
        {
            banana.SetActive(true);
            productElements.Add(PancakeElements.Banana);
            return false;
        }
        else
        {
            return true;
        }
    }

    internal bool AddStraberries()
    {
        if (!strawberries.activeSelf && !banana.activeSelf && !cream.activeSelf && pancake.activeSelf)
        {
            strawberries.SetActive(true);
            productElements.Add(PancakeElements.Strawberries);
            return false;
        }
        else
        {
            return true;
        }
    }

    public override void OnClickProduct()
    {
        // ProductClick runs before the sale attempt.
        ProductClick(this);
        SellPancake();
        OnPancakeClick();
    }
}
