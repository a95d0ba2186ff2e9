/*
 * Shows as many coffee machines as coffeeMachineLevel allows. On a tap it sells from the first cup
 * that is ready, and if no cup is ready the tap does nothing.
 */
using UnityEngine;

public class CoffeeZone : MonoBehaviour
{

    [SerializeField] private Coffee[] coffees = null;

    void Start()
    {
        EnableCoffees();
    }

    private void EnableCoffees()
    {
        for (int i = 0; i < coffees.Length; i++)
        {
            coffees[i].gameObject.SetActive(i < PlayerData.coffeeMachineLevel);
        }
    }

    public void OnClickCoffeeZone()
    {
        for (int i = 0; i < coffees.Length; i++)
        {
            if (coffees[i].Enable)
            {
                coffees[i].OnClickProduct();
                break;
            }
        }
    }
}
