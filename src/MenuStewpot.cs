/*
 * Picks the stew menu sprite from how many ingredients have arrived and which one came second.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class MenuStewpot : MovementProduct
{
    #region Variables

    [SerializeField] private Sprite[] stewpot;

    private Image image;
    private List<StewpotElements> stewpotElements = new List<StewpotElements>();

    #endregion

    #region Methods

    /// <summary>
    /// The Image is fetched here, so AddIngredient needs Awake to have run first.
    /// </summary>
    private void Awake()
    {
        image = GetComponent<Image>();
    }

    internal void AddIngredient(StewpotElements ingredient)
    {
        // Example: the first ingredient shows stewpot[0], a second Garrison2 shows stewpot[2], and
        // a third or later ingredient shows stewpot[3]. A second ingredient that is neither
        // garrison keeps the first sprite.
        if (stewpotElements.Count == 0)
        {
            image.sprite = stewpot[0];
        }
        else if (stewpotElements.Count == 1)
        {
            switch (ingredient)
            {
                case StewpotElements.Garrison1:
                    image.sprite = stewpot[1];
                    break;
                case StewpotElements.Garrison2:
                    image.sprite = stewpot[2];
                    break;
                default:
                    break;
            }
        }
        else
        {
            image.sprite = stewpot[3];
        }
            
        stewpotElements.Add(ingredient);
    }

    #endregion


}
