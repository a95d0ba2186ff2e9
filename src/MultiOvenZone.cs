/*
 * Controls a row of dessert ovens in multi-oven mode, where OnEnableOven, not oven clicks, starts
 * cooking. InitOvens sets every oven up and decides which ovens, dishes and topping objects show.
 * OnEnableOven starts the first visible idle oven. OnAddTopping gives a topping to the first
 * visible dessert that accepts it.
 */
using UnityEngine;

public class MultiOvenZone : MonoBehaviour
{
    #region Variables

    [SerializeField] private DessertOven[] dessertOvens;
    [SerializeField] private DessertWithToppings[] desserts;
    [SerializeField] private GameObject[] dish;
    [SerializeField] private GameObject[] toppings;
    [SerializeField] private GameObject[] lockOven;
    [SerializeField] private GameObject[] noBurnOven;
    [SerializeField] private Animator enableAnimator;
    #endregion

    #region Methods

    private void Start()
    {
        NoBurn();
    }

    private void OnEnable()
    {
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable()
    {
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    internal void InitOvens(ProductType productType, float cookTime, float overcookTime, int maxDesserts, 
    int furnaceQuantity, int[] dessertPrice, bool[] dessertToppings)
    {
        for (int i = 0; i <  dessertOvens.Length; i++)
        {
            dessertOvens[i].InitOven(productType, cookTime, overcookTime, maxDesserts, dessertPrice, multiOven: true);
            dessertOvens[i].gameObject.SetActive(i < furnaceQuantity);
            // Example: with three ovens and furnaceQuantity 2, ovens 0 and 1 show and lockOven[2]
            // shows. lockOven needs as many entries as dessertOvens.
            lockOven[i].gameObject.SetActive(i >= furnaceQuantity);
        }
        for(int i = 0; i < dish.Length; i++)
        {
            dish[i].SetActive(i < maxDesserts);
        }
        for(int i = 0; i< toppings.Length; i++)
        {
            // dessertToppings must be at least as long as toppings.
            toppings[i].SetActive(dessertToppings[i]);
        }

    }

    private void EnableOven()
    {
        foreach (var dessertOven in dessertOvens)
        {
            if (dessertOven.gameObject.activeSelf)
            {
                if (!dessertOven.Enable)
                {
                    dessertOven.EnableFurnace();
                    enableAnimator.SetTrigger("AddElement");
                    // Stopping after one oven means each call starts at most one.
                    break;
                }
            }
        }
    }

    private void AddTopping(DessertElements dessertElements)
    {
        foreach (var dessert in desserts)
        {
            if (dessert.gameObject.activeSelf)
            {
                if (dessert.AddTopping(dessertElements))
                {
                    break;
                }
            }
        }
    }

    public void OnEnableOven()
    {
        EnableOven();
    }

    public void OnAddTopping(int toppingIndex)
    {
        // Index 0 becomes the element with value 1, and so on.
        AddTopping((DessertElements)(toppingIndex+1));
    }

    private void NoBurn()
    {
        foreach (var item in noBurnOven)
        {
            // Recomputed at start and on each unpause, so the markers follow GameController's
            // no-burn setting.
            item.SetActive(GameController.Instance.EnableNoBurn);
        }
    }
    #endregion
}
