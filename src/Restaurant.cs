using UnityEngine;

/// <summary>
/// Shop button of one restaurant on the world map; it shows the locked or the open restaurant.
/// </summary>
public class Restaurant : MonoBehaviour
{
    [Header("Graphics")]
    [SerializeField] GameObject lockedRestaurant;
    [SerializeField] GameObject openRestaurant;

    Animator animator;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void InitRestaurant(bool unlocked)
    {
        lockedRestaurant.SetActive(!unlocked);
        openRestaurant.SetActive(unlocked);
    }

    /// <summary>
    /// Plays the unlock animation and opens the restaurant's first levels at once; the map scrolls
    /// to them after a short wait in WorldManager.
    /// </summary>
    public void UnlockRestaurant()
    {
        animator.SetTrigger("Unlock");
        InitRestaurant(true);

        WorldManager.Instance.InitUnlockLevels();
    }
}
