// Stand-in for the device's local notifications (Unity Mobile Notifications,
// Unity.Notifications.Android). Nothing is shown: scheduled notifications are kept in a list
// and logged, so a caller can see what is pending.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public class AndroidNotification
    {
        public string Text { get; set; }
        public DateTime FireTime { get; set; }
    }

    public static class AndroidNotificationCenter
    {
        private static readonly Dictionary<int, AndroidNotification> _scheduled = new Dictionary<int, AndroidNotification>();

        /// <summary>Pending notifications by id.</summary>
        public static IReadOnlyDictionary<int, AndroidNotification> Scheduled => _scheduled;

        public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
        {
            _scheduled[id] = notification;
            Console.WriteLine("Notification " + id + " on " + channelId + " at " + notification.FireTime.ToString("u") + ": " + notification.Text);
        }

        public static void CancelNotification(int id)
        {
            _scheduled.Remove(id);
        }
    }
}
