/*
 * Records each ingredient added to a lobster menu icon and shows either the plain or the garnished
 * lobster object.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuLobster : MovementProduct
{
    [SerializeField] private GameObject simpleLobster = default;
    [SerializeField] private GameObject fullLobster = default;

    List<LobsterElements> lobsterElements = new List<LobsterElements>();

    public void AddIngredient(LobsterElements lobsterIngredients)
    {
        lobsterElements.Add(lobsterIngredients);

        // The two objects are exclusive and the last call wins: [Lobster, Garrison] leaves only
        // the full lobster shown.
        switch (lobsterIngredients)
        {
            case LobsterElements.Lobster:
                simpleLobster.SetActive(true);
                fullLobster.SetActive(false);
                break;
            case LobsterElements.Garrison:
                simpleLobster.SetActive(false);
                fullLobster.SetActive(true);
                break;
        }
    }
}
