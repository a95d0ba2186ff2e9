/*
 * A burger icon for a client's menu, or one flying to it, that records its ingredients and shows
 * each as an animator bool. UpdateIngredients runs in OnEnable and again in InitMove, which then
 * starts MoveProduct toward the target. Ingredients added after spawning therefore show once the
 * burger moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClientBurger : MovementProduct
{
    [SerializeField]
    private Animator burgerAnimator;

    private List<BurgerIngredients> burgerIngredients = new List<BurgerIngredients>();

    private void OnEnable()
    {
        UpdateIngredients();
    }

    private void UpdateIngredients()
    {
        burgerAnimator.SetBool("Buns", burgerIngredients.Contains(BurgerIngredients.Buns));
        burgerAnimator.SetBool("Meat", burgerIngredients.Contains(BurgerIngredients.Meat));
        burgerAnimator.SetBool("Lettuce", burgerIngredients.Contains(BurgerIngredients.Lettuce));
        burgerAnimator.SetBool("Cheese", burgerIngredients.Contains(BurgerIngredients.Cheese));
    }

    /// <summary>
    /// Only records the ingredient. The animator reflects it at the next OnEnable or InitMove.
    /// </summary>
    public void AddIngredient(BurgerIngredients burgerIngredient)
    {
        burgerIngredients.Add(burgerIngredient);
    }

    public override void InitMove(Vector3 targetPosition)
    {
        UpdateIngredients();
        StartCoroutine(MoveProduct(targetPosition));
    }
}
