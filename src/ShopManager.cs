/*
 * Runs a shop screen: it opens the unlock or upgrade panel for a tapped item, plays UI sounds, and
 * announces upgrades and closing through static events. Item data comes from virtual methods that
 * return empty defaults here (zero, an empty string or false), so a derived shop supplies the real
 * names, costs, levels and limits. Awake stores the singletons that Start and the click handlers
 * use later. OnEnable and OnDisable subscribe to and release the item and offer events.
 */
using System;
using System.Collections;
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private StateBar stateBar;
    [SerializeField] private ParticleSystem upgradeParticles;
    [SerializeField] protected UpgradePanel upgradePanel;
    [SerializeField] private ShopUnlockPanel unlockPanel;
    [SerializeField] private LoadingPanel loadingPanel;
    [SerializeField] private QuickRollersShop quickRollersShop;
    [SerializeField] private GameObject noInternetPanel;
    [Header("Recommended")]
    [SerializeField] private GameObject recommendedPrefab;
    [Header("Audio")]
    [SerializeField] private AudioClip backgroundMusic;
    [SerializeField] private AudioClip backClickSound;
    [SerializeField] private AudioClip itemClickSound;
    [SerializeField] private AudioClip upgradeSound;

    private AudioManager audioManager;
    protected GameController gameController;
    protected FirebaseManager firebaseManager;

    private GameObject recommendedGameObject;
    protected bool clickRecommended;
    protected int upgradeCoins;
    protected int upgradeRollers;

    /// <summary>
    /// Each Awake overwrites this reference, so it points at the most recently awakened shop.
    /// </summary>
    public static ShopManager Instance;

    /// <summary>
    /// Every event starts with an empty delegate, so it can be raised with no subscribers without a
    /// null check.
    /// </summary>
    public static event Action OnShopClose = delegate { };
    public static event Action OnShopComplete = delegate { };
    public static event Action<ShopItems> OnItemUpgrade = delegate { };

    public ParticleSystem UpgradeParticles { get { return this.upgradeParticles; } }
    public QuickRollersShop QuickRollersShop { get { return this.quickRollersShop; } }

    public bool ClickRecommended { set { this.clickRecommended = value; } }
    public int UpgradeCoins { set { this.upgradeCoins = value; } }
    public int UpgradeRollers { set { this.upgradeRollers = value; } }


    /// <summary>
    /// Caches the shared managers here because Start and every handler below use them without
    /// checking for null.
    /// </summary>
    protected virtual void Awake()
    {
        Instance = this;
        this.audioManager = AudioManager.Instance;
        this.gameController = GameController.Instance;
        this.firebaseManager = FirebaseManager.Instance;
    }

    /// <summary>
    /// The three panels are hidden at start; EnableUpgradePanel and OnBackMenu turn them on when
    /// needed.
    /// </summary>
    protected virtual void Start()
    {
        this.audioManager.PlayMusic(this.backgroundMusic);
        this.upgradePanel.gameObject.SetActive(false);
        this.unlockPanel.gameObject.SetActive(false);
        this.loadingPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Subscriptions live only while the object is enabled. OnDisable removes the same two
    /// handlers, so a disabled shop receives no item or offer callbacks.
    /// </summary>
    private void OnEnable()
    {
        ShopItem.OnItemUpgrade += this.OnItemUpgraded;
        QuickRollersOffer.OnNoInternet += this.OnNoInternet;
    }

    private void OnDisable()
    {
        ShopItem.OnItemUpgrade -= this.OnItemUpgraded;
        QuickRollersOffer.OnNoInternet -= this.OnNoInternet;
        // Disabling the shop is what raises OnShopClose.
        OnShopClose();
    }

    /// <summary>
    /// ItemName, ItemSell, ItemCurrentQuantity and ItemTime take an item and a level.
    /// EnableUpgradePanel calls the level-based ones with both the current and the next level.
    /// </summary>
    protected virtual string ItemName(ShopItems shopItems)
    {
        return string.Empty;
    }
    protected virtual int ItemSell(ShopItems shopItems, int level)
    {
        return 0;
    }
    protected virtual int ItemCurrentQuantity(ShopItems shopItems, int level)
    {
        return 0;
    }

    /// <summary>
    /// The default upgrade quantity is one more than the current quantity: a current quantity of 2
    /// gives 3.
    /// </summary>
    protected virtual int ItemUpgradeQuantity(ShopItems shopItems, int level)
    {
        return this.ItemCurrentQuantity(shopItems, level) + 1;
    }

    protected virtual int ItemTime(ShopItems shopItems, int level)
    {
        return 0;
    }

    protected virtual void UpdateRecommened() { }

    private void PlaySound(AudioClip audioClip)
    {
        this.audioManager.PlayUiClip(audioClip);
    }

    protected void UpgradeProduct(ShopItems shopItems)
    {
        StartCoroutine(this.WaitUpgradeSound(shopItems));
    }

    protected void ShopComplete()
    {
        OnShopComplete();
    }

    /// <summary>
    /// Returns the level index that gates an item. The default of 0 leaves every item open in
    /// EnableUpgradePanel.
    /// </summary>
    public virtual int ItemBlock(ShopItems shopItems)
    {
        return 0;
    }
    public virtual int ItemCost(ShopItems shopItems, int level)
    {
        return 0;
    }
    public virtual int ItemLevel(ShopItems shopItems)
    {
        return 0;
    }

    /// <summary>
    /// UpgradeItem and CanUpgradeItem report false here. Only an override can allow or perform an
    /// upgrade.
    /// </summary>
    public virtual bool UpgradeItem(ShopItems shopItems)
    {
        return false;
    }

    public virtual bool CanUpgradeItem(ShopItems shopItems)
    {
        return false;
    }

    /// <summary>
    /// Destroys the previous marker before creating a new one under parent, so this field tracks
    /// only the latest recommended marker.
    /// </summary>
    public void SetRecommendedItem(Transform parent)
    {
        Destroy(this.recommendedGameObject);
        this.recommendedGameObject = Instantiate(this.recommendedPrefab, parent);
    }

    /// <summary>
    /// The panel gets each value twice, once at level and once at level + 1. With level 2, for
    /// example, it shows sell price and time for 2 and 3, so the player can compare the current
    /// level with the next.
    /// </summary>
    public void EnableUpgradePanel(ShopItems shopItem)
    {
        int level = this.ItemLevel(shopItem);
        this.PlaySound(this.itemClickSound);

        // The item is open when the last unlocked level is at least ItemBlock - 1, as ShopItem's
        // padlock has it. For example, with a block of 5, unlock level 4 shows the upgrade panel
        // and 3 shows the unlock panel. With the default block of 0, every item counts as open.
        if (PlayerData.GetLastLevelUnlock() >= this.ItemBlock(shopItem) - 1)
        {
            this.upgradePanel.gameObject.SetActive(true);
            this.upgradePanel.UpdateItemPanel(
                shopItem,
                this.ItemName(shopItem),
                this.ItemSell(shopItem, level),
                this.ItemSell(shopItem, level + 1),
                this.ItemCurrentQuantity(shopItem, level),
                this.ItemUpgradeQuantity(shopItem, level),
                this.ItemTime(shopItem, level),
                this.ItemTime(shopItem, level + 1)
            );
        }
        else
        {
            this.unlockPanel.gameObject.SetActive(true);
            this.unlockPanel.InitPanel(this.ItemBlock(shopItem).ToString());
        }
    }

    /// <summary>
    /// Loads the scene at index PlayerData.currentWorld in GameController's WorldScenes, so that
    /// value must be a valid index into the list.
    /// </summary>
    public void OnBackMenu()
    {
        this.PlaySound(this.backClickSound);
        this.loadingPanel.gameObject.SetActive(true);
        this.loadingPanel.LoadScene(this.gameController.WorldScenes[PlayerData.currentWorld]);
    }

    /// <summary>
    /// Runs whenever any ShopItem raises its upgrade event, so derived shops can recalculate the
    /// recommended item.
    /// </summary>
    private void OnItemUpgraded()
    {
        this.UpdateRecommened();
    }

    private void OnNoInternet()
    {
        this.noInternetPanel.SetActive(true);
    }

    /// <summary>
    /// Removes the recommended marker, refreshes the coin display, plays the upgrade sound and
    /// raises OnItemUpgrade with the upgraded item, all before the half-second wait.
    /// </summary>
    private IEnumerator WaitUpgradeSound(ShopItems shopItems)
    {
        Destroy(this.recommendedGameObject);
        this.stateBar.UpdateCoins();
        this.PlaySound(this.upgradeSound);
        // This is ShopManager's own static event, which carries the item. The
        // ShopItem.OnItemUpgrade event handled in OnItemUpgraded is a separate event.
        OnItemUpgrade(shopItems);

        yield return new WaitForSeconds(0.5f);
    }
}
