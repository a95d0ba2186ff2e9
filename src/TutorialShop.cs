/*
 * Runs a short tutorial in the shop, chosen once in Start from two PlayerData flags, and steps
 * through it the same way as the in-game tutorial. InitStep shows the step and arms either a click
 * wait or a ShopManager or ShopItem event. The handler calls NextStep, which detaches it, reports
 * to FirebaseManager and then advances or deactivates the object.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class TutorialShop : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private TextMeshProUGUI bubbleText;
	[SerializeField]
	private Animator circleAnimator;
	[SerializeField]
	private TutorialStepSO[] firstTimeShop, secondTimeShop;
	private int currentStep;
	private Animator animator;
	private Coroutine coroutine;
	private TutorialStepSO[] currentTutorial;
	#endregion
	#region References
	private FirebaseManager firebaseManager;
	#endregion
	void Awake()
	{
		firebaseManager = FirebaseManager.Instance;
		animator = GetComponent<Animator>();
	}
	/// <summary>
	/// With no recorded upgrade, firstTimeShop runs; with an upgrade but secondTimeShop unset,
	/// secondTimeShop runs; otherwise the tutorial hides itself at once.
	/// </summary>
	private void Start()
	{
		currentStep = 0;
		if (!PlayerData.noneUpgrade)
		{
			currentTutorial = firstTimeShop;
			InitStep();
		}
		else if (PlayerData.noneUpgrade && !PlayerData.secondTimeShop)
		{
			currentTutorial = secondTimeShop;
			InitStep();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	private void InitStep()
	{
		if (currentTutorial[currentStep].StepText != null)
		{
			bubbleText.text = Localization.GetString(PlayerData.gameLanguage, currentTutorial[currentStep].StepText);
		}
		if (currentTutorial[currentStep].StepAnimation != null)
		{
			animator.Play(currentTutorial[currentStep].StepAnimation.name, 0);
		}
		circleAnimator.Play("TutorialCircle");
		switch (currentTutorial[currentStep].StepType)
		{
			case StepType.None:
				coroutine = StartCoroutine(WaitNoneStep());
				break;
			case StepType.UpgradeItem:
				ShopManager.OnItemUpgrade += OnItemUpgraded;
				break;
			case StepType.UpgradePancakeGrill:
				ShopItem.OnItemTouch += OnItemTouched;
				break;
			default:
				break;
		}
	}
	private void NextStep()
	{
		switch (currentTutorial[currentStep].StepType)
		{
			case StepType.None:
				// Marks the second shop tutorial as seen whenever a None step ends while an
				// upgrade is recorded, so Start hides the tutorial on later visits.
				if (PlayerData.noneUpgrade && !PlayerData.secondTimeShop)
				{
					PlayerData.secondTimeShop = true;
				}
				StopCoroutine(coroutine);
				break;
			case StepType.UpgradeItem:
				firebaseManager.InitTutorialSteps(20);
				ShopManager.OnItemUpgrade -= OnItemUpgraded;
				break;
			case StepType.UpgradePancakeGrill:
				firebaseManager.InitTutorialSteps(19);
				ShopItem.OnItemTouch -= OnItemTouched;
				break;
			default:
				break;
		}
		if (currentStep < currentTutorial.Length - 1)
		{
			currentStep++;
			InitStep();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	private void OnDestroy()
	{
		ShopManager.OnItemUpgrade -= OnItemUpgraded;
		ShopItem.OnItemTouch -= OnItemTouched;
	}
	/// <summary>
	/// Public so other code can replay the circle animation outside step changes.
	/// </summary>
	public void InitCircleAnim()
	{
		circleAnimator.Play("TutorialCircle");
	}
	private void OnItemTouched()
	{
		NextStep();
	}
	private void OnItemUpgraded(ShopItems shopItems)
	{
		// Recording the upgrade before NextStep lets the next shop visit choose secondTimeShop in
		// Start.
		PlayerData.noneUpgrade = true;
		NextStep();
	}
	private IEnumerator WaitNoneStep()
	{
		while (!Input.GetMouseButtonDown(0))
		{
			yield return null;
		}
		yield return new WaitForSeconds(0.1f);
		NextStep();
	}
}
