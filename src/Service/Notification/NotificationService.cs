using System;
using Unity.Notifications.Android;

namespace Assets.Scripts.Service.Notification
{
    /// <summary>
    /// Schedules the device's local notifications on one channel; the id replaces an earlier
    /// notification with the same id.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private const string ChannelId = "default";

        public void Cancel ( int id )
        {
            AndroidNotificationCenter.CancelNotification(id);
        }

        public void Schedule ( int id, int afterSeconds, string message )
        {
            var notification = new AndroidNotification
            {
                Text = message,
                FireTime = DateTime.Now.AddSeconds(afterSeconds)
            };
            AndroidNotificationCenter.SendNotificationWithExplicitID(notification, ChannelId, id);
        }
    }
}
