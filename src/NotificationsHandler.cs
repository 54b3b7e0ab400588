/*
 * Keeps a table of pending local notifications and schedules them with Android notifications when
 * the app pauses. Each entry holds a title, body, group and due time. When the app regains focus
 * it cancels them all and blanks any entry whose due time has passed, so only future entries are
 * scheduled again. Start puts a reminder due 24 hours after launch into slot 12 and honours the
 * stored UseNotifications setting.
 */
using UnityEngine;

using Area730.Notifications;

[System.Serializable]
public class NotificationClass
{
    public string Title;
    public string Body;
    public string Group;

    public System.DateTime FinTime;
}

public class NotificationsHandler : MonoBehaviour
{
    public static      NotificationsHandler Instance;
    /// <summary>
    /// Slots are indexed by notification ID, and that ID goes to Android, so rescheduling a slot
    /// replaces its notification. AddNotification ignores null slots, but the loops below read
    /// every slot.
    /// </summary>
    public             NotificationClass[] Notifications = new NotificationClass[13];
    public             bool UseNotifications = true;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // ************************************
        // * Daily water slide notification
        // ************************************
        System.DateTime Today = System.DateTime.Now;
        // 1440 minutes is 24 hours.
        Today = Today.AddMinutes(1440);
        Instance.AddNotification(12, "Your waterslides are waiting!", "Play now and race down the new slides!", "Group_PlayAgain", Today);

        // A stored 0 (the settings' No) turns notifications off; a missing key keeps them on.
        UseNotifications = PlayerPrefs.GetInt("UseNotifications", 1) == 1;
        if (!UseNotifications)
            CancelAllNotifications();
    }

    public void CancelAllNotifications()
    {
        AndroidNotifications.cancelAll();
        AndroidNotifications.clearAll();
        for (int i = 0; i < Notifications.Length; i++)
        {
            // Now minus FinTime: positive for past due times, negative for future ones.
            System.TimeSpan Tdif = System.DateTime.Now.Subtract(Notifications[i].FinTime);
            int FinTime = (int)Tdif.TotalSeconds;

            // A positive difference means FinTime has passed; those entries get an empty title
            // so SetupNotifications skips them, while future ones are scheduled again on pause.
            if (FinTime > 0)
            {
                Notifications[i].Title = string.Empty;
            }
        }
    }

    public void CancelNotification(int ID)
    {
        AndroidNotifications.cancelNotification(ID);
    }

    public void SetNotification(int ID, string Title, string Body, string Group, int Seconds)
    {
        // Read again here, so a choice made in the settings after start counts.
        if (PlayerPrefs.GetInt("UseNotifications", 1) != 1)
            return;

        // Cancelling the same ID first keeps the schedule to one notification per slot.
        CancelNotification(ID);

        // Splits the delay by repeated subtraction. For example, 3725 s becomes 62 min 5 s, then 1
        // h 2 min 5 s.
        int seconds     = Mathf.Abs(Seconds);
        int minutes     = 0;
        int hours       = 0;

        while (seconds >= 60)
        {
            seconds -= 60;
            minutes++;
        }

        while (minutes >= 60)
        {
            minutes -= 60;
            hours++;
        }

        System.TimeSpan delay = new System.TimeSpan(hours, minutes, seconds);

        NotificationBuilder builder = new NotificationBuilder(
            ID, Title, Body);
        builder.setTicker(Title)
            .setDelay(delay)
            .setAutoCancel(true)
            .setGroup(Group);

        AndroidNotifications.scheduleNotification(builder.build());
    }

    public void AddNotification(int ID, string Title, string Body, string Group, System.DateTime FinTime)
    {
        if (Notifications[ID] != null)
        {
            Notifications[ID].Title = Title;
            Notifications[ID].Body = Body;
            Notifications[ID].Group = Group;
            Notifications[ID].FinTime = FinTime;
        }
    }

    private void Update()
    {
        // Pressing Space triggers scheduling by hand.
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SetupNotifications();
        }
    }

    public void SetupNotifications()
    {
        for (int i = 0; i < Notifications.Length; i++)
        {
            // An empty title marks a slot as finished; Title must not be null.
            if (Notifications[i].Title.Length > 0)
            {
                System.TimeSpan Tdif = System.DateTime.Now.Subtract(Notifications[i].FinTime);
                // Only future entries are scheduled. An entry due in 90 s gives a difference of
                // -90, so it is scheduled with a 90-second delay.
                int Seconds = (int)Mathf.Abs((float)Tdif.TotalSeconds);
                int FinTime = (int)Tdif.TotalSeconds;

                if (FinTime < 0)
                {
                    Instance.SetNotification(i, Notifications[i].Title, Notifications[i].Body, Notifications[i].Group, Seconds);
                }
            }
        }
    }

    /// <summary>
    /// Focus and pause work as a pair: everything is cancelled on return and rebuilt when the app
    /// goes to the background.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus == true)
        {
            CancelAllNotifications();
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == true)
        {
            SetupNotifications(); // Setup Notifications upon pausing
        }
    }
}
