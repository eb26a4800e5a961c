/*
 * Notification ids starting at 1; FreeBoost is cast to int to fill the service's id parameter.
 */
namespace Assets.Scripts.Service.Notification
{
    public enum NotificationId
    {
        FreeBoost = 1
    }
}
