/*
 * Swaps the sprite of this object's Image between raw, cooked and burnt states. The Image is
 * fetched in Awake, so the setters need Awake to have run first.
 */
using UnityEngine;
using UnityEngine.UI;
public class CookingProduct : MonoBehaviour
{
    #region Variables

    [SerializeField] private Sprite raw;
    [SerializeField] private Sprite cooked;
    [SerializeField] private Sprite burn;

    private Image productImage;
    #endregion

    #region Methods

    private void Awake()
    {
        productImage = GetComponent<Image>();
    }

    internal void SetRawProduct()
    {
        productImage.sprite = raw;
    }

    internal void SetCookedProduct()
    {
        productImage.sprite = cooked;
    }

    internal void SetBurnProduct()
    {
        productImage.sprite = burn;
    }
    #endregion
}
