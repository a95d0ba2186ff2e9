// Stand-in for the project's PlayFabManager, the game's edge to its PlayFab server (not part of this
// source): an in-memory server. Init keeps the title id. A login by Facebook token or by this
// device's id answers onLoginSuccess with a player id, the same one again for the same token or
// device. UpdatePublicPlayerData stores the logged-in player's data by key, and GetPublicPlayerData
// answers onGetPlayerData with a player's stored records for the keys asked. A call before Init
// (with a title id) or, for the data calls, before a login answers onPlayFabError. Everything
// answers at once, within the call.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using PlayFab;
using PlayFab.ClientModels;

public static class PlayFabManager
{
    public static event Action<LoginResult> onLoginSuccess;
    public static event Action<GetUserDataResult> onGetPlayerData;
    public static event Action<PlayFabError> onPlayFabError;

    // Stored data by player id (made from the login, "title|facebook:token" or "title|device:id"),
    // then by key; a player id is here once its account exists.
    private static readonly Dictionary<string, Dictionary<string, string>> storedData = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>The title id given to Init; null before it.</summary>
    public static string TitleId { get; private set; }

    /// <summary>The player id of the last successful login; null before one.</summary>
    public static string LoggedInPlayFabId { get; private set; }

    /// <summary>The id LoginWithAndroidDeviceID logs in with.</summary>
    public static string DeviceId
    {
        get { return "device-" + Environment.MachineName; }
    }

    public static void Init(string titleId)
    {
        if (titleId != TitleId)
        {
            // Another title is another server: the session ends.
            LoggedInPlayFabId = null;
        }
        TitleId = titleId;
    }

    public static void LoginWithFacebook(string accessToken, bool createAccount)
    {
        if (string.IsNullOrEmpty(accessToken))
        {
            Fail("No Facebook access token.");
            return;
        }
        Login("facebook:" + accessToken, createAccount);
    }

    public static void LoginWithAndroidDeviceID()
    {
        Login("device:" + DeviceId, true);
    }

    public static void UpdatePublicPlayerData(Dictionary<string, string> data)
    {
        if (!IsReady())
        {
            return;
        }
        if (data == null)
        {
            Fail("No data to update.");
            return;
        }

        Dictionary<string, string> stored = storedData[LoggedInPlayFabId];
        foreach (KeyValuePair<string, string> pair in data)
        {
            stored[pair.Key] = pair.Value;
        }
    }

    public static void GetPublicPlayerData(List<string> keys, string playFabId)
    {
        if (!IsReady())
        {
            return;
        }
        Dictionary<string, string> stored;
        if (playFabId == null || !storedData.TryGetValue(playFabId, out stored))
        {
            Fail("Account not found: " + playFabId);
            return;
        }

        var records = new Dictionary<string, UserDataRecord>();
        foreach (KeyValuePair<string, string> pair in stored)
        {
            if (keys == null || keys.Contains(pair.Key))
            {
                records[pair.Key] = new UserDataRecord { Value = pair.Value };
            }
        }
        if (onGetPlayerData != null)
        {
            onGetPlayerData(new GetUserDataResult { Data = records });
        }
    }

    /// <summary>A copy of the data stored for a player (empty for an unknown player).</summary>
    public static Dictionary<string, string> ReadStoredData(string playFabId)
    {
        Dictionary<string, string> stored;
        if (playFabId != null && storedData.TryGetValue(playFabId, out stored))
        {
            return new Dictionary<string, string>(stored);
        }
        return new Dictionary<string, string>();
    }

    private static void Login(string login, bool createAccount)
    {
        if (string.IsNullOrEmpty(TitleId))
        {
            Fail("PlayFabManager.Init has not been given a title id.");
            return;
        }

        // Sixteen hex digits, the same for the same title and login.
        string playFabId = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(TitleId + "|" + login)), 0, 8);
        if (!storedData.ContainsKey(playFabId))
        {
            if (!createAccount)
            {
                Fail("Account not found.");
                return;
            }
            storedData[playFabId] = new Dictionary<string, string>();
        }

        LoggedInPlayFabId = playFabId;
        if (onLoginSuccess != null)
        {
            onLoginSuccess(new LoginResult { PlayFabId = playFabId });
        }
    }

    private static bool IsReady()
    {
        if (string.IsNullOrEmpty(TitleId))
        {
            Fail("PlayFabManager.Init has not been given a title id.");
            return false;
        }
        if (LoggedInPlayFabId == null)
        {
            Fail("Not logged in.");
            return false;
        }
        return true;
    }

    private static void Fail(string message)
    {
        if (onPlayFabError != null)
        {
            onPlayFabError(new PlayFabError { ErrorMessage = message });
        }
    }
}
