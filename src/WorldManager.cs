/*
 * Builds the world map. It flattens every restaurant's levels, in array order, into one global
 * index list, keeps PlayerData's per-level records as long as that list, shows level buttons up to
 * the last unblocked level and puts a star marker on the next one. Start runs its steps in a fixed
 * order because later steps read lists and button states that earlier steps fill. Lookups map a
 * global level index to its restaurant by running totals of per-restaurant counts. When the stars
 * reach the next threshold, a coroutine unblocks the following levels with animations and raises
 * OnUnlockLevels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WorldManager : MonoBehaviour
{
    /// <summary>
    /// The marker is placed on the first hidden level button, offset by containerOffset's anchored
    /// position.
    /// </summary>
    [SerializeField] private RectTransform starSignal;
    [SerializeField] private RectTransform containerOffset;
    [Space]
    [SerializeField] private RestaurantManager[] restaurantManagers = null;
    [Header("Audio")]
    [SerializeField] private AudioClip unlockLevel = null;

    /// <summary>
    /// This list is the global level order: restaurant 0's levels first, then restaurant 1's, and
    /// so on. worldLevels and PlayerData.GetLevel use the same index, so the button list must be at
    /// least as long.
    /// </summary>
    private List<LevelPointSO> levels = new List<LevelPointSO>();
    private List<WorldLevel> worldLevels = new List<WorldLevel>();
    private AudioManager audioManager = null;
    private WorldInterfaceManager worldInterfaceManager = null;

    public static WorldManager Instance;
    public static event Action OnUnlockLevels = delegate { };

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        audioManager = AudioManager.Instance;
        worldInterfaceManager = WorldInterfaceManager.Instance;

        // In world 1, once the last unblocked level is 41 or more, level 40's difficulty is raised
        // from 0 to 1. Any other value is left as it is.
        if(PlayerData.currentWorld == 1)
        {
            if (PlayerData.GetLastLevelUnblock() >= 41)
            {
                if(PlayerData.GetLevel(40).levelDifficulty == 0)
                {
                    PlayerData.GetLevel(40).levelDifficulty = 1;
                }
            }

        }

        InitShopButtons();

        // The order matters. InitLevels fills levels and pads PlayerData before the buttons are
        // indexed, UnblockLevels reads button visibility through GetNextStarUnlock, and
        // AddFarmeableLevels reads the flags that IsRestaurantFarmeable sets.
        InitLevels();
        InitLevelsButtons();
        UnblockLevels();
        IsRestaurantFarmeable();
        AddFarmeableLevels();
    }

    #region INIT METHODS

    private void InitShopButtons()
    {
        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            // A foreach loop variable is fresh on each iteration in C#, so each lambda opens its
            // own restaurant's shop.
            restaurant.ShopButton.GetComponent<Button>().onClick.AddListener(() => worldInterfaceManager.OnClickShop(restaurant.ShopScene));
            restaurant.ShopButton.InitRestaurant(IsShopUnlock(restaurant.ShopScene));
        }
    }

    private void InitLevels()
    {
        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            foreach (LevelPointSO level in restaurant.Levels)
            {
                levels.Add(level);
            }
        }

        // This pads PlayerData with blank Level records so every map level has one. For example,
        // with 20 stored and 30 on the map, 10 are added. Extra records are not removed.
        if (PlayerData.GetLevelsCount() < levels.Count)
        {
            for (int i = PlayerData.GetLevelsCount(); i < levels.Count; i++)
            {
                PlayerData.AddNewLevel(new PlayerData.Level());
            }
        }          
    }

    private void InitLevelsButtons()
    {
        int buttonNumber = 0;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            foreach (WorldLevel levelButton in restaurant.LevelButtons)
            {
                // Buttons are numbered globally from 0 across all restaurants, in the same order
                // as the levels list.
                levelButton.InitButton(buttonNumber++);
                worldLevels.Add(levelButton);
            }
        }

        buttonNumber = 0;
        for (; buttonNumber < levels.Count; buttonNumber++)
        {
            // Button i is visible only while i is below the last unblocked level. For example, a
            // value of 7 shows buttons 0 to 6.
            worldLevels[buttonNumber].gameObject.SetActive(buttonNumber < PlayerData.GetLastLevelUnblock());
        }

        // The star marker sits on the first hidden button and is hidden once every level is
        // unblocked.
        if (PlayerData.GetLastLevelUnblock() < levels.Count)
        {
            starSignal.anchoredPosition = worldLevels[PlayerData.GetLastLevelUnblock()].GetComponent<RectTransform>().anchoredPosition + containerOffset.anchoredPosition;
            starSignal.gameObject.SetActive(true);
        }
        else
        {
            starSignal.gameObject.SetActive(false);
        }
    }

    private void UnblockLevels()
    {
        // This fires only when levels remain and the stars reach the cumulative threshold. If the
        // next step starts a new restaurant, this method only hides the marker and unblocks
        // nothing.
        if (PlayerData.GetLastLevelUnblock() < levels.Count && PlayerData.GetStars() >= GetNextStarUnlock())
        {
            if (IsNewRestaurant())
            {
                starSignal.gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(UnlockLevels());
            }
        }
    }

    #endregion

    /// <summary>
    /// Maps the last clicked level to its restaurant using running totals of button counts. For
    /// example, with 10 and 12 buttons, level 15 falls in the second restaurant because 15 &lt; 22.
    /// An index past the end gives an empty string.
    /// </summary>
    public string GameScene()
    {
        string scene = string.Empty;
        int maxLevelNumber = 0;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            maxLevelNumber += restaurant.LevelButtons.Length;
            if (PlayerData.GetLastLevelClick() < maxLevelNumber)
            {
                scene = restaurant.RestaurantScene;
                break;
            }
        }

        return scene;
    }

    /// <summary>
    /// Uses the same mapping as GameScene but returns the matching restaurant's shop scene name.
    /// </summary>
    public string ShopScene()
    {
        string scene = string.Empty;
        int maxLevelNumber = 0;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            maxLevelNumber += restaurant.LevelButtons.Length;
            if (PlayerData.GetLastLevelClick() < maxLevelNumber)
            {
                scene = restaurant.ShopScene;
                break;
            }
        }

        return scene;
    }

    public int GetMaxWorldLevels()
    {
        return levels.Count;
    }
    public LevelPointSO GetLevelPoint(int levelIndex)
    {
        return levels[levelIndex];
    }
    public LevelSO GetLevel(int levelIndex)
    {
        // Stored difficulty counts from 1 here. A difficulty of 1 picks LevelDifficulty[0], 2
        // picks [1], and 3, 4 or 5 all use [2].
        int levelDifficulty = PlayerData.GetLevel(levelIndex).levelDifficulty - 1;

        if(levelDifficulty < 3)
        {
            return levels[levelIndex].LevelDifficulty[levelDifficulty];
        }

        return levels[levelIndex].LevelDifficulty[2];
    }
    /// <summary>
    /// Matches on the shop scene name and returns null when no restaurant matches.
    /// </summary>
    public Sprite GetRestaurantSprite(string restaurantName)
    {
        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            if (restaurant.ShopScene == restaurantName)
            {
                return restaurant.RestaurantImage;
            }
        }

        return null;
    }
    /// <summary>
    /// Returns the index of the first difficulty flagged TicketLevel. The result is 0 both when
    /// entry 0 is flagged and when none is.
    /// </summary>
    public int GetDifficultyStar(int levelIndex)
    {
        int starDifficulty = 0;
        for (int i = 0; i < levels[levelIndex].LevelDifficulty.Length; i++)
        {
            if (levels[levelIndex].LevelDifficulty[i].TicketLevel)
            {
                starDifficulty = i;
                break;
            }
        }

        return starDifficulty;
    }
    public WorldLevel GetWorldLevel(int levelIndex)
    {
        return worldLevels[levelIndex];
    }
    public Button GetShopButton(int shop)
    {
        return restaurantManagers[shop].ShopButton.GetComponent<Button>();
    }
    /// <summary>
    /// Finds the restaurant whose first global level equals the last unlocked level. For example,
    /// with 10 and 12 levels, a value of 10 selects shop 1. If no boundary matches, shop 0 is used.
    /// </summary>
    public Button GetNextShopButton()
    {
        int shopIndex = 0;
        int maxLevels = 0;
        for (int i = 0; i < restaurantManagers.Length; i++)
        {

            if (maxLevels == PlayerData.GetLastLevelUnlock())
            {
                shopIndex = i;
                break;
            }

            maxLevels += restaurantManagers[i].Levels.Length;

        }

        return restaurantManagers[shopIndex].ShopButton.GetComponent<Button>();
    }
    /// <summary>
    /// A shop is unlocked once the last unblocked level passes its restaurant's first global index.
    /// For example, with 10 levels before it, 11 unlocks it and 10 does not.
    /// </summary>
    public bool IsShopUnlock(string shopName)
    {
        bool unlock = false;
        int maxLevels = 0;

        foreach(RestaurantManager restaurant in restaurantManagers)
        {
            if (restaurant.ShopScene == shopName && PlayerData.GetLastLevelUnblock() > maxLevels)
            {
                unlock = true;
            }

            maxLevels += restaurant.Levels.Length;
        }

        return unlock;
    }
    /// <summary>
    /// Returns restaurantManagers.Length when no shop scene matches.
    /// </summary>
    public int GetShopIndex(string shopSceneName)
    {
        int i = 0;

        for(; i < restaurantManagers.Length; i++)
        {
            if(restaurantManagers[i].ShopScene == shopSceneName)
            {
                break;
            }
        }

        return i;
    }
    /// <summary>
    /// Finds the restaurant for a global level index from running button counts, and returns null
    /// past the end.
    /// </summary>
    public UpgradesSO GetUpgrades(int levelIndex)
    {
        UpgradesSO upgrades = null;
        int levelNumber = 0;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            levelNumber += restaurant.LevelButtons.Length;
            if (levelIndex < levelNumber)
            {
                upgrades = restaurant.RestaurantUpgrades;
                break;
            }
        }

        return upgrades;
    }
    public MenuSO GetMenu(int levelIndex)
    {
        MenuSO menu = null;
        int levelNumber = 0;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            levelNumber += restaurant.LevelButtons.Length;
            if (levelIndex < levelNumber)
            {
                menu = restaurant.RestaurantMenu;
                break;
            }
        }

        return menu;
    }
    /// <summary>
    /// This lookup and the string GetMenu below match by shop scene name and return null when
    /// nothing matches.
    /// </summary>
    public UpgradesSO GetUpgrades(string shop)
    {
        UpgradesSO upgrades = null;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            if (restaurant.ShopScene == shop)
            {
                upgrades = restaurant.RestaurantUpgrades;
                break;
            }
        }

        return upgrades;
    }
    public MenuSO GetMenu(string shop)
    {
        MenuSO menu = null;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            if (restaurant.ShopScene == shop)
            {
                menu = restaurant.RestaurantMenu;
                break;
            }
        }

        return menu;
    }

    #region UNLOCK LEVELS METHODS

    /// <summary>
    /// Sums UnlockTickets over every visible button's level plus the first hidden one, which gives
    /// the cumulative stars needed for the next unblock. For example, tickets 0, 0, 5 with two
    /// buttons visible give 5.
    /// </summary>
    public int GetNextStarUnlock()
    {
        int starUnlock = 0;

        for (int i = 0; i < levels.Count; i++)
        {
            if (worldLevels[i].gameObject.activeSelf)
            {
                starUnlock += levels[i].UnlockTickets;
            }
            else
            {
                starUnlock += levels[i].UnlockTickets;
                break;
            }
        }

        return starUnlock;
    }
    /// <summary>
    /// Returns the first index from level onward whose UnlockTickets is nonzero, or levels.Count
    /// when there is none. For example, starting from 3 with tickets only at 8, it returns 8.
    /// </summary>
    public int GetNextStarUnlock(int level)
    {
        int starUnlock = 0;

        for (int i = level; i < levels.Count; i++)
        {
            if (levels[i].UnlockTickets != 0)
            {
                starUnlock = i;
                break;
            }
        }

        if (starUnlock == 0)
        {
            starUnlock = levels.Count;
        }

        return starUnlock;
    }
    
    /// <summary>
    /// Runs only once level 0's difficulty exceeds 1. It walks every level in global order and
    /// counts, per restaurant, the levels at difficulty 4 or more; ten or more marks that
    /// restaurant. This method only sets the flag.
    /// </summary>
    public void IsRestaurantFarmeable()
    {
        int level = 0;
        if (PlayerData.GetLevel(0).levelDifficulty > 1)
        {
            foreach (RestaurantManager restaurant in restaurantManagers)
            {
                int count = 0;

                foreach (LevelPointSO levelPoint in restaurant.Levels)
                {
                    if (PlayerData.GetLevel(level).levelDifficulty >= 4)
                    {
                        count++;
                    }

                    level++;
                }

                if (count >= 10)
                {
                    restaurant.IsRestaurantFarmeable = true;
                }
            }
        }
    }
    /// <summary>
    /// For each flagged restaurant with no level at difficulty 5, one of its difficulty-4 levels is
    /// chosen uniformly at random, raised to 5, and then InitLevelsButtons is called. levelCount
    /// holds each restaurant's first global index, so 10 and 12 levels scan 0 to 9, then 10 to 21.
    /// </summary>
    public void AddFarmeableLevels()
    {
        int randomValue;
        int levelCount = 0;

        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            bool noLevelMastered = true;

            if (restaurant.IsRestaurantFarmeable)
            {
                for (int level = levelCount; level < restaurant.Levels.Length + levelCount; level++)
                {
                    if (PlayerData.GetLevel(level).levelDifficulty == 5)
                    {
                        noLevelMastered = false;
                    }
                }

                if (noLevelMastered)
                {
                    List<int> plusLevels = new List<int>();
                    for (int level = levelCount; level < restaurant.Levels.Length + levelCount; level++)
                    {
                        if (PlayerData.GetLevel(level).levelDifficulty == 4)
                        {
                            plusLevels.Add(level);
                        }
                    }

                    // Random.Range with int arguments excludes the upper bound, so the result is a
                    // valid index into plusLevels.
                    randomValue = UnityEngine.Random.Range(0, plusLevels.Count);
                    PlayerData.GetLevel(plusLevels[randomValue]).levelDifficulty = 5;

                    InitLevelsButtons();
                }
            }

            levelCount += restaurant.Levels.Length;
        }
    }
    /// <summary>
    /// First finds the restaurant containing level, then returns its difficulty-5 button, or else
    /// the next level to unlock, or the last level.
    /// </summary>
    public RectTransform GetFarmeableLevel(int level)
    {
        RectTransform levelTransform = null;
        int levelCount = 0;
        string restaurant = string.Empty;

        foreach (RestaurantManager restaurantManager in restaurantManagers)
        {
            levelCount += restaurantManager.Levels.Length;
            if (level < levelCount)
            {
                restaurant = restaurantManager.RestaurantScene;
                break;
            }
        }

        levelCount = 0;
        // Rescans with levelCount reset, so levelCount + i is the global index. If several levels
        // are at difficulty 5, the last one found wins.
        foreach (RestaurantManager restaurantManager in restaurantManagers)
        {

            if (restaurantManager.RestaurantScene == restaurant)
            {
                for (int i = 0; i < restaurantManager.Levels.Length; i++)
                {
                    if (PlayerData.GetLevel(levelCount + i).levelDifficulty == 5)
                    {
                        levelTransform = restaurantManager.LevelButtons[i].GetComponent<RectTransform>();
                    }
                }
            }

            levelCount += restaurantManager.Levels.Length;
        }

        // For example, with 30 records and a last unlocked value of 30, button 29 is returned.
        if (levelTransform == null)
        {
            if (PlayerData.GetLastLevelUnlock() < PlayerData.GetLevelsCount())
            {
                levelTransform = worldLevels[PlayerData.GetLastLevelUnlock()].GetComponent<RectTransform>();
            }
            else
            {
                levelTransform = worldLevels[PlayerData.GetLevelsCount() - 1].GetComponent<RectTransform>();
            }
        }

        return levelTransform;
    }

    /// <summary>
    /// True when the last unlocked level equals a running total, meaning it ends a restaurant. For
    /// example, with 10 and 12 levels, 10 and 22 give true.
    /// </summary>
    public bool IsNewRestaurant()
    {
        int sumLevels = 0;
        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            sumLevels += restaurant.Levels.Length;
            if (sumLevels == PlayerData.GetLastLevelUnlock())
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// This is the same gate UnblockLevels checks, plus the restaurant-boundary test.
    /// </summary>
    public bool IsNewRestaurantUnlockable()
    {
        return PlayerData.GetLastLevelUnblock() < levels.Count && PlayerData.GetStars() >= GetNextStarUnlock() && IsNewRestaurant();
    }
    /// <summary>
    /// Compares the player's star count with each restaurant's first global level index. It is true
    /// only when they are equal at the restaurant with the given shop scene.
    /// </summary>
    public bool IsNewRestaurant(string newRestaurant)
    {

        int levelCount = 0;
        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            if (levelCount == PlayerData.GetStars())
            {
                if(restaurant.ShopScene == newRestaurant)
                {
                    return true;
                }
            }

            levelCount += restaurant.Levels.Length; 
        }

        return false;
    }

    /// <summary>
    /// Lets other code start the same unblock coroutine that UnblockLevels starts.
    /// </summary>
    public void InitUnlockLevels()
    {
        StartCoroutine(UnlockLevels());
    }
    /// <summary>
    /// Returns the named shop's first global level index, or the total level count if no name
    /// matches. For example, with 10 and 12 levels, the second shop gives 10.
    /// </summary>
    public int RestaurantStars(string restaurantName)
    {
        int starNumber = 0;
        foreach (RestaurantManager restaurant in restaurantManagers)
        {
            if(restaurantName == restaurant.ShopScene)
            {
                break;
            }

            starNumber += restaurant.Levels.Length;
        }

        return starNumber;
    }

    /// <summary>
    /// The new last unblocked level is saved before any waiting, so it stays saved even if the
    /// coroutine is stopped. After 0.5 s the map scrolls and new buttons appear one every 0.2 s,
    /// each with its sound.
    /// </summary>
    private IEnumerator UnlockLevels()
    {
        // For example, if the last unlocked level is 9 and the next nonzero UnlockTickets is at
        // 15, the unblock value becomes 15 and buttons 9 to 14 appear.
        int unblockLevel = GetNextStarUnlock(PlayerData.GetLastLevelUnlock() + 1);
        PlayerData.SetLastLevelUnblock(unblockLevel);
        starSignal.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        worldInterfaceManager.MoveWorldTo(GetWorldLevel(PlayerData.GetLastLevelUnlock() + 1).GetComponent<RectTransform>()); //animation

        for (int i = PlayerData.GetLastLevelUnlock(); i < unblockLevel; i++)
        {
            worldLevels[i].gameObject.SetActive(true);
            worldLevels[i].GetComponent<Animator>().SetTrigger("Unlock");
            audioManager.PlayUiClip(unlockLevel);

            yield return new WaitForSeconds(0.2f);
        }
        
        OnUnlockLevels();

        // The marker moves to the new first hidden button and stays hidden once every level is
        // unblocked.
        if (PlayerData.GetLastLevelUnblock() < levels.Count)
        {
            starSignal.anchoredPosition = worldLevels[PlayerData.GetLastLevelUnblock()].GetComponent<RectTransform>().anchoredPosition + containerOffset.anchoredPosition;
            starSignal.gameObject.SetActive(true);
        }
    }

    #endregion
}
