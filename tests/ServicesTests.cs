/*
 * Tests the account services from the title screen: Facebook login through LogIn, the reward it
 * pays, the cloud save kept under the PlayFab id that the login yields, and the reminders
 * scheduled when the app pauses. Host.Pause(true) is the step after which the tests read both the
 * cloud data and the scheduled notifications, and Host.Pause(false) empties the schedule.
 * FB.SetTestUser supplies the account a login uses; the test that logs in without one expects
 * nothing to change. Relaunch with another folder gives the new-device case an empty local save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Engine;
using Facebook.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Facebook login and reward, the cloud copy of the save, local notifications.</summary>
public class ServicesTests : GameTest
{
    /// <summary>The title's Facebook button, then the reward panel's login button; the photo arrives a frame later.</summary>
    static FacebookReward LogIn(InitScene title)
    {
        // The title's button opens the reward panel, and the panel's button starts the login; one
        // frame lets the photo arrive before callers assert.
        title.OnFacebookLogin();
        FacebookReward reward = Host.Get<GameObject>(title, "facebookReward").GetComponent<FacebookReward>();
        reward.OnLogin();
        Host.Frame();
        return reward;
    }

    static string TitleText(InitScene title) => Host.Get<TextMeshProUGUI>(title, "facebookText").text;

    [Fact]
    public void FacebookLoginPaysTheRewardFillsTheTitleAndSettingsLogsOut()
    {
        InitScene title = Title();
        // The reward is 25 rollers and 150 coins; the reward panel closes and the title shows the
        // name, the photo and the data panel.
        int rollers = PlayerData.totalRollers, coins = PlayerData.GetCoins();
        FB.SetTestUser("Ana Cook", "https://example.com/ana.png");
        FacebookReward reward = LogIn(title);

        Assert.True(PlayerData.facebookLogin);
        Assert.Equal(rollers + 25, PlayerData.totalRollers);
        Assert.Equal(coins + 150, PlayerData.GetCoins());
        Assert.False(reward.gameObject.activeSelf);
        Assert.StartsWith("Ana Cook\n", TitleText(title));
        Assert.NotNull(FacebookManager.Instance.FbPhoto);
        Assert.Same(FacebookManager.Instance.FbPhoto, Host.Get<Image>(title, "facebookImage").sprite);
        Assert.True(Host.Get<GameObject>(title, "facebookData").activeSelf);
        Assert.False(Host.Get<GameObject>(title, "loginFacebook").activeSelf);
        Assert.False(Host.Get<GameObject>(title, "facebookLoadingPanel").activeSelf);

        // Settings shows "LogOut" while logged in; pressing it logs out and switches to "Login",
        // and pressing it again opens the settings panel's own reward panel.
        SettingsPanel settings = Host.Add<SettingsPanel>("SettingsPanel");
        TextMeshProUGUI button = Host.Get<TextMeshProUGUI>(settings, "facebookText");
        Assert.Equal("LogOut", button.text);
        settings.OnFacebookButton();
        Assert.False(FB.IsLoggedIn);
        Assert.False(PlayerData.facebookLogin);
        Assert.Equal("Login", button.text);
        settings.OnFacebookButton();
        Assert.True(Host.Get<GameObject>(settings, "facebookReward").activeSelf);
    }

    [Fact]
    public void CancelledOrOfflineLoginsChangeNothingAndTheRewardIsPaidOnce()
    {
        InitScene title = Title();
        int rollers = PlayerData.totalRollers;
        // With no test user set, the login changes nothing and the reward panel stays open.
        FacebookReward reward = LogIn(title);
        Assert.False(PlayerData.facebookLogin);
        Assert.Equal(rollers, PlayerData.totalRollers);
        Assert.True(reward.gameObject.activeSelf);
        Assert.False(Host.Get<GameObject>(title, "facebookLoadingPanel").activeSelf);
        Assert.True(Host.Get<GameObject>(title, "loginFacebook").activeSelf);

        FB.SetTestUser("Ana Cook", null);
        // Offline, the reward panel's login shows noInternetPanel and does not sign in.
        Application.internetReachability = NetworkReachability.NotReachable;
        reward.OnLogin();
        Assert.True(Host.Get<GameObject>(reward, "noInternetPanel").activeSelf);
        Assert.False(FB.IsLoggedIn);

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // Logging in, out and in again pays the 25 rollers only once in total.
        LogIn(title);
        FB.LogOut();
        LogIn(title);
        Assert.Equal(rollers + 25, PlayerData.totalRollers);
        Host.Quit();

        // A returning player is signed in again at start, with no second reward.
        Relaunch();
        FB.SetTestUser("Ana Cook", null);
        title = Title();
        Host.Frame();
        Assert.True(FB.IsLoggedIn);
        Assert.StartsWith("Ana Cook\n", TitleText(title));
        Assert.Equal(rollers + 25, PlayerData.totalRollers);
    }

    [Fact]
    public void TheSaveGoesToTheCloudAfterAFacebookLoginAndACloudSaveAheadReplacesTheLocalOne()
    {
        InitScene title = Title();
        FB.SetTestUser("Ana Cook", null);
        LogIn(title);
        // The login yields a PlayFab id, stored in both places and shown at the end of the title
        // text.
        string id = PlayFabLoginHandler.Instance.PlayFabId;
        Assert.NotNull(id);
        Assert.Equal(id, PlayFabManager.LoggedInPlayFabId);
        Assert.EndsWith("u: " + id + "</size>", TitleText(title));

        PlayerData.SetLastLevelUnlock(6);
        PlayerData.totalRollers = 77;
        // Pausing uploads the save: the Player entry's tr reads 77 and the World entry's first llu
        // reads 6.
        Host.Pause(true);
        Dictionary<string, string> cloud = PlayFabManager.ReadStoredData(id);
        Assert.Equal(77, JsonUtility.FromJson<SerializablePlayerData>(cloud["Player"]).tr);
        Assert.Equal(6, JsonUtility.FromJson<SerializableWorldData>(cloud["World"]).w[0].llu);

        // A new device; the server keeps the account and its data.
        string token = AccessToken.CurrentAccessToken.TokenString, titleId = PlayFabManager.TitleId;
        // A new folder means an empty local save; the account and its cloud data are recreated on
        // the server before the title loads, and logging in then replaces level 0 with 6 and
        // rollers with 77.
        Relaunch(Path.Combine(saveFolder, "new device"));
        PlayFabManager.Init(titleId);
        PlayFabManager.LoginWithFacebook(token, true);
        PlayFabManager.UpdatePublicPlayerData(cloud);
        FB.SetTestUser("Ana Cook", null);
        title = Title();
        Assert.Equal(0, PlayerData.GetLastLevelUnlock());
        LogIn(title);
        Assert.Equal(6, PlayerData.GetLastLevelUnlock());
        Assert.Equal(77, PlayerData.totalRollers);
    }

    [Fact]
    public void TheCloudSaveWinsOnlyWhenItIsFurtherAheadAndStopsAtLogOut()
    {
        FB.SetTestUser("Ana Cook", null);
        LogIn(Title());
        // The cloud holds level 4; a local 6 is ahead and stays, and a local 2 is behind and is
        // replaced by 4.
        PlayerData.SetLastLevelUnlock(4);
        Host.Pause(true);

        PlayerData.SetLastLevelUnlock(6);
        FacebookManager.Instance.OnLogin();
        Host.Frame();
        Assert.Equal(6, PlayerData.GetLastLevelUnlock());

        PlayerData.SetLastLevelUnlock(2);
        FacebookManager.Instance.OnLogin();
        Host.Frame();
        Assert.Equal(4, PlayerData.GetLastLevelUnlock());

        // A later world wins whatever the level.
        PlayerData.currentWorld = 1;
        // A second world is uploaded and then removed locally with level 9 in world 0; the cloud
        // still wins, restoring two unlocked worlds and current world 1 while world 0 keeps 4.
        PlayerData.InitWorldSpain();
        Host.Pause(true);
        PlayerData.currentWorld = 0;
        PlayerData.GetWorld().RemoveAt(1);
        PlayerData.SetLastLevelUnlock(9);
        FacebookManager.Instance.OnLogin();
        Host.Frame();
        Assert.Equal(2, PlayerData.GetLastWorldUnlock());
        Assert.Equal(1, PlayerData.currentWorld);
        Assert.Equal(4, PlayerData.GetLastLevelUnlock(0));

        // Logged out, the save stays on the device.
        Host.Add<SettingsPanel>("SettingsPanel").OnFacebookButton();
        // After logging out, pausing no longer uploads, so the cloud's tr stays different from 3.
        PlayerData.totalRollers = 3;
        Host.Pause(true);
        Assert.NotEqual(3, JsonUtility.FromJson<SerializablePlayerData>(PlayFabManager.ReadStoredData(PlayFabManager.LoggedInPlayFabId)["Player"]).tr);
    }

    /// <summary>
    /// Due times are compared within ±5 s to allow for the time that passes during the test.
    /// </summary>
    static void Due(DateTime expectedUtc, ScheduledNotification notification) => Assert.InRange((notification.DueUtc - expectedUtc).TotalSeconds, -5, 5);

    /// <summary>
    /// Single throws unless exactly one scheduled message matches.
    /// </summary>
    static ScheduledNotification Scheduled(string message) => NotificationManager.Scheduled.Single(n => n.Params.Message == message);

    [Fact]
    public void PausingSchedulesTheRemindersAndResumingCancelsThem()
    {
        Title();
        // Three hearts with two refills pending; the later one, 50 minutes away, sets when the
        // lives-full reminder is due.
        DateTime full = DateTime.UtcNow.AddMinutes(50);
        PlayerData.SetCurrentHearts(3);
        PlayerData.heartTimeStamps.AddRange(new[] { DateTime.UtcNow.AddMinutes(20), full });
        // shotReward is stored as local time, from DateTime.Now.
        PlayerData.shotReward = DateTime.Now.AddHours(5).ToBinary();
        Host.Pause(true);

        // Five reminders are expected, and exactly one of them repeats, once a day, first due a
        // day from now.
        Assert.Equal(5, NotificationManager.Scheduled.Count);
        Due(full, Scheduled("Your lives are full again. Let's cook!"));
        Due(DateTime.UtcNow.AddHours(5), Scheduled("Your cocktails are ready. Come and collect them!"));
        Due(DateTime.UtcNow.AddDays(1), Scheduled("Your daily reward is ready!"));
        // UtcNow.Date plus one day plus 23h55m is 23:55 UTC tomorrow.
        Due(DateTime.UtcNow.Date.AddDays(1).AddHours(23).AddMinutes(55), Scheduled("Don't let your daily reward slip away!"));
        ScheduledNotification daily = NotificationManager.Scheduled.Single(n => n.Params.Repeat);
        Assert.Equal(TimeSpan.FromDays(1), daily.Params.RepeatInterval);
        Due(DateTime.UtcNow.AddDays(1), daily);

        Host.Pause(false);
        Assert.Empty(NotificationManager.Scheduled);
    }

    [Fact]
    public void RemindersFollowTheHeartsThePresentAndTheStarsStillMissing()
    {
        Title();
        Host.Pause(true);
        // With nothing pending, three reminders are scheduled.
        Assert.Equal(3, NotificationManager.Scheduled.Count);
        Host.Pause(false);

        // At 8 stars a reminder due in 12 hours says 2 are left; at 9 it says 1; at 10 the extra
        // reminder is gone and the count is back to 3.
        PlayerData.AddStars(8);
        Host.Pause(true);
        Due(DateTime.UtcNow.AddHours(12), Scheduled("Only 2 stars left to unlock a new restaurant!"));
        Host.Pause(false);
        PlayerData.AddStars(1);
        Host.Pause(true);
        Scheduled("Only 1 star left to unlock a new restaurant!");
        Host.Pause(false);
        PlayerData.AddStars(1);
        Host.Pause(true);
        Assert.Equal(3, NotificationManager.Scheduled.Count);
        Host.Pause(false);

        // The present's time is kept in local time, as Present sets it.
        string zone = Environment.GetEnvironmentVariable("TZ");
        try
        {
            Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
            TimeZoneInfo.ClearCachedData();
            PlayerData.shotReward = DateTime.Now.AddHours(5).ToBinary();
            Host.Pause(true);
            Due(DateTime.UtcNow.AddHours(5), Scheduled("Your cocktails are ready. Come and collect them!"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
