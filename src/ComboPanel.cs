/*
 * Tracks a streak of product sales. Each GameManager.OnProductSell restarts the TimerCount
 * coroutine, which plays a sound, increments comboCounter, may raise OnCombo with a coin reward,
 * adds a combo icon, and then drains the timer image over timeBetweenProducts seconds. A sale
 * before the drain finishes restarts the coroutine and extends the streak. Otherwise the counter
 * resets and the icons animate out one by one. The counter and icons also reset immediately after
 * the fifth sale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class ComboPanel : MonoBehaviour
{
    /// <summary>
    /// Arguments are the combo count and the coin reward computed in ComboText.
    /// </summary>
    public static event Action<int, int> OnCombo = delegate { };

    [SerializeField]
    Image timer;

    [SerializeField]
    Transform comboHolder;

    [SerializeField]
    GameObject comboPrefab;

    [Header("Values")]
    [SerializeField]
    float timeBetweenProducts;

    [SerializeField]
    int maxCombo;

    [SerializeField]
    int minCombo;

    [SerializeField]
    int coins;

    [Header("Sounds")]
    [SerializeField]
    AudioClip[] comboSource;
    int comboCounter;
    /// <summary>
    /// Captured in Awake from the serialized value. It is restored after a paying combo when the
    /// setter had put float.MaxValue.
    /// </summary>
    float initTimeBetweenProducts;
    Coroutine coroutine;

    AudioManager audioManager;

    /// <summary>
    /// Setting float.MaxValue makes the drain loop effectively endless. ComboText switches back to
    /// the initial value once a combo pays.
    /// </summary>
    public float TimeBetweenProducts
    {
        set { timeBetweenProducts = value; }
    }

    #region Main Functions
    private void Awake()
    {
        timer.fillAmount = 0;
        initTimeBetweenProducts = timeBetweenProducts;
    }

    private void Start()
    {
        audioManager = AudioManager.Instance;
    }

    private void OnEnable()
    {
        GameManager.OnProductSell += OnProductSold;
    }

    private void OnDisable()
    {
        GameManager.OnProductSell -= OnProductSold;
        StopAllCoroutines();
    }
    #endregion

    void OnProductSold(Product product)
    {
        if (comboCounter == 0)
        {
            // At the start of a streak, icons left from the previous streak are removed.
            foreach (Transform child in comboHolder)
            {
                Destroy(child.gameObject);
            }
        }
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = StartCoroutine(TimerCount());
    }

    void ComboSound()
    {
        // The clip is chosen by the count before the increment. That count runs 0 to 4 because the
        // counter resets at 5, so five clips are needed.
        audioManager.PlaySfxClip(comboSource[comboCounter]);
    }

    void ComboText()
    {
        if (comboCounter >= minCombo && comboCounter <= maxCombo)
        {
            int coinReward;
            if (comboCounter <= maxCombo)
            {
                // Reward is coins × (count − 2). For example, coins = 10 and a count of 4 gives
                // 20.
                coinReward = coins * (comboCounter - 2);
            }
            else
            {
                coinReward = coins * 3;
            }
            OnCombo(comboCounter, coinReward);
            if (timeBetweenProducts == float.MaxValue && comboCounter >= minCombo)
            {
                timeBetweenProducts = initTimeBetweenProducts;
            }
        }
    }

    IEnumerator TimerCount()
    {
        float initTime = Time.time;

        ComboSound();
        comboCounter++;
        ComboText();
        if (comboCounter <= maxCombo)
        {
            Instantiate(comboPrefab, comboHolder);
        }

        // After the fifth sale, streak and icons clear at once, but the timer loop below still
        // runs.
        if (comboCounter >= 5)
        {
            comboCounter = 0;
            timer.fillAmount = 0;
            foreach (Transform child in comboHolder)
            {
                Destroy(child.gameObject);
            }
        }

        while (Time.time < initTime + timeBetweenProducts)
        {
            float currentTime = Time.time - initTime;
            // The fill falls linearly from 1 to 0. With timeBetweenProducts = 2 and 0.5 s elapsed,
            // the fill is 0.75.
            timer.fillAmount = 1 - (currentTime / timeBetweenProducts);
            yield return null;
        }

        comboCounter = 0;
        timer.fillAmount = 0;
        // On timeout, each icon's Animator gets the "OutCombo" trigger, from last to first, 0.1 s
        // apart.
        for (int i = comboHolder.childCount - 1; i >= 0; i--)
        {
            comboHolder.GetChild(i).GetComponent<Animator>().SetTrigger("OutCombo");
            yield return new WaitForSeconds(0.1f);
        }
    }
}
