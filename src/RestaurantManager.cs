using UnityEngine;

/// <summary>
/// One restaurant on the world map: its shop button, scenes, levels with their map buttons, and the
/// menu and upgrade assets its shop and levels use. Levels and LevelButtons must have the same
/// length.
/// </summary>
[System.Serializable]
public class RestaurantManager
{
    [SerializeField] private Restaurant shopButton;
    [SerializeField] private string shopScene;
    [SerializeField] private string restaurantScene;

    [Header("Levels")]
    [SerializeField] private LevelPointSO[] levels;
    [SerializeField] private WorldLevel[] levelButtons;

    [Header("Restaurant")]
    [SerializeField] private Sprite restaurantImage;
    [SerializeField] private UpgradesSO restaurantUpgrades;
    [SerializeField] private MenuSO restaurantMenu;

    public Restaurant ShopButton => shopButton;
    public string ShopScene => shopScene;
    public string RestaurantScene => restaurantScene;

    public LevelPointSO[] Levels => levels;
    public WorldLevel[] LevelButtons => levelButtons;

    public Sprite RestaurantImage => restaurantImage;
    public UpgradesSO RestaurantUpgrades => restaurantUpgrades;
    public MenuSO RestaurantMenu => restaurantMenu;

    /// <summary>
    /// Not serialized: WorldManager works it out from the level difficulties each time the map
    /// starts.
    /// </summary>
    public bool IsRestaurantFarmeable { get; set; }
}
