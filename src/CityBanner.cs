/*
 * Shows one city's progress on the world map from saved player data as stars, a chef-hat sprite
 * and a levels text. Start hides every star, then fills them in only when the save holds a world
 * at cityIndex.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CityBanner : MonoBehaviour
{
    [SerializeField]
    private int cityIndex;
    [SerializeField]
    private TextMeshProUGUI levelsText;
    [SerializeField]
    private Image chefHat;
    [SerializeField]
    private Sprite[] hatLevels;
    [SerializeField]
    private GameObject[] stars;


    void Start()
    {
        for(int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(false);
        }

        if (PlayerData.GetWorld().Count > cityIndex)
        {
            UpdateBanner();

        }else
        {
            levelsText.text = "0/120";
            chefHat.gameObject.SetActive(false);

        }
    }

    private void UpdateBanner()
    {
        PlayerData.World world = PlayerData.GetWorld()[cityIndex];
        int maxHat = 0;
        int maxHatIndex = 0;

        // Bucket i counts levels whose levelDifficulty is i+2; difficulties below 2 are not
        // counted.
        int[] levelsHat = new int[4];

        for (int i = 0; i < world.levels.Count; i++)
        {
            if(world.levels[i].levelDifficulty - 2 >= 0)
            {
                levelsHat[world.levels[i].levelDifficulty - 2]++;
            }
        }

        // Each bucket becomes the number of levels at that tier or above. For example, three
        // levels at difficulty 2 and seven at 3 give 10 then 7, so the loop stops at index 1,
        // giving one star, hatLevels[0] and the text 7/10.
        for (int i = 0; i < levelsHat.Length; i++)
        {
            int aux = 0;
            for (int j = i + 1; j < levelsHat.Length; j++)
            {
                aux += levelsHat[j];
            }

            levelsHat[i] += aux;

            // An empty world never matches, which leaves zero stars, the hat hidden and the text
            // 0/0.
            if(levelsHat[i] < world.levels.Count || (i == levelsHat.Length - 1 && world.levels.Count > 0))
            {
                maxHatIndex = i;
                maxHat = levelsHat[i];
                break;
            }
        }
        for (int i = 0; i < maxHatIndex; i++)
        {
            stars[i].SetActive(true);
        }

        if (maxHatIndex - 1 >= 0)
        {
            chefHat.sprite = hatLevels[maxHatIndex - 1];
        }else
        {
            chefHat.gameObject.SetActive(false);

        }


        if (maxHatIndex == 3)
        {
            levelsText.text = world.levels.Count + "/" + world.levels.Count;
        }
        else
        {
            levelsText.text = maxHat + "/" + world.levels.Count;
        }
    }
}
