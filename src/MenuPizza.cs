/*
 * Shows an ordered pizza as a moving product whose topping child objects are switched on per
 * ingredient; AddIngredient only activates, and Tomato or Cheese change nothing.
 */
using UnityEngine;

public class MenuPizza : MovementProduct {

    #region Serialized Variables

    [SerializeField] private GameObject jam;
    [SerializeField] private GameObject bacon;
    [SerializeField] private GameObject olives;
    [SerializeField] private GameObject mushroom;

    #endregion

    public void AddIngredient(Ingredients ingredients) {
        switch (ingredients) {
            case Ingredients.Mushroom:
                mushroom.SetActive(true);
                break;
            case Ingredients.Bacon:
                bacon.SetActive(true);
                break;
            case Ingredients.Jam:
                jam.SetActive(true);
                break;
            case Ingredients.Olives:
                olives.SetActive(true);
                break;
        }
    }
}
