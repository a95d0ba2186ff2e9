/*
 * Keeps a pizza's ingredient list and computes its price from a menu. Price stays at zero until
 * CalculatePrice is called, and it is not updated when ingredients are added later.
 */
using System.Collections.Generic;
using UnityEngine;

public class PizzaIngredients
{
    int price = 0;
    List<Ingredients> ingredientsList = new List<Ingredients>();

    public int Price => price;

    public List<Ingredients> IngredientsList
    {
        get
        {
            return ingredientsList;
        }
        set
        {
            ingredientsList = value;
        }
    }

    public void AddIngredient(Ingredients ingredients)
    {
        ingredientsList.Add(ingredients);
    }

    public void CalculatePrice(PizzaMenuSO menu)
    {
        // Starts from the base price, then adds one menu entry per listed ingredient at the
        // player's level for that ingredient, so a repeated ingredient is charged each time.
        // Example: tomato and cheese give PizzaBase plus PizzaTomato[tomato level] plus
        // PizzaCheese[cheese level].
        price = menu.PizzaBase;

        foreach (Ingredients ingredient in IngredientsList)
        {
            switch (ingredient)
            {
                case Ingredients.Tomato:
                    price += menu.PizzaTomato[PlayerData.pizzaTomatoLevel];
                    break;
                case Ingredients.Cheese:
                    price += menu.PizzaCheese[PlayerData.pizzaCheeseLevel];
                    break;
                case Ingredients.Mushroom:
                    price += menu.PizzaMushrooms[PlayerData.pizzaMushroomLevel];
                    break;
                case Ingredients.Bacon:
                    price += menu.PizzaBacon[PlayerData.pizzaBaconLevel];
                    break;
                case Ingredients.Jam:
                    price += menu.PizzaJam[PlayerData.pizzaJamLevel];
                    break;
                case Ingredients.Olives:
                    price += menu.PizzaOlives[PlayerData.pizzaOlivesLevel];
                    break;
            }
        }
    }

    public bool Contain(Ingredients ingredient)
    {
        return IngredientsList.Contains(ingredient);
    }

    public string PrintPizza()
    {
        // Builds a readable line listing each ingredient, each followed by a comma, and then the
        // stored price.
        string pizza = "Pizza: ";

        foreach (Ingredients ingredient in ingredientsList)
        {
            pizza += ingredient.ToString() + ", ";
        }

        pizza += " Price: " + price;

        return pizza;
    }
}
