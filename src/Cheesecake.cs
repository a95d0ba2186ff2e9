/*
 * A ready cheesecake on the counter. When tapped it is offered to the game manager, and if a
 * client takes it, a menu copy flies to that client's menu position and this cake hides itself.
 */
using UnityEngine;

public class Cheesecake : Product
{

    [SerializeField] private MenuCheesecake menuCheesecakePrefab = null;

    private SteakhouseGameManager gameManager;

    void Start()
    {
        gameManager = (SteakhouseGameManager)GameManager.Instance;
        productType = ProductType.Cheesecake;
    }

    private void SellCheesecake()
    {
        Client currentClient = gameManager.SellProduct(this);
        if (currentClient != null)
        {
            // The flying menu is parented to the cake's parent, so it stays visible after this
            // cake is deactivated.
            MenuCheesecake cakeMenu = Instantiate(menuCheesecakePrefab, transform.parent);
            cakeMenu.InitMove(currentClient.GetMenuPosition());
            gameObject.SetActive(false);
        }
    }

    protected override void OnProductRemoved(Product product)
    {
        if (product == this) gameObject.SetActive(false);
    }

    internal override int GetPrice()
    {
        // The price is read from the menu table at cheesecakeLevel minus one.
        return gameManager.Menu.Cheesecakes[PlayerData.cheesecakeLevel - 1];
    }

    public override void OnClickProduct()
    {
        ProductClick(this);
        SellCheesecake();
    }
}
