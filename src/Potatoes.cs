/*
 * One potato portion that sells on click: when the game manager finds a client, a MovePotatoes
 * copy flies to that client's menu and this portion hides.
 */
using UnityEngine;

public class Potatoes : Product
{
    [SerializeField]
    private MovePotatoes potatoesPrefab;

    private BurgerGameManager gameManager;

    private void Start()
    {
        gameManager = (BurgerGameManager)GameManager.Instance;
        productType = ProductType.Chips;
    }

    internal override int GetPrice()
    {
        // Level 1 reads index 0 of the menu's Potatoes prices.
        return gameManager.Menu.Potatoes[PlayerData.potatoLevel - 1];
    }

    public override void OnClickProduct()
    {
        Client client = gameManager.SellProduct(this);

        if(client != null)
        {
            MovePotatoes movePotatoes = Instantiate(potatoesPrefab, transform.parent);
            movePotatoes.InitMove(client.GetMenuPosition());
            gameObject.SetActive(false);
        }
    }
}
