/*
 * Menu asset for the cocido stage, created from the editor's Create menu. It holds integer arrays
 * grouped in the Inspector under cocido, fryer, drink and ham headers. Each getter is public and
 * returns the serialized array reference itself, so writing an element through it changes the
 * asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CocidoMenu", menuName = "Pizza Maker/Menus/World2/Cocido", order = 3)]
public class CocidoMenuSO : MenuSO
{
	#region Fields
	[Header("Cocido"), SerializeField]
	private int[] cocidoIngredients;
	[SerializeField]
	private int[] chickpeas;
	[Header("Fryer"), SerializeField]
	private int[] squid;
	[SerializeField]
	private int[] bread;
	[SerializeField]
	private int[] alioli;
	[Header("Drink"), SerializeField]
	private int[] drink;
	[Header("Ham"), SerializeField]
	private int[] ham;
	#endregion
	#region Getters
	public int[] CocidoIngredients { get => cocidoIngredients; }

	public int[] Chickpeas { get => chickpeas; }

	public int[] Squid { get => squid; }

	public int[] Bread { get => bread; }

	public int[] Alioli { get => alioli; }

	public int[] Drink { get => drink; }

	public int[] Ham { get => ham; }
	#endregion
}
