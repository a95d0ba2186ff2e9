using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
///  Manage the FacebookReward move.
/// </summary>
public class FacebookReward : Panel
{
    /// <summary>
    ///  No internet panel to inform the user that cannot login right now.
    /// </summary>
    [SerializeField] private GameObject noInternetPanel;

    /// FacebookManager.
    private FacebookManager facebookManager;

    /// <summary>
    ///  Set the objects that are not in Start() and get manager references.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        facebookManager = FacebookManager.Instance;
    }

    /// <summary>
    ///  Subscribe to the event OnFacebookLogin.
    /// </summary>
    private void OnEnable()
    {
        FacebookManager.OnFacebookLogin += OnFacebookLogin;
    }

    /// <summary>
    ///  Unsubscribe to the event OnFacebookLogin.
    /// </summary>
    private void OnDisable()
    {
        FacebookManager.OnFacebookLogin -= OnFacebookLogin;
    }

    /// <summary>
    ///  Login button Onclick method.
    /// </summary>
    public void OnLogin()
    {
        // Offline, the login is not attempted and only the notice panel is shown.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            noInternetPanel.SetActive(true);
        }
        else
        {
            facebookManager.OnLogin();
        }
    }

    /// <summary>
    ///  Facebook login success method.
    /// </summary>
    private void OnFacebookLogin()
    {
        OnDisablePanel();
        // After login from a world scene, scene 0 is reloaded; in other scenes the panel only
        // closes.
        if (GameController.Instance.WorldScenes.Contains(SceneManager.GetActiveScene().name))
        {
            SceneManager.LoadScene(0);
        }
    }
}
