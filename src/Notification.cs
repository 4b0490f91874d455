/*
 * Schedules local notifications each time this component starts. Pending ones are cancelled first.
 * The daily reward and comeback messages are queued at 9:00 and 11:00 for three consecutive days.
 * A gift reminder is queued for the gift manager's next claim time and queued again on each claim.
 */
using Assets.SimpleAndroidNotifications;
using UnityEngine;

public class Notification : MonoBehaviour
{
#pragma warning disable IDE1006
    private const string APP_NAME = "Shooter";
    private const string DAILY_REWARD = "Daily reward is ready. Don't miss it.";
    private const string COME_BACK = "Com'on. Monsters are coming. Let's go and destroy them.";
    private const string HOURLY_GIFT = "Log in and get your gift. It's dedicated to you.";

    private void Start()
    {
        NotificationManager.CancelAll();
        NotiDailyReward();
        NotiComeback();
        if (FindObjectOfType<HourlyGiftManager>() is var hourlyManager && hourlyManager != null)
        {
            // Only a future claim time is scheduled, since the delay is the difference from now.
            if (hourlyManager.ClaimTime > System.DateTime.Now)
                NotiHourlyGift(hourlyManager.ClaimTime);
            hourlyManager.OnClaim += NotiHourlyGift;
        }
    }

    private void NotiHourlyGift(System.DateTime claimTime)
    {
        NotificationManager.SendWithAppIcon(claimTime - System.DateTime.Now,
            APP_NAME, HOURLY_GIFT, Color.green, NotificationIcon.Bell);
    }

    private void NotiDailyReward()
    {
        PostNotification(9, 0, APP_NAME, DAILY_REWARD);
    }

    private void NotiComeback()
    {
        PostNotification(11, 0, APP_NAME, COME_BACK);
    }

    private void PostNotification(int hour, int minute, string title, string message)
    {
        var dateTime = System.DateTime.Now;
        // The first slot is today only if the current hour is before the target. At 9:30 for hour
        // 9 it is tomorrow at 9:00; at 10:15 for hour 11 it is today at 11:00.
        dateTime = dateTime.Hour < hour ? System.DateTime.Now : System.DateTime.Now.AddDays(1);
        dateTime = new System.DateTime(dateTime.Year, dateTime.Month, dateTime.Day, hour, minute, 0);

        NotificationManager.SendWithAppIcon(dateTime - System.DateTime.Now,
            title, message, Color.green, NotificationIcon.Bell);
        dateTime = dateTime.AddDays(1);
        NotificationManager.SendWithAppIcon(dateTime - System.DateTime.Now,
            title, message, Color.green, NotificationIcon.Bell);
        dateTime = dateTime.AddDays(1);
        NotificationManager.SendWithAppIcon(dateTime - System.DateTime.Now,
            title, message, Color.green, NotificationIcon.Bell);
    }
#pragma warning restore IDE1006
}
