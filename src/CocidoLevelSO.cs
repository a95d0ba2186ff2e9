/*
 * Level asset for the cocido stage, created from the editor's Create menu, adding four maxClient
 * values and a list of FryerElements to LevelSO, all read through internal getters.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CocidoLevel", menuName = "Pizza Maker/Levels/World2/CocidoLevel", order = 3)]
public class CocidoLevelSO : LevelSO
{
	#region Fields
	[Header("Menu"), SerializeField]
	private int maxClientCocido;
	[SerializeField]
	private int maxClientFryer;
	[SerializeField]
	private int maxClientDrink;
	[SerializeField]
	private int maxClientHam;
	[Space, SerializeField]
	private List<FryerElements> fryerIngredients;
	#endregion
	#region Getters
	internal int MaxClientCocido => maxClientCocido;

	internal int MaxClientFryer => maxClientFryer;

	internal int MaxClientDrink => maxClientDrink;

	internal int MaxClientHam => maxClientHam;

	/// <summary>
	/// Returns the serialized list itself, not a copy, so changes made through it alter the asset.
	/// </summary>
	internal List<FryerElements> FryerIngredients => fryerIngredients;
	#endregion
}
