using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
///  Manage the new restaurant panel.
/// </summary>
public class LockRestaurantPanel : Panel
{
    /// <summary>
    ///  Restaurant Image.
    /// </summary>
    [SerializeField] private Image image;

    /// <summary>
    ///  Restaurant Description Text.
    /// </summary>
    [SerializeField] private TextMeshProUGUI description;


    /// <summary>
    ///  World Manarger.
    /// </summary>
    private WorldManager worldManager;

    /// <summary>
    ///  Init the panel for restaurant unlock.
    /// </summary>
    /// <param name="restaurantName">Restaurant name </param>
    public void InitPanel(string restaurantName)
    {
        worldManager = WorldManager.Instance;
        // "[X]" becomes current stars over the stars the restaurant needs, for example "12/30".
        description.text = Localization.GetString(PlayerData.gameLanguage, "World_NewRestaurantPanel_StarsTag").Replace("[X]", PlayerData.GetStars() + "/" + worldManager.RestaurantStars(restaurantName));
        image.sprite = worldManager.GetRestaurantSprite(restaurantName);
    }
}
