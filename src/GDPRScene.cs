/*
 * Shows the consent screen on first run and moves on to the splash scene through the loading
 * panel, either at once in Awake when a "Player" save already exists or after the accept button is
 * pressed.
 */
using UnityEngine;
using BayatGames.SaveGameFree;

public class GDPRScene : MonoBehaviour {

    [SerializeField] private string gdprURL;

    [Space]

    [SerializeField] private GameObject gdprPanel;
    [SerializeField] private Animator okButton;
    [SerializeField] private LoadingPanel loadingScreen;
    [SerializeField] private string splashScreen = "SplashScreen";

    private void Awake () {
        if (SaveGame.Exists ("Player")) {
            loadingScreen.gameObject.SetActive (true);
            loadingScreen.LoadScene (splashScreen);
        }
    }

    public void OnAcceptTerms () {
        okButton.SetTrigger ("Click");
        loadingScreen.gameObject.SetActive (true);
        loadingScreen.LoadScene (splashScreen);
    }

    public void OnClickURL () {
        Application.OpenURL (gdprURL);
    }
}
