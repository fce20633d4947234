using System.Collections.Generic;

namespace Jalvoria.Core.Models.Notification
{
    /// <summary>
    /// What changed since the device last saved its scheduled set: notifications to schedule and
    /// the device ids to cancel.
    /// </summary>
    public class NotificationUpdate
    {
        public NotificationUpdate()
        {
            New = new List<UserNotification>();
            Deleted = new List<NotificationId>();
        }

        public List<UserNotification> New { get; set; }
        public List<NotificationId> Deleted { get; set; }
    }
}
