/*
 * Shows the player's cocktail count against GameConstants.COCKTAILS_MAX_QUANTITY and, while
 * cocktails are unlocked, a countdown to the time stored in PlayerData.shotReward, swapping a
 * shadow timer and highlight objects when it expires. Start writes the count and launches the
 * timer coroutine. While enabled, the component listens to the present-click and present-reset
 * events, and both restart the timer through ResetBanner. The displayed count comes from a local
 * copy taken on enable, not from PlayerData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class CocktailsBanner : MonoBehaviour
{
    [SerializeField]
    TextMeshProUGUI cocktailsText;

    public TextMeshProUGUI CocktailsText
    {
        get { return cocktailsText; }
    }

    [SerializeField]
    GameObject[] highlight;

    [SerializeField]
    GameObject shadowTimer;

    [SerializeField]
    Text cocktailsTimerText;
    Coroutine coroutine;

    /// <summary>
    /// A snapshot of PlayerData.cooktail taken in OnEnable. Each UpdateCooktails call adds one
    /// without reading PlayerData again.
    /// </summary>
    int currentCocktails;

    #region Main Function
    private void Start()
    {
        cocktailsText.text = PlayerData.cooktail + "/" + GameConstants.COCKTAILS_MAX_QUANTITY;
        coroutine = StartCoroutine(UpdatePresentTime());
    }

    private void OnEnable()
    {
        currentCocktails = PlayerData.cooktail;
        Present.OnPresentClick += OnPresentClicked;
        PresentPanel.OnPresentReset += OnPresentReseted;
        // On the first enable, OnEnable runs before Start, so the handle is null and Start
        // launches the timer. On later re-enables the stored handle is non-null, and the timer
        // restarts here.
        if (coroutine != null)
        {
            coroutine = StartCoroutine(UpdatePresentTime());
        }
    }

    private void OnDisable()
    {
        Present.OnPresentClick -= OnPresentClicked;
        PresentPanel.OnPresentReset -= OnPresentReseted;
        if(coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }
    #endregion

    void UpdateCocktailsQuantityText()
    {
        currentCocktails++;
        cocktailsText.text = currentCocktails + "/" + GameConstants.COCKTAILS_MAX_QUANTITY;
    }

    /// <summary>
    /// Stopping before starting keeps only one countdown writing the label.
    /// </summary>
    void ResetBanner()
    {
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(UpdatePresentTime());
    }

    #region Listener
    public void UpdateCooktails()
    {
        UpdateCocktailsQuantityText();
    }

    void OnPresentClicked()
    {
        ResetBanner();
    }

    void OnPresentReseted()
    {
        ResetBanner();
    }
    #endregion

    #region Timer
    IEnumerator UpdatePresentTime()
    {
        if (PlayerData.cocktailUnlock)
        {
            // shotReward holds a DateTime.ToBinary value.
            DateTime openTime = DateTime.FromBinary(PlayerData.shotReward);
            shadowTimer.SetActive(true);
            foreach(GameObject highlights in highlight)
            {
                highlights.SetActive(false);
            }
            while (openTime.Subtract(DateTime.Now).TotalSeconds > 0)
            {
                // The label shows the TimeSpan's Hours and Minutes components. For example, 1 h 5
                // min 30 s remaining shows "01:05"; Hours ranges 0–23 and whole days are not
                // shown.
                cocktailsTimerText.text = openTime.Subtract(DateTime.Now).Hours.ToString("00") + ":" + openTime.Subtract(DateTime.Now).Minutes.ToString("00");

                yield return new WaitForSeconds(1f);
            }
            // When the time has passed, the shadow hides and the highlights light up. While
            // cocktails are locked, both stay hidden.
            shadowTimer.SetActive(false);
            foreach (GameObject highlights in highlight)
            {
                highlights.SetActive(true);
            }
        }
        else
        {
            shadowTimer.SetActive(false);
            foreach (GameObject highlights in highlight)
            {
                highlights.SetActive(false);
            }
        }
    }
    #endregion
}
