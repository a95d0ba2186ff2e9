/*
 * Holds an untyped ingredient list that derived classes assign and other classes read.
 */
using System.Collections;
using UnityEngine;

public class Plate : MonoBehaviour
{
    #region Variables
    protected IList plateIngredients;
    #endregion

    #region Properties
    internal IList PlateIngredients { get => plateIngredients; }
    #endregion
}
