/*
 * Sets up the lobster station and hands items to its pots and plates. At start it hides the whole
 * station when no lobster dish is unlocked, plays the one-time unlock effects, and shows as many
 * pots and plates as the saved levels allow. Taps on the lobster source fill the first idle pot,
 * and taps on the garnish go to the first plate that accepts it. AddLobsterToPlate is how a cooked
 * pot hands its lobster over.
 */
using UnityEngine;

public class LobsterZone : MonoBehaviour
{

    [SerializeField] private GameObject lobsterGarrison = null;
    [SerializeField] private LobsterPot[] lobsterPots = null;
    [SerializeField] private LobsterPlate[] lobsterPlates = null;
    [Space] [SerializeField] private ParticleSystem unlockParticles = null;
    [Header("Audio")] [SerializeField] private AudioClip garrisonSound = null;

    private AudioManager audioManager;
    private GameInterfaceManager gameInterfaceManager;
    private Animator lobsterGarrisonAnimator;

    void Start()
    {
        audioManager = AudioManager.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;

        if (PlayerData.lobsterDishLevel == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            // The saved unlock flags make the particles and the first-time garnish animation play
            // only on the first visit after unlocking.
            if (!PlayerData.steakhouseLobsterUnlock)
            {
                unlockParticles.gameObject.SetActive(true);
                unlockParticles.Play();
                PlayerData.steakhouseLobsterUnlock = true;
            }
        }

        if (PlayerData.lobsterGarrisonLevel == 0) lobsterGarrison.SetActive(false);
        else
        {
            lobsterGarrisonAnimator = lobsterGarrison.GetComponent<Animator>();
            if (!PlayerData.steakhouseLobsterGarrisonUnlock)
            {
                lobsterGarrisonAnimator.SetTrigger("FirstTime");
                gameInterfaceManager.PlayNewElementSound();
                PlayerData.steakhouseLobsterGarrisonUnlock = true;
            }
        }

        EnableLobsterZone();
    }

    private void EnableLobsterZone()
    {
        for (int i = 0; i < lobsterPots.Length; i++)
        {
            // Every pot gets this zone as its back-reference, hidden pots included. Pot i shows
            // when i is below lobsterPotLevel, so level 2 shows pots 0 and 1.
            lobsterPots[i].LobsterZone = this;
            lobsterPots[i].gameObject.SetActive(i < PlayerData.lobsterPotLevel);
        }
        for (int i = 0; i < lobsterPlates.Length; i++)
        {
            lobsterPlates[i].gameObject.SetActive(i < PlayerData.lobsterDishLevel);
        }
    }

    private void AddLobsterToPot()
    {
        foreach (LobsterPot pot in lobsterPots)
        {
            if (pot.gameObject.activeInHierarchy && !pot.Enable)
            {
                pot.AddLobster();
                break;
            }
        }
    }

    public bool AddLobsterToPlate()
    {
        foreach (LobsterPlate plate in lobsterPlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                // Plates return false when they accept, so true here means an active plate took
                // the lobster.
                if (!plate.AddLobster()) return true;
            }
        }

        return false;
    }

    public bool AddGarrison()
    {
        foreach (LobsterPlate plate in lobsterPlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                if (!plate.AddGarrison())
                {
                    // This uses the animator set in Start, which is assigned only when the garnish
                    // level is above 0.
                    lobsterGarrisonAnimator.SetTrigger("Click");
                    audioManager.PlaySfxClip(garrisonSound);
                    return true;
                }
            }
        }

        return false;
    }

    public void OnAddLobster()
    {
        AddLobsterToPot();
    }

    public void OnAddGarrison()
    {
        AddGarrison();
    }
}
