/*
 * Empty ScriptableObject base that gives all menu assets a common type.
 */
using UnityEngine;

public class MenuSO : ScriptableObject
{

}
