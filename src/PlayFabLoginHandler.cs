/*
 * Signs the player into PlayFab, using the Facebook token when Facebook reports a login and the
 * Android device id otherwise. It then merges saved cloud progress. Handlers registered in
 * OnEnable carry the flow: a successful login stores the PlayFab id, then either fetches the
 * "Player" and "World" data or reports the login at once. Cloud data is applied only when it is
 * ahead of local progress, and OnPlayFabLogin then fires with the id.
 */
using Facebook.Unity;
using PlayFab.ClientModels;
using System.Collections.Generic;
using System;
using UnityEngine;
using PlayFab;

public class PlayFabLoginHandler : MonoBehaviour {

    [SerializeField]
    private string titleId;
    public static PlayFabLoginHandler Instance;

    private string playFabId;
    internal string PlayFabId
    {
        get { return playFabId; }
    }

    private FacebookManager facebookManager;

    private void Awake()
    {
        // Each new component overwrites Instance, so the last one to wake is the one used.
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        facebookManager = FacebookManager.Instance;

        PlayFabManager.Init(titleId);
	}

    private void OnEnable()
    {
        PlayFabManager.onLoginSuccess += OnLoginSuccess;
        PlayFabManager.onGetPlayerData += OnGetPlayerData;
        PlayFabManager.onPlayFabError += OnLoginError;

        FacebookManager.OnFacebookLogin += OnFacebookLogin;
    }

    private void OnDisable()
    {
        PlayFabManager.onLoginSuccess -= OnLoginSuccess;
        PlayFabManager.onPlayFabError -= OnLoginError;
        PlayFabManager.onGetPlayerData -= OnGetPlayerData;

        FacebookManager.OnFacebookLogin -= OnFacebookLogin;
    }

    internal void GetDataFromCloud()
    {
        PlayFabManager.GetPublicPlayerData(new List<string> { "Player", "World"}, playFabId);
    }

    private void OnFacebookAccountLinked(LinkFacebookAccountResult result)
    {
        OnPlayFabLogin(playFabId);
    }

    private void OnLoginSuccess(LoginResult result)
    {
        // Only a Facebook-logged-in player loads cloud data. A device-id login reports success
        // immediately without fetching anything.
        playFabId = result.PlayFabId;
        if (FB.IsLoggedIn == true)
            GetDataFromCloud();
        else
            OnPlayFabLogin(playFabId);
    }

    private void OnGetPlayerData(GetUserDataResult result)
    {
        // "World" is assumed to exist whenever "Player" does.
        if (result.Data.ContainsKey("Player"))
        {
            SerializablePlayerData serializablePlayer = JsonUtility.FromJson<SerializablePlayerData>(result.Data["Player"].Value);
            SerializableWorldData serializableWorld = JsonUtility.FromJson<SerializableWorldData>(result.Data["World"].Value);

            // Cloud data replaces local data when cw is above GetLastWorldUnlock() - 1. It also
            // does so when cw is equal to that value and llu for that entry exceeds the local last
            // level. For example, with a local last world unlock of 2, a cw of 2 wins outright,
            // while a cw of 1 must also have the higher llu.
            if (serializableWorld.cw > PlayerData.GetLastWorldUnlock() - 1)
            {
                serializablePlayer.Deserialize();
                serializableWorld.Deserialize();
            }
            else if (serializableWorld.cw == PlayerData.GetLastWorldUnlock() - 1 && serializableWorld.w[serializableWorld.cw].llu > PlayerData.GetLastLevelUnlock(PlayerData.GetLastWorldUnlock() - 1))
            {
                serializablePlayer.Deserialize();
                serializableWorld.Deserialize();
            }
        }
        // This fires whether or not cloud data was applied, and also when no "Player" key exists.
        OnPlayFabLogin(playFabId);
    }

    private void OnLoginError(PlayFabError error)
    {
        // Any PlayFab error reported through this handler, not only a login failure, raises
        // OnPlayFabError.
        OnPlayFabError();
    }


    private void OnFacebookLogin()
    {
        if (FB.IsLoggedIn == true)
        {
            Debug.Log("PlayFabLogin with Facebook token");
            // The Facebook access token string is passed to PlayFab together with a true flag.
            PlayFabManager.LoginWithFacebook(facebookManager.CurrentAccessToken.TokenString, true);

            Debug.Log("Login to Playfab with Facebook");
        }
        else
        {
            PlayFabManager.LoginWithAndroidDeviceID();
        }
    }

    /// <summary>
    /// These are public static delegates with empty defaults, so invoking them without listeners
    /// does not throw. Any class can also assign them outright.
    /// </summary>
    public static Action<string> OnPlayFabLogin = (a) => { };
    public static Action OnPlayFabError = () => { };
}
