/*
 * Fills the panel's quest cards from the manager's current quests whenever the panel opens or a
 * quest is redeemed. Once the last quest in the list is complete, it shows a countdown to local
 * midnight that refreshes every second. The redeem subscription and the countdown coroutine exist
 * only while the panel is enabled.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class DailyQuestPanel : Panel
{
    [SerializeField] private TextMeshProUGUI backText;
    [SerializeField] private DailyQuestElement[] dailyQuestElements;

    private DailyQuestManager dailyQuestManager;

    protected override void Awake()
    {
        base.Awake();

        dailyQuestManager = DailyQuestManager.Instance;
    }

    private void OnEnable()
    {
        DailyQuestManager.OnRedeemDailyQuest += UpdateDailyQuest;

        UpdateDailyQuest();
    }

    private void OnDisable()
    {
        DailyQuestManager.OnRedeemDailyQuest -= UpdateDailyQuest;

        StopAllCoroutines();
    }

    private void UpdateDailyQuest()
    {
        var currentDailyQuest = dailyQuestManager.CurrentDailyQuest;

        // Each current quest needs a matching card in dailyQuestElements, in the same order; the
        // index is passed on for the description.
        for (int i = 0; i < currentDailyQuest.Count; i++)
        {
            dailyQuestElements[i].UpdateElement(currentDailyQuest[i], i);
        }

        CheckRemainingQuest();
    }

    private void CheckRemainingQuest()
    {
        // Only the Complete flag of the last quest decides whether the countdown text is shown.
        backText.gameObject.SetActive(dailyQuestManager.CurrentDailyQuest[dailyQuestManager.CurrentDailyQuest.Count -1].Complete);

        if(dailyQuestManager.CurrentDailyQuest[dailyQuestManager.CurrentDailyQuest.Count - 1].Complete == true)
            StartCoroutine(BackText());
    }

    private IEnumerator BackText()
    {
        // The target is the next local midnight: at 18:20 it is 00:00 the next day, 5h40m away.
        System.DateTime current = System.DateTime.Now;
        System.DateTime tomorrow = current.AddDays(1).Date;
        System.TimeSpan remainingTime = tomorrow - current;

        while(remainingTime.TotalSeconds > 0)
        {
            remainingTime = tomorrow - System.DateTime.Now;

            // TotalHours has a fraction and "00" rounds it, so it is cut to whole hours first: 5h40m
            // left shows "05".
            string time = ((int)remainingTime.TotalHours).ToString("00") + "<size=18>h</size> " + remainingTime.Minutes.ToString("00") + "<size=18>m</size>";
            backText.text = Localization.GetString(PlayerData.gameLanguage, "DailyQuest_Back").Replace("[X]", time);
            yield return new WaitForSeconds(1f);
        }

        // The text is hidden once the remaining time has run out.
        backText.gameObject.SetActive(false);
    }
}
