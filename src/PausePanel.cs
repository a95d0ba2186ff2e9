/*
 * Drives the pause menu. Enabling it calls the interface manager's pause routine, and its buttons
 * resume play, open or animate out a leave-confirmation panel, or leave for the world view. At
 * Start, the level title is localized and filled with the 1-based number of the normal or event
 * level being played.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class PausePanel : Panel
{
    public static event Action OnLeaveGame = delegate { };

    [SerializeField] GameObject backWorldPanel;
    [SerializeField] TextMeshProUGUI levelText;

    private bool goWorldClick;
    private GameInterfaceManager gameInterfaceManager;
    private string levelLocalization;

    private void Start()
    {        
        // The label's text from the scene is used as the localization key. Its [X] placeholder is
        // replaced with the level index plus one, so index 4 shows as 5.
        levelLocalization = levelText.text;
        if (!GameController.Instance.CurrentLevel.EventLevel)
        {
            levelText.text = Localization.GetString(PlayerData.gameLanguage, levelLocalization).Replace("[X]", (PlayerData.GetLastLevelClick() + 1).ToString());
        } else
        {
            levelText.text = Localization.GetString(PlayerData.gameLanguage, levelLocalization).Replace("[X]", (PlayerData.currentEvent.currentEventLevel + 1).ToString());
        }
    }

    private void OnEnable()
    {
        gameInterfaceManager = GameInterfaceManager.Instance;
        // Reset on every enable so that each new pause can leave once.
        goWorldClick = false;
        gameInterfaceManager.PauseGame();
    }

    #region BUTTONS
    public void OnResumeGame()
    {
        // Resume acts only while time is stopped. After hiding the panel, it calls PauseGame a
        // second time.
        if(Time.timeScale == 0f)
        {
            gameInterfaceManager.PlayClick();
            gameObject.SetActive(false);
            gameInterfaceManager.PauseGame();
        }
    }

    public void OnEnableBackWorldPanel()
    {
        gameInterfaceManager.PlayClick();
        backWorldPanel.SetActive(true);
    }

    public void OnDisableBackWorldPanel()
    {
        gameInterfaceManager.PlayClick();
        backWorldPanel.GetComponent<Animator>().SetTrigger("PanelOut");
    }

    public void OnBackWorld()
    {
        if (goWorldClick == false)
        {
            goWorldClick = true;
            gameInterfaceManager.PlayClick();
            // Listeners of OnLeaveGame run before the world load starts.
            OnLeaveGame();
            gameInterfaceManager.LoadWorld();
        }
    }
    #endregion
}
