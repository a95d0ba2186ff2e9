/*
 * Pancake world menu with an integer array for each pancake topping and one for smoothies,
 * returned by reference through getters.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PancakeMenu", menuName = "Pizza Maker/Menus/World1/PancakeMenu", order = 1)]
public class PancakeMenuSO : MenuSO
{
    [Header("Pancake")]
    [SerializeField] private int[] pancake;
    [SerializeField] private int[] chocolate;
    [SerializeField] private int[] cream;
    [SerializeField] private int[] banana;
    [SerializeField] private int[] strawberries;

    [Header("Smoothie")]
    [SerializeField] private int[] smoothie;

    public int[] Pancake => pancake;
    public int[] Chocolate => chocolate;
    public int[] Cream => cream;
    public int[] Banana => banana;
    public int[] Strawberries => strawberries;
    public int[] Smoothie => smoothie;
}
