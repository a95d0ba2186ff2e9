/*
 * Derives from MovementProduct and adds no fields or behaviour of its own.
 */
using UnityEngine;

public class MenuCheesecake : MovementProduct
{
}
