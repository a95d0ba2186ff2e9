/*
 * Manages the two pizza box slots and their smoke effects. A pizza placed in slot 0 lights the
 * left smoke, and a pizza in any other slot lights the right one. ClearBox turns off the smoke for
 * whichever slot holds the given pizza. The box is hidden at box level 1.
 */
using UnityEngine;

public class PizzaBox : MonoBehaviour
{
    [SerializeField] GameObject pizzaBox;
    [SerializeField] Holder pizzaBoxHolder;

    [SerializeField] ParticleSystem smokePizzaLeft;
    [SerializeField] ParticleSystem smokePizzaRight;

    public Holder PizzaBoxHolder => pizzaBoxHolder;

    private void Start()
    {
        smokePizzaLeft.gameObject.SetActive(false);
        smokePizzaRight.gameObject.SetActive(false);

        if (PlayerData.boxLevel == 1)
        {
            pizzaBox.SetActive(false);
        }
        else
        {
            pizzaBox.SetActive(true);
        }
    }

    private void EnableLeftSmoke()
    {
        smokePizzaLeft.gameObject.SetActive(true);
        smokePizzaLeft.Play();
    }

    private void DisableLeftSmoke()
    {
        smokePizzaLeft.Stop();
        smokePizzaLeft.gameObject.SetActive(false);
    }

    private void EnableRightSmoke()
    {
        smokePizzaRight.gameObject.SetActive(true);
        smokePizzaRight.Play();
    }

    private void DisableRightSmoke()
    {
        smokePizzaRight.Stop();
        smokePizzaRight.gameObject.SetActive(false);
    }

    public void AddPizza(Pizza pizza)
    {
        // Expects the pizza to be parented to its slot already, as Pizza.PizzaBox does before
        // calling.
        if (pizza.transform.parent == pizzaBoxHolder.HolderElements[0])
        {
            EnableLeftSmoke();
        }
        else
        {
            EnableRightSmoke();
        }
    }

    public bool EmptySlot()
    {
        bool result = false;

        // Returns true if at least one slot is empty and active; the loop does not stop early.
        foreach (Transform box in pizzaBoxHolder.HolderElements)
        {
            if (box.childCount == 0 && box.gameObject.activeInHierarchy)
            {
                result = true;
            }
        }

        return result;
    }

    public void ClearBox(Pizza pizza)
    {
        // Only slots that still hold a pizza are compared, slot 0 first, so a pizza found in
        // neither slot changes nothing.
        if (pizzaBoxHolder != null)
        {
            if (pizzaBoxHolder.HolderElements[0].childCount != 0 && pizza == pizzaBoxHolder.HolderElements[0].GetChild(0).GetComponent<Pizza>())
            {
                DisableLeftSmoke();
            }
            else if (pizzaBoxHolder.HolderElements[1].childCount != 0 && pizza == pizzaBoxHolder.HolderElements[1].GetChild(0).GetComponent<Pizza>())
            {
                DisableRightSmoke();
            }
        }
    }
}
