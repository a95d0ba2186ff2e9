/*
 * Runs a world-map tutorial as a sequence of TutorialStepSO steps. An Init method loads an array,
 * resets currentStep and calls InitStep. InitStep applies the step's text, animation, audio and
 * circle, then, by StepType, subscribes to one static game event, starts a world move, or starts a
 * coroutine that waits for a click. If the step's PlayerData flag shows it is already done, the
 * whole tutorial ends. The awaited event calls NextStep, which undoes that step's subscription or
 * coroutine, records progress in PlayerData or Firebase, and then advances or ends. Ending raises
 * OnDisableTutorial and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class TutorialWorld : MonoBehaviour
{
    /// <summary>
    /// OnEnableTutorial fires on every activation. OnDisableTutorial fires each time a sequence
    /// ends or is skipped.
    /// </summary>
    public static event Action OnEnableTutorial = delegate { };
    public static event Action OnDisableTutorial = delegate { };

    [SerializeField]
    TextMeshProUGUI bubbleText;

    [SerializeField]
    Animator circleAnimator;

    [Header("Tutorials")]
    [SerializeField]
    TutorialStepSO firstLostTutorial;

    [SerializeField]
    TutorialStepSO[] finishWorldTutorial;

    [Space]
    [SerializeField]
    TutorialStepSO[] unlockBurgerRestaurant;

    [SerializeField]
    TutorialStepSO[] unlockPizzaRestaurant;

    [SerializeField]
    TutorialStepSO[] unlockSteakHouseRestaurant;

    [Header("Targets")]
    [SerializeField]
    RectTransform present;

    [SerializeField]
    RectTransform noBurn;

    [SerializeField]
    RectTransform freeze;

    [SerializeField]
    RectTransform multiplieCoins;

    [SerializeField]
    RectTransform instantCook;

    [SerializeField]
    RectTransform helicopter;

    [Space]
    [SerializeField]
    RectTransform burgerRestaurant;

    [SerializeField]
    RectTransform pizzaRestaurant;

    [SerializeField]
    RectTransform steakhouseRestaurant;

    /// <summary>
    /// Index into tutorialStep. Each Init method resets it before starting its sequence.
    /// </summary>
    int currentStep;
    /// <summary>
    /// The active sequence. InitTutorial uses a serialized array directly; InitLostGameTutorial
    /// builds a new one-element array.
    /// </summary>
    TutorialStepSO[] tutorialStep;

    Animator animator;

    /// <summary>
    /// Handle of the WaitNoneStep coroutine for click-wait steps. NextStep stops it for the None,
    /// Firebase_Step_Present and AddFreezeHeartPowerUp steps.
    /// </summary>
    Coroutine coroutine;

    AudioManager audioManager;
    FirebaseManager firebaseManager;

    WorldInterfaceManager worldInterfaceManager;

    #region Main Functions
    private void Awake()
    {
        // Singletons are cached once in Awake; every later call uses these references.
        firebaseManager = FirebaseManager.Instance;
        audioManager = AudioManager.Instance;
        // The Animator on this object plays each step's StepAnimation.
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        // The Init methods never activate the object, so the caller enables it. This event fires
        // on each activation.
        OnEnableTutorial();
    }

    private void OnDestroy()
    {
        // Every handler is removed, covering a step still waiting when the object is destroyed.
        // Removing a handler that was never added does nothing for C# events.
        SelectLevelPanel.OnShopClick -= OnShopClicked;
        WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
        Present.OnPresentClick -= OnPresentClicked;
        NoBurn.OnNoBurn -= OnNoBurned;
        MultiplieCost.OnMultiplieCost -= OnMultiplieCosted;
        InstantCook.OnInstantCook -= OnInstantCooked;
        WorldEvents.OnUnlockAnimationStart -= OnUnlockAnimationStarted;
        NoBurnCharacter.OnCharacterUnlock -= OnUnlockAnimationStarted;
        WorldInterfaceManager.OnClickUnlockShop -= OnClickUnlockShop;
        PlayAnimation.OnClickAnimation -= OnClickAnimation;
    }
    #endregion

    #region Init Tutorial
    public void InitTutorial(TutorialStepSO[] tutorialSteps)
    {
        // The reference is refreshed on each start, because world-move steps call MoveWorldTo on
        // it.
        worldInterfaceManager = WorldInterfaceManager.Instance;
        currentStep = 0;
        tutorialStep = tutorialSteps;
        InitStep();
    }

    /// <summary>
    /// Single-step sequence. worldInterfaceManager is not set here, so this relies
    /// on earlier state and on its step not needing a world move.
    /// </summary>
    public void InitLostGameTutorial()
    {
        currentStep = 0;
        tutorialStep = new TutorialStepSO[1];
        tutorialStep[0] = firstLostTutorial;
        InitStep();
    }

    /// <summary>
    /// These four wrappers only choose which serialized sequence to run.
    /// </summary>
    public void InitFinishWorldTutorial()
    {
        InitTutorial(finishWorldTutorial);
    }

    public void InitUnlockBurgerRestaurant()
    {
        InitTutorial(unlockBurgerRestaurant);
    }

    public void InitUnlockPizzaRestaurant()
    {
        InitTutorial(unlockPizzaRestaurant);
    }

    public void InitUnlockSteakhouseRestaurant()
    {
        InitTutorial(unlockSteakHouseRestaurant);
    }

    public void InitCircleAnim()
    {
        // Restarts the circle highlight on request, outside the step flow.
        circleAnimator.Play("TutorialCircle");
    }
    #endregion

    #region Steps
    /// <summary>
    /// Requires tutorialStep to contain index currentStep. Every case either leaves exactly one way
    /// for NextStep to be called later, or calls DisableTutorial.
    /// </summary>
    void InitStep()
    {
        //Init text
        if (tutorialStep[currentStep].StepText != null)
        {
            bubbleText.text = Localization.GetString(PlayerData.gameLanguage, tutorialStep[currentStep].StepText);
        }

        //Init Animation
        if (tutorialStep[currentStep].StepAnimation != null)
        {
            // The clip's name is used as a state name on layer 0, so the controller needs a state
            // named after each step's clip.
            animator.Play(tutorialStep[currentStep].StepAnimation.name, 0);
        }

        //Init Audio
        if (tutorialStep[currentStep].AudioClip != null)
        {
            audioManager.PlayUiClip(tutorialStep[currentStep].AudioClip);
        }

        //Init Circle
        if (circleAnimator.gameObject.activeInHierarchy)
        {
            circleAnimator.Play("TutorialCircle");
        }

        //Init tutorial step
        switch (tutorialStep[currentStep].StepType)
        {
            case StepType.None:
                // A None step advances on the next click, through WaitNoneStep.
                coroutine = StartCoroutine(WaitNoneStep());
                break;

            case StepType.Shop:
                // Gated steps follow one pattern: when the PlayerData flag says the step is
                // pending, wait for its event. Otherwise the entire tutorial ends, not just this
                // step, so the later steps never run.
                if (!PlayerData.firstTimeShop)
                {
                    SelectLevelPanel.OnShopClick += OnShopClicked;
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovement_Present:
                if (!PlayerData.presentUnlock)
                {
                    // The handler is subscribed before the move starts, so the finish event is
                    // heard even if MoveWorldTo raises it at once.
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(present);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.Present:
                if (!PlayerData.presentUnlock)
                {
                    Present.OnPresentClick += OnPresentClicked;
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovement_NoBurn:
                if (!PlayerData.noBurnUnlock)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(noBurn);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.NoBurnPowerUp:
                if (!PlayerData.showNoBurnTutorial)
                {
                    // Gives the player at least one No Burn so the step can be completed. A count
                    // of 0 becomes 1; a count of 3 stays 3. The showNoBurnTutorial flag is set
                    // only in NextStep, when the power-up is used.
                    if(PlayerData.noBurn == 0)
                    {
                        PlayerData.noBurn = 1;
                    }
                    NoBurn.OnNoBurn += OnNoBurned;
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovement_Freeze:
                if (!PlayerData.freezeUnlock)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(freeze);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovement_MultiplieCoins:
                if (!PlayerData.multiplieCoinsUnlock)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(multiplieCoins);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.MultiplieCostPowerUp:
                if (!PlayerData.showMultiplieCoinsTutorial)
                {
                    if(PlayerData.multiplieCost == 0)
                    {
                        PlayerData.multiplieCost = 1;
                    }
                    MultiplieCost.OnMultiplieCost += OnMultiplieCosted;
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovement_InstantCook:
                if (!PlayerData.instacookUnlock)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(instantCook);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.InstantCookPowerUp:
                if (!PlayerData.showInstantCookTutorial)
                {
                    if (PlayerData.instantCook == 0)
                    {
                        PlayerData.instantCook = 1;
                    }
                    InstantCook.OnInstantCook += OnInstantCooked;
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.ClickUnlockCharacter:
                // Both unlock events route to the same handler, so whichever fires first advances
                // the step. This step has no PlayerData gate.
                WorldEvents.OnUnlockAnimationStart += OnUnlockAnimationStarted;
                NoBurnCharacter.OnCharacterUnlock += OnUnlockAnimationStarted;
                break;

            case StepType.GetStars:
                if (!PlayerData.getStarsTutorial)
                {
                    // The getStarsTutorial flag is set in NextStep, after the click.
                    coroutine = StartCoroutine(WaitNoneStep());
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovement_BurgerRestaurant:
                // The burger, pizza and steakhouse moves run only while the last unlocked level is
                // below that restaurant's constant. Past it, the tutorial ends.
                if(PlayerData.GetLastLevelUnblock() < GameConstants.UNLOCK_BURGER_RESTAURANT)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(burgerRestaurant);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.UnlockBurgerRestaurant:
                // The Unlock*Restaurant steps have no gate and wait for the unlock-shop click.
                WorldInterfaceManager.OnClickUnlockShop += OnClickUnlockShop;
                break;

            case StepType.Firebase_Step_Present:
                // Waits for a click; NextStep then reports the matching Firebase tutorial step.
                coroutine = StartCoroutine(WaitNoneStep());
                break;

            case StepType.WorldMovement_Helicopter:
                // The helicopter move and click steps have no gate.
                WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                worldInterfaceManager.MoveWorldTo(helicopter);
                break;

            case StepType.ClickHelicopter:
                PlayAnimation.OnClickAnimation += OnClickAnimation;
                break;

            case StepType.WorldMovement_PizzaRestaurant:
                if (PlayerData.GetLastLevelUnblock() < GameConstants.UNLOCK_PIZZA_RESTAURANT)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(pizzaRestaurant);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.UnlockPizzaRestaurant:
                WorldInterfaceManager.OnClickUnlockShop += OnClickUnlockShop;
                break;

            case StepType.WorldMovement_SteakhouseRestaurant:
                if (PlayerData.GetLastLevelUnblock() < GameConstants.UNLOCK_STEAKHOUSE_RESTAURANT)
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(steakhouseRestaurant);
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.UnlockSteakhouseRestaurant:
                WorldInterfaceManager.OnClickUnlockShop += OnClickUnlockShop;
                break;

            case StepType.AddFreezeHeartPowerUp:
                if (!PlayerData.initWorld2)
                {
                    coroutine = StartCoroutine(WaitNoneStep());
                    // initWorld2 is set when the step starts, not when it completes, so this step
                    // shows only once even if it is not finished. Its reward is spawned in
                    // NextStep.
                    PlayerData.initWorld2 = true;
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.WorldMovementToRestaurant:
                WorldManager worldManager = WorldManager.Instance;
                // The target is the button of the next restaurant that WorldManager reports as
                // unlockable.
                if (worldManager.IsNewRestaurantUnlockable())
                {
                    WorldInterfaceManager.OnWorldMovementFinish += OnWorldMovementFinished;
                    worldInterfaceManager.MoveWorldTo(worldManager.GetNextShopButton().GetComponent<RectTransform>());
                }
                else
                {
                    DisableTutorial();
                }
                break;

            case StepType.UnlockRestaurant:
                WorldInterfaceManager.OnClickUnlockShop += OnClickUnlockShop;
                break;
        }
    }

    /// <summary>
    /// Runs for the step still at currentStep, so the step's own subscription is undone before the
    /// index moves.
    /// </summary>
    void NextStep() 
    {
        //Dispose Step
        switch (tutorialStep[currentStep].StepType)
        {
            case StepType.None:
                StopCoroutine(coroutine);
                break;

            case StepType.Shop:
                // Reports tutorial progress to FirebaseManager with a numeric step id.
                firebaseManager.InitTutorialSteps(18);
                SelectLevelPanel.OnShopClick -= OnShopClicked;
                break;

            case StepType.WorldMovement_Present:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.Present:
                firebaseManager.InitTutorialSteps(21);
                Present.OnPresentClick -= OnPresentClicked;
                break;

            case StepType.WorldMovement_NoBurn:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.NoBurnPowerUp:
                NoBurn.OnNoBurn -= OnNoBurned;
                // Completion flags are set here, so a power-up tutorial counts as done only when
                // the power-up is actually used.
                PlayerData.showNoBurnTutorial = true;
                break;

            case StepType.WorldMovement_Freeze:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.WorldMovement_MultiplieCoins:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.MultiplieCostPowerUp:
                MultiplieCost.OnMultiplieCost -= OnMultiplieCosted;
                PlayerData.showMultiplieCoinsTutorial = true;
                break;

            case StepType.WorldMovement_InstantCook:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.InstantCookPowerUp:
                InstantCook.OnInstantCook -= OnInstantCooked;
                PlayerData.showInstantCookTutorial = true;
                break;

            case StepType.ClickUnlockCharacter:
                WorldEvents.OnUnlockAnimationStart -= OnUnlockAnimationStarted;
                NoBurnCharacter.OnCharacterUnlock -= OnUnlockAnimationStarted;
                break;

            case StepType.GetStars:
                PlayerData.getStarsTutorial = true;
                break;

            case StepType.WorldMovement_BurgerRestaurant:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.UnlockBurgerRestaurant:
                WorldInterfaceManager.OnClickUnlockShop -= OnClickUnlockShop;
                break;

            case StepType.Firebase_Step_Present:
                firebaseManager.InitTutorialSteps(22);
                StopCoroutine(coroutine);
                break;

            case StepType.WorldMovement_Helicopter:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.ClickHelicopter:
                PlayAnimation.OnClickAnimation -= OnClickAnimation;
                break;

            case StepType.WorldMovement_PizzaRestaurant:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.UnlockPizzaRestaurant:
                WorldInterfaceManager.OnClickUnlockShop -= OnClickUnlockShop;
                break;

            case StepType.WorldMovement_SteakhouseRestaurant:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.UnlockSteakhouseRestaurant:
                WorldInterfaceManager.OnClickUnlockShop -= OnClickUnlockShop;
                break;

            case StepType.AddFreezeHeartPowerUp:
                StopCoroutine(coroutine);
                // Grants an InfiniteLives power-up spawned at the origin when the step completes.
                WorldInterfaceManager.Instance.SpawnPowerUp(Vector3.zero, RewardType.InfiniteLives, 45);
                break;

            case StepType.WorldMovementToRestaurant:
                WorldInterfaceManager.OnWorldMovementFinish -= OnWorldMovementFinished;
                break;

            case StepType.UnlockRestaurant:
                WorldInterfaceManager.OnClickUnlockShop -= OnClickUnlockShop;
                break;
        }

        //Init new tutorial step
        if (currentStep < tutorialStep.Length - 1)
        {
            // Example with a three-step array: after steps 0 and 1 the index advances; after step
            // 2, which is Length − 1, the tutorial ends.
            currentStep++;
            InitStep();
        }
        else
        {
            DisableTutorial();
        }
    }

    /// <summary>
    /// Deactivating the object also stops its running coroutines.
    /// </summary>
    void DisableTutorial()
    {
        OnDisableTutorial();
        gameObject.SetActive(false);
    }
    #endregion

    #region Listener
    void OnShopClicked()
    {
        // The flag is saved before advancing, so the Shop step is skipped on later runs.
        PlayerData.firstTimeShop = true;
        NextStep();
    }

    void OnWorldMovementFinished()
    {
        // Shared by every world-move step. NextStep chooses which subscription to remove from the
        // current step's type.
        NextStep();
    }

    void OnClickAnimation()
    {
        NextStep();
    }

    void OnClickUnlockShop()
    {
        NextStep();
    }

    void OnPresentClicked()
    {
        NextStep();
    }

    void OnMultiplieCosted()
    {
        NextStep();
    }

    void OnInstantCooked()
    {
        NextStep();
    }

    void OnUnlockAnimationStarted()
    {
        NextStep();
    }

    void OnNoBurned()
    {
        NextStep();
    }
    #endregion

    #region Wait Methods
    IEnumerator WaitNoneStep()
    {
        // Polls every frame for a left-mouse or primary touch press. After the press, a 0.1 s
        // pause follows, then the step advances.
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        NextStep();
    }

    IEnumerator WaitTime(float waitTime)
    {
        // Advances the sequence after waitTime seconds.
        yield return new WaitForSeconds(waitTime);
        NextStep();
    }
    #endregion
}
