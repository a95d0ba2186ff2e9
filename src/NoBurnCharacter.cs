/*
 * Unlocks a character directly on click once the last unlocked level reaches 20. The first such
 * click sets the no-burn flag, spawns power-ups at the character and raises OnCharacterUnlock.
 * Every qualifying click also refreshes the animator and plays a sound, while below level 20 a
 * click only plays the hint bubble.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class NoBurnCharacter : MonoBehaviour
{
    [SerializeField] protected Animator characterAnimator;
    [SerializeField] protected Animator bubbleAnimator;

    [SerializeField] private TextMeshProUGUI levelText;

    [Header("Audio")]
    [SerializeField] private AudioClip noBurnSound;

    public static event System.Action OnCharacterUnlock = delegate { };

    private AudioManager audioManager;

    protected void Start()
    {
        audioManager = AudioManager.Instance;

        levelText.text = GameConstants.UNLOCK_LEVEL_NOBURN.ToString();
        UpdateCharacter();
    }

    /// <summary>
    /// Virtual so subclasses can change the unlocked look; this version hides the bubble and sets
    /// the Unlock animator bool.
    /// </summary>
    protected virtual void UpdateCharacter()
    {
        if (PlayerData.GetLastLevelUnlock() >= 20 && PlayerData.noBurnUnlock)
        {
            bubbleAnimator.gameObject.SetActive(false);

            characterAnimator.SetBool("Unlock", true);
        }
    }

    /// <summary>
    /// The flag check makes the rewards and the event fire only once, while UpdateCharacter runs on
    /// every call.
    /// </summary>
    protected void UnlockCharacter()
    {
        if (!PlayerData.noBurnUnlock)
        {
            PlayerData.noBurnUnlock = true;

            for (int i = 0; i < GameConstants.UNLOCK_POWERUP_QUANTITY; i++)
            {
                WorldInterfaceManager.Instance.SpawnPowerUp(transform.position, RewardType.NoBurn);
            }

            OnCharacterUnlock();
        }

        UpdateCharacter();
    }

    public virtual void OnClickCharacter()
    {
        if (PlayerData.GetLastLevelUnlock() >= 20)
        {
            UnlockCharacter();

            audioManager.PlaySfxClip(noBurnSound);
        }
        else
        {
            bubbleAnimator.Play("Bubbleman");
        }
    }
}
