/*
 * Owns the Facebook SDK lifecycle and login for a single persistent instance. Awake and each
 * resume initialise the SDK if needed and activate the app. After initialisation, a login saved in
 * PlayerData triggers either a direct data fetch or a new login prompt. A successful login grants
 * a one-time reward and then requests the user's name and profile picture. The picture is
 * downloaded into a sprite before OnFacebookLogin is raised, while FbName comes from a separate
 * request with no fixed completion order.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FacebookManager : MonoBehaviour
{
    #region FIELDS
    private AccessToken currentAccessToken;
    private string fbName;
    private Sprite fbPhoto;
    #endregion

    #region PROPERTIES
    internal AccessToken CurrentAccessToken => AccessToken.CurrentAccessToken;
    internal string FbName => fbName;
    internal Sprite FbPhoto => fbPhoto;
    #endregion

    #region EVENTS
    /// <summary>
    /// Initialised with empty delegates so raising an event with no subscribers does not throw.
    /// </summary>
    public static event Action OnStartFacebookLogin = delegate { };
    public static event Action OnFacebookLogin = delegate { };
    public static event Action OnCancelFacebookLogin = delegate { };
    public static event Action OnSessionFinish = delegate { };
    #endregion

    internal static FacebookManager Instance;

    #region UNITY_CALLS
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            // While the SDK is uninitialised, ActivateApp is called only from inside the init
            // callback, after OnInitComplete.
            if (!FB.IsInitialized)
            {
                FB.Init(() =>
                {
                    OnInitComplete();
                    FB.ActivateApp();
                });
            }
            else
            {
                FB.ActivateApp();
            }
        }
        else
            Destroy(gameObject);

        DontDestroyOnLoad(this);
    }

    private void OnApplicationPause(bool pause)
    {
        if(!pause)
        {
            if (!FB.IsInitialized)
            {
                FB.Init(() =>
                {
                    OnInitComplete();
                    FB.ActivateApp();
                });
            }
            else
            {
                FB.ActivateApp();
            }

            // Raised on every resume and again on quit, so listeners must gate themselves if they
            // want a single report.
            OnSessionFinish();
        }
    }

    private void OnApplicationQuit()
    {
        OnSessionFinish();
    }
    #endregion

    #region PUBLIC_METHODS
    public void OnLogin()
    {
        OnStartFacebookLogin();

        var permissions = new List<string> { "public_profile" };
        FB.LogInWithReadPermissions(permissions, AuthCallback);      
    }
    #endregion

    #region PRIVATE_METHODS
    private void AuthCallback(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            PlayerData.facebookLogin = true;
            // The facebookReward flag limits the reward of 25 rollers and 150 coins to the first
            // successful login.
            if (!PlayerData.facebookReward)
            {
                PlayerData.facebookReward = true;
                PlayerData.totalRollers += 25;
                PlayerData.AddCoins(150);
            }

            // Two independent Graph requests, with no fixed order in which they complete.
            FB.API("me?fields=name", HttpMethod.GET, GetFacebookData);
            FB.API("/me/picture?redirect=false&width=128&height=128", HttpMethod.GET, ProfilePhotoCallback);
        }
        else
        {
            Debug.Log("User cancelled login");
            OnCancelFacebookLogin();
        }
    }

    private void GetFacebookData(IGraphResult result)
    {
        var dictionary = result.ResultDictionary;
        fbName = dictionary["name"].ToString();
    }

    private void ProfilePhotoCallback(IGraphResult result)
    {
        if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
        {
            var dictionary = result.ResultDictionary;
            const string pictureUrlString = "url";
            // With redirect=false the picture request returns JSON, and the image address is read
            // from data.url.
            IDictionary data = dictionary["data"] as IDictionary;
            string url = data[pictureUrlString] as string;

            StartCoroutine(FetchProfilePic(url));
        }
    }

    private IEnumerator FetchProfilePic(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        // The rect covers the whole downloaded texture, and the pivot (0,0) is the bottom-left
        // corner.
        fbPhoto = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2());

        OnFacebookLogin();
    }

    private void OnInitComplete()
    {
        // Reconnects only when a previous login was saved and the network is reachable.
        if (PlayerData.facebookLogin && Application.internetReachability != NetworkReachability.NotReachable)
        {
            OnStartFacebookLogin();

            if (FB.IsLoggedIn)
            {
                FB.API("me?fields=name", HttpMethod.GET, GetFacebookData);
                FB.API("me/picture?redirect=false&width=128&height=128", HttpMethod.GET, ProfilePhotoCallback);
            }
            else
            {
                var permissions = new List<string> { "public_profile" };
                FB.LogInWithReadPermissions(permissions, AuthCallback);
            }
        }
    }
    #endregion
}
