/*
 * Holds the ids for one notification statistic entry; all three start as empty strings, so a field
 * left unset is empty rather than null.
 */
namespace Jalvoria.Core.Models.Notification
{
    public class NotificationStatLogInput
    {
        public NotificationStatLogInput()
        {
            BroadcastMessageId = string.Empty;
            AppTrackerReminderSettingId = string.Empty;
            CountryId = string.Empty;
        }

        public string BroadcastMessageId { get; set; }
        public string AppTrackerReminderSettingId { get; set; }
        public string CountryId { get; set; }
    }
}
