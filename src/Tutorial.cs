/*
 * Drives an in-game tutorial as an array of TutorialStepSO steps shown one at a time through a
 * speech bubble, an animator and a circle animation. InitTutorial or RestrictTutorial loads the
 * array, and InitStep then shows the current step. According to its StepType, InitStep either
 * starts a click-wait coroutine or subscribes one handler to a static game event. Every handler
 * calls NextStep, which detaches what its step attached, reports some steps to FirebaseManager,
 * and then either shows the next step or raises OnTutorialFinish and deactivates the object. Each
 * StepType is unsubscribed in NextStep from the same event it was subscribed to in InitStep, and
 * OnDestroy detaches every handler.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private TextMeshProUGUI bubbleText;
	[SerializeField]
	private TutorialStepSO restrictCoins, restrictTips, restrictDish, restrictCombo, restrictCoinsTime, restrictTipsTime, restrictDishTime, restrictComboTime;
	[SerializeField]
	private Animator circleAnimator;
	/// <summary>
	/// currentStep indexes tutorialSteps, and tutorialClients is copied from the current step's
	/// StepClients in InitStep.
	/// </summary>
	private int currentStep, tutorialClients;
	/// <summary>
	/// Set false in InitTutorial and set true by InitClient and StartLevel steps and when a
	/// FreezePowerUp or InstantCookPowerUp step ends; nothing here sets it back to false.
	/// </summary>
	private bool needClients;
	private TutorialStepSO[] tutorialSteps;
	private Animator animator;
	private Coroutine coroutine;
	/// <summary>
	/// Initialized with empty lambdas so invoking them with no subscribers does not throw.
	/// </summary>
	public static event Action OnTutorialStart = () => { }, OnTutorialFinish = () => { };
	#endregion
	#region Getters
	public bool NeedClients => needClients;

	public int TutorialClients => tutorialClients;
	#endregion
	#region Singleton
	/// <summary>
	/// Singleton for Tutorial
	/// </summary>
	public static Tutorial Instance;
	#endregion
	#region References
	private GameController gameController;
	private FirebaseManager firebaseManager;
	#endregion
	void Awake()
	{
		// Each Awake overwrites Instance, so the last Tutorial to wake is the one reached through
		// it.
		Instance = this;
		gameController = GameController.Instance;
		firebaseManager = FirebaseManager.Instance;
		animator = GetComponent<Animator>();
	}
	/// <summary>
	/// The events are static and outlive this object, so every handler InitStep can attach is
	/// removed here; removing a handler that was never added has no effect.
	/// </summary>
	private void OnDestroy()
	{
		Client.OnClientInit -= OnClientInited;
		ClientTip.OnClientTip -= OnClientTipped;
		Client.OnClientTip -= OnClientTipped;
		ComboPanel.OnCombo -= OnCombed;
		PancakeZone.OnPancakeDoughClick -= OnPancakeDoughClicked;
		PancakePan.OnPancakePanCook -= OnPancakePanCooked;
		PancakePan.OnPancakeClick -= OnPancakeClicked;
		PancakeZone.OnPancakeChocolateClick -= OnPancakeChocolateClicked;
		Product.OnProductClick -= OnProductClicked;
		PancakePlate.OnPancakeSell -= OnPancakeSold;
		Smoothie.OnSmoothieSell -= OnSmoothieSold;
		PancakePlate.OnPancakeClick -= OnPancakeClicked;
		Garbage.OnProductRemove -= OnProductRemoved;
		Cooktail.OnCooktailDrink -= OnCooktailDrunk;
		FreezeClients.OnClientFreeze -= OnClientFreezed;
		InstantCook.OnInstantCook -= OnQuickcooked;
		PaellaZone.OnAddNewPaella -= OnAddNewPaella;
		CocidoZone.OnCocidoAddChickpeas -= OnCocidoAddChickpeas;
		CocidoZone.OnCocidoEnableFire -= OnCocidoEnableFire;
		CocidoZone.OnCocidoAddVegetables -= OnCocidoAddVegetables;
	}
	/// <summary>
	/// Stores the steps and shows the current one only after WaitInitTutorial's one-second delay,
	/// while OnTutorialStart fires at once.
	/// </summary>
	public void InitTutorial(TutorialStepSO[] tutorialSteps)
	{
		this.tutorialSteps = tutorialSteps;
		needClients = false;
		StartCoroutine(WaitInitTutorial());
		OnTutorialStart();
	}
	public void BurnTutorial(bool pizzaUp)
	{
		currentStep = 0;
		tutorialSteps = new TutorialStepSO[1];
		InitStep();
		OnTutorialStart();
	}
	/// <summary>
	/// Builds a one-step tutorial about the level's goal. A Time of 0 picks the plain set and any
	/// other Time picks the timed set; within a set, the first non-zero value of Coins, Tips,
	/// Dishes and Combos wins. Example: Time 60, Coins 0, Tips 10, Dishes 5 selects
	/// restrictTipsTime.
	/// </summary>
	public void RestrictTutorial()
	{
		currentStep = 0;
		tutorialSteps = new TutorialStepSO[1];
		LevelSO currentLevel = gameController.CurrentLevel;
		if (currentLevel.Time == 0)
		{
			if (currentLevel.Coins != 0)
			{
				tutorialSteps[currentStep] = restrictCoins;
			}
			else if (currentLevel.Tips != 0)
			{
				tutorialSteps[currentStep] = restrictTips;
			}
			else if (currentLevel.Dishes != 0)
			{
				tutorialSteps[currentStep] = restrictDish;
			}
			else if (currentLevel.Combos != 0)
			{
				tutorialSteps[currentStep] = restrictCombo;
			}
		}
		else
		{
			if (currentLevel.Coins != 0)
			{
				tutorialSteps[currentStep] = restrictCoinsTime;
			}
			else if (currentLevel.Tips != 0)
			{
				tutorialSteps[currentStep] = restrictTipsTime;
			}
			else if (currentLevel.Dishes != 0)
			{
				tutorialSteps[currentStep] = restrictDishTime;
			}
			else if (currentLevel.Combos != 0)
			{
				tutorialSteps[currentStep] = restrictComboTime;
			}
		}
		InitStep();
		OnTutorialStart();
	}
	private void InitStep()
	{
		if (tutorialSteps[currentStep].StepText != null)
		{
			bubbleText.text = Localization.GetString(PlayerData.gameLanguage, tutorialSteps[currentStep].StepText);
			// A recorded lose reason replaces the step text with that reason's localized message.
			if (gameController.LoseReason != LoseReason.None)
			{
				switch (gameController.LoseReason)
				{
					case LoseReason.None:
						break;
					case LoseReason.ClientCantGo:
						bubbleText.text = Localization.GetString(PlayerData.gameLanguage, "Game_Lose_ClientCantGo");
						break;
					case LoseReason.NoBurn:
						bubbleText.text = Localization.GetString(PlayerData.gameLanguage, "Game_Lose_NoBurn");
						break;
					case LoseReason.Garbage:
						bubbleText.text = Localization.GetString(PlayerData.gameLanguage, "Game_Lose_Garbage");
						break;
					default:
						break;
				}
			}
		}
		if (animator != null && tutorialSteps[currentStep].StepAnimation != null)
		{
			// Plays the step's clip by name on layer 0, so the Animator needs a state with the
			// same name as the clip.
			animator.Play(tutorialSteps[currentStep].StepAnimation.name, 0);
		}
		if (circleAnimator != null)
		{
			circleAnimator.Play("TutorialCircle");
		}
		tutorialClients = tutorialSteps[currentStep].StepClients;
		switch (tutorialSteps[currentStep].StepType)
		{
			case StepType.None:
				coroutine = StartCoroutine(WaitNoneStep());
				break;
			case StepType.InitClient:
				needClients = true;
				Client.OnClientInit += OnClientInited;
				break;
			case StepType.Tip:
				ClientTip.OnClientTip += OnClientTipped;
				break;
			// Tip listens to ClientTip's event and WaitTip to Client's; for each event, the
			// compiler attaches the OnClientTipped overload whose parameters match that event's
			// delegate.
			case StepType.WaitTip:
				Client.OnClientTip += OnClientTipped;
				break;
			case StepType.Combo:
				ComboPanel.OnCombo += OnCombed;
				break;
			case StepType.PancakeDough:
				PancakeZone.OnPancakeDoughClick += OnPancakeDoughClicked;
				break;
			case StepType.PancakeWait:
				PancakePan.OnPancakePanCook += OnPancakePanCooked;
				break;
			case StepType.Pancake:
				PancakePan.OnPancakeClick += OnPancakeClicked;
				break;
			case StepType.Chocolate:
				PancakeZone.OnPancakeChocolateClick += OnPancakeChocolateClicked;
				break;
			case StepType.Sell:
				Product.OnProductClick += OnProductClicked;
				break;
			case StepType.SellPancake:
				PancakePlate.OnPancakeSell += OnPancakeSold;
				break;
			case StepType.SellSmoothie:
				Smoothie.OnSmoothieSell += OnSmoothieSold;
				break;
			case StepType.PancakeClick:
				PancakePlate.OnPancakeClick += OnPancakeClicked;
				break;
			case StepType.Garbage:
				Garbage.OnProductRemove += OnProductRemoved;
				break;
			case StepType.CooktailPowerUp:
				Cooktail.OnCooktailDrink += OnCooktailDrunk;
				break;
			case StepType.FreezePowerUp:
				FreezeClients.OnClientFreeze += OnClientFreezed;
				break;
			case StepType.InstantCookPowerUp:
				InstantCook.OnInstantCook += OnQuickcooked;
				break;
			// Advances at once without waiting for input; needClients is set only after NextStep
			// has already shown the next step or finished the tutorial.
			case StepType.StartLevel:
				NextStep();
				needClients = true;
				break;
			case StepType.Firebase_Step1:
				coroutine = StartCoroutine(WaitNoneStep());
				break;
			case StepType.InitPaellaLevel:
				PaellaZone.OnAddNewPaella += OnAddNewPaella;
				break;
			case StepType.AddCocidoChickpeas:
				CocidoZone.OnCocidoAddChickpeas += OnCocidoAddChickpeas;
				break;
			case StepType.EnableCocidoFire:
				CocidoZone.OnCocidoEnableFire += OnCocidoEnableFire;
				break;
			case StepType.AddCocidoVegetables:
				CocidoZone.OnCocidoAddVegetables += OnCocidoAddVegetables;
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Runs while currentStep still points at the finished step, so the switch detaches that step's
	/// handler or stops its coroutine before the index moves.
	/// </summary>
	private void NextStep()
	{
		switch (tutorialSteps[currentStep].StepType)
		{
			case StepType.None:
				StopCoroutine(coroutine);
				break;
			case StepType.InitClient:
				Client.OnClientInit -= OnClientInited;
				break;
			case StepType.Tip:
				// Some steps report a fixed step number to FirebaseManager (7 for Tip), and the
				// calls below follow the same pattern.
				firebaseManager.InitTutorialSteps(7);
				ClientTip.OnClientTip -= OnClientTipped;
				break;
			case StepType.Combo:
				ComboPanel.OnCombo -= OnCombed;
				break;
			case StepType.PancakeDough:
				firebaseManager.InitTutorialSteps(2);
				PancakeZone.OnPancakeDoughClick -= OnPancakeDoughClicked;
				break;
			case StepType.PancakeWait:
				PancakePan.OnPancakePanCook -= OnPancakePanCooked;
				break;
			case StepType.Pancake:
				firebaseManager.InitTutorialSteps(3);
				PancakePan.OnPancakeClick -= OnPancakeClicked;
				break;
			case StepType.Chocolate:
				firebaseManager.InitTutorialSteps(4);
				PancakeZone.OnPancakeChocolateClick -= OnPancakeChocolateClicked;
				break;
			case StepType.Sell:
				Product.OnProductClick -= OnProductClicked;
				break;
			case StepType.SellPancake:
				firebaseManager.InitTutorialSteps(5);
				PancakePlate.OnPancakeSell -= OnPancakeSold;
				break;
			case StepType.SellSmoothie:
				firebaseManager.InitTutorialSteps(6);
				Smoothie.OnSmoothieSell -= OnSmoothieSold;
				break;
			case StepType.PancakeClick:
				PancakePlate.OnPancakeClick -= OnPancakeClicked;
				break;
			case StepType.Garbage:
				Garbage.OnProductRemove -= OnProductRemoved;
				break;
			case StepType.WaitTip:
				Client.OnClientTip -= OnClientTipped;
				break;
			case StepType.CooktailPowerUp:
				Cooktail.OnCooktailDrink -= OnCooktailDrunk;
				break;
			case StepType.FreezePowerUp:
				// Finishing a freeze or instant-cook step turns needClients on before the next
				// step is shown.
				needClients = true;
				FreezeClients.OnClientFreeze -= OnClientFreezed;
				break;
			case StepType.InstantCookPowerUp:
				needClients = true;
				InstantCook.OnInstantCook -= OnQuickcooked;
				break;
			case StepType.Firebase_Step1:
				firebaseManager.InitTutorialSteps(1);
				StopCoroutine(coroutine);
				break;
			case StepType.InitPaellaLevel:
				PaellaZone.OnAddNewPaella -= OnAddNewPaella;
				break;
			case StepType.AddCocidoChickpeas:
				CocidoZone.OnCocidoAddChickpeas -= OnCocidoAddChickpeas;
				break;
			case StepType.EnableCocidoFire:
				CocidoZone.OnCocidoEnableFire -= OnCocidoEnableFire;
				break;
			case StepType.AddCocidoVegetables:
				CocidoZone.OnCocidoAddVegetables -= OnCocidoAddVegetables;
				break;
			default:
				break;
		}
		// Example with three steps: finishing index 1 shows index 2, while finishing index 2 fails
		// 2 < 2, fires OnTutorialFinish and deactivates the object, which also stops its
		// coroutines.
		if (currentStep < tutorialSteps.Length - 1)
		{
			currentStep++;
			InitStep();
		}
		else
		{
			OnTutorialFinish();
			gameObject.SetActive(false);
		}
	}
	private void OnDoughKnead()
	{
		NextStep();
	}
	private void OnDoughFinished()
	{
		NextStep();
	}
	private void OnClientTipped(int tipsCoins)
	{
		NextStep();
	}
	private void OnClientInited()
	{
		NextStep();
	}
	private void OnCombed(int comboPoints, int comboCoins)
	{
		// Only combos of 3 or more points advance the step; a comboPoints of 2 leaves it waiting.
		if (comboPoints >= 3)
		{
			NextStep();
		}
	}
	private void OnPancakeDoughClicked()
	{
		NextStep();
	}
	private void OnPancakePanCooked()
	{
		NextStep();
	}
	private void OnPancakeClicked()
	{
		NextStep();
	}
	private void OnProductRemoved(Product product)
	{
		NextStep();
	}
	private void OnPancakeChocolateClicked()
	{
		NextStep();
	}
	private void OnProductClicked(Product product)
	{
		NextStep();
	}
	private void OnPancakeSold()
	{
		NextStep();
	}
	private void OnSmoothieSold()
	{
		NextStep();
	}
	private void OnClientTipped()
	{
		NextStep();
	}
	private void OnClientFreezed()
	{
		NextStep();
	}
	private void OnCooktailDrunk()
	{
		NextStep();
	}
	private void OnQuickcooked()
	{
		NextStep();
	}
	private void OnAddNewPaella()
	{
		NextStep();
	}
	private void OnCocidoAddChickpeas()
	{
		NextStep();
	}
	private void OnCocidoEnableFire()
	{
		NextStep();
	}
	private void OnCocidoAddVegetables()
	{
		NextStep();
	}
	/// <summary>
	/// Polls each frame for a left-button press, then waits 0.1 s before advancing. Without the
	/// pause, a following None step's coroutine would start in the same frame, read the same press
	/// and be skipped as well.
	/// </summary>
	private IEnumerator WaitNoneStep()
	{
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		NextStep();
	}
	private IEnumerator WaitInitTutorial()
	{
		yield return new WaitForSeconds(1f);
		InitStep();
	}
}
