// Stand-in for the Assets.SimpleAndroidNotifications package (local notifications on Android):
// nothing is shown. Scheduled notifications are kept in NotificationManager.Scheduled for reading
// back, and CancelAll empties it. The package's NotificationCallback is the game's own file
// (src/Assets/SimpleAndroidNotifications) and is not declared here.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }

    public class NotificationParams
    {
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public Color SmallIconColor;
        public NotificationIcon SmallIcon;
        public bool Repeat;
        public TimeSpan RepeatInterval;
    }

    /// <summary>One scheduled notification.</summary>
    public class ScheduledNotification
    {
        public int Id { get; private set; }
        /// <summary>When it is due (UTC): the time it was sent plus its delay.</summary>
        public DateTime DueUtc { get; private set; }
        /// <summary>True when sent silent (no sound or vibration).</summary>
        public bool Silent { get; private set; }
        public NotificationParams Params { get; private set; }

        internal ScheduledNotification(int id, DateTime dueUtc, bool silent, NotificationParams parameters)
        {
            Id = id;
            DueUtc = dueUtc;
            Silent = silent;
            Params = parameters;
        }
    }

    public static class NotificationManager
    {
        private static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
        private static int lastId;

        /// <summary>The notifications scheduled and not cancelled, in the order sent.</summary>
        public static IReadOnlyList<ScheduledNotification> Scheduled
        {
            get { return scheduled; }
        }

        /// <summary>Schedules a notification; gives its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon, bool silent)
        {
            var parameters = new NotificationParams
            {
                Delay = delay,
                Title = title,
                Message = message,
                SmallIconColor = smallIconColor,
                SmallIcon = smallIcon
            };
            return Schedule(parameters, silent);
        }

        /// <summary>Schedules a notification; gives its id.</summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            if (notificationParams == null)
            {
                throw new ArgumentNullException(nameof(notificationParams));
            }
            return Schedule(notificationParams, false);
        }

        public static void CancelAll()
        {
            scheduled.Clear();
        }

        private static int Schedule(NotificationParams parameters, bool silent)
        {
            lastId++;
            scheduled.Add(new ScheduledNotification(lastId, DateTime.UtcNow + parameters.Delay, silent, parameters));
            return lastId;
        }
    }
}
