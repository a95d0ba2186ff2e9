/*
 * Holds a numeric Id and a Data string as plain public fields.
 */
namespace Assets.SimpleAndroidNotifications
{
    public class NotificationCallback
    {
        public int Id;
        public string Data;
    }
}
