// Stand-in for the Simple Android Notifications plugin's NotificationIcon (the small icon a notification shows).
namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }
}
