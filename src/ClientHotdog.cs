/*
 * A hot dog icon for a client's menu that records its ingredients. On enable it toggles only the
 * sauce object, which is shown when Sauce is in the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClientHotdog : MovementProduct
{
    [SerializeField]
    private GameObject sausage;
    [SerializeField]
    private GameObject[] buns;
    [SerializeField]
    private GameObject sauce;

    private List<HotdogIngredients> hotdogIngredients = new List<HotdogIngredients>();

    private void OnEnable()
    {
        sauce.SetActive(hotdogIngredients.Contains(HotdogIngredients.Sauce));
    }

    public void AddIngredient(HotdogIngredients hotdogIngredient)
    {
        hotdogIngredients.Add(hotdogIngredient);
    }
}
