// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): scheduled notifications are kept in a
// list and printed; none is ever delivered.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Bell }

    public static class NotificationManager
    {
        public sealed class Scheduled
        {
            public int Id;
            public TimeSpan Delay;
            public string Title;
            public string Message;
        }

        /// <summary>The notifications waiting to be shown, in the order they were sent.</summary>
        public static readonly List<Scheduled> Pending = new List<Scheduled>();
        private static int lastId;

        /// <summary>Schedules a notification after delay; returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            var n = new Scheduled { Id = ++lastId, Delay = delay, Title = title, Message = message };
            Pending.Add(n);
            Debug.Log($"[Notification] #{n.Id} in {delay}: {title}: {message}");
            return n.Id;
        }

        public static void CancelAll()
        {
            Pending.Clear();
            Debug.Log("[Notification] all cancelled");
        }
    }
}
