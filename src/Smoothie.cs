/*
 * One smoothie cup at the smoothie station, either full and sellable or empty while the machine
 * refills. SellSmoothie hands a full cup to a waiting customer, shows the empty graphic and sends
 * a copy of the prefab toward the customer. SmoothieZone refills the cup through ClearSmoothie
 * when its timer ends.
 */
using System;
using UnityEngine;

public class Smoothie : Product
{
    [Header("Graphics")]
    [SerializeField]
    private GameObject emptySmoothie;
    [SerializeField]
    private GameObject fullSmoothie;

    [Space]
    [SerializeField]
    private GameObject smoothiePrefab;

    internal static event Action OnSmoothieSell = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=

    /// <summary>
    /// True while the cup is full; set by ClearSmoothie and cleared by a successful sale.
    /// </summary>
    bool enable = false;

    private PancakeGameManager gameManager;

    void Start()
    {
        gameManager = (PancakeGameManager)GameManager.Instance;
        productType = ProductType.Smoothie;
        ClearSmoothie();
    }
    protected override void OnEnable()
    {
        base.OnEnable();
    }
    protected override void OnDisable()
    {
        base.OnDisable();
    }
    internal void ClearSmoothie()
    {
        enable = true;
        emptySmoothie.SetActive(false);
        fullSmoothie.SetActive(true);
    }

    internal override int GetPrice()
    {
        // Normal levels price at smoothieLevel minus one, so level 1 reads entry 0; event levels
        // always use entry 0.
        if (!gameController.CurrentLevel.EventLevel)
        {
            return gameManager.Menu.Smoothie[PlayerData.smoothieLevel - 1];
        }
        else
        {
            return gameManager.Menu.Smoothie[0];
        }
    }
    internal bool SellSmoothie()
    {
        if (enable)
        {
            Client client = gameManager.SellProduct(this);

            if (client != null)
            {
                enable = false;

                emptySmoothie.SetActive(true);
                fullSmoothie.SetActive(false);

                StartCoroutine(MoveProduct(client.GetMenuPosition(), smoothiePrefab));

                OnSmoothieSell();

                return true;
            }
        }
        return false;
    }
}
