/*
 * Drives a world-map character that swaps between three animator objects (idle, dance and
 * attention) based on the player's last unlocked level and the instacook unlock flag. Start picks
 * the first pose. A click shows the hint bubble, plays the dance with a sound, or runs a short
 * attention pose. The unlock itself happens only when the static WorldEvents increase event
 * arrives, which sets the flag and spawns power-ups. The handler is subscribed in OnEnable and
 * removed in OnDisable.
 */
using UnityEngine;
using TMPro;

public class Hotdogman : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI levelText;

    [Space]
    [SerializeField] private Animator idle;
    [SerializeField] private Animator dance;
    [SerializeField] private Animator attention;
    [SerializeField] private Animator bubbleAnimator;

    [Header("Audio")]
    [SerializeField] private AudioClip hotdogmanSound;

    private AudioManager audioManager;

    private void Awake()
    {
        audioManager = AudioManager.Instance;
    }

    private void Start()
    {
        // Idle is the default pose; below level 65 the bubble stays visible as a lock hint.
        idle.gameObject.SetActive(true);
        dance.gameObject.SetActive(false);
        attention.gameObject.SetActive(false);

        if (PlayerData.GetLastLevelUnlock() >= 65)
        {
            bubbleAnimator.gameObject.SetActive(false);
        }

        levelText.text = GameConstants.UNLOCK_LEVEL_INSTANTCOOK.ToString();

        // Once unlocked the character stays idle; while locked at level 65 or above it shows
        // attention, which invites the click that unlocks it.
        if (PlayerData.instacookUnlock)
        {
            idle.gameObject.SetActive(true);
            dance.gameObject.SetActive(false);
            attention.gameObject.SetActive(false);
        }
        else
        {
            if (PlayerData.GetLastLevelUnlock() >= 65)
            {
                idle.gameObject.SetActive(false);
                dance.gameObject.SetActive(false);
                attention.gameObject.SetActive(true);
            }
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
        // When already unlocked, attention replaces idle for a moment and WaitDance restores idle;
        // the dance object is not touched on this path.
        if (PlayerData.instacookUnlock) 
        {
            idle.gameObject.SetActive(false);
            attention.gameObject.SetActive(true);

            StartCoroutine(WaitDance());
        }
        else
        {
            // Below level 65 only the bubble animates; at 65 or above while still locked, the
            // dance and sound play on every click.
            if (PlayerData.GetLastLevelUnlock() < 65)
            {
                bubbleAnimator.Play("Bubbleman");
            }
            else
            {
                idle.gameObject.SetActive(false);
                dance.gameObject.SetActive(true);
                attention.gameObject.SetActive(false);

                audioManager.PlaySfxClip(hotdogmanSound);
            }
        }
    }

    private void OnIncreaseAnimationFinished()
    {
        // The event is static and every raise reaches this handler, so the level and flag checks
        // limit the unlock and the power-up spawns to a single run.
        if (PlayerData.GetLastLevelUnlock() >= 65 && !PlayerData.instacookUnlock)
        {
            PlayerData.instacookUnlock = true;
            idle.gameObject.SetActive(true);
            dance.gameObject.SetActive(false);
            attention.gameObject.SetActive(false);

            for (int i = 0; i < GameConstants.UNLOCK_POWERUP_QUANTITY; i++)
            {
                WorldInterfaceManager.Instance.SpawnPowerUp(transform.position, RewardType.InstantCook);
            }
        }
    }

    System.Collections.IEnumerator WaitDance()
    {
        // Waits one frame so the just-activated attention animator reports a current clip; the
        // wait is then 1.9 times that clip's length, so a 1 s clip gives 1.9 s.
        yield return null;
        yield return new WaitForSeconds(attention.GetCurrentAnimatorClipInfo(0)[0].clip.length * 1.9f);
        idle.gameObject.SetActive(true);
        attention.gameObject.SetActive(false);
    }
}
