/*
 * Runs one reward egg. The first click draws a random reward from the list given through
 * RewardTypes, shows its sprite and shine, plays the break sound and raises OnEggOpen. Once
 * EggBreak has marked the egg broken, a later click hands the reward to WorldInterfaceManager,
 * either ten rollers or a single power-up, and raises OnRewardAdd. If EggDespawn runs while a
 * drawn reward is still uncollected, it grants that reward itself before raising OnEggDespawn. The
 * static rewardSelected list is shared by every egg so that no two draws return the same type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  Manage the Egg.
/// </summary>
public class EggReward : MonoBehaviour
{
    /// OnEggOpen.
    public static event System.Action OnEggOpen = delegate () { };
    /// OnRewardAdd.
    public static event System.Action OnRewardAdd = delegate () { };
    /// OnEggDespawn.
    public static event System.Action OnEggDespawn = delegate () { };
    /// Reward Image.
    [SerializeField] private Image powerUpImage;
    /// Shine Image.
    [SerializeField] private Image shineImage;
    /// Particles.
    [SerializeField] private ParticleSystem particles;
    /// <summary>
    ///  Sprites.
    /// </summary>
    [Header("Power Ups Images")]
    [SerializeField] private Sprite rollersSprite;
    [SerializeField] private Sprite moreTimeSprite;
    [SerializeField] private Sprite moreClientsSprite;
    [SerializeField] private Sprite freezeClientSprite;
    [SerializeField] private Sprite multiplieCoinsSprite;
    [SerializeField] private Sprite instantCookSprite;
    [SerializeField] private Sprite noBurnSprite;
    /// <summary>
    ///  Shines.
    /// </summary>
    [Header("Shine Images")]
    [SerializeField] private Sprite yellowShine;
    [SerializeField] private Sprite blueShine;
    [SerializeField] private Sprite pinkShine;
    /// <summary>
    ///  Colors.
    /// </summary>
    [Header("Particles Colors")]
    [SerializeField] private Gradient purple;
    [SerializeField] private Gradient blue;
    [SerializeField] private Gradient yellow;
    [SerializeField] private Gradient purpleGreenOrange;
    /// <summary>
    ///  Audio
    /// </summary>
    [Header("Audio")]
    [SerializeField] private AudioClip spawnClip;
    [SerializeField] private AudioClip breakClip;
    /// <summary>
    /// spawnReward marks that a reward has been drawn, getReward that it has been handed out, and
    /// eggBreak that EggBreak has run; together they keep the reward from being drawn or granted
    /// twice.
    /// </summary>
    private bool spawnReward;
    private bool getReward;
    private bool eggBreak;
    /// <summary>
    /// A non-zero value sends the grant to spawning that many rollers instead of a power-up; it is
    /// set to 10 for the Rollers reward and for locked rewards.
    /// </summary>
    private int rollerReward;
    private RewardType reward;
    /// <summary>
    ///  Animation.
    /// </summary>
    private Animator animator;
    /// <summary>
    ///  Reward selection lists.
    /// </summary>
    private List<RewardType> rewardTypes;
    /// <summary>
    /// Static, so the types drawn by every egg are left out of later draws; each egg's Awake
    /// replaces it with an empty list, which clears the record for all eggs.
    /// </summary>
    private static List<RewardType> rewardSelected;
    /// <summary>
    ///  Audio
    /// </summary>
    private AudioManager audioManager;
    /// <summary>
    ///  World Interface Manager.
    /// </summary>
    private WorldInterfaceManager worldInterfaceManager;
    /// <summary>
    ///  List of Reward Types.
    /// </summary>
    public List<RewardType> RewardTypes
    {
        set
        {
            // GetRandomReward reads this list, so it has to be assigned before the first click on
            // the egg.
            rewardTypes = value;
        }
    }

    /// <summary>
    ///  Set objects.
    /// </summary>
    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioManager = AudioManager.Instance;
        rewardSelected = new List<RewardType>();
    }
    /// <summary>
    ///  Get Managers.
    /// </summary>
    private void Start()
    {
        worldInterfaceManager = WorldInterfaceManager.Instance;
    }

    /// <summary>
    ///  Get random reward and set Image.
    /// </summary>
    private void GetRandomReward()
    {
        LorribexUtils.Shuffle(rewardTypes);
        // Redraws until the index lands on a type not yet in rewardSelected; for example, with
        // [MoreTime, NoBurn] and MoreTime already drawn, only NoBurn can end the loop.
        do
        {
            int ran = Random.Range(0, rewardTypes.Count);
            reward = rewardTypes[ran];
        } while (rewardSelected.Contains(reward));
        // Locked types still count as drawn: the fallback branch shows the rollers sprite and
        // grants ten rollers, while reward keeps the locked type.
        if (CheckRewardUnlock(reward))
        {
            switch (reward)
            {
                case RewardType.Rollers:
                    powerUpImage.sprite = rollersSprite;
                    shineImage.sprite = pinkShine;
                    rollerReward = 10;
                    break;
                case RewardType.MoreTime:
                    powerUpImage.sprite = moreTimeSprite;
                    shineImage.sprite = pinkShine;
                    break;
                case RewardType.MoreClients:
                    powerUpImage.sprite = moreClientsSprite;
                    shineImage.sprite = yellowShine;
                    break;
                case RewardType.FreezeClients:
                    powerUpImage.sprite = freezeClientSprite;
                    shineImage.sprite = blueShine;
                    break;
                case RewardType.MultiplieCoins:
                    powerUpImage.sprite = multiplieCoinsSprite;
                    shineImage.sprite = yellowShine;
                    break;
                case RewardType.InstantCook:
                    powerUpImage.sprite = instantCookSprite;
                    shineImage.sprite = pinkShine;
                    break;
                case RewardType.NoBurn:
                    powerUpImage.sprite = noBurnSprite;
                    shineImage.sprite = blueShine;
                    break;
            }
        }
        else
        {
            // The shine sprite is not changed here, so it keeps whatever it showed before.
            powerUpImage.sprite = rollersSprite;
            rollerReward = 10;
        }
        rewardSelected.Add(reward);
        // From here on, clicks take the collect path in OnEggClick, and EggDespawn grants the
        // reward if it is still pending.
        spawnReward = true;
    }

    /// <summary>
    ///  Check if the reward is unlock.
    /// </summary>
    /// <param name="rewardType">Reward Type to check.</param>
    /// <returns>Reward Unlock State.</returns>
    private bool CheckRewardUnlock(RewardType rewardType)
    {
        bool unlock = false;
        switch (rewardType)
        {
            case RewardType.FreezeClients:
                unlock = PlayerData.freezeUnlock;
                break;
            case RewardType.MultiplieCoins:
                unlock = PlayerData.multiplieCoinsUnlock;
                break;
            case RewardType.InstantCook:
                unlock = PlayerData.instacookUnlock;
                break;
            case RewardType.NoBurn:
                unlock = PlayerData.noBurnUnlock;
                break;
            // Types without an unlock flag, such as Rollers, MoreTime and MoreClients, are always
            // available.
            default:
                unlock = true;
                break;
        }
        return unlock;
    }

    /// <summary>
    ///  Open the egg on the first click, collect the reward once it is broken.
    /// </summary>
    public void OnEggClick()
    {
        // The first click only draws and reveals the reward; it can be taken only on a later
        // click.
        if (!spawnReward)
        {
            GetRandomReward();
            audioManager.PlaySfxClip(breakClip);
            OnEggOpen.Invoke();
        }
        else
        {
            // Clicks between opening and EggBreak only fire the animator trigger, and getReward
            // stops a second collection.
            if (eggBreak && !getReward)
            {
                if (rollerReward != 0)
                {
                    for (int i = 0; i < rollerReward; i++)
                    {
                        worldInterfaceManager.SpawnRollers(transform.position);
                    }
                }
                else
                {
                    // rollerReward is zero here, so reward holds an unlocked power-up type.
                    worldInterfaceManager.SpawnPowerUp(transform.position, reward);
                }
                getReward = true;
                OnRewardAdd.Invoke();
            }
        }
        // Fires on every click, including clicks that change no state.
        animator.SetTrigger("Click");
    }

    /// <summary>
    ///  Play Egg Spawn Audio.
    /// </summary>
    public void EggSpawn()
    {
        audioManager.PlaySfxClip(spawnClip);
    }

    /// <summary>
    ///  Mark the egg as broken.
    /// </summary>
    public void EggBreak()
    {
        eggBreak = true;
    }

    /// <summary>
    ///  Stop the egg particles.
    /// </summary>
    public void EggDespawnStart()
    {
        particles.Stop();
    }

    /// <summary>
    /// Despawn the egg.
    /// </summary>
    public void EggDespawn()
    {
        // Grants a drawn but uncollected reward the same way OnEggClick does, so a despawning egg
        // still pays out.
        if (spawnReward && !getReward)
        {
            if(rollerReward != 0)
            {
                for(int i = 0; i < rollerReward; i++)
                {
                    worldInterfaceManager.SpawnRollers(transform.position);
                }
            }
            else
            {
                worldInterfaceManager.SpawnPowerUp(transform.position, reward);
            }
            getReward = true;
            OnRewardAdd.Invoke();
        }
        // Raised whether or not a reward was drawn.
        OnEggDespawn.Invoke();

    }
}
