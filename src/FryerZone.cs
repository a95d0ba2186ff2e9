/*
 * Coordinates a row of fryers, padlock graphics and fryer plates for one station. A pointer down
 * starts the first idle active fryer. Ingredients from a fryer or an ingredient button go to the
 * first active plate that accepts them, and each refusal fires an AddElement trigger.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FryerZone : MonoBehaviour, IPointerDownHandler
{
    [SerializeField] Animator[] elements;

    [Space]
    [SerializeField] Fryer[] fryers;
    [SerializeField] GameObject[] padlock;

    [SerializeField] FryerPlate[] fryerPlates;

    private void EnableFryer()
    {
        foreach (Fryer fryer in fryers)
        {
            if (fryer.gameObject.activeInHierarchy)
            {
                if (!fryer.EnableFryer())
                {
                    // A busy fryer fires the first element's trigger and the search moves on, so
                    // with every fryer busy it fires once per active fryer.
                    elements[0].SetTrigger("AddElement");
                }
                else break;
            }
        }
    }

    internal virtual void InitFryerZone(ProductType productType, float cookTime, float overcookTime, int[] price, int fryerQuantity, int plateQuantity)
    {
        for (int i = 0; i < fryers.Length; i++)
        {
            fryers[i].InitFryer(this, cookTime, overcookTime);
            fryers[i].gameObject.SetActive(i < fryerQuantity);
        }

        for (int i = 0; i < padlock.Length; i++)
        {
            // Padlocks cover the locked slots: with 3 padlocks and fryerQuantity 1, padlock 0 is
            // hidden and padlocks 1 and 2 are shown.
            padlock[i].gameObject.SetActive(i >= fryerQuantity);
        }

        for (int i = 0; i < fryerPlates.Length; i++)
        {
            fryerPlates[i].InitPlate(productType, price);
            fryerPlates[i].gameObject.SetActive(i < plateQuantity);
        }
    }

    /// <summary>
    /// Returns true as soon as one plate accepts; Fryer clears itself only on true.
    /// </summary>
    internal bool AddIngredient(int index)
    {
        foreach (FryerPlate fryerPlate in fryerPlates)
        {
            if (fryerPlate.gameObject.activeInHierarchy)
            {
                if (!fryerPlate.AddIngredient(index))
                {
                    // Index 0 comes from the fryers, so refusals for it are not animated here.
                    if (index != 0)
                    {
                        elements[index].SetTrigger("AddElement");
                    }
                }
                else return true;
            }
        }

        return false;
    }

    // Input
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        EnableFryer();
    }

    public void OnAddIngredient(int index)
    {
        AddIngredient(index);
    }
}
