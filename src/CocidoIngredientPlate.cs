/*
 * Holds ingredient portions for the cocido zone: AddIngredient reveals up to PlayerData.cocidoPot
 * hidden portions in array order, and OnAddIngredient offers the last visible portion to the zone
 * with the given ingredient index.
 */
using UnityEngine;

public class CocidoIngredientPlate : MonoBehaviour
{
    [SerializeField] private CocidoZone cocidoZone;

    [Space]
    [SerializeField] private GameObject[] ingredients;

    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
        ClearPlate();
    }

    internal void ClearPlate()
    {
        foreach (GameObject item in ingredients)
        {
            item.SetActive(false);
        }
    }

    internal void AddIngredient()
    {
        int filledCount = 0;
        foreach (var item in ingredients)
        {
            if (!item.activeInHierarchy && filledCount < PlayerData.cocidoPot)
            {
                item.SetActive(true);
                filledCount++;
            }
                
        }
    }

    public void OnAddIngredient(int index)
    {
        for (int i = ingredients.Length-1; i >= 0; i--)
        {
            // A portion is hidden only when the zone accepts it; if none is passed by index 0, the
            // plate plays AddElement instead.
            if (ingredients[i].activeInHierarchy && cocidoZone.AddIngredientToPlate(index))
            {
                ingredients[i].SetActive(false);
                break;
            }
            if(i == 0)
                animator.SetTrigger("AddElement");
        }

    }

}
