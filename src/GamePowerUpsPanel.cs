/*
 * Shows each power-up button only when its unlock flag in PlayerData is set, and hides the whole
 * panel when neither power-up is unlocked.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

public class GamePowerUpsPanel : MonoBehaviour
{
    [Header("PowerUps")]
    [SerializeField] GameObject freezeClientsPowerUp;
    [SerializeField] GameObject shotPowerUp;

    private void Start()
    {
        freezeClientsPowerUp.SetActive(PlayerData.freezeUnlock);
        shotPowerUp.SetActive(PlayerData.presentUnlock);
        gameObject.SetActive(PlayerData.freezeUnlock || PlayerData.presentUnlock);
    }
}
