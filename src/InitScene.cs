/*
 * Drives the title screen. Start plays its music, shows the build version and picks between the
 * Facebook login button and the profile block from FB.IsLoggedIn. Static events from
 * FacebookManager and PlayFabLoginHandler, subscribed only while enabled, toggle the login loading
 * panel and fill the profile once PlayFab login reports an id. OnInitGame picks the world scene
 * for PlayerData.currentWorld, or a fixed first-session scene and data, and hands it to the
 * loading panel once.
 */
using UnityEngine;
using TMPro;
using Facebook.Unity;
using UnityEngine.UI;

public class InitScene : MonoBehaviour {

    [Header ("GameData")]
    [SerializeField] private TextMeshProUGUI gameData;

    [Header ("First Session")]
    [SerializeField] private string firstSessionScene;
    [SerializeField] private LevelSO firstSessionLevel;
    [SerializeField] private MenuSO firstSessionMenu;
    [SerializeField] private UpgradesSO firstSessionUpgrades;

    [Header ("Facebook")]
    [SerializeField] private GameObject facebookReward;
    [SerializeField] private GameObject facebookLoadingPanel;
    [SerializeField] private GameObject loginFacebook;

    [Space]

    [SerializeField] private GameObject facebookData;
    [SerializeField] private Image facebookImage;
    [SerializeField] private TextMeshProUGUI facebookText;

    [Header ("Loading")]
    [SerializeField] private LoadingPanel loadingScreen;

    [Header ("Audio")]
    [SerializeField] private AudioClip initSceneMusic;
    [SerializeField] private AudioClip clickSound;

    /// <summary>
    /// Set by the first OnInitGame call so later clicks don't start a second load; nothing here
    /// resets it.
    /// </summary>
    private bool loadingScene;
    private AudioManager audioManager;
    private GameController gameController;
    private FacebookManager facebookManager;

    private void Start () {

        audioManager = AudioManager.Instance;
        audioManager.PlayMusic (initSceneMusic);

        loadingScreen.gameObject.SetActive (false);

        loginFacebook.SetActive (!FB.IsLoggedIn);
        facebookData.SetActive (FB.IsLoggedIn);

        gameData.text = "v: " + Application.version;
    }

    private void OnEnable () {
        FacebookManager.OnStartFacebookLogin += OnStartFacebookLogin;
        FacebookManager.OnCancelFacebookLogin += OnCancelFacebookLogin;
        PlayFabLoginHandler.OnPlayFabLogin += OnFacebookLogged;
    }

    private void OnDisable () {
        FacebookManager.OnStartFacebookLogin -= OnStartFacebookLogin;
        FacebookManager.OnCancelFacebookLogin -= OnCancelFacebookLogin;
        PlayFabLoginHandler.OnPlayFabLogin -= OnFacebookLogged;
    }

    private void OnStartFacebookLogin () {
        facebookLoadingPanel.SetActive (true);
    }

    private void OnCancelFacebookLogin () {
        facebookLoadingPanel.SetActive (false);
    }

    /// <summary>
    /// Reads photo and name from the FacebookManager singleton, so it relies on that object already
    /// holding them when PlayFab login fires; the id goes on a smaller second line after "u: ".
    /// </summary>
    private void OnFacebookLogged (string playFabId) {

        facebookManager = FacebookManager.Instance;

        loginFacebook.SetActive (!FB.IsLoggedIn);
        facebookData.SetActive (FB.IsLoggedIn);
        facebookLoadingPanel.SetActive (!FB.IsLoggedIn);

        facebookImage.sprite = facebookManager.FbPhoto;
        facebookText.text = facebookManager.FbName + "\n<size=24>u: " + playFabId + "</size>";
    }

    public void OnInitGame () {

        gameController = GameController.Instance;

        audioManager.PlayUiClip (clickSound);
        var sceneName = gameController.WorldScenes[PlayerData.currentWorld];

        // First session overrides the world scene with the configured level, menu and upgrades, so
        // firstSessionScene is loaded whatever currentWorld holds.
        if (PlayerData.firstSession) {
            gameController.CurrentLevel = firstSessionLevel;
            gameController.CurrentMenu = firstSessionMenu;
            gameController.CurrentUpgrades = firstSessionUpgrades;
            sceneName = firstSessionScene;
        }

        if (!loadingScene) {
            loadingScene = true;
            loadingScreen.gameObject.SetActive (true);
            loadingScreen.LoadScene (sceneName);
        }
    }

    public void OnFacebookLogin () {
        audioManager.PlayUiClip (clickSound);
        facebookReward.SetActive (true);
    }
}
