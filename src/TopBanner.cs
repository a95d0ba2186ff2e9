/*
 * Keeps the in-game top banner in step with level progress. At Start it fills each counter from
 * zero (clients start from the level's client count), shows only the banners the level uses, sizes
 * itself to the rebuilt background and shifts the restriction icons. Other code pushes new values
 * through the public text methods, which also start short scale-pulse coroutines. While enabled,
 * coin and tip movement events from ClientMoneys and ClientTip pulse the matching icon.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class TopBanner : MonoBehaviour
{
    [Header("Text")]
    [SerializeField] Text coinsText;
    [SerializeField] Text clientText;
    [SerializeField] Text dishText;
    [SerializeField] Text tipText;
    [SerializeField] Text comboText;
    [SerializeField] Text timeText;

    [Header("Icons")]
    [SerializeField] GameObject coinsIcon;
    [SerializeField] ParticleSystem coinsParticles;
    [SerializeField] GameObject clientIcon;
    [SerializeField] GameObject dishIcon;
    [SerializeField] GameObject tipIcon;
    [SerializeField] GameObject comboIcon;
    [SerializeField] protected Animator timeAnimator;


    [Header("Panels")]
    [SerializeField] RectTransform background;
    [SerializeField] GameObject clientBanner;
    [SerializeField] GameObject dishBanner;
    [SerializeField] GameObject tipBanner;
    [SerializeField] GameObject comboBanner;
    [SerializeField] GameObject timeBanner;

    [SerializeField] RectTransform restrictPanel;
    [SerializeField] GameObject clientCantGo;
    [SerializeField] GameObject noGarbage;
    [SerializeField] GameObject noBurn;

    [SerializeField] ComboPanel comboHolder;

    private LevelSO currentLevel;
    private RectTransform rectTransform;

    public GameObject CoinsIcon { get => coinsIcon; }
    public GameObject TipIcon { get => tipIcon; }
    public ComboPanel ComboHolder { get => comboHolder; }

    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        currentLevel = GameManager.Instance.CurrentLevel;
        coinsParticles.Stop();
        // Starting values of zero, and the full client count, take the branches that set the text
        // without animating.
        CoinsText(0);
        QueueText(currentLevel.NumberClients);
        DishText(0);
        TipText(0);
        ComboText(0);
        AdaptTopBanner();
    }

    private void OnEnable()
    {
        ClientMoneys.OnCoinMoveFinish += OnCoinMoveFinished;
        ClientTip.OnCoinMoveFinish += OnCoinMoveFinished;
        ClientTip.OnTipMoveFinish += OnTipMoveFinished;
    }

    private void OnDisable()
    {
        ClientMoneys.OnCoinMoveFinish -= OnCoinMoveFinished;
        ClientTip.OnCoinMoveFinish -= OnCoinMoveFinished;
        ClientTip.OnTipMoveFinish -= OnTipMoveFinished;
    }

    private void AdaptTopBanner()
    {
        // Levels without a time limit show the client counter instead of the timer.
        clientBanner.SetActive(currentLevel.Time == 0);
        timeBanner.SetActive(currentLevel.Time != 0);
        dishBanner.SetActive(currentLevel.Dishes != 0);
        tipBanner.SetActive(currentLevel.Tips != 0);
        if (comboBanner != null)
        {
            comboBanner.SetActive(currentLevel.Combos != 0);
        }

        // The layout is rebuilt immediately so that background.sizeDelta already reflects the
        // banners just toggled before its width is copied onto this banner.
        LayoutRebuilder.ForceRebuildLayoutImmediate(background.GetComponent<RectTransform>());
        rectTransform.sizeDelta = new Vector2(background.sizeDelta.x, rectTransform.sizeDelta.y);

        restrictPanel.gameObject.SetActive(currentLevel.ClientsCantGo || currentLevel.NoBurn || currentLevel.NoGarbage);
        // The offset counts the restrictions the level does not use, and the panel moves left by
        // one icon width for each. Example: with only NoBurn set and icons 100 wide, the offset is
        // 2, so x drops by 200.
        int offset = System.Convert.ToInt32(!currentLevel.ClientsCantGo) + System.Convert.ToInt32(!currentLevel.NoBurn) + System.Convert.ToInt32(!currentLevel.NoGarbage);
        // The no-burn icon's width is the one step size used for all three restriction slots.
        float panelWidth = noBurn.GetComponent<RectTransform>().sizeDelta.x;
        restrictPanel.anchoredPosition = new Vector2(restrictPanel.anchoredPosition.x + (offset * -panelWidth), restrictPanel.anchoredPosition.y);
        clientCantGo.SetActive(currentLevel.ClientsCantGo);
        noBurn.SetActive(currentLevel.NoBurn);
        noGarbage.SetActive(currentLevel.NoGarbage);
    }

    public void UpdateTimer(int time)
    {
        // Negative times are ignored. The format pads to three digits, so 7 shows as 007.
        if (time >= 0)
        {
            timeText.text = time.ToString("000");
        }
    }

    public void SetTimeAnimation(string stateName)
    {
        timeAnimator.Play(stateName);
    }

    public void CoinsText(int coins)
    {
        // Non-zero values animate and swap the text midway through the animation; zero sets the
        // text at once. With no coin target the label shows only the count; otherwise it shows
        // count / target, such as 12 / 40.
        if (coins != 0)
        {
            if (currentLevel.Coins == 0)
            {
                StartCoroutine(ScaleCoins(coinsIcon, coinsText, coins.ToString()));
            }
            else
            {
                StartCoroutine(ScaleCoins(coinsIcon, coinsText, coins + " / " + currentLevel.Coins));
            }
        }
        else
        {
            if (currentLevel.Coins == 0)
            {
                coinsText.text = coins.ToString();
            }
            else
            {
                coinsText.text = coins + " / " + currentLevel.Coins;
            }
        }
    }

    public void QueueText(int client)
    {
        clientText.text = client.ToString();

        // No pulse plays when the count equals the level's starting client count, as on the Start
        // call.
        if (client != currentLevel.NumberClients)
        {
            StartCoroutine(ScaleIcon(clientIcon));
        }
    }

    public void DishText(int dish)
    {
        dishText.text = dish + " / " + currentLevel.Dishes;

        if (dish > 0)
        {
            StartCoroutine(ScaleIcon(dishIcon));
        }
    }

    public void TipText(int tip)
    {
        tipText.text = tip + " / " + currentLevel.Tips;
    }

    public void ComboText(int combo)
    {
        // The combo label is optional; when it is null, nothing is updated or animated.
        if (comboText != null) {
            comboText.text = combo + " / " + currentLevel.Combos;

            if (combo > 0)
            {
                StartCoroutine(ScaleIcon(comboIcon));
            }
        }
    }

    #region COROUTINES
    /// <summary>
    /// Both coin-move events end up here. This pulse also starts the coin particles.
    /// </summary>
    private void OnCoinMoveFinished()
    {
        StartCoroutine(ScaleIcon(coinsIcon, true));
    }

    private void OnTipMoveFinished()
    {
        StartCoroutine(ScaleIcon(tipIcon, true));
    }

    /// <summary>
    /// Over 0.4 s, the icon grows toward 1.2 times its size for the first half, then shrinks back
    /// toward 1. The text then does the same over another 0.4 s and takes its new string at the
    /// peak. Each frame lerps from the current scale, so the motion eases rather than running at a
    /// steady rate.
    /// </summary>
    private IEnumerator ScaleCoins(GameObject icon, Text text, string newString)
    {
        float startTime = Time.time;
        float animTime = 0.4f;

        while (Time.time < startTime + animTime / 2f)
        {
            float currentTime = Time.time - startTime;
            icon.transform.localScale = Vector2.Lerp(icon.transform.localScale, Vector2.one * 1.2f, currentTime / (animTime / 2f));
            yield return null;
        }

        // The fraction in the second phase starts near 0.5, because elapsed time is divided by the
        // full 0.4 s.
        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            icon.transform.localScale = Vector2.Lerp(icon.transform.localScale, Vector2.one, currentTime / animTime);
            yield return null;
        }

        // The clock restarts so the text phase follows the icon phase, for about 0.8 s in all.
        startTime = Time.time;

        while (Time.time < startTime + animTime / 2f)
        {
            float currentTime = Time.time - startTime;
            text.transform.localScale = Vector2.Lerp(text.transform.localScale, Vector2.one * 1.2f, currentTime / (animTime / 2f));
            yield return null;
        }

        if(text != null)
        {
            text.text = newString;
        }

        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            text.transform.localScale = Vector2.Lerp(text.transform.localScale, Vector2.one, currentTime / animTime);
            yield return null;
        }
    }

    /// <summary>
    /// Runs the same two-phase pulse as the icon part of ScaleCoins. When enableParticles is set,
    /// it also plays coinsParticles, whichever icon is pulsed. Each call starts its own coroutine,
    /// so quick repeated calls can animate the same icon at once.
    /// </summary>
    private IEnumerator ScaleIcon(GameObject icon, bool enableParticles = false)
    {
        float startTime = Time.time;
        float animTime = 0.4f;

        if (enableParticles)
        {
            coinsParticles.Play();
        }

        while (Time.time < startTime + animTime / 2f)
        {
            float currentTime = Time.time - startTime;
            icon.transform.localScale = Vector2.Lerp(icon.transform.localScale, Vector2.one * 1.2f, currentTime / (animTime / 2f));
            yield return null;
        }

        while (Time.time < startTime + animTime)
        {
            float currentTime = Time.time - startTime;
            icon.transform.localScale = Vector2.Lerp(icon.transform.localScale, Vector2.one, currentTime / animTime);
            yield return null;
        }
    }
    #endregion
}
