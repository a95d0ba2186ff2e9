/*
 * Runs an oven with up to two slots: slot 0 behind the lower door and slot 1 behind the upper
 * door, which appears from furnace level 2. CookPizza places a pizza in the first empty slot and
 * starts that slot's cook timer. When cooking ends the pizza is marked cooked and, if still
 * inside, an overcook timer starts whose end burns it. RemovePizza empties a slot and resets its
 * door, lights and timers. Cook and overcook times come from the upgrade tables at
 * PlayerData.furnaceLevel.
 */
using UnityEngine;

public class Furnace : MonoBehaviour {

    #region Serialized Variables

    [SerializeField] private Holder furnaceHolder;

    [SerializeField] [Header("Level")] private GameObject level2;

    [SerializeField] [Header("Door Up")] private CookTimer cookTimerUp;
    [SerializeField] private OvercookTimer overcookTimerUp;

    [SerializeField] private GameObject doorUp;
    [SerializeField] private ParticleSystem smokeUp;
    [SerializeField] private GameObject instantCookUp;

    [SerializeField] [Header("Door Down")] private CookTimer cookTimerDown;
    [SerializeField] private OvercookTimer overcookTimerDown;

    [SerializeField] private GameObject doorDown;
    [SerializeField] private GameObject redLightDown;
    [SerializeField] private GameObject greenLightDown;
    [SerializeField] private ParticleSystem smokeDown;
    [SerializeField] private GameObject instantCookDown;

    [SerializeField] [Header("PowerUp")] private GameObject noBurn;

    [SerializeField] [Header("Audio")] private AudioClip startSound;
    [SerializeField] private AudioClip burnSound;
    [SerializeField] private AudioClip finishSound;
    [SerializeField] private AudioClip boxSound;

    #endregion

    #region Private Variables

    /// <summary>
    /// Pizza in each slot, indexed like the holder elements (0 lower, 1 upper), or null when the
    /// slot is empty.
    /// </summary>
    private Pizza[] currentPizza;

    private float cookTime;
    private float overcookTime;

    //Cache
    private AudioManager audioManager;

    //Cache
    private GameController gameController;

    #endregion

    #region Properties

    public Holder FurnaceHolder {
        get { return furnaceHolder; }
    }

    #endregion

    // Start is called before the first frame update
    private void Start() {
        currentPizza = new Pizza[2];
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;

        var upgrade = (PizzaUpgradesSO) gameController.CurrentUpgrades;
        // The upgrade tables are zero-based, so furnaceLevel must be at least 1; level 1 reads
        // entry 0.
        cookTime = upgrade.FurnaceCookTime[PlayerData.furnaceLevel - 1];
        overcookTime = upgrade.FurnaceOvercookTime[PlayerData.furnaceLevel - 1];

        smokeUp.gameObject.SetActive(false);
        instantCookUp.SetActive(false);
        cookTimerUp.gameObject.SetActive(false);
        overcookTimerUp.gameObject.SetActive(false);

        greenLightDown.SetActive(false);
        redLightDown.SetActive(true);
        smokeDown.gameObject.SetActive(false);
        instantCookDown.SetActive(false);
        cookTimerDown.gameObject.SetActive(false);
        overcookTimerDown.gameObject.SetActive(false);

        level2.gameObject.SetActive(PlayerData.furnaceLevel >= 2);
        doorUp.gameObject.SetActive(PlayerData.furnaceLevel >= 2);

        // Enables one holder per furnace level: level 1 leaves only slot 0 usable, level 2 both.
        for (var a = furnaceHolder.HolderElements.Length - 1; a >= 0; a--)
            furnaceHolder.HolderElements[a].gameObject.SetActive(a < PlayerData.furnaceLevel);

        NoBurn();
    }

    private void OnEnable() {
        cookTimerDown.OnTimerFinish += OnDownTimerFinish;
        overcookTimerDown.OnTimerFinish += OnDownTimerFinish;
        cookTimerUp.OnTimerFinish += OnUpTimerFinish;
        overcookTimerUp.OnTimerFinish += OnUpTimerFinish;
        // NoBurn runs again on unpause so the no-burn indicator matches the power-up if it changed
        // while paused.
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable() {
        cookTimerDown.OnTimerFinish -= OnDownTimerFinish;
        overcookTimerDown.OnTimerFinish -= OnDownTimerFinish;
        cookTimerUp.OnTimerFinish -= OnUpTimerFinish;
        overcookTimerUp.OnTimerFinish -= OnUpTimerFinish;
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    private void NoBurn() {
        noBurn.SetActive(GameController.Instance.EnableNoBurn);
    }

    /// <summary>
    /// True only for the upper slot's pizza; any other pizza, including the lower one, gives false.
    /// </summary>
    public bool IsPizzaUp(Pizza pizza) {
        if (pizza == currentPizza[1]) return true;

        return false;
    }

    /// <summary>
    /// True when any active holder has no child; holders switched off by a lower furnace level
    /// never count.
    /// </summary>
    public bool EmptySlot() {
        var empty = false;

        foreach (var holder in furnaceHolder.HolderElements) {
            if (holder.childCount == 0 && holder.gameObject.activeInHierarchy) empty = true;
        }

        return empty;
    }

    public void CookPizza(Pizza pizza) {
        if (EmptySlot()) {
            // Fills the lowest empty slot, so the lower door is used before the upper one, and
            // only that one slot receives the pizza.
            for (var a = 0; a < PlayerData.furnaceLevel; a++) {
                if (furnaceHolder.HolderElements[a].childCount == 0) {
                    currentPizza[a] = pizza;

                    pizza.transform.SetParent(furnaceHolder.HolderElements[a]);
                    pizza.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
                    pizza.GetComponent<RectTransform>().localScale = Vector3.one;

                    if (a == 0) {
                        //Down
                        doorDown.SetActive(false);
                        greenLightDown.SetActive(true);
                        redLightDown.SetActive(false);

                        audioManager.PlaySfxClip(startSound);

                        cookTimerDown.gameObject.SetActive(true);
                        cookTimerDown.InitTimer(cookTime);
                    }
                    else {
                        //Up
                        doorUp.SetActive(false);

                        audioManager.PlaySfxClip(startSound);

                        cookTimerUp.gameObject.SetActive(true);
                        cookTimerUp.InitTimer(cookTime);
                    }

                    break;
                }
            }
        }
    }

    public void RemovePizza(Pizza pizza) {
        if (pizza == currentPizza[1]) {
            doorUp.SetActive(true);
            smokeUp.Stop();
            currentPizza[1] = null;

            // A burnt pizza leaves without the box sound.
            if (!pizza.IsOvercook) audioManager.PlaySfxClip(boxSound);

            // Each timer is animated out only while its matching power-up is off.
            if (!gameController.EnableInstantCook) cookTimerUp.AnimOut();

            if (!gameController.EnableNoBurn) overcookTimerUp.AnimOut();
        }
        else if (pizza == currentPizza[0]) {
            doorDown.SetActive(true);
            greenLightDown.SetActive(false);
            redLightDown.SetActive(true);
            smokeDown.Stop();
            currentPizza[0] = null;

            if (!pizza.IsOvercook) audioManager.PlaySfxClip(boxSound);

            if (!gameController.EnableInstantCook) cookTimerDown.AnimOut();

            if (!gameController.EnableNoBurn) overcookTimerDown.AnimOut();
        }
    }

    /// <summary>
    /// Handles both the cook and the overcook timer of the lower slot, using IsCooked to tell them
    /// apart: the first finish cooks the pizza, a later one burns it.
    /// </summary>
    private void OnDownTimerFinish() {
        if (!currentPizza[0].IsCooked) {
            currentPizza[0].CookedPizza();

            // The overcook timer starts only if the pizza is still in the oven when cooking ends.
            if (currentPizza[0].InFurnace) {
                overcookTimerDown.gameObject.SetActive(true);
                overcookTimerDown.InitTimer(overcookTime);
            }

            audioManager.PlaySfxClip(finishSound);

            if (gameController.EnableInstantCook) instantCookDown.SetActive(true);
        }
        else if (gameController.CurrentLevel.LevelTutorial &&
                 PlayerData.GetLastLevelClick() == PlayerData.GetLastLevelUnlock()) {
            // On a tutorial level, while the last clicked level is the last unlocked one, the
            // lower slot never burns its pizza.
            return;
        }
        else {
            currentPizza[0].OvercookedPizza();
            smokeDown.gameObject.SetActive(true);
            smokeDown.Play();
            audioManager.PlaySfxClip(burnSound);
        }
    }

    /// <summary>
    /// Works like the lower-slot handler but has no tutorial exception, so the upper pizza can
    /// always burn.
    /// </summary>
    private void OnUpTimerFinish() {
        if (!currentPizza[1].IsCooked) {
            currentPizza[1].CookedPizza();

            if (currentPizza[1].InFurnace) {
                overcookTimerUp.gameObject.SetActive(true);
                overcookTimerUp.InitTimer(overcookTime);
            }

            audioManager.PlaySfxClip(finishSound);

            if (gameController.EnableInstantCook) instantCookUp.SetActive(true);
        }
        else {
            currentPizza[1].OvercookedPizza();
            smokeUp.gameObject.SetActive(true);
            smokeUp.Play();
            audioManager.PlaySfxClip(burnSound);
        }
    }
}
