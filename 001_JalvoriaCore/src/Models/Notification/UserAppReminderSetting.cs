using System;

namespace Jalvoria.Core.Models.Notification
{
    /// <summary>
    /// The reminder a user sets for a record (for trackers RecordId is the tracker id). Times is a
    /// comma list of times of day and WeekDay the chosen week days, both as the reminder page
    /// writes them.
    /// </summary>
    public class UserAppReminderSetting
    {
        public UserAppReminderSetting()
        {
            Id = string.Empty;
            RecordId = string.Empty;
            Times = string.Empty;
            WeekDay = string.Empty;
        }

        public string Id { get; set; }
        public DataType DataType { get; set; }
        public string RecordId { get; set; }
        public string Times { get; set; }
        public bool IsReminder { get; set; }
        public bool Pause { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int Interval { get; set; }
        public string WeekDay { get; set; }
        public ReminderSchedule Schedule { get; set; }
    }
}
