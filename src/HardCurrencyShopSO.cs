/*
 * Shop asset listing store products and power-up items priced in hard currency. GetStoreProduct
 * looks a product up by id, and the two nested serializable structs hold each entry's data.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "HardCurrencyShop", menuName = "Pizza Maker/HardCurrencyShop", order = 5)]
public class HardCurrencyShopSO : ScriptableObject
{
    [Header("Rollers")]
    [SerializeField] private StoreProduct[] storeProducts;

    [Header("Power Ups")]
    [SerializeField] private HardCurrencyItem[] hardCurrencyItems;

    public StoreProduct[] StoreProducts => storeProducts;
    public HardCurrencyItem[] HardCurrencyItems => hardCurrencyItems;

    /// <summary>
    /// Linear scan using ordinal string equality, where the first match wins on duplicate ids. With
    /// no match it falls back to the first product, and an empty array makes that fallback throw
    /// IndexOutOfRangeException. The struct is returned as a copy.
    /// </summary>
    public StoreProduct GetStoreProduct(string productId)
    {
        foreach (StoreProduct product in storeProducts)
        {
            if (product.ProductId == productId)
                return product;
        }

        return storeProducts[0];
    }

    [Serializable]
    public struct StoreProduct
    {
        [SerializeField] private string productId;
        [SerializeField] private int productQuantity;
        [SerializeField] private Sprite productSprite;

        public string ProductId => productId;
        public int ProductQuantity => productQuantity;
        public Sprite ProductSprite => productSprite;
    }

    [Serializable]
    public struct HardCurrencyItem
    {
        [SerializeField] private HardCurrencyItemType hardCurrencyItemType;
        [SerializeField] private int rewardQuantity;
        [SerializeField] private int rewardCost;

        public HardCurrencyItemType HardCurrencyItemType => hardCurrencyItemType;
        public int RewardQuantity => rewardQuantity;
        public int RewardCost => rewardCost;
    }
}
