// Stand-in for the Android notification asset: no device. It keeps the pending notifications;
// SendCustom adds one and CancelAll clears them. NotificationParams is the game's own (src/).
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Heart }

    public static class NotificationManager
    {
        static NotificationManager()
        {
            Host.Resetting += () => Pending.Clear();
        }

        public static List<NotificationParams> Pending { get; } = new List<NotificationParams>();

        public static int SendCustom(NotificationParams notificationParams)
        {
            Pending.Add(notificationParams);
            return notificationParams.Id;
        }

        public static void CancelAll() => Pending.Clear();
    }
}
