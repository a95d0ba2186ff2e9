using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Manage a RateMe Panel.
/// </summary>
public class RateMe : MonoBehaviour
{
    public static event System.Action<string> OnRate = delegate (string a) { };
    /// <summary>
    ///  RateMe panel.
    /// </summary>
    [SerializeField] private GameObject rateMePanel;

    /// <summary>
    ///  Animations.
    /// </summary>
    [SerializeField] private Animator animator;

    /// <summary>
    ///  Question text.
    /// </summary>
    [Space]
    [SerializeField] private TextMeshProUGUI question;

    /// <summary>
    ///  Both chefs.
    /// </summary>
    [Space]
    [SerializeField] private GameObject thinkChef;
    [SerializeField] private GameObject winChef;

    /// <summary>
    ///  Store Id´s.
    /// </summary>
    [Header("RateMe Me Data")]
    [SerializeField] private string androidStore;
    [SerializeField] private string iOSStore;

    /// <summary>
    ///  Localization String´s.
    /// </summary>
    [Header("Localization")]
    [SerializeField] private string likeString;
    [SerializeField] private string noRateString;
    [SerializeField] private string rateString;

    /// <summary>
    /// Posible steps.
    /// </summary>
    private int step;

    /// <summary>
    /// World Manager
    /// </summary>
    private WorldInterfaceManager worldInterfaceManager;

    private void OnEnable()
    {
        rateMePanel.SetActive(false);
        ShowPanel();
    }

    /// <summary>
    /// If can be showed, show the panel.
    /// </summary>
    private void ShowPanel()
    {
        if(CanOpenRateMe())
        {
            rateMePanel.SetActive(true);
            worldInterfaceManager = WorldInterfaceManager.Instance;
            step = 0;
            RateMeFlow();
            // Set when shown, so the panel appears only one time whatever the player answers.
            PlayerData.rateMeBlock = true;
        }
        else
        {
            transform.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// RateMe methods to change step.
    /// </summary>
    private void RateMeFlow()
    {
        thinkChef.SetActive(false);
        winChef.SetActive(false);

        switch (step)
        {
            // Step 0 asks whether the player likes the game; step 2 asks for a rating. Step 1
            // shows neither chef.
            case 0:
                thinkChef.SetActive(true);
                question.text = Localization.GetString(PlayerData.gameLanguage, likeString);
                break;
            case 2:
                winChef.SetActive(true);
                question.text = Localization.GetString(PlayerData.gameLanguage, rateString);
                break;
        }
    }

    /// <summary>
    /// Check if this message can be shown in this level.
    /// </summary>
    /// <returns> Can show boolean.</returns>
    private bool CanOpenRateMe()
    {
        return !PlayerData.rateMeBlock;
    }

    /// <summary>
    /// End method from the RateMe flow.
    /// </summary>
    /// <param name="value">True if want to rate.</param>
    private void FinishRate(bool value)
    {
        string answer = string.Empty;
        // From step 2 the answer is "Yes, Yes" or "Yes, No"; from step 0 it is "Yes" or "No".
        if(step == 2)
        {
            answer = "Yes, ";
        }

        if (value)
        {
            answer += "Yes";
        }
        else
        {
            answer += "No";
        }
        OnRate(answer);
        animator.SetTrigger("PanelOut");
    }

    /// <summary>
    /// Yes method fot the RateMe flow.
    /// </summary>
    private void YesClick()
    {
        // Yes at step 0 skips straight to step 2; nothing here sets step to 1.
        if (step == 0)
        {
            step = 2;
        }
        else if (step == 1)
        {
            FinishRate(true);
        }
        else if (step == 2)
        {
            // Opens the Android store page with androidStore as the id on every platform; iOSStore
            // is not read.
            Application.OpenURL("market://details?id=" + androidStore);
            FinishRate(true);
        }
        RateMeFlow();
    }

    /// <summary>
    /// No method fot the RateMe flow.
    /// </summary>
    private void NoClick()
    {
        if (step == 0)
        {
            FinishRate(false);
        }
        else if (step == 2)
        {
            FinishRate(false);
        }
        RateMeFlow();
    }

    /// <summary>
    /// Button callback for yes.
    /// </summary>
    public void OnYesClick()
    {
        // worldInterfaceManager is set only when the panel was shown in ShowPanel.
        worldInterfaceManager.PlayClick();
        YesClick();
    }

    /// <summary>
    /// Button callback for no.
    /// </summary>
    public void OnNoClick()
    {
        worldInterfaceManager.PlayClick();
        NoClick();
    }
}
