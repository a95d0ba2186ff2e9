/*
 * Displays one achievement from an AchievementSO: a localized title and description, a medal
 * sprite chosen by tier, a count and slider for progress toward the current tier's target, and a
 * redeem button once that target is met. InitAchievement stores the asset and renders it through
 * UpdateText. OnRedeemButton raises the static redeem event, advances the asset's CurrentLevel,
 * plays a sound and renders again, so the asset itself holds the progress state.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class AchievementElement : MonoBehaviour
{
    /// <summary>
    /// The empty-delegate initializer lets the event be raised with no null check. Listeners
    /// receive the redeem button's world position and the tier index as it was before the
    /// increment.
    /// </summary>
    public static event Action<Vector3, int> OnAchievementReedem = delegate { };

    [SerializeField]
    TextMeshProUGUI achievementTittle;

    [SerializeField]
    TextMeshProUGUI achievementDescription;

    [SerializeField]
    TextMeshProUGUI achievementCount;

    [SerializeField]
    Image achievementImage;

    [SerializeField]
    Slider progressSlider;

    [SerializeField]
    Image redeeemHighlight;

    [SerializeField]
    GameObject progressBar;

    [SerializeField]
    Button redeemButton;

    [SerializeField]
    Sprite[] medalSprite;

    /// <summary>
    /// Set only by InitAchievement. UpdateText and OnRedeemButton both dereference it, so
    /// InitAchievement must run first.
    /// </summary>
    AchievementSO achievement;

    AudioSource audioSource;

    private void Awake()
    {
        // An AudioSource is expected on the same GameObject; OnRedeemButton plays it.
        audioSource = GetComponent<AudioSource>();
    }

    public void InitAchievement(AchievementSO achievement)
    {
        this.achievement = achievement;

        UpdateText();
    }

    void UpdateText()
    {
        achievementTittle.text = Localization.GetString(PlayerData.gameLanguage, achievement.AchievementString + "_Tittle");

        if (achievement.CurrentLevel == 0)
        {
            // At tier 0 the medal appears only once the first target is reached. With
            // TotalToComplete[0] = 10 and CurrentComplete = 10, the image turns on with medal 0.
            achievementImage.gameObject.SetActive(achievement.CurrentComplete >= achievement.TotalToComplete[achievement.CurrentLevel]);
            achievementImage.sprite = medalSprite[0];
        }
        else if (achievement.CurrentLevel < 3)
        {
            achievementImage.gameObject.SetActive(true);
            // At tiers 1 and 2 the image is always shown: the current tier's medal if its target
            // is met, otherwise the medal already earned. For example, tier 2 with 40 of 50 shows
            // medalSprite[1]. At tier 3 or above neither branch runs, so the image keeps its
            // previous state.
            if (achievement.CurrentComplete >= achievement.TotalToComplete[achievement.CurrentLevel])
            {
                achievementImage.sprite = medalSprite[achievement.CurrentLevel];
            }
            else
            {
                achievementImage.sprite = medalSprite[achievement.CurrentLevel - 1];
            }
        }

        if (achievement.CurrentLevel < 3)
        {
            // "[X]" in the localized text becomes the current tier's target. From tier 3 onward
            // the previous tier's target is used instead.
            achievementDescription.text = Localization.GetString(PlayerData.gameLanguage, achievement.AchievementString + "_Description").Replace("[X]", achievement.TotalToComplete[achievement.CurrentLevel].ToString());
        }
        else
        {
            achievementDescription.text = Localization.GetString(PlayerData.gameLanguage, achievement.AchievementString + "_Description").Replace("[X]", achievement.TotalToComplete[achievement.CurrentLevel - 1].ToString());
        }

        // True while CurrentLevel still indexes a tier. Once every tier has been redeemed, the
        // else branch shows the finished state.
        if (achievement.CurrentLevel < achievement.TotalToComplete.Length)
        {
            bool completed = achievement.CurrentComplete >= achievement.TotalToComplete[achievement.CurrentLevel];
            achievementCount.gameObject.SetActive(!completed);
            progressSlider.gameObject.SetActive(!completed);
            redeeemHighlight.gameObject.SetActive(completed);
            redeemButton.gameObject.SetActive(completed);

            achievementCount.text = achievement.CurrentComplete + "/" + achievement.TotalToComplete[achievement.CurrentLevel];
            // The float casts avoid integer division: 3 of 10 gives 0.3 rather than 0.
            progressSlider.value = (float)achievement.CurrentComplete / (float)achievement.TotalToComplete[achievement.CurrentLevel];

            // The bar is hidden when progress is exactly zero, that is, when CurrentComplete is 0.
            if((float)achievement.CurrentComplete / (float)achievement.TotalToComplete[achievement.CurrentLevel] == 0f)
            {
                progressBar.SetActive(false);
            }
        }
        else
        {
            achievementCount.gameObject.SetActive(true);
            achievementDescription.gameObject.SetActive(true);
            progressSlider.gameObject.SetActive(true);
            redeeemHighlight.gameObject.SetActive(false);
            redeemButton.gameObject.SetActive(false);
            // In the finished state the count label shows a fixed, unlocalized text.
            achievementCount.text = "Complete";
        }
    }

    #region UI Buttons
    /// <summary>
    /// The event fires before the increment, so listeners get the tier just redeemed. UpdateText
    /// then renders the next tier, or the finished state.
    /// </summary>
    public void OnRedeemButton()
    {
        OnAchievementReedem(redeemButton.transform.position, achievement.CurrentLevel);
        achievement.CurrentLevel++;
        achievement.ShowPanel = false;
        
        audioSource.Play();

        UpdateText();
    }
    #endregion
}
