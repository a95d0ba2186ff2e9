/*
 * Runs the beef station. At start it shows only the grills, plates and side-dish dispensers that
 * the saved levels allow, and gives each grill a back-reference to this zone. Taps on raw beef,
 * mashed pods and asparagus go to the first grill or plate that can take them, and AddBeefToPlate
 * is the public way beef reaches the plates. Plates report that they took an item by returning
 * false, so each loop stops at the first plate that returns false. The no-burn grill sprite is
 * applied at start and again each time the level is unpaused.
 */
using UnityEngine;
using UnityEngine.UI;

public class BeefZone : MonoBehaviour
{

    [SerializeField] private Animator rawBeefAnimator = null;
    [SerializeField] private GameObject beefAsparagous = null;
    [SerializeField] private GameObject beefMashedPod = null;
    [Space] [SerializeField] private GameObject[] padlocks = null;
    [SerializeField] private BeefGrill[] beefGrills = null;
    [SerializeField] private BeefPlate[] beefPlates = null;
    [Header("Power Ups")] [SerializeField] private Image grill = null;
    [SerializeField] private Sprite noBurnGrill = null;
    [Header("Audio")] [SerializeField] private AudioClip garrisonSound = null;

    private AudioManager audioManager;
    private Animator beefAsparagousAnimator;
    private Animator beefMashedPodAnimator;

    void Start()
    {
        audioManager = AudioManager.Instance;
        // At level 0 the dispenser is hidden and its animator stays unset. Otherwise the
        // "FirstTime" animation plays, and the saved unlock flag keeps it from playing again on
        // later visits.
        if (PlayerData.beefAsparagusLevel == 0) beefAsparagous.SetActive(false);
        else
        {
            beefAsparagousAnimator = beefAsparagous.GetComponent<Animator>();
            if (!PlayerData.steakhouseBeefAsparagusUnlock)
            {
                beefAsparagousAnimator.SetTrigger("FirstTime");
                PlayerData.steakhouseBeefAsparagusUnlock = true;
            }
        }

        if (PlayerData.beefMashedPodLevel == 0) beefMashedPod.SetActive(false);
        else
        {
            beefMashedPodAnimator = beefMashedPod.GetComponent<Animator>();
            if (!PlayerData.steakhouseBeefMashedPodUnlock)
            {
                beefMashedPodAnimator.SetTrigger("FirstTime");
                PlayerData.steakhouseBeefMashedPodUnlock = true;
            }
        }

        // NoBurn only ever switches to the no-burn sprite; nothing here switches it back.
        NoBurn();
        EnableBeefZone();
    }

    private void OnEnable()
    {
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable()
    {
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    private void EnableBeefZone()
    {
        for (int i = 0; i < beefGrills.Length; i++) {
            beefGrills[i].BeefZone = this;
            // Grill i shows when i is below beefGrillLevel, and its padlock shows otherwise. With
            // 4 grills and level 2, grills 0 and 1 appear and padlocks 2 and 3 cover the rest.
            // padlocks needs at least as many entries as beefGrills.
            padlocks[i].gameObject.SetActive(i >= PlayerData.beefGrillLevel);
            beefGrills[i].gameObject.SetActive(i < PlayerData.beefGrillLevel);
        }
        for (int i = 0; i < beefPlates.Length; i++)
        {
            beefPlates[i].gameObject.SetActive(i < PlayerData.beefDishLevel);
        }
    }

    private void AddBeefToGrill()
    {
        foreach (BeefGrill grill in beefGrills)
        {
            // Only the first visible grill that is not already cooking gets the beef. If every
            // grill is busy the tap does nothing, not even the click animation.
            if (grill.gameObject.activeInHierarchy && !grill.Enable)
            {
                rawBeefAnimator.SetTrigger("Click");
                grill.AddBeef();
                break;
            }
        }
    }

    private void AddMashedPod()
    {
        foreach (BeefPlate plate in beefPlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                // A false return means this plate took the pod, so the animation and sound play
                // once. Plates that refuse are skipped.
                if (!plate.AddMashedPod())
                {
                    beefMashedPodAnimator.SetTrigger("Click");
                    audioManager.PlaySfxClip(garrisonSound);
                    break;
                }
            }
        }
    }

    private void AddAsparagu()
    {
        foreach (BeefPlate plate in beefPlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                if (!plate.AddAsparagus())
                {
                    beefAsparagousAnimator.SetTrigger("Click");
                    audioManager.PlaySfxClip(garrisonSound);
                    break;
                }
            }
        }
    }

    public bool AddBeefToPlate()
    {
        foreach (BeefPlate plate in beefPlates)
        {
            if (plate.gameObject.activeInHierarchy)
            {
                // Returns true as soon as an active plate accepts the beef, and false when no
                // plate did.
                if (!plate.AddBeef()) return true;
            }
        }

        return false;
    }

    public void OnAddBeef()
    {
        AddBeefToGrill();
    }

    public void OnAddMashedPod()
    {
        AddMashedPod();
    }

    public void OnAddAsparagus()
    {
        AddAsparagu();
    }

    private void NoBurn()
    {
        if (GameController.Instance.EnableNoBurn)
        {
            grill.sprite = noBurnGrill;
        }
    }
}
