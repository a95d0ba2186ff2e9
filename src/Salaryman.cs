/*
 * Lets the player unlock the multiply-coins power-up from a world-map character. Below level 38 a
 * click plays the hint bubble. At 38 or above, while still locked, a click starts the Increase
 * animation and a sound. The unlock waits for the static WorldEvents increase event, which sets
 * the flag and spawns power-ups, and after that clicks do nothing.
 */
using UnityEngine;
using TMPro;

public class Salaryman : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelText;

    [Space]
    [SerializeField] private Animator salarymanAnimator;
    [SerializeField] private Animator bubbleAnimator;

    [Header("Audio")]
    [SerializeField] private AudioClip worldSound;

    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
    }

    private void Start()
    {
        if (PlayerData.GetLastLevelUnlock() >= 38)
        {
            bubbleAnimator.gameObject.SetActive(false);
        }

        levelText.text = GameConstants.UNLOCK_LEVEL_MULTIPLIECOINS.ToString();
    }

    private void OnEnable()
    {
        WorldEvents.OnIncreaseAnimationFinish += OnIncreaseAnimationFinished;
    }

    private void OnDisable()
    {
        WorldEvents.OnIncreaseAnimationFinish -= OnIncreaseAnimationFinished;
    }

    public void OnClick()
    {
        if (!PlayerData.multiplieCoinsUnlock)
        {
            if (PlayerData.GetLastLevelUnlock() < 38)
            {
                bubbleAnimator.Play("Bubbleman");
            }
            else
            {
                salarymanAnimator.Play("Increase");

                audioManager.PlaySfxClip(worldSound);
            }
        }
    }

    private void OnIncreaseAnimationFinished()
    {
        // Both checks matter because other characters listen to the same static event; the flag
        // keeps the spawn to a single run.
        if (PlayerData.GetLastLevelUnlock() >= 38 && !PlayerData.multiplieCoinsUnlock)
        {
            PlayerData.multiplieCoinsUnlock = true;

            for (int i = 0; i < GameConstants.UNLOCK_POWERUP_QUANTITY; i++)
            {
                WorldInterfaceManager.Instance.SpawnPowerUp(transform.position, RewardType.MultiplieCoins);
            }
        }
    }
}
