/*
 * Empty ScriptableObject base that gives every upgrade asset a common type.
 */
using UnityEngine;

public class UpgradesSO : ScriptableObject
{

}
