/*
 * Schedules Android reminder notifications at one, three and seven days from now, each with a text
 * picked at random from a short list. Start reads the on/off choice from PlayerPrefs, fills the
 * lists and schedules. Each resume from pause cancels and reschedules, so the reminders count from
 * the latest return to the app. ToggleNotifications flips and stores the choice and cancels
 * pending reminders when turned off.
 */
using UnityEngine;
using System;
using Assets.SimpleAndroidNotifications;
using System.Collections.Generic;

public class DeviceNotificationManager : MonoBehaviour
{
    /// <summary>
    /// Set at the end of Start; it keeps OnApplicationPause from rescheduling before the text lists
    /// are filled.
    /// </summary>
    bool started;
    bool notifOn = true;

    public bool NotifOn { get { return notifOn; } }

    List<string> oneDayTexts = new List<string>();
    List<string> threeDayTexts = new List<string>();
    List<string> sevenDayTexts = new List<string>();

    // Use this for initialization
    void Start()
    {
        // Key "notif" defaults to 1, so notifications are on unless the player turned them off.
        notifOn = PlayerPrefs.GetInt("notif", 1) == 1 ? true : false;

        oneDayTexts.Add("Becoming a pro needs practice. Come and train!");
        oneDayTexts.Add("Is that a pistol? Is that an SMG? Come figure it out!");
        oneDayTexts.Add("You won’t get any more offline rewards! Come back and play!");

        threeDayTexts.Add("Come back to continue earning Skill Points and Cash!");
        threeDayTexts.Add("Click, click, click and become Global Elite!");

        sevenDayTexts.Add("Continue playing to improve your ranking!");
        sevenDayTexts.Add("It's been a long time since you last played, we missed you!");

        started = true;
        ResetNotifications();
    }

    void OnApplicationPause(bool pause)
    {
        if (started && !pause)
        {
            ResetNotifications();
        }
    }

    private void ResetNotifications()
    {
        if (notifOn)
        {
            // Cancelling first keeps each reset from stacking duplicate reminders.
            NotificationManager.CancelAll();

            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(1), "Counter Clicker", oneDayTexts[UnityEngine.Random.Range(0, oneDayTexts.Count)], Color.blue, NotificationIcon.Message);
            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(3), "Counter Clicker", threeDayTexts[UnityEngine.Random.Range(0, threeDayTexts.Count)], Color.blue, NotificationIcon.Message);
            NotificationManager.SendWithAppIcon(TimeSpan.FromDays(7), "Counter Clicker", sevenDayTexts[UnityEngine.Random.Range(0, sevenDayTexts.Count)], Color.blue, NotificationIcon.Message);
        }
    }

    public void ToggleNotifications()
    {
        notifOn = !notifOn;
        int notifStatus = notifOn ? 1 : 0;

        PlayerPrefs.SetInt("notif", notifStatus);
        PlayerPrefs.Save();

        // Turning notifications on only stores the choice; reminders are scheduled at the next
        // resume or Start.
        if (!NotifOn)
        {
            NotificationManager.CancelAll();
        }
    }
}
