/*
 * Builds the achievement list once, at Start. It spawns one prefab instance under
 * achievementContent for each achievement in the controller's list and passes that achievement to
 * the instance.
 */
using UnityEngine;

public class AchievementPanel : Panel
{
    [SerializeField] Transform achievementContent;
    [SerializeField] AchievementElement achievementPrefab;

    private AchievementController achievementController;

    private void Start()
    {
        achievementController = AchievementController.Instance;

        InitAchievements();
    }

    private void InitAchievements()
    {
        foreach (AchievementSO achievement in achievementController.Achievements)
        {
            AchievementElement achievementElement = Instantiate(achievementPrefab, achievementContent);
            achievementElement.InitAchievement(achievement);
        }
    }
}
