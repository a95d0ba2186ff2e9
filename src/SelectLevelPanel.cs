/*
 * Fills the level-select panel each time it is enabled. All objective and restriction rows are
 * first hidden. PreloadLevel then reads the current level asset from GameController and the
 * clicked level index from PlayerData. From these it shows the objectives with nonzero targets,
 * the restriction banner, the difficulty rollers and star, the level title and any select-level
 * tutorial. A short coroutine then forces layout rebuilds so the banners size to their new text.
 * The buttons open the shop or an unlock pop-up, start the level, or close the panel while
 * clearing the boost flags on GameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class SelectLevelPanel : Panel
{
    /// <summary>
    /// Raised just before the world interface opens the shop, and only when the shop is unlocked;
    /// the empty delegate lets it be invoked with no subscribers.
    /// </summary>
    public static event Action OnShopClick = delegate {};
    [SerializeField] TextMeshProUGUI levelText;
    [Header("Shop Button")]
    [SerializeField] TextMeshProUGUI shopText;
    [SerializeField] Image shopButtonImage;
    [SerializeField] Material shopTextPurpleMaterial;
    [SerializeField] GameObject bubblePanel;
    [Header("Objetives Banner")]
    [SerializeField] GameObject objetive;
    [SerializeField] GameObject objetiveCoinsBanner;
    [Space]
    [SerializeField] GameObject targetObjetive;
    [Header("Time")]
    [SerializeField] GameObject timeObjetive;
    [SerializeField] TextMeshProUGUI timeObjetiveText;
    [Header("Coins")]
    [SerializeField] GameObject coinObjetive;
    [SerializeField] TextMeshProUGUI coinObjetiveText;
    [Header("Dishes")]
    [SerializeField] GameObject dishesObjetive;
    [SerializeField] TextMeshProUGUI dishesObjetiveText;
    [Header("Tips")]
    [SerializeField] GameObject tipsObjetive;
    [SerializeField] TextMeshProUGUI tipsObjetiveText;
    [Header("Combo")]
    [SerializeField] GameObject combosObjetive;
    [SerializeField] TextMeshProUGUI combosObjetiveText;
    [Header("Restrictions Banner")]
    [SerializeField] GameObject blockObjetive;
    [Space]
    [SerializeField] GameObject clientCantGoObjetive;
    [SerializeField] GameObject noGarbageObjetive;
    [SerializeField] GameObject noBurnObjetive;
    [Header("Progress Roller")]
    [SerializeField] GameObject[] progressRoller;
    [SerializeField] GameObject progressStar;
    [Header("PopUp")]
    [SerializeField] GameObject popUp;
    [SerializeField] TextMeshProUGUI popUpText;
    [Header("Audio")]
    [SerializeField] AudioClip openPanelSound;
    [SerializeField] AudioClip closePanelSound;
    [SerializeField] AudioClip playLevelSound;
    /// <summary>
    /// Singletons cached once in Awake; OnEnable and every button handler rely on them already
    /// being set.
    /// </summary>
    AudioManager audioManager;
    WorldManager worldManager;
    GameController gameController;
    WorldInterfaceManager worldInterfaceManager;
    protected override void Awake()
    {
        base.Awake();
        audioManager = AudioManager.Instance;
        worldManager = WorldManager.Instance;
        gameController = GameController.Instance;
        worldInterfaceManager = WorldInterfaceManager.Instance;
    }
    void OnEnable()
    {
        // Resets every objective and restriction row to hidden before PreloadLevel sets each one
        // again from the level data.
        DisablePanels();
        PreloadLevel();
        audioManager.PlayUiClip(openPanelSound);
    }
    void DisablePanels()
    {
        timeObjetive.SetActive(false);
        coinObjetive.SetActive(false);
        dishesObjetive.SetActive(false);
        tipsObjetive.SetActive(false);
        combosObjetive.SetActive(false);
        clientCantGoObjetive.SetActive(false);
        noGarbageObjetive.SetActive(false);
        noBurnObjetive.SetActive(false);
    }
    void PreloadLevel()
    {
        LevelSO currentLevel = gameController.CurrentLevel;
        // Index of the level button last clicked on the map; it selects the level point, the saved
        // difficulty and, for normal levels, the title number.
        int lastLevelClick = PlayerData.GetLastLevelClick();
        int starDifficulty =  worldManager.GetDifficultyStar(lastLevelClick);
        TutorialStepSO[] tutorialSteps = worldManager.GetLevelPoint(lastLevelClick).TutorialSelectLevel;
        // A level point with null or empty select-level tutorial steps leaves the tutorial object
        // untouched.
        if(tutorialSteps != null && tutorialSteps.Length != 0)
        {
            worldInterfaceManager.Tutorial.gameObject.SetActive(true);
            worldInterfaceManager.Tutorial.InitTutorial(tutorialSteps);
        }
    
        // Gives the shop button its purple text look once two levels are unlocked or the player is
        // past world 0; otherwise the materials are left as they are.
        if(PlayerData.GetLastLevelUnlock() >= 2 || PlayerData.currentWorld != 0)
        {
            shopButtonImage.material = null;
            shopText.fontMaterial = shopTextPurpleMaterial;
        }
        // Event levels number themselves by the current event's level instead of the map click;
        // either way the number is 1-based, so index 4 shows as 5 in place of [X].
        if(!currentLevel.EventLevel)
        {
            levelText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Level").Replace("[X]", (lastLevelClick + 1).ToString());
        }else
            levelText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Level").Replace("[X]", (PlayerData.currentEvent.currentEventLevel + 1).ToString());
        // Time Objetive
        timeObjetive.SetActive(currentLevel.Time != 0);
        // Each objective row is shown only when its target is nonzero, but its text is written
        // either way.
        timeObjetiveText.text = currentLevel.Time.ToString();
        // Coin Objetive
        coinObjetive.SetActive(currentLevel.Coins != 0);
        coinObjetiveText.text = currentLevel.Coins.ToString();

        // Dishes Objetive
        dishesObjetive.SetActive(currentLevel.Dishes != 0);
        dishesObjetiveText.text = currentLevel.Dishes.ToString();

        // Tips Objetive
        tipsObjetive.SetActive(currentLevel.Tips != 0);
        tipsObjetiveText.text = currentLevel.Tips.ToString();

        // Combo Objetive
        combosObjetive.SetActive(currentLevel.Combos != 0);
        combosObjetiveText.text = currentLevel.Combos.ToString();

        // Clients cant leave objetive
        clientCantGoObjetive.SetActive(currentLevel.ClientsCantGo);
        // No Burn Obejtive
        noBurnObjetive.SetActive(currentLevel.NoBurn);
        // No Garbage Objetive
        noGarbageObjetive.SetActive(currentLevel.NoGarbage);
        // Block Objetive show or hide
        blockObjetive.SetActive(currentLevel.ClientsCantGo || currentLevel.NoBurn || currentLevel.NoGarbage);
        // Active progress rollers
        for (int i = 0; i < progressRoller.Length; i++)
        {
            // Roller i is lit when i is below the saved difficulty minus one: difficulty 3 lights
            // rollers 0 and 1, difficulty 1 lights none.
            progressRoller[i].SetActive(i < PlayerData.GetLevel(lastLevelClick).levelDifficulty - 1);
        }
        // Place and show star
        progressStar.GetComponent<RectTransform>().anchoredPosition = progressRoller[starDifficulty].GetComponent<RectTransform>().anchoredPosition;
        // The star sits on the roller at the star difficulty index, so that index must fall within
        // progressRoller. It shows while the saved difficulty minus one has not passed that index:
        // difficulty 3 with index 2 shows it, difficulty 4 with index 2 hides it.
        progressStar.SetActive(PlayerData.GetLevel(lastLevelClick).levelDifficulty - 1 <= starDifficulty);
        if(bubblePanel != null)
        {
            // The bubble appears only when the clicked level index is 2 or more.
            bubblePanel.SetActive(lastLevelClick >= 2);
        } 
         // Started last so the rebuild sees all the texts and active states set above.
         StartCoroutine(RefreshPanel());
    }
    public void OnClickShop()
    {
        // The shop opens only when at least two levels are unlocked; before that, the button
        // toggles a pop-up naming the unlock level.
        if(PlayerData.GetLastLevelUnlock() >= 2)
        {
            OnShopClick();
            worldInterfaceManager.ShopClick();
        }else if (popUp != null)
        {
            
            // Toggle by parent: a pop-up not yet under the shop button is turned on, one already
            // there is turned off.
            popUp.SetActive(popUp.transform.parent != shopButtonImage.transform);
            if(popUp.activeInHierarchy)
            {

                // Reparented and centred on the shop button; the [X] in the localized text becomes
                // the shop unlock level constant.
                popUp.transform.SetParent(shopButtonImage.transform);
                popUp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
                string popUpString = Localization.GetString(PlayerData.gameLanguage, "Shop_Unlock");
                popUpText.text = popUpString.Replace("[X]", GameConstants.UNLOCK_LEVEL_SHOP.ToString());
            }
            else
            {
                // Detaching on close means the next click finds a different parent and shows the
                // pop-up again.
                popUp.transform.SetParent(null);
                popUp.SetActive(false);
            }
        }
    }
    public void OnPlayLevel()
    {
        worldInterfaceManager.PlayLevel();
        audioManager.PlayUiClip(playLevelSound);
        // The analytics event is sent only when GetLastLevelUnlock(0) returns 1.
        if(PlayerData.GetLastLevelUnlock(0) == 1)
        {
            FirebaseManager.Instance.FirstLevelAfterStarterPack("Jugar");
        }
    }
    public void OnDisableLevelPanel()
    {
        animator.SetTrigger("PanelOut");
        // Closing resets the three boost flags on GameController to false.
        gameController.EnableMultiplieCost = false;
        gameController.EnableInstantCook = false;
        gameController.EnableNoBurn = false;
        audioManager.PlayUiClip(closePanelSound);
        if(PlayerData.GetLastLevelUnlock() == 1)
        {
            FirebaseManager.Instance.FirstLevelAfterStarterPack("Salir");
        }
    }
    IEnumerator RefreshPanel()
    {
        // Waits 0.1 s, then immediately rebuilds the layouts of the objective banner, the coin
        // text and the coin banner so they match the newly set content.
        yield return new WaitForSeconds(0.1f);
        LayoutRebuilder.ForceRebuildLayoutImmediate(objetive.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(coinObjetiveText.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(objetiveCoinsBanner.GetComponent<RectTransform>());

    }

}
