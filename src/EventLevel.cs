/*
 * Sets up one event level button from the saved difficulty. It shows only the visual at that
 * index, hides the label at difficulty 0 and hides the present at difficulty 2.
 */
using TMPro;
using UnityEngine;

public class EventLevel : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI levelText;
    [SerializeField] GameObject present;
    [SerializeField] GameObject[] levels;

    public void InitButton(int levelIndex)
    {
        int level = PlayerData.currentEvent.eventLevels[levelIndex].levelDifficulty;

        foreach (var x in levels) x.SetActive(false);  
        levels[level].SetActive(levels.Length!=0);
        levelText.gameObject.SetActive(level != 0);
        if (present != null) present.SetActive(level != 2);
    }
}
