/*
 * Adds nothing to MovementProduct; it names the prefab type that Potatoes spawns.
 */
using UnityEngine;

public class MovePotatoes : MovementProduct
{
}
