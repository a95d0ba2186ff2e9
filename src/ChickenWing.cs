/*
 * Keeps one chicken wing slot showing a plain or sauced wing, with chickenWingType and the sprite
 * always changed together. AddSauce switches both to sauced. Selling spawns a flying copy that
 * matches the type, then resets the slot to plain and hides it, as RemoveWing does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChickenWing : Product
{
    [SerializeField]
    private Sprite normalImage;
    [SerializeField]
    private Sprite sauceImage;

    [SerializeField]
    private GameObject chickenWingPrefab;
    [SerializeField]
    private GameObject chickenWingSaucePrefab;

    private ChickenWingType chickenWingType;

    private Image wingImage;
    private Animator animator;

    public ChickenWingType ChickenWingType
    {
        get
        {
            return chickenWingType;
        }
    }

    private void Start()
    {
        wingImage = GetComponent<Image>();
        animator = GetComponent<Animator>();

        productType = ProductType.ChickenWings;
    }

    public void AddSauce()
    {
        wingImage.sprite = sauceImage;
        chickenWingType = ChickenWingType.Sauce;
        animator.SetTrigger("AddElement");
    }

    public void RemoveWing()
    {
        wingImage.sprite = normalImage;
        chickenWingType = ChickenWingType.Normal;
        gameObject.SetActive(false);
    }

    public void SellChickenWing(Client client)
    {
        GameObject flyChickenWing;

        switch (chickenWingType)
        {
            case ChickenWingType.Normal:
                flyChickenWing = Instantiate(chickenWingPrefab, transform.position, Quaternion.identity, transform.parent);
                break;

            // Sauce, and any other type that is not Normal, takes the sauced prefab.
            default:
                flyChickenWing = Instantiate(chickenWingSaucePrefab, transform.position, Quaternion.identity, transform.parent);
                break;
        }

        flyChickenWing.GetComponent<MoveChickenWing>().InitMoveChickenWing(client.GetMenuPosition());

        // The reset comes after the spawn, so the flying copy keeps the sauced look while the slot
        // goes back to plain and hidden for reuse.
        wingImage.sprite = normalImage;
        chickenWingType = ChickenWingType.Normal;
        gameObject.SetActive(false);
    }
}
