namespace Jalvoria.Core.Models.Notification
{
    /// <summary>
    /// Returned by ILocalReminderService.GetAppTrackerReminderSetting, which nothing in the app
    /// calls; no member is read.
    /// </summary>
    public class AppTrackerReminderSetting
    {
    }
}
