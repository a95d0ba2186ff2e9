/*
 * Schedules local Android reminder notifications when the app goes to the background, and cancels
 * all pending ones when it resumes or when the first instance wakes. Each reminder takes a UTC
 * target time, either from PlayerData or from the current clock, along with a localized text. It
 * passes both to AddNotification or AddNotificationRepeat, which turn the target into a delay and
 * drop targets that are not in the future. While enabled, the component also subscribes to
 * Firebase messaging events, whose handlers are empty.
 */
using Assets.SimpleAndroidNotifications;
using Firebase.Messaging;
using System;
using UnityEngine;

public class NotificationController : MonoBehaviour {
    public static NotificationController Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            // Reminders scheduled in an earlier session are cleared so they do not fire while the
            // game is running.
            NotificationManager.CancelAll();

        }
        else
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this);
    }

    private void OnEnable()
    {
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
    }

    private void OnDisable()
    {
        FirebaseMessaging.TokenReceived -= OnTokenReceived;
        FirebaseMessaging.MessageReceived -= OnMessageReceived;
    }

    private void OnApplicationPause(bool pause)
    {
        // A value of true means the app is going to the background. A value of false means it has
        // returned, so everything scheduled is cancelled.
        if (pause == true)
        {
            PresentNotification();
            HeartNotification();
            DailyRewardNotification();
            DailyRewardGoneNotification();

            NextDayNotification();
            UnlockRestaurantNotification();
        }
        else
        {
            NotificationManager.CancelAll();
        }
    }

    private void PresentNotification()
    {
        // shotReward holds a DateTime in its binary form, which is converted to UTC before the
        // delay is computed.
        AddNotification(DateTime.FromBinary(PlayerData.shotReward).ToUniversalTime(), Localization.GetString(PlayerData.gameLanguage, "Notification_CollectCoctails"));
    }

    private void HeartNotification()
    {
        // This notification is scheduled only while hearts are below the maximum. It uses the last
        // entry of heartTimeStamps as the target time.
        if (PlayerData.GetCurrentHearts() < GameConstants.MAXHEARTS)
            AddNotification(PlayerData.heartTimeStamps[PlayerData.heartTimeStamps.Count - 1], Localization.GetString(PlayerData.gameLanguage, "Notification_LivesCharged"));
    }

    private void DailyRewardNotification()
    {
        AddNotification(DateTime.UtcNow.AddDays(1), Localization.GetString(PlayerData.gameLanguage, "Notification_DailyReward"));
    }

    private void DailyRewardGoneNotification()
    {
        // This builds today at 23:55 UTC, so the notification lands at 23:55 UTC tomorrow.
        DateTime dateTime = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, 23, 55, 00);
        AddNotification(dateTime.AddDays(1), Localization.GetString(PlayerData.gameLanguage, "Notification_DontLetScapeTheDailyReward"));
    }

    private void NextDayNotification()
    {
        // With integer arguments the upper bound of Random.Range is excluded, so rndIndex is 1, 2
        // or 3. That selects a key ending in _01, _02 or _03.
        int rndIndex = UnityEngine.Random.Range(1, 4);

        AddNotificationRepeat(DateTime.UtcNow.AddDays(1), Localization.GetString(PlayerData.gameLanguage, "Notification_24HourNotification_0" + rndIndex));
    }

    private void UnlockRestaurantNotification()
    {
        // missStars stays 0 when no star band matches, and then no notification is sent. Each
        // branch computes threshold minus stars minus 1. For example, a player one star short gets
        // 0 and no message, while a player four short gets 3.
        int missStars = 0;
        if (PlayerData.GetLastWorldUnlock() == 1)
        {
            if (PlayerData.GetStars(0) < GameConstants.UNLOCK_BURGER_RESTAURANT && PlayerData.GetStars(0) >= 5)
            {
                missStars = GameConstants.UNLOCK_BURGER_RESTAURANT - PlayerData.GetStars(0) - 1;
            }
            else if (PlayerData.GetStars(0) < GameConstants.UNLOCK_PIZZA_RESTAURANT && PlayerData.GetStars(0) >= 26)
            {
                missStars = GameConstants.UNLOCK_PIZZA_RESTAURANT - PlayerData.GetStars(0) - 1;
            }
            else if (PlayerData.GetStars(0) < GameConstants.UNLOCK_STEAKHOUSE_RESTAURANT && PlayerData.GetStars(0) >= 65)
            {
                missStars = GameConstants.UNLOCK_STEAKHOUSE_RESTAURANT - PlayerData.GetStars(0) - 1;
            }
        }
        else if (PlayerData.GetLastWorldUnlock() == 2)
        {
            if (PlayerData.GetStars(1) < GameConstants.UNLOCK_PAELLA_RESTAURANT && PlayerData.GetStars(1) >= 35)
            {
                missStars = GameConstants.UNLOCK_PAELLA_RESTAURANT - PlayerData.GetStars(1) - 1;
            }
            else if (PlayerData.GetStars(1) < GameConstants.UNLOCK_COCIDO_RESTAURANT && PlayerData.GetStars(1) >= 75)
            {
                missStars = GameConstants.UNLOCK_COCIDO_RESTAURANT - PlayerData.GetStars(1) - 1;
            }
        }

        if (missStars != 0)
        {
            string notification = Localization.GetString(PlayerData.gameLanguage, "Notification_UnlockNewRestaurant");

            // In the localized template, [X] is replaced by the count and [Y] by the singular or
            // plural word for star.
            notification = notification.Replace("[X]", missStars.ToString());

            if (missStars == 1)
                notification = notification.Replace("[Y]", Localization.GetString(PlayerData.gameLanguage, "Global_Star"));
            else
                notification = notification.Replace("[Y]", Localization.GetString(PlayerData.gameLanguage, "Global_Stars"));

            AddNotification(DateTime.UtcNow.AddHours(12), notification);
        }
    }

    private void AddNotification(DateTime dateTime, string notificationString)
    {
        // Both helpers compare the target against UtcNow, so a target that is already past or
        // exactly now produces no notification.
        TimeSpan timeSpan = (dateTime - DateTime.UtcNow);

        if (timeSpan.TotalSeconds > 0)
        {
            NotificationManager.SendWithAppIcon(timeSpan, "Tasty Chef", notificationString, Color.gray, NotificationIcon.Message, false);
        }
    }

    private void AddNotificationRepeat(DateTime dateTime, string notificationString)
    {
        TimeSpan timeSpan = (dateTime - DateTime.UtcNow);

        if (timeSpan.TotalSeconds > 0)
        {
            // The repeating notification fires first after the delay and then every day, until
            // CancelAll runs on resume.
            NotificationManager.SendCustom(new NotificationParams
            {
                Delay = timeSpan,
                Title = "Tasty Chef",
                Message = notificationString,
                SmallIconColor = Color.gray,
                SmallIcon = NotificationIcon.Message,
                Repeat = true,
                RepeatInterval = TimeSpan.FromDays(1)
            });
        }
    }

    private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
    }

    private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
    }
}
