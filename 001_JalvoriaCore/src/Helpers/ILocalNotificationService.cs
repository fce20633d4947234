/*
 * Platform contract to schedule local notifications and to cancel them one by one, by int id, or
 * all at once.
 */
using Jalvoria.Core.Models.Notification;

namespace Jalvoria.Core.Helpers
{
    public interface ILocalNotificationService
    {
        void ScheduleLocalNotification(NotificationItem localNotification);

        void Cancel(int id);

        void CancelAllNotifications();

        void GetAllNotifications();
    }
}
