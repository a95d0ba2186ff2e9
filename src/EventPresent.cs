/*
 * Toggles a pop-up on each click; the pop-up starts hidden every time this is enabled.
 */
using UnityEngine;

public class EventPresent : MonoBehaviour
{
    [SerializeField] GameObject popUp;

    private void OnEnable()
    {
        popUp.SetActive(false);
    }

    public void OnClickPresent()
    {
        popUp.SetActive(!popUp.activeInHierarchy);
    }
}
