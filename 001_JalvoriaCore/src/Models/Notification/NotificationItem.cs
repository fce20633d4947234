/*
 * The notification handed to the platform's ILocalNotificationService. The Android part carries it
 * through the alarm intent as XML (XmlSerializer), so every member is a public settable property
 * and the class keeps a public parameterless constructor. NotificationChannelId starts as the
 * channel the Android part registers its notifications under, since the alarm receiver sets the
 * channel from this property. IntervalUnit starts as Day: XmlSerializer refuses an enum value that
 * IntervalUnits does not name, and a push message's item sets no interval.
 */
using System;

namespace Jalvoria.Core.Models.Notification
{
    public class NotificationItem
    {
        public NotificationItem()
        {
            Title = string.Empty;
            Description = string.Empty;
            Summary = string.Empty;
            RecordId = string.Empty;
            AppTrackerReminderSettingId = string.Empty;
            BroadcastMessageId = string.Empty;
            ButtonTitle1 = string.Empty;
            NotificationChannelId = "JalvoriaNotificationsHighImportance";
            IntervalUnit = IntervalUnits.Day;
        }

        public long NotificationId { get; set; }
        public NotificationTypes NotificationType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Summary { get; set; }
        public DateTime NotificationDateTime { get; set; }
        public int Interval { get; set; }
        public IntervalUnits IntervalUnit { get; set; }
        public bool Repeat { get; set; }
        public string RecordId { get; set; }
        public string AppTrackerReminderSettingId { get; set; }
        public string BroadcastMessageId { get; set; }
        public string ButtonTitle1 { get; set; }
        public string NotificationChannelId { get; set; }
        public int Image { get; set; }
        public int IconId { get; set; }
    }
}
