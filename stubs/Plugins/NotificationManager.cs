// Stand-in for the Simple Android Notifications plugin's NotificationManager: there is no device, so scheduled
// notifications are kept in a list (and printed) until CancelAll clears them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        /// <summary>The notifications scheduled and not cancelled.</summary>
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();
        static int lastId;

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon)
        {
            NotificationParams notification = new NotificationParams {
                Id = ++lastId,
                Delay = delay,
                Title = title,
                Message = message,
                Ticker = message,
                SmallIcon = smallIcon,
                SmallIconColor = smallIconColor,
                LargeIcon = "app_icon"
            };
            Scheduled.Add(notification);
            Console.WriteLine("[notifications] scheduled #" + notification.Id + " in " + delay.TotalDays.ToString("0.##")
                + " day(s): " + title + " - " + message);
            return notification.Id;
        }

        public static void CancelAll()
        {
            Console.WriteLine("[notifications] cancelled all (" + Scheduled.Count + ")");
            Scheduled.Clear();
        }
    }
}
