/*
 * Offers to unlock one restaurant. InitPanel must be called first to store the name, cache the
 * managers and show the sprite. UnlockRestaurant then unlocks it through its shop button, grants
 * an infinite-lives reward, resets the last unlocked level's difficulty to 1, rebuilds that
 * level's button and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockRestaurantPanel : Panel
{
    [SerializeField] Image image;
    WorldManager worldManager;
    WorldInterfaceManager worldInterfaceManager;
    string restaurantName;
    public void InitPanel(string restaurantName)
    {
        worldManager = WorldManager.Instance;
        worldInterfaceManager = WorldInterfaceManager.Instance;
        this.restaurantName = restaurantName;
        image.sprite = worldManager.GetRestaurantSprite(restaurantName);
    }
    public void UnlockRestaurant()
    {
        // The stored name maps to a shop index, and that index to the button carrying the
        // Restaurant component.
        worldManager.GetShopButton(worldManager.GetShopIndex(restaurantName)).GetComponent<Restaurant>().UnlockRestaurant();
        // The reward quantity is 15 only when the star count is exactly 10, otherwise 30.
        if(PlayerData.GetStars() == 10)
        {
            worldInterfaceManager.SpawnPowerUp(Vector3.zero, RewardType.InfiniteLives, 15);
        }else
            worldInterfaceManager.SpawnPowerUp(Vector3.zero, RewardType.InfiniteLives, 30);
        PlayerData.GetLevel(PlayerData.GetLastLevelUnlock()).levelDifficulty = 1;
        // The button is rebuilt after the difficulty reset so that it reflects the new value.
        worldManager.GetWorldLevel(PlayerData.GetLastLevelUnlock()).InitButton(PlayerData.GetLastLevelUnlock());
        gameObject.SetActive(false);
    }
}
