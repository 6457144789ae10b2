using UnityEngine;
using System;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Target Notification Params
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Notification Id
        /// </summary>
        public int Id;

        /// <summary>
        /// Notification delay
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Notification Title
        /// </summary>
        public string Title;

        /// <summary>
        /// Notification Message
        /// </summary>
        public string Message;

        /// <summary>
        /// Notification Ticker
        /// Will appear at first show in title bar
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Notification Small Icon.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Notification Small Icon Tint
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Notification Large Icon
        /// Empty string for no Large Icon
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Should plugin play notification sound?
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Should plugin vibrate?
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Should plugin show lights?
        /// </summary>
        public bool Light = true;
    }
}
