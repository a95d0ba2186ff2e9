/*
 * Shows a world-map character that unlocks the freeze power-up by swapping two groups of objects:
 * idle and unlock while locked, shadow and unlocked once the freeze flag is set. Below level 26 a
 * click plays the hint bubble. At or above 26 while locked, a click starts the Increase animation
 * and a sound. The unlock and its power-up spawns happen when the static WorldEvents increase
 * event arrives, and afterwards clicks and a random timer play the Mov animation.
 */
using UnityEngine;
using TMPro;


using System.Collections;

public class Snowman : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelText;

    [Space]
    [SerializeField] private GameObject idle;
    [SerializeField] private GameObject unlock;
    [SerializeField] private GameObject shadow;
    [SerializeField] private GameObject unlocked;

    [SerializeField] private Animator snowmanAnimator;
    [SerializeField] private Animator bubbleAnimator;

    [Header("Audio")]
    [SerializeField] private AudioClip snowmanSound;

    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
        // The timer loops forever from Awake and runs even while locked, but it plays Mov only
        // once freeze is unlocked.
        StartCoroutine(PlayMovementAnimation());
    }

    private void Start()
    {
        if (PlayerData.GetLastLevelUnlock() >= 26)
        {
            bubbleAnimator.gameObject.SetActive(false);
        }

        levelText.text = GameConstants.UNLOCK_LEVEL_FREEZE.ToString();

        // The two branches are exact opposites, so exactly one group of objects is visible.
        if (PlayerData.freezeUnlock)
        {
            idle.gameObject.SetActive(false);
            unlock.gameObject.SetActive(false);
            shadow.gameObject.SetActive(true);
            unlocked.gameObject.SetActive(true);
        }
        else
        {
            idle.gameObject.SetActive(true);
            unlock.gameObject.SetActive(true);
            shadow.gameObject.SetActive(false);
            unlocked.gameObject.SetActive(false);
        }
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
        if (!PlayerData.freezeUnlock)
        {
            if (PlayerData.GetLastLevelUnlock() < 26)
            {
                bubbleAnimator.Play("Bubbleman");
            }
            else
            {
                snowmanAnimator.Play("Increase");

                audioManager.PlaySfxClip(snowmanSound);
            }
        }
        else
        {
            // Once unlocked, a click only plays the movement animation, with no sound and no
            // reward.
            snowmanAnimator.Play("Mov");
        }
    }

    private void OnIncreaseAnimationFinished()
    {
        if (PlayerData.GetLastLevelUnlock() >= 26 && !PlayerData.freezeUnlock)
        {
            // Repeats the visibility swap from Start's unlocked branch, so the scene changes at
            // once without waiting for a reload.
            PlayerData.freezeUnlock = true;
            idle.gameObject.SetActive(false);
            unlock.gameObject.SetActive(false);
            shadow.gameObject.SetActive(true);
            unlocked.gameObject.SetActive(true);

            for (int i = 0; i < GameConstants.UNLOCK_POWERUP_QUANTITY; i++)
            {
                WorldInterfaceManager.Instance.SpawnPowerUp(transform.position, RewardType.FreezeClients);
            }
        }
    }

    IEnumerator PlayMovementAnimation()
    {
        while (true)
        {
            // Each wait is drawn fresh between 10 and 20 seconds, so the gaps between movements
            // vary.
            float randomTime = Random.Range(10f, 20f);
            yield return new WaitForSeconds(randomTime);
            if (PlayerData.freezeUnlock)
            {
                snowmanAnimator.Play("Mov");
            }
        }
    }
}
