/*
 * Drives one ingredient button at the prep station. On Start, an optional topping (Jam, Mushroom,
 * Bacon or Olives) hides its button when the current level does not list it. The first time such a
 * topping appears, it plays an unlock animation and sound and records this in PlayerData. Tomato
 * and Cheese buttons are left as they are. A click tries to put the ingredient on a pizza in the
 * prep holders and plays this ingredient's click animation when no pizza accepts it.
 */
using System;

using UnityEngine;
using UnityEngine.EventSystems;

public class Ingredient : MonoBehaviour {

    #region Serialized Variables

    /// <summary>
    /// The ingredient this button adds; it also selects which unlock and click animations play.
    /// </summary>
    [SerializeField] private Ingredients ingredient;

    #endregion

    #region Private Variables

    private PizzaGameManager gameManager;

    private GameInterfaceManager gameInterfaceManager;

    //Cache
    private Animator animator;

    #endregion

    #region Event

    public static event Action<Ingredients> OnIngredientClick = delegate { };

    #endregion

    // Start is called before the first frame update
    private void Start() {
        gameManager = (PizzaGameManager) GameManager.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;
        animator = GetComponent<Animator>();
        EnableIngredient();
    }

    private void EnableIngredient() {
        var level = (PizzaLevelSO) gameManager.CurrentLevel;

        // Only the four optional toppings are handled, and any other value leaves the button
        // shown.
        switch (ingredient) {
            case Ingredients.Jam:

                if (level.Ingredients.Contains(ingredient)) {
                    // The PlayerData flag lets the unlock animation and sound play only once;
                    // later starts skip them.
                    if (PlayerData.jamUnlock == false) {
                        animator = GetComponent<Animator>();
                        animator.Play("NewJam");
                        PlayerData.jamUnlock = true;
                        gameInterfaceManager.PlayNewElementSound();
                    }
                }
                else {
                    gameObject.SetActive(false);
                }

                break;
            case Ingredients.Mushroom:

                if (level.Ingredients.Contains(ingredient)) {
                    if (PlayerData.mushroomUnlock == false) {
                        animator = GetComponent<Animator>();
                        animator.Play("NewMushroom");
                        PlayerData.mushroomUnlock = true;
                        gameInterfaceManager.PlayNewElementSound();
                    }
                }
                else {
                    gameObject.SetActive(false);
                }

                break;
            case Ingredients.Bacon:

                if (level.Ingredients.Contains(ingredient)) {
                    if (PlayerData.baconUnlock == false) {
                        animator = GetComponent<Animator>();
                        animator.Play("NewBacon");
                        PlayerData.baconUnlock = true;
                        gameInterfaceManager.PlayNewElementSound();
                    }
                }
                else {
                    gameObject.SetActive(false);
                }

                break;
            case Ingredients.Olives:

                if (level.Ingredients.Contains(ingredient)) {
                    if (PlayerData.olivesUnlock == false) {
                        animator = GetComponent<Animator>();
                        animator.Play("NewOlives");
                        PlayerData.olivesUnlock = true;
                        gameInterfaceManager.PlayNewElementSound();
                    }
                }
                else {
                    gameObject.SetActive(false);
                }

                break;
        }
    }

    /// <summary>
    /// Scans the prep holders in order and gives the ingredient to the first pizza that accepts it.
    /// Layering rules: Tomato comes first, Cheese needs Tomato, toppings need both, and no
    /// ingredient goes on twice. Jam and Mushroom form one topping group and Bacon and Olives
    /// another, and the two groups cannot share a pizza. For example, if pizza 1 has Bacon and
    /// pizza 2 only Tomato and Cheese, a Jam click lands on pizza 2.
    /// </summary>
    private bool AddIngredient() {
        foreach (var holder in gameManager.PizzaHolder.HolderElements) {
            // Holders are checked by child count only, and the first child is taken to be the
            // pizza.
            if (holder.childCount != 0) {
                var pizza = holder.transform.GetChild(0).GetComponent<Pizza>();

                if (ingredient == Ingredients.Tomato && !pizza.GetIngredients().Contain(Ingredients.Tomato)) {
                    pizza.AddIngredient(Ingredients.Tomato);
                    // OnIngredientClick is raised only for Tomato and Cheese, never for toppings.
                    OnIngredientClick(Ingredients.Tomato);
                    return true;
                }

                if (ingredient == Ingredients.Cheese && !pizza.GetIngredients().Contain(Ingredients.Cheese) &&
                    pizza.GetIngredients().Contain(Ingredients.Tomato)) {
                    pizza.AddIngredient(Ingredients.Cheese);
                    OnIngredientClick(Ingredients.Cheese);
                    return true;
                }

                if (pizza.GetIngredients().Contain(Ingredients.Cheese) &&
                    pizza.GetIngredients().Contain(Ingredients.Tomato) &&
                    !pizza.GetIngredients().Contain(ingredient)) {
                    if (ingredient == Ingredients.Jam || ingredient == Ingredients.Mushroom) {
                        if (!pizza.GetIngredients().Contain(Ingredients.Bacon) &&
                            !pizza.GetIngredients().Contain(Ingredients.Olives)) {
                            pizza.AddIngredient(ingredient);
                            return true;
                        }
                    }

                    if (ingredient == Ingredients.Bacon || ingredient == Ingredients.Olives) {
                        if (!pizza.GetIngredients().Contain(Ingredients.Jam) &&
                            !pizza.GetIngredients().Contain(Ingredients.Mushroom)) {
                            pizza.AddIngredient(ingredient);
                            return true;
                        }
                    }
                }
            }
        }

        // False when no pizza accepts the ingredient, which OnAddIngredient turns into the click
        // animation.
        return false;
    }

    public void OnAddIngredient() {
        if (!AddIngredient()) {
            switch (ingredient) {
                case Ingredients.Tomato:
                    animator.Play("Tomato_Click");
                    break;
                case Ingredients.Cheese:
                    animator.Play("Cheese_Click");
                    break;
                case Ingredients.Mushroom:
                    animator.Play("Mushroom_Click");
                    break;
                case Ingredients.Bacon:
                    animator.Play("Bacon_Click");
                    break;
                case Ingredients.Jam:
                    animator.Play("Jam_Click");
                    break;
                case Ingredients.Olives:
                    animator.Play("Olives_Click");
                    break;
            }
        }
    }
}
