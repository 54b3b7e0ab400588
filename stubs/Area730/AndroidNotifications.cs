// Stands in for the Area730 Android local notifications plugin (Area730.Notifications).
// Scheduled notifications are kept in AndroidNotifications.scheduled (tests read it); each
// schedule and cancel is logged as "[notification] ...".
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Area730.Notifications
{
    public class Notification
    {
        public int id;
        public string title;
        public string body;
        public string ticker;
        public TimeSpan delay;
        public bool autoCancel;
        public string group;
    }

    public class NotificationBuilder
    {
        readonly Notification n;

        public NotificationBuilder(int id, string title, string body)
        {
            n = new Notification { id = id, title = title, body = body };
        }

        public NotificationBuilder setTicker(string ticker) { n.ticker = ticker; return this; }
        public NotificationBuilder setDelay(TimeSpan delay) { n.delay = delay; return this; }
        public NotificationBuilder setAutoCancel(bool autoCancel) { n.autoCancel = autoCancel; return this; }
        public NotificationBuilder setGroup(string group) { n.group = group; return this; }

        public Notification build() => n;
    }

    public static class AndroidNotifications
    {
        /// <summary>The notifications waiting to be shown.</summary>
        public static readonly List<Notification> scheduled = new List<Notification>();

        public static void scheduleNotification(Notification notification)
        {
            scheduled.Add(notification);
            Debug.Log("[notification] scheduled " + notification.id + " in " + (int)notification.delay.TotalSeconds + " s: " + notification.title);
        }

        public static void cancelNotification(int id)
        {
            if (scheduled.RemoveAll(n => n.id == id) > 0)
                Debug.Log("[notification] cancelled " + id);
        }

        public static void cancelAll()
        {
            scheduled.Clear();
            Debug.Log("[notification] cancelled all");
        }

        /// <summary>Removes shown notifications from the tray; none are ever shown here.</summary>
        public static void clearAll()
        {
        }
    }
}
