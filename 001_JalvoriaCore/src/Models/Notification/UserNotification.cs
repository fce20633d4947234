using System;

namespace Jalvoria.Core.Models.Notification
{
    /// <summary>
    /// A reminder occurrence worked out by the server. NotificationId is the int the device
    /// schedules and cancels it under; Id is the server's record id.
    /// </summary>
    public class UserNotification
    {
        public UserNotification()
        {
            Id = string.Empty;
            Title = string.Empty;
            Description = string.Empty;
            AppTrackerReminderSettingId = string.Empty;
            RecordId = string.Empty;
        }

        public string Id { get; set; }
        public int NotificationId { get; set; }
        public NotificationTypes NotificationType { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string AppTrackerReminderSettingId { get; set; }
        public int Interval { get; set; }
        public IntervalUnits IntervalUnit { get; set; }
        public bool Repeat { get; set; }
        public DateTime NotificationDateTime { get; set; }
        public DateTime RepeatUntilDate { get; set; }
        public string RecordId { get; set; }
    }
}
