/*
 * Sets up a row of grills of one type from the player's grill level, and fills the first free
 * grill when the meat is touched. The level sets how many grills stay shown, and level minus one
 * picks the cook and overcook times from the upgrade tables. Level zero hides the whole holder.
 */
using UnityEngine;

public class GrillHolder : MonoBehaviour
{
    [SerializeField]
    private GrillType grillType;

    [SerializeField]
    private Animator meat;
    [SerializeField]
    private Grill[] grillHolder;

    private float cookTime;
    private float overcookTime;

    private int maxGrill;
    private GameController gameController;

    private void Start()
    {
        gameController = GameController.Instance;
        BurgerUpgradesSO upgrades = (BurgerUpgradesSO) gameController.CurrentUpgrades;

        switch (grillType)
        {
            case GrillType.Burger:
                maxGrill = PlayerData.burgerGrillLevel;
                // Returns before the tables are indexed, so level zero never reads index minus
                // one.
                if(maxGrill == 0)
                {
                    gameObject.SetActive(false);
                    return;
                }
                // Levels start at 1, so level 2 reads index 1 of each table.
                cookTime = upgrades.CookTimeBurgerGrill[PlayerData.burgerGrillLevel - 1];
                overcookTime = upgrades.OvercookTimeBurgerGrill[PlayerData.burgerGrillLevel - 1];
                break;

            case GrillType.Hotdog:
                maxGrill = PlayerData.hotdogGrillLevel;
                if (maxGrill == 0)
                {
                    gameObject.SetActive(false);
                    return;
                }
                cookTime = upgrades.CookTimeHotdogGrill[PlayerData.hotdogGrillLevel - 1];
                overcookTime = upgrades.OvercookTimeHotdogGrill[PlayerData.hotdogGrillLevel - 1];
                if(!PlayerData.burgerHotdogMeatUnlock)
                {
                    meat.SetTrigger("FirstTime");
                    PlayerData.burgerHotdogMeatUnlock = true;
                }
                break;
        }
        InitGrill();
    }

    private void InitGrill()
    {
        // Example: level 2 with four grills configures grills 0 and 1 and hides grills 2 and 3.
        for (int i = 0; i < maxGrill; i++)
        {
            grillHolder[i].CookTime = cookTime;
            grillHolder[i].OvercookTime = overcookTime;
            grillHolder[i].GrillType = grillType;
        }

        for (int i = maxGrill; i < grillHolder.Length; i++)
        {
            grillHolder[i].gameObject.SetActive(false);
        }
    }

    private bool EnableGrill()
    {
        foreach (Grill grill in grillHolder)
        {
            // Hidden grills are skipped, and the first shown grill that is not in use gets the
            // food.
            if (grill.gameObject.activeInHierarchy)
            {
                if (grill.Enable == false)
                {
                    grill.EnableFood();
                    return true;
                }
            }
        }

        return false;
    }

    public void OnMeatTouch()
    {
        // When every shown grill is busy, the meat plays its Click animation instead.
        if (!EnableGrill())
        {
            meat.SetTrigger("Click");
        }
    }
}
