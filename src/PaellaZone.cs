/*
 * Manages the paella station: which grills are unlocked, which ingredient buttons appear, and a
 * single main slot where one pan is assembled. New pans come from a fixed pool and go to the main
 * slot. Clicks on Paella call back into this zone to move a pan between the main slot and the
 * grills. Ingredient buttons always act on the pan in the main slot, if there is one. Level setup
 * also raises any ingredient the level needs from level 0 to 1, so the player can use it.
 */
using UnityEngine;

public class PaellaZone : MonoBehaviour
{
    /// <summary>
    /// Starts with an empty handler, so invoking it with no subscribers does not throw.
    /// </summary>
    internal static event System.Action OnAddNewPaella = () => { };

    /// <summary>
    /// paellas is the reusable pan pool. grills are the cooking spots, enabled up to the player's
    /// grill level. noBurn objects follow the no-burn setting.
    /// </summary>
    [SerializeField] private Paella[] paellas;
    [SerializeField] private Transform[] grills;
    [SerializeField] private GameObject[] noBurn;
    [Space, SerializeField] private Transform mainPosition;

    [Header("Paella Ingredientes"), SerializeField] private GameObject rice;
    [SerializeField] private GameObject fideua;
    [Space, SerializeField] private GameObject chicken;
    [SerializeField] private GameObject shellfish;
    [SerializeField] private GameObject vegetables;
    [SerializeField] private GameObject rabbit;

    [Header("Audio"), SerializeField] private AudioClip paellaGrill;
    [SerializeField] private AudioClip paellaTap;

    //components
    private PaellaLevelSO levelSO;
    private Paella mainPaella;
    private AudioManager audioManager;

    private void Start()
    {
        //set components
        levelSO = (PaellaLevelSO)GameController.Instance.CurrentLevel;
        audioManager = AudioManager.Instance;

        //init
        EnablePaellaZone();
        NoBurn();
    }

    private void OnEnable()
    {
        GameInterfaceManager.OnLevelUnpause += NoBurn;
    }

    private void OnDisable()
    {
        GameInterfaceManager.OnLevelUnpause -= NoBurn;
    }

    //paella zone utility
    private void EnablePaellaZone()
    {
        // Runs first so that ingredient levels raised here are already in PlayerData when the
        // buttons below read them.
        InitPaellaZone();

        for (int i = 0; i < grills.Length; i++)
        {
            // Unlocks the first paellaGrill grills. For example, paellaGrill 2 shows grills 0 and
            // 1.
            grills[i].gameObject.SetActive(i < PlayerData.paellaGrill);
        }

        foreach (var paella in paellas)
        {
            paella.PaellaZone = this;
            paella.gameObject.SetActive(false);
        }

        // An ingredient button appears only when the player's level for it is not zero.
        rice.SetActive(PlayerData.paellaRice != 0);
        fideua.SetActive(PlayerData.paellaFideua != 0);
        chicken.SetActive(PlayerData.paellaChicken != 0);
        shellfish.SetActive(PlayerData.paellaShellfish != 0);
        vegetables.SetActive(PlayerData.paellaVegetables != 0);
        rabbit.SetActive(PlayerData.paellaRabbit != 0);
    }

    private void InitPaellaZone()
    {
        // If the level uses rice and the player has none, rice level and grill level are both set
        // to 1. The other ingredients only get their own level set to 1.
        if (levelSO.PaellaIngredients.Contains(PaellaElements.Rice) 
            && PlayerData.paellaRice == 0)
        {
            PlayerData.paellaGrill = 1;
            PlayerData.paellaRice = 1;
        }

        if (levelSO.PaellaIngredients.Contains(PaellaElements.Fideua) 
            && PlayerData.paellaFideua == 0)
        {
            PlayerData.paellaFideua = 1;
        }

        if (levelSO.PaellaIngredients.Contains(PaellaElements.Chicken) 
            && PlayerData.paellaChicken == 0)
        {
            PlayerData.paellaChicken = 1;
        }

        if (levelSO.PaellaIngredients.Contains(PaellaElements.Rabbit) 
            && PlayerData.paellaRabbit == 0)
        {
            PlayerData.paellaRabbit = 1;
        }

        if (levelSO.PaellaIngredients.Contains(PaellaElements.Vegetables) 
            && PlayerData.paellaVegetables == 0)
        {
            PlayerData.paellaVegetables = 1;
        }

        if (levelSO.PaellaIngredients.Contains(PaellaElements.Shellfish) 
            && PlayerData.paellaShellfish == 0)
        {
            PlayerData.paellaShellfish = 1;
        }
    }

    //control paella state in zone
    private void SetMainPaella(Paella paella)
    {
        mainPaella = paella;
        paella.transform.SetParent(mainPosition);
        // The main slot sits at the anchor with unit scale, whatever the pan's previous parent
        // was.
        paella.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        paella.transform.localScale = Vector3.one;
        audioManager.PlaySfxClip(paellaTap);
    }

    private void MainPaellaToGrill()
    {
        // Picks the first active grill with exactly one child, which the code treats as free.
        // StartCookPaella runs only for such a grill, so cooking starts only together with a move.
        // If every candidate refuses, the pan stays in the main slot.
        foreach (var grill in grills)
        {
            //if grill is active and free, start cooking and add paella
            if (grill.gameObject.activeInHierarchy && grill.childCount == 1 && mainPaella.StartCookPaella())
            {
                mainPaella.transform.SetParent(grill);
                mainPaella.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
                if (!GameController.Instance.EnableInstantCook)
                    audioManager.PlaySfxClip(paellaGrill);
                // Frees the main slot so another pan can be added or pulled back.
                mainPaella = null;
                break;
            }
        }
    }

    private void GrillPaellaToMain(Paella paella)
    {
        //not have main paella switch
        if (mainPaella == null)
        {
            // Pulls a grill pan back only when the main slot is empty. Otherwise the click does
            // nothing.
            SetMainPaella(paella);
            paella.TriggerAnimation();
            paella.StopCookPaella();
        }
    }

    //main paella control
    internal void PaellaToGrill() => MainPaellaToGrill();
    internal void PaellaToMain(Paella paella) => GrillPaellaToMain(paella);
    internal bool IsMainPaella(Paella paella) => paella == mainPaella;

    //paella state control
    internal void PaellaToGarbage(Paella paella)
    {
        // Only the pan in the main slot has a reference to release. Pans elsewhere are reset by
        // ClearPaella itself.
        if (paella == mainPaella)
        {
            mainPaella = null;
            ResetPaella(paella);
        }
    }

    internal void ResetPaella(Paella paella)
    {
        // Parking under mainPosition does not make the pan the main paella, because mainPaella is
        // not set here.
        paella.transform.SetParent(mainPosition);
        paella.transform.localScale = Vector3.one;
    }

    //farm button interaction
    public void OnAddPaella()
    {
        // A new pan needs an empty main slot and a positive CanAddPaella. The first inactive pan
        // in pool order is used, and nothing happens if all pans are active.
        if (mainPaella == null && CanAddPaella())
        {
            for (int i = 0; i < paellas.Length; i++)
            {
                if (!paellas[i].gameObject.activeInHierarchy)
                {
                    paellas[i].gameObject.SetActive(true);
                    SetMainPaella(paellas[i]);
                    paellas[i].TriggerAnimation();
                    audioManager.PlaySfxClip(paellaTap);
                    OnAddNewPaella();
                    break;
                }
            }
        }
    }

    private bool CanAddPaella()
    {
        // Because && binds tighter than ||, each index i passes if grill i is active with exactly
        // one child, or if pan i is ready to sell. For example, with paellaGrill 2, grills 0 and 1
        // and pans 0 and 1 are checked.
        for (int i = 0; i < PlayerData.paellaGrill; i++)
        {
            if (grills[i].gameObject.activeInHierarchy && grills[i].childCount == 1 || paellas[i].ReadyToSell)
            {
                return true;
            }
        }

        // After the loop, the pan at index paellaGrill is checked as well. With paellaGrill 2,
        // that is paellas[2].
        return paellas[PlayerData.paellaGrill].ReadyToSell;
    }

    public void OnAddRiceToPaella()
    {
        // Each ingredient button forwards to the main pan. The pan's own rules decide whether the
        // ingredient is accepted.
        if (mainPaella != null)
        {
            mainPaella.AddRice();
        }
    }

    public void OnAddFideguaToPaella()
    {
        if (mainPaella != null)
        {
            mainPaella.AddFidegua();
        }
    }

    public void OnAddChickenToPaella()
    {
        if (mainPaella != null)
        {
            mainPaella.AddChicken();
        }
    }

    public void OnAddShellFishToPaella()
    {
        if (mainPaella != null)
        {
            mainPaella.AddShellFish();
        }
    }

    public void OnAddVegetablesToPaella()
    {
        if (mainPaella != null)
        {
            mainPaella.AddVegetables();
        }
    }

    public void OnAddRabbitToPaella()
    {
        if (mainPaella != null)
        {
            mainPaella.AddRabbit();
        }
    }

    private void NoBurn()
    {
        foreach (var noBurnPaella in noBurn)
        {
            // Called at Start and again after every unpause, so these objects follow the current
            // no-burn setting.
            noBurnPaella.SetActive(GameController.Instance.EnableNoBurn);
        }
    }
}
