/*
 * A cooking pot that fills on a press, cooks on a timer and then serves plates. A pointer down on
 * an idle pot shows the full pot and starts the cook timer. When the timer ends, the pot returns
 * to empty and the first stewpotLevel[3] StewpotPlate objects are switched on. Garnish buttons go
 * to the first active plate that accepts the garnish, and a plate hides itself again when sold or
 * thrown away.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Stewpot : MonoBehaviour, IPointerDownHandler
{
    [Header("Timers")]
    [SerializeField] Timer cookTimer;
    [SerializeField] GameObject instantCook;

    [Header("Graphics")]
    [SerializeField] GameObject emptyPot;
    [SerializeField] Animator fullPot;
    [SerializeField] GameObject[] garrison;
    [SerializeField] StewpotPlate[] stewpotPlates;

    [Header("Audio")]
    [SerializeField] AudioClip cookClip;
    [SerializeField] AudioClip finishClip;

    /// <summary>
    /// True only while cooking, so a second press during cooking is ignored.
    /// </summary>
    bool enable;

    float cookTime;

    /// <summary>
    /// Level data: an entry 0 of zero disables the pot, entries 1 to Length-2 switch the garnish
    /// buttons, and entry 3 is how many plates appear after cooking.
    /// </summary>
    int[] stewpotLevel;

    GameController gameController;
    AudioManager audioManager;

    private void Start()
    {
        gameController = GameController.Instance;
        audioManager = AudioManager.Instance;

        instantCook.SetActive(false);
        ClearPot();
    }

    private void OnEnable()
    {
        cookTimer.OnTimerFinish += OnCooktimerFinished;
    }

    private void OnDisable()
    {
        cookTimer.OnTimerFinish -= OnCooktimerFinished;
    }

    void ClearPot()
    {
        enable = false;

        emptyPot.SetActive(true);
        fullPot.gameObject.SetActive(false);

        cookTimer.gameObject.SetActive(false);

        foreach (var platePot in stewpotPlates)
        {
            platePot.gameObject.SetActive(false);
        }
    }

    void AddIngredientsToPot()
    {
        if (!enable)
        {
            enable = true;

            emptyPot.SetActive(false);
            fullPot.gameObject.SetActive(true);
            fullPot.SetTrigger("AddElement");

            StartCookTimer();
        }
    }

    void AddGarrisonToPlate(StewpotElements stewpotElement)
    {
        foreach (StewpotPlate stewpotPlate in stewpotPlates)
        {
            if (stewpotPlate.gameObject.activeSelf)
            {
                if (stewpotPlate.AddGarrison(stewpotElement))
                {
                    break;
                }
            }
        }
    }

    void StartCookTimer()
    {
        cookTimer.gameObject.SetActive(true);
        cookTimer.InitTimer(cookTime, false);

        if (!gameController.EnableInstantCook)
        {
            audioManager.PlaySfxClip(cookClip);
        }
    }

    // Init
    public void InitStewpot(ProductType productType, float cookTime, int[] stewpotLevel, int[] platePrice)
    {
        this.cookTime = cookTime;
        this.stewpotLevel = stewpotLevel;

        // cookTime and the level are stored before this check, but a disabled pot sets up none of
        // its plates.
        if (stewpotLevel[0] == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        // The loop stops before the last entry. For example, with {1, 1, 0, 2}, garrison[0] is
        // shown, garrison[1] is hidden and two plates appear after cooking.
        for (int i = 1; i < stewpotLevel.Length - 1; i++)
        {
            garrison[i - 1].SetActive(stewpotLevel[i] != 0);
        }

        foreach (var stewpotPlate in stewpotPlates)
        {
            stewpotPlate.InitPlate(productType, platePrice);
        }
    }

    // Input
    public void OnPointerDown(PointerEventData pointerEventData)
    {
        AddIngredientsToPot();
    }

    public void OnAddGarrisonToPlate(int garrisonIndex)
    {
        // Button 0 maps to Garrison1 and button 1 to Garrison2; any other index is ignored.
        switch (garrisonIndex)
        {
            case 0:
                AddGarrisonToPlate(StewpotElements.Garrison1);
                break;
            case 1:
                AddGarrisonToPlate(StewpotElements.Garrison2);
                break;
        }
    }

    // Events
    void OnCooktimerFinished()
    {
        // The pot frees up as soon as it finishes, so a new batch can start while plates are still
        // out.
        enable = false;

        emptyPot.SetActive(true);
        fullPot.gameObject.SetActive(false);

        audioManager.PlaySfxClip(finishClip);

        if (gameController.EnableInstantCook)
        {
            instantCook.SetActive(true);
        }

        // Plates that are already out stay active and keep their contents.
        for (int i = 0; i < stewpotLevel[3]; i++)
        {
            stewpotPlates[i].gameObject.SetActive(true);
        }
    }
}
