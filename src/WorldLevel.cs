/*
 * Sets up one world-map level button from the saved levelDifficulty of its index. At 0 the button
 * is not interactable and the number is hidden. At 1 the button is marked as the current level.
 * Above 1 the number uses the complete material. Awake hides every levels entry, so InitButton
 * only needs to show one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WorldLevel : MonoBehaviour
{
    [Header("Text")]
    [SerializeField] TextMeshProUGUI levelText;

    [SerializeField] Material uncompleteMaterial;
    [SerializeField] Material completeMaterial;

    [Header("Levels")] [SerializeField] GameObject star;
    [Space] [SerializeField] GameObject[] levels;

    [Header("Graphics")] [SerializeField] Image starImage;
    [SerializeField] Sprite coinSprite;

    WorldManager worldManager;
    WorldInterfaceManager worldInterfaceManager;

    Button button;
    Animator animator;

    void Awake()
    {
        button = GetComponent<Button>();
        animator = GetComponent<Animator>();

        foreach (var level in levels)
        {
            level.SetActive(false);
        }
    }

    public void InitButton(int levelIndex)
    {
        int levelDifficult = PlayerData.GetLevel(levelIndex).levelDifficulty;

        worldManager = WorldManager.Instance;
        worldInterfaceManager = WorldInterfaceManager.Instance;

        levelText.text = (levelIndex + 1).ToString();

        // Shows the levels entry whose index equals the stored value.
        levels[levelDifficult].SetActive((levels.Length != 0));
        levelText.gameObject.SetActive(levelDifficult != 0 );

        if (levelDifficult <= 1)
        {
            levelText.fontMaterial = uncompleteMaterial;
        }
        else
        {
            levelText.fontMaterial = completeMaterial;
        }

        animator.SetBool("CurrentLevel", levelDifficult == 1);
        button.interactable = levelDifficult > 0;

        // Listeners are added, not replaced, so calling InitButton twice on one button registers
        // each handler twice.
        button.onClick.AddListener(() => worldInterfaceManager.OnClickLevel(levelIndex));
        button.onClick.AddListener(() => OnClickLevel());

        // Shows the star for an unlocked level whose value minus 1 is at most the world's
        // threshold for it. E.g. value 3 with threshold 2 shows it. Value 5 always shows it, with
        // the coin sprite.
        star.SetActive(levelDifficult != 0 && levelDifficult - 1 <= worldManager.GetDifficultyStar(levelIndex));

        if (levelDifficult == 5)
        {
            star.SetActive(true);
            starImage.sprite = coinSprite;
        }
    }

    void OnClickLevel()
    {
        animator.SetTrigger("Click");
    }
}
