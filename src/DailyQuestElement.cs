/*
 * Renders one daily quest card from its save data: the progress bar, text, icon and present state.
 * UpdateElement restyles the whole card on each call and picks one of three looks (inactive,
 * finished or active). OnRedeemQuest lets the card ask the quest manager to redeem once the
 * quantity reaches the total.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyQuestElement : MonoBehaviour
{
    [SerializeField] private Image questIcon;
    [SerializeField] private Image presentIcon;
    [SerializeField] private Image questProgressionBackground;
    [SerializeField] private TextMeshProUGUI description;
    [SerializeField] private TextMeshProUGUI progressText;
    [SerializeField] private Slider questProgression;
    [SerializeField] private GameObject sliderFillArea;
    [SerializeField] private Animator presentAnimator;
    [SerializeField] private GameObject presentHighlight;

    [Space]
    [SerializeField] private Material disableMaterial;
    [SerializeField] private Color descriptionColor;

    [Space]
    [SerializeField] private Sprite openPresent;

    private Image bannerImage;
    private DailyQuestManager dailyQuestManager;
    private DailyQuestManager.DailyQuestSaveData dailyQuest;

    /// <summary>
    /// Shows or hides the description and the progress slider together; the other card parts keep
    /// their state.
    /// </summary>
    internal void EnableDailyQuest(bool enable)
    {
        description.gameObject.SetActive(enable);
        questProgression.gameObject.SetActive(enable);
    }

    internal void UpdateElement(DailyQuestManager.DailyQuestSaveData dailyQuest, int index)
    {
        // Float division keeps partial progress, so 3 of 5 gives 0.6. A quest counts as complete
        // only when it is enabled and at or past its total.
        float questProgressionValue = (float)dailyQuest.CurrentQuantity / dailyQuest.TotalQuantity;
        bool questComplete = (questProgressionValue >= 1) && dailyQuest.Enable;

        this.dailyQuest = dailyQuest;
        dailyQuestManager = DailyQuestManager.Instance;
        bannerImage = GetComponent<Image>();
        description.text = dailyQuest.GetDescription(index);
        questIcon.sprite = dailyQuestManager.GetSprite(dailyQuest.DailyQuestType);

        // Old children under the icon are destroyed before the product prefab is added, so
        // repeated updates keep a single instance.
        if (dailyQuest.DailyQuestType == DailyQuestType.ServePlates)
        {
            foreach (Transform item in questIcon.transform)
            {
                Destroy(item.gameObject);
            }

            Instantiate(dailyQuestManager.GetServePlatesPrefab(dailyQuest.ProductType), questIcon.transform);
        }

        if (dailyQuest.Enable == false)
        {
            // A disabled quest that is not complete is greyed out with the disable material and
            // shows no progress text or fill.
            if(dailyQuest.Complete == false)
            {
                bannerImage.material = disableMaterial;
                presentIcon.material = disableMaterial;
                questIcon.material = disableMaterial;
                questProgressionBackground.material = disableMaterial;
                description.color = Color.gray;
                progressText.text = string.Empty;
                sliderFillArea.SetActive(false);
            }
            else
            {
                // A quest that is disabled and Complete is drawn as finished, with normal
                // materials, the open present sprite and the completed text.
                bannerImage.material = null;
                questIcon.material = null;
                questProgressionBackground.material = null;
                presentIcon.sprite = openPresent;
                description.color = descriptionColor;
                progressText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Completed");
            }
        }
        else
        {
            if (questComplete == true)
                progressText.text = Localization.GetString(PlayerData.gameLanguage, "Global_Completed");
            else
                progressText.text = dailyQuest.CurrentQuantity + "/" + dailyQuest.TotalQuantity;

            questProgression.value = questProgressionValue;
            bannerImage.material = null;
            presentIcon.material = null;
            questIcon.material = null;
            questProgressionBackground.material = null;
            description.color = descriptionColor;
            // The fill area is hidden only when progress is exactly zero.
            sliderFillArea.SetActive(questProgressionValue != 0);
        } 

        // The present highlights and animates only while the quest is enabled and at its total,
        // which is the state OnRedeemQuest accepts.
        presentHighlight.SetActive(questComplete);
        presentAnimator.enabled = questComplete;
    }

    public void OnRedeemQuest()
    {
        // Redeems only when the quantity has reached the total and Complete is still false.
        // RedeemQuest takes no argument, so the manager decides which quest is redeemed.
        if((float)dailyQuest.CurrentQuantity / dailyQuest.TotalQuantity >= 1 && dailyQuest.Complete == false)
            dailyQuestManager.RedeemQuest();
    }
}
