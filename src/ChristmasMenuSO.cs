/*
 * Event menu asset with one integer per pancake, milk and cupcake item under their headers, read
 * through matching getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ChristmasMenu", menuName = "Pizza Maker/Menus/Events/ChristmasMenu", order = 1)]
public class ChristmasMenuSO : MenuSO
{
    [Header("Pancake")]
    [SerializeField] private int pancake;
    [SerializeField] private int chocolate;
    [SerializeField] private int cream;
    [SerializeField] private int banana;
    [SerializeField] private int strawberries;

    [Header("Milk")]
    [SerializeField] private int milk;
    [SerializeField] private int cookie;
    [SerializeField] private int candy;

    [Header("Cupcakes")]
    [SerializeField] private int cupcakes;
    [SerializeField] private int whiteCream;
    [SerializeField] private int greenCream;
    [SerializeField] private int balls;

    public int Pancake => pancake;
    public int Chocolate => chocolate;
    public int Cream => cream;
    public int Banana => banana;
    public int Strawberries => strawberries;
    public int Milk => milk;
    public int Cookie => cookie;
    public int Candy => candy;
    public int Cupcakes => cupcakes;
    public int WhiteCream => whiteCream;
    public int GreenCream => greenCream;
    public int Balls => balls;

}
