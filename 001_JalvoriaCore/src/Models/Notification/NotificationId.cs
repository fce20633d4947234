namespace Jalvoria.Core.Models.Notification
{
    /// <summary>
    /// Pairs a UserNotification's Id with the int id it is scheduled under on this device.
    /// </summary>
    public class NotificationId
    {
        public NotificationId()
        {
            Id = string.Empty;
        }

        public string Id { get; set; }
        public int DeviceNotificationId { get; set; }
    }
}
