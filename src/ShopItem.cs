/*
 * One upgradable shop entry. Start caches ShopManager and sets the padlock and price display by
 * comparing the player's last unlocked level with the item's block. When ShopManager.OnItemUpgrade
 * carries this item's ShopItems value, the shared upgrade particles play on this icon and the item
 * refreshes. Clicking opens the upgrade panel only while the item can still be upgraded, and each
 * refresh or touch raises this class's own static events.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour {

    public static event Action OnItemUpgrade = delegate { };
    public static event Action OnItemTouch = delegate { };

    [SerializeField] private GameObject padlock;
    [SerializeField] private GameObject priceBanner;
    [SerializeField] private GameObject completeLights;
    [SerializeField] private GameObject completeStars;
    [SerializeField] private Animator iconAnimator;
    [SerializeField] private Text costText;
    [SerializeField] private ShopItems shopItems;

    private RectTransform rectTransform;
    private ShopManager shopManager;
    private bool recommended;

    private void Awake () {
        rectTransform = GetComponent<RectTransform> ();
    }

    private void Start () {

        shopManager = ShopManager.Instance;

        priceBanner.SetActive (true);
        completeLights.SetActive (false);
        completeStars.SetActive (false);

        UpdatePadlock ();
        UpdateItem ();
    }

    private void OnEnable () {
        ShopManager.OnItemUpgrade += OnItemUpgraded;
    }

    private void OnDisable () {
        ShopManager.OnItemUpgrade -= OnItemUpgraded;
    }

    private void UpdatePadlock () {
        if (padlock != null) {

            // Unlock rule: a block of 5 needs a last unlocked level of 4 or higher; UpdateItem
            // repeats the same test.
            bool unlock = PlayerData.GetLastLevelUnlock () >= shopManager.ItemBlock (shopItems) - 1;

            padlock.SetActive (!unlock);
            priceBanner.SetActive (unlock);

            if (iconAnimator != null) {
                iconAnimator.gameObject.SetActive (unlock);
            }
        }
    }

    private void UpdateItem () {
        // A refresh clears the recommended flag and animation. An upgradable item shows its next
        // cost; otherwise the price banner is swapped for the completion lights and stars.
        recommended = false;

        if (PlayerData.GetLastLevelUnlock () >= shopManager.ItemBlock (shopItems) - 1) {
            if (shopManager.CanUpgradeItem (shopItems)) {
                costText.text = shopManager.ItemCost (shopItems, shopManager.ItemLevel (shopItems)).ToString ();
            } else {
                completeLights.SetActive (true);
                priceBanner.SetActive (false);
                completeStars.SetActive (true);
            }

            if (iconAnimator != null && iconAnimator.gameObject.activeSelf) {
                iconAnimator.SetBool ("Recommended", false);
            }
        }

        OnItemUpgrade.Invoke ();
    }

    /// <summary>
    /// Relies on iconAnimator being set, and skips ShopManager if Start has not yet cached it.
    /// </summary>
    public void SetRecommended () {
        iconAnimator.SetBool ("Recommended", true);
        recommended = true;
        if (shopManager != null) {
            shopManager.SetRecommendedItem (rectTransform);
        }
    }

    public void OnItemClick () {

        if (iconAnimator != null && iconAnimator.gameObject.activeSelf) {
            iconAnimator.SetTrigger ("Click");
        }

        if (shopManager.CanUpgradeItem (shopItems)) {
            // The flag is handed over before EnableUpgradePanel runs, so that call can read it.
            shopManager.ClickRecommended = recommended;
            shopManager.EnableUpgradePanel (shopItems);
        }

        OnItemTouch.Invoke ();
    }

    private void OnItemUpgraded (ShopItems shopItems) {
        if (this.shopItems == shopItems) {
            // The particle system is shared through ShopManager; it is reparented to this icon and
            // centred before playing.
            ParticleSystem particles = shopManager.UpgradeParticles;
            particles.Stop ();
            particles.gameObject.SetActive (true);

            if (iconAnimator != null) {
                particles.transform.SetParent (iconAnimator.transform);
            }

            particles.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
            particles.Play ();

            UpdateItem ();
        }
    }
}
