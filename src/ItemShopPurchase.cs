/*
 * Shows the icon of a bought hard-currency item and flies it from its spawn point to a target over
 * 0.75 seconds, then destroys its own object. InitShoItem must be called once after spawning: it
 * stores the target, picks the item's sprite and starts MoveItem.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Icon of a bought item that flies from where it spawns to its counter, then removes itself.
/// The buyer has already credited the goods.
/// </summary>
public class ItemShopPurchase : MonoBehaviour
{
    [SerializeField] private Image image;

    [Header("Sprites")]
    [SerializeField] private Sprite rollers;
    [SerializeField] private Sprite moreTime;
    [SerializeField] private Sprite moreClients;
    [SerializeField] private Sprite freezeClients;
    [SerializeField] private Sprite multiplieCoins;
    [SerializeField] private Sprite instantCook;
    [SerializeField] private Sprite noBurn;

    private Vector3 target;

    /// <summary>
    /// A type with no case here leaves the image's sprite as it was set on the prefab.
    /// </summary>
    public void InitShoItem(Vector3 target, HardCurrencyItemType hardCurrencyItemType)
    {
        this.target = target;

        switch (hardCurrencyItemType)
        {
            case HardCurrencyItemType.Rollers:
                image.sprite = rollers;
                break;
            case HardCurrencyItemType.MoreTime:
                image.sprite = moreTime;
                break;
            case HardCurrencyItemType.MoreClients:
                image.sprite = moreClients;
                break;
            case HardCurrencyItemType.FreezeClients:
                image.sprite = freezeClients;
                break;
            case HardCurrencyItemType.MultiplieCoins:
                image.sprite = multiplieCoins;
                break;
            case HardCurrencyItemType.InstantCook:
                image.sprite = instantCook;
                break;
            case HardCurrencyItemType.NoBurn:
                image.sprite = noBurn;
                break;
        }

        StartCoroutine(MoveItem());
    }

    IEnumerator MoveItem()
    {
        // Timing uses scaled Time.time, so the flight moves only while game time runs.
        float startTime = Time.time;
        float animTime = 0.75f;
        Vector3 startPosition = transform.position;

        while (Time.time < startTime + animTime)
        {
            // Fraction of the flight done: 0.375 s in gives 0.375 / 0.75 = 0.5, halfway from start
            // to target.
            float currentTime = (Time.time - startTime) / animTime;
            transform.position = Vector3.Lerp(startPosition, target, currentTime);
            yield return null;
        }

        Destroy(gameObject);
    }
}
