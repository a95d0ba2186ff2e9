/*
 * Runs the freeze-clients power-up. A press consumes a charge, shows the timer, starts a coroutine
 * that holds Enable true for powerUpDuration seconds, plays a sound and raises OnClientFreeze.
 * Other code reaches the component through the static Instance set in Awake and reads Enable to
 * tell whether a freeze is active.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FreezeClients : MonoBehaviour
{
    [SerializeField] private Timer freezeTimer = null;
    [SerializeField] private Text powerUpText = null;
    [SerializeField] private float powerUpDuration;
    [Header("Audio")]
    [SerializeField] private AudioClip freezeSound = null;

    private AudioManager audioManager = null;

    public static FreezeClients Instance;
    public static event Action OnClientFreeze = delegate { };

    private bool enable;

    public bool Enable
    {
        get { return enable; }
    }

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        audioManager = AudioManager.Instance;
        powerUpText.text = PlayerData.freezeClients.ToString();
    }
    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void OnEnableFreezeClients()
    {
        // Checking !enable blocks a second press while a freeze is still running.
        if (PlayerData.freezeUnlock && !enable && PlayerData.freezeClients > 0)
        {
            freezeTimer.gameObject.SetActive(true);
            freezeTimer.InitTimer(powerUpDuration, false);

            if (!GameManager.Instance.CurrentLevel.DontUsePowerUp)
            {
                PlayerData.freezeClients--;
            }

            powerUpText.text = PlayerData.freezeClients.ToString();

            StartCoroutine(PowerUp());
            audioManager.PlaySfxClip(freezeSound);
            OnClientFreeze();
        }
    }

    /// <summary>
    /// Enable turns true at once and false after powerUpDuration seconds of scaled game time, since
    /// WaitForSeconds follows Time.timeScale.
    /// </summary>
    private IEnumerator PowerUp()
    {
        enable = true;
        yield return new WaitForSeconds(powerUpDuration);
        enable = false;
    }
}
