/*
 * Stores pizza-related integers in a ScriptableObject asset under a Prices header: one scalar base
 * value and arrays for each topping, soda, chicken wings and barbecue sauce.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PizzaMenu", menuName = "Pizza Maker/Menus/World1/PizzaMenu", order = 3)]
public class PizzaMenuSO : MenuSO
{
    [Header("Prices")]
    [SerializeField] private int pizzaBase;
    [SerializeField] private int[] pizzaTomato;
    [SerializeField] private int[] pizzaCheese;
    [SerializeField] private int[] pizzaBacon;
    [SerializeField] private int[] pizzaOlives;
    [SerializeField] private int[] pizzaMushrooms;
    [SerializeField] private int[] pizzaJam;
    [SerializeField] private int[] soda;
    [SerializeField] private int[] chickenWing;
    [SerializeField] private int[] sauceBbq;

    public int PizzaBase { get => pizzaBase;}
    public int[] PizzaTomato { get => pizzaTomato;}
    public int[] PizzaCheese { get => pizzaCheese;}
    public int[] PizzaBacon { get => pizzaBacon;}
    public int[] PizzaOlives { get => pizzaOlives;}
    public int[] PizzaMushrooms { get => pizzaMushrooms;}
    public int[] PizzaJam { get => pizzaJam;}
    public int[] Soda { get => soda;}
    public int[] ChickenWing { get => chickenWing;}
    public int[] SauceBbq { get => sauceBbq; }
}
