/*
 * Drives the pancake station. It decides which ingredient dispensers, pans and plates are visible
 * from the player's saved levels, and routes each button press to the first pan or plate that can
 * take it. Dough goes to the first free active pan, a cooked pancake comes back through
 * AddPancakeToPlate, which PancakePan calls, and toppings go to the first active plate whose rules
 * accept them. On start it also plays one-time unlock animations for newly unlocked toppings and
 * pre-fills plates for levels that list prepared ingredients.
 */
using System;
using UnityEngine;

public class PancakeZone : MonoBehaviour
{
    [Header("Graphics")]
    [SerializeField]
    private Animator pancakeDoughAnimator;

    [SerializeField]
    private GameObject pancakeChocolate;
    [SerializeField]
    private Animator pancakeChocolateAnimator;

    [SerializeField]
    private GameObject pancakeCream;
    [SerializeField]
    private Animator pancakeCreamAnimator;

    [SerializeField]
    private GameObject pancakeBanana;
    [SerializeField]
    private Animator pancakeBananaAnimator;

    [SerializeField]
    private GameObject pancakeStrawberries;
    [SerializeField]
    private Animator pancakeStrawberriesAnimator;

    [Header("Pancake Zone")]
    [SerializeField]
    private GameObject[] panslocks;
    [SerializeField]
    private PancakePan[] pancakePans;
    [SerializeField]
    private PancakePlate[] pancakePlates;

    [Header("Sounds")]
    [SerializeField]
    private AudioClip chocolateClip;
    [SerializeField]
    private AudioClip bananaClip;
    [SerializeField]
    private AudioClip creamClip;
    [SerializeField]
    private AudioClip strawberriesClip;

    public static event Action OnPancakeDoughClick = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=
    public static event Action OnPancakeChocolateClick = delegate { }; //This is not a registration, is assignment!!!! if you want to include 2 or more functions later, you have to use +=

    private AudioManager audioManager;
    private GameController gameController;
    private GameInterfaceManager gameInterfaceManager;

    void Awake()
    {
        audioManager = AudioManager.Instance;
    }
    void Start()
    {
        gameController = GameController.Instance;
        gameInterfaceManager = GameInterfaceManager.Instance;

        // Miramos los ingredientes que tenemos desactivados porque todavía no están desbloqueados, a medida que vamos dándole a ingredientes van apareciendo
        if (!gameController.CurrentLevel.EventLevel)
        {
            // Normal levels show a dispenser once its upgrade level is above 0.
            pancakeChocolate.SetActive(!(PlayerData.pancakeChocolateLevel == 0));
            pancakeCream.SetActive(!(PlayerData.pancakeCreamLevel == 0));
            pancakeBanana.SetActive(!(PlayerData.pancakeBananaLevel == 0));
            pancakeStrawberries.SetActive(!(PlayerData.pancakeStrawberriesLevel == 0));
        }
        else
        {
            // Event levels unlock in a fixed order by event level: 0 shows chocolate only, and 3
            // shows all four.
            pancakeChocolate.SetActive(PlayerData.currentEvent.currentEventLevel >= 0);
            pancakeCream.SetActive(PlayerData.currentEvent.currentEventLevel >= 1);
            pancakeBanana.SetActive(PlayerData.currentEvent.currentEventLevel >= 2);
            pancakeStrawberries.SetActive(PlayerData.currentEvent.currentEventLevel >= 3);
        }

        // Desbloqueo de nueva máquina si se desbloquea por primera vez
        if (!PlayerData.creamUnlock && PlayerData.pancakeCreamLevel > 0)
        {
            // Each unlock flag is saved the first time the level is above 0, so the FirstTime
            // animation and sound play once per topping; chocolate has no such check.
            pancakeCreamAnimator.SetTrigger("FirstTime");

            PlayerData.creamUnlock = true;
            gameInterfaceManager.PlayNewElementSound();
        }
        if (!PlayerData.bananaUnlock && PlayerData.pancakeBananaLevel > 0)
        {
            pancakeBananaAnimator.SetTrigger("FirstTime");

            PlayerData.bananaUnlock = true;
            gameInterfaceManager.PlayNewElementSound();
        }
        if(!PlayerData.strawberriesUnlock && PlayerData.pancakeStrawberriesLevel > 0)
        {
            pancakeStrawberriesAnimator.SetTrigger("FirstTime");

            PlayerData.strawberriesUnlock = true;
            gameInterfaceManager.PlayNewElementSound();
        }

        // Runs before EnablePancakeZone sets plate visibility, so the plates chosen here depend on
        // which plates are active at this point.
        TutorialPancakeZone();
        EnablePancakeZone();
    }
    private void TutorialPancakeZone()
    {
        PancakeLevelSO pancakeLevelSO = (PancakeLevelSO)gameController.CurrentLevel;
        // Only Pancake and Chocolate entries are handled: a Chocolate entry places a pancake on
        // the first plate without one, then chocolate on the first plate that accepts it. Other
        // elements are skipped.
        foreach (var ingredient in pancakeLevelSO.PreparedPancakeIngredients)
        {
            switch (ingredient)
            {
                case PancakeElements.Pancake:
                    {
                        // Añadimos la tortita en el plato
                        AddPancakeToPlate();
                        break;
                    }
                case PancakeElements.Chocolate:
                    {
                        // Añadimos la tortita en el plato
                        AddPancakeToPlate();

                        // Añadimos el ingrediente en el plato
                        AddChocolate();
                        break;
                    }
            }
        }
    }

    private void EnablePancakeZone()
    {
        // Preparamos las sartenes
        for (int i = 0; i < pancakePans.Length; i++)
        {
            // panslocks is read with the same index, so it needs at least as many entries as
            // pancakePans. With pancakePansLevel 2 and three pans, pans 0 and 1 show and lock 2
            // covers the third.
            pancakePans[i].PancakeZone = this;
            if (!gameController.CurrentLevel.EventLevel)
            {
                panslocks[i].gameObject.SetActive(i >= PlayerData.pancakePansLevel);
                pancakePans[i].gameObject.SetActive(i < PlayerData.pancakePansLevel);
            }
            else
            {
                panslocks[i].gameObject.SetActive(i >= PlayerData.pancakeEventPansLevel);
                pancakePans[i].gameObject.SetActive(i < PlayerData.pancakeEventPansLevel);
            }
        }

        // Preparamos los platos
        if (!gameController.CurrentLevel.EventLevel)
        {
            for (int i = 0; i < pancakePlates.Length; i++)
            {
                // Plates unlock the same way, with the first dish-level count of them active.
                pancakePlates[i].gameObject.SetActive(i < PlayerData.pancakePanDishLevel);
            }
        }
        else
        {
            for (int i = 0; i < pancakePlates.Length; i++)
            {
                pancakePlates[i].gameObject.SetActive(i < PlayerData.pancakeEventPanDishLevel);
            }
        }
    }
    #region AÑADIR PRODUCTOS
    private void AddPancakeToPan()
    {
        foreach (var pancakePan in pancakePans)
        {
            // Only the first active, empty pan receives dough; with every pan busy the press does
            // nothing, with no animation or event.
            if (pancakePan.gameObject.activeInHierarchy && !pancakePan.Enable)
            {
                // Añadimos la tortita en la sartén
                pancakePan.AddPancake();

                // Animación
                pancakeDoughAnimator.SetTrigger("Click");

                OnPancakeDoughClick();
                break;
            }
        }
    }
    private void AddChocolate()
    {
        foreach (var pancakePlate in pancakePlates)
        {
            // The plate's Add method returns false when it accepted, so the loop stops at the
            // first plate that took the topping; if none does, nothing plays.
            if (pancakePlate.gameObject.activeInHierarchy && !pancakePlate.AddChocolate())
            {
                OnPancakeChocolateClick();

                pancakeChocolateAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(chocolateClip);

                break;
            }
        }
    }
    private void AddCream()
    {
        foreach (var pancakePlate in pancakePlates)
        {
            // Same search for the first accepting plate as chocolate, but without a static event.
            if (pancakePlate.gameObject.activeInHierarchy && !pancakePlate.AddCream())
            {
                // Animación
                pancakeCreamAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(creamClip);
                break;
            }
        }
    }
    private void AddBanana()
    {
        foreach (var pancakePlate in pancakePlates)
        {
            // Banana and strawberry presses follow the same search; each plate's own rules decide
            // acceptance.
            if (pancakePlate.gameObject.activeInHierarchy && !pancakePlate.AddBanana())
            {
                // Animación
                pancakeBananaAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(bananaClip);
                break;
            }
        }
    }
    private void AddStrawberries()
    {
        foreach (var pancakePlate in pancakePlates)
        {
            if (pancakePlate.gameObject.activeInHierarchy && !pancakePlate.AddStraberries())
            {
                // Animación
                pancakeStrawberriesAnimator.SetTrigger("Click");
                audioManager.PlaySfxClip(strawberriesClip);
                break;
            }
        }
    }
    #endregion

    #region BOTONES: AÑADIR PRODUCTO
    //De la sartén al plato
    public bool AddPancakeToPlate()
    {
        // Returns true as soon as an active plate takes the pancake, which is what lets PancakePan
        // clear itself; false means every active plate already holds one.
        foreach (var pancakePlate in pancakePlates)
        {
            if(pancakePlate.gameObject.activeInHierarchy)
            {
                if (!pancakePlate.AddPancake())
                {
                    return true;
                }
            }
        }
        return false;
    }
    //Pasar del plato de masa a la sartén (Controlamos que no esté ocupada)
    public void OnAddPancakeDough()
    {
        AddPancakeToPan();
    }

    //Añadimos el ingrediente en el plato (Controlamos que no hayamos añadido encima de la masa)
    public void OnAddChocolate()
    {
        AddChocolate();
    }
    public void OnAddCream()
    {
        AddCream();
    }
    public void OnAddBanana()
    {
        AddBanana();
    }
    public void OnAddStrawberries()
    {
        AddStrawberries();
    }
    #endregion
}
