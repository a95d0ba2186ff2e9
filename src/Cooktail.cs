/*
 * Spends one cooktail power-up from PlayerData when its button is pressed, updates the count label
 * and raises OnCooktailDrink for listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Cooktail : MonoBehaviour
{
    [SerializeField] private Text powerUpText;

    private float lastTimeClick;

    public static event Action OnCooktailDrink = delegate { };

    private void Start()
    {
        powerUpText.text = PlayerData.cooktail.ToString();
    }

    public void OnEnableShot()
    {
        // A press counts only when the power-up is unlocked, in stock and the clients are ready,
        // and only 0.5 s after the last accepted press. For example, a press at 3.2 s following
        // one at 3.0 s is ignored.
        if (PlayerData.presentUnlock && PlayerData.cooktail > 0 && lastTimeClick + 0.5f <= Time.time && GameManager.Instance.AreClientsReady())
        {
            // On levels flagged DontUsePowerUp the effect still fires, but no stock is spent.
            if (!GameManager.Instance.CurrentLevel.DontUsePowerUp)
            {
                PlayerData.cooktail--;
            }

            powerUpText.text = PlayerData.cooktail.ToString();
            lastTimeClick = Time.time;
            OnCooktailDrink();
        }
    }
}
