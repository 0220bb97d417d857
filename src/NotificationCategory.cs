/*
 * Defines notification kinds; None, listed first, is the zero default value.
 */
namespace AppNotificationManager
{
    public enum NotificationCategory
    {
        None,
        TwentySecondsNotification,
        AlwaysOnNotification
    }
}
