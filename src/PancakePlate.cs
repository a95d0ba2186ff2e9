/*
 * A serving plate that builds a pancake order from ingredients, prices it and sells it to a
 * waiting customer. PancakeZone fills it through the Add methods, each of which shows a topping
 * graphic and appends to productElements when the plate's rules allow. A click asks the game
 * manager for a customer; on success a MenuPancake copy carrying the same ingredients travels to
 * that customer and the plate is emptied. The price is summed from the menu tables, one entry per
 * ingredient on the plate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PancakePlate : Product
{
    [Header("Graphics")]
    [SerializeField]
    private GameObject pancake;
    [SerializeField]
    private GameObject chocolate;
    [SerializeField]
    private GameObject cream;
    [SerializeField]
    private GameObject banana;
    [SerializeField]
    private GameObject strawberries;

    [Space]
    [SerializeField]
    private MenuPancake menuPancakePrefab;

    internal static event Action OnPancakeSell = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=
    internal static event Action OnPancakeClick = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=

    private PancakeGameManager gameManager;

    void Start()
    {
        gameManager = (PancakeGameManager)GameManager.Instance;

        //Lo que tenemos actualmente en el producto
        productElements = new List<PancakeElements>();

        //Especificamos el tipo de producto
        productType = ProductType.Pancake;

        // Runs after the list is created, since ClearPlate empties it; it also hides every layer
        // so the plate starts blank.
        ClearPlate();
    }
    private void ClearPlate()
    {
        productElements.Clear();

        pancake.SetActive(false);
        chocolate.SetActive(false);
        cream.SetActive(false);
        banana.SetActive(false);
        strawberries.SetActive(false);
    }
    //Click en el plato
    private void SellPancake()
    {
        //Obtenemos el cliente que está en la zona de venta
        //Vendemos el producto y al tener un cliente lo pasamos a la posición según el RowType
        Client client = gameManager.SellProduct(this);

        // A null client leaves the plate and its ingredients unchanged.
        if (client != null)
        {
            // Instanciamos la tortita a la que le añadimos los ingredientes del plato
            MenuPancake menuPancake = Instantiate(menuPancakePrefab, transform);
            // Ingredients are replayed in the order added; Pancake is always first because every
            // topping needs the pancake on the plate, so MenuPancake's reset on Pancake never
            // erases a topping.
            foreach (PancakeElements ingredient in productElements)
            {
                menuPancake.AddIngredient(ingredient);
            }
            // The copy is created as a child of this plate and then sent toward the customer's
            // menu position.
            menuPancake.InitMove(client.GetMenuPosition());

            ClearPlate();
            OnPancakeSell();
        }
    }
    protected override void OnProductRemoved(Product product)
    {
        // Removal of any other product leaves this plate untouched.
        if (product == this)
        {
            ClearPlate();
        }
    }

    internal override int GetPrice()
    {
        // An empty plate prices at 0.
        int price = 0;
        // Normal levels read each price at the player's upgrade level minus one, while event
        // levels always use the first entry. For example, a pancake with chocolate at pancakeLevel
        // 2 and pancakeChocolateLevel 1 costs Menu.Pancake[1] + Menu.Chocolate[0].
        if (!gameController.CurrentLevel.EventLevel)
        {
            foreach (PancakeElements ingredient in productElements)
            {
                switch (ingredient)
                {
                    case PancakeElements.Pancake:
                        {
                            price += gameManager.Menu.Pancake[PlayerData.pancakeLevel - 1];
                            break;
                        }
                    case PancakeElements.Chocolate:
                        {
                            price += gameManager.Menu.Chocolate[PlayerData.pancakeChocolateLevel - 1];
                            break;
                        }
                    case PancakeElements.Cream:
                        {
                            price += gameManager.Menu.Cream[PlayerData.pancakeCreamLevel - 1];
                            break;
                        }
                    case PancakeElements.Banana:
                        {
                            price += gameManager.Menu.Banana[PlayerData.pancakeBananaLevel - 1];
                            break;
                        }
                    case PancakeElements.Strawberries:
                        {
                            price += gameManager.Menu.Strawberries[PlayerData.pancakeStrawberriesLevel - 1];
                            break;
                        }

                }
            }
        }
        else
        {
            foreach (PancakeElements ingredient in productElements)
            {
                switch (ingredient)
                {
                    case PancakeElements.Pancake:
                        {
                            price += gameManager.Menu.Pancake[0];
                            break;
                        }
                    case PancakeElements.Chocolate:
                        {
                            price += gameManager.Menu.Chocolate[0];
                            break;
                        }
                    case PancakeElements.Cream:
                        {
                            price += gameManager.Menu.Cream[0];
                            break;
                        }
                    case PancakeElements.Banana:
                        {
                            price += gameManager.Menu.Banana[0];
                            break;
                        }
                    case PancakeElements.Strawberries:
                        {
                            price += gameManager.Menu.Strawberries[0];
                            break;
                        }

                }
            }
        }
        return price;
    }

    #region Añadir Productos
    //Añadimos la tortita en el plato
    internal bool AddPancake()
    {
        // Returns false when the pancake was placed and true when the plate already held one,
        // which lets PancakeZone move on to the next plate.
        if (!pancake.activeSelf)
        {
            pancake.SetActive(true);
            productElements.Add(PancakeElements.Pancake);

            return false;
        }
        return true;
    }
    //Añadimos el ingrediente en el plato
    internal bool AddChocolate()
    {
        // On normal levels chocolate and cream exclude each other and both need the pancake; event
        // levels only require the pancake and no chocolate yet. As in every Add method here, false
        // means added and true means refused.
        if (!gameController.CurrentLevel.EventLevel)
        {
            if (!chocolate.activeSelf && !cream.activeSelf && pancake.activeSelf)
            {
                chocolate.SetActive(true);
                productElements.Add(PancakeElements.Chocolate);

                return false;
            }
            return true;
        }
        else
        {
            if (!chocolate.activeSelf && pancake.activeSelf)
            {
                chocolate.SetActive(true);
                productElements.Add(PancakeElements.Chocolate);

                return false;
            }
            return true;
        }
    }
    internal bool AddCream()
    {
        if (!gameController.CurrentLevel.EventLevel)
        {
            // Same rule as chocolate, the other way round: cream is refused if chocolate is
            // already on.
            if (!cream.activeSelf && !chocolate.activeSelf && pancake.activeSelf)
            {
                cream.SetActive(true);
                productElements.Add(PancakeElements.Cream);

                return false;
            }
            return true;
        }
        else
        {
            if (!cream.activeSelf && pancake.activeSelf)
            {
                cream.SetActive(true);
                productElements.Add(PancakeElements.Cream);

                return false;
            }
            return true;
        }
    }
    internal bool AddBanana()
    {
        if (!gameController.CurrentLevel.EventLevel)
        {
            // Banana sits on chocolate in normal levels, so a plate with pancake and cream refuses
            // it; event levels only need the pancake.
            if (!banana.activeSelf && pancake.activeSelf && chocolate.activeSelf)
            {
                banana.SetActive(true);
                productElements.Add(PancakeElements.Banana);

                return false;
            }
            return true;
        }
        else
        {
            if (!banana.activeSelf && pancake.activeSelf)
            {
                banana.SetActive(true);
                productElements.Add(PancakeElements.Banana);

                return false;
            }
            return true;
        }
    }
    internal bool AddStraberries()
    {
        if (!gameController.CurrentLevel.EventLevel)
        {
            // Strawberries need cream in normal levels, matching the banana-on-chocolate rule;
            // event levels only need the pancake.
            if (!strawberries.activeSelf && pancake.activeSelf && cream.activeSelf)
            {
                strawberries.SetActive(true);
                productElements.Add(PancakeElements.Strawberries);

                return false;
            }
            return true;
        }
        else
        {
            if (!strawberries.activeSelf && pancake.activeSelf)
            {
                strawberries.SetActive(true);
                productElements.Add(PancakeElements.Strawberries);

                return false;
            }
            return true;
        }
    }
    #endregion

    public override void OnClickProduct()
    {
        // A sale is attempted on every click, and OnPancakeClick fires after it whatever the
        // outcome.
        ProductClick(this);
        SellPancake();

        OnPancakeClick();
    }
}
