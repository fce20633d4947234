/*
 * Reminder and notification contract. It reads notification templates per NotificationTypes value,
 * and saves, updates and reads a reminder setting per record id. It keeps a history of
 * UserNotification records: bulk save and update, reads by record id or by type, status and
 * remind-me type, and deletes by record id or by history id. A second group manages notifications
 * scheduled on the device: fetch its notification ids, get new and removed ones up to a limit,
 * delete all or selected ones, and save the current set. It also groups active notifications,
 * disables chosen ones and logs stats.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Notification;

namespace Jalvoria.Core.Services.Notification
{
    /// <summary>
    /// The string GetUserNotification overload looks up by record id; the other filters by
    /// NotificationTypes, NotificationStatus and NotificationRemindMeType together.
    /// DeleteUserNotification and DeleteUserNotificationById both take a plain string, so passing
    /// the wrong kind of id still compiles. GetNotificationUpdates defaults limit to 999999, so a
    /// call without an argument asks for up to that many updates. Saving a reminder setting returns
    /// the stored UserAppReminderSetting, but updating returns only SuccessStatus;
    /// GetUserReminderSetting reads it back.
    /// </summary>
    public interface ILocalReminderService : IBaseService
    {
        /* userapp.content.remindersetting */       
        /// <summary>
        /// using this we can get all the notification configured for iOS or Android (based on system type)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        Task<List<NotificationItem>> GetNotification(NotificationTypes type);

        /* userapp.userapp.userreminder.setting */        
        /// <summary>
        /// use this post API to save reminder setting in userapp_user_content_reminder table
        /// </summary>
        /// <param name="userAppReminderSetting"></param>
        /// <returns></returns>
        Task<UserAppReminderSetting> SaveUserReminderSetting(UserAppReminderSetting userAppReminderSetting);

        /// <summary>
        /// Api to update userapp_user_content_reminder table when user has updated his record
        /// </summary>
        /// <param name="userAppReminderSetting"></param>
        /// <returns></returns>
        Task<SuccessStatus> UpdateUserReminderSetting(UserAppReminderSetting userAppReminderSetting);

        /// <summary>
        /// Api call to retrive userapp_user_content_reminder table record based on id
        /// </summary>
        /// <param name="recordId">RecordId is the id of any appointment/medication/activity</param>
        /// <returns></returns>
        Task<UserAppReminderSetting> GetUserReminderSetting(string recordId);


        /* userapp.usernotification.content.history */
        /// <summary>
        /// POST API to bulk save multiple notification records into userapp_user_content_history table
        /// </summary>
        /// <param name="userNotifications"></param>
        /// <returns></returns>
        Task<Collection<UserNotification>> SaveUserNotification(Collection<UserNotification> userNotifications);

        /// <summary>
        /// Update API to bulk save multiple notification records into userapp_user_content_history table, if some operation are saved after some changes eg.INACTIVE
        /// </summary>
        /// <param name="userNotifications"></param>
        /// <returns></returns>
        Task<SuccessStatus> UpdateUserNotification(Collection<UserNotification> userNotifications);

        /// <summary>
        /// API to get the notifications based on recordId (ie. - getting the passed away notification based on story id) (based on status)
        /// </summary>
        /// <param name="recordId"></param>
        /// <returns></returns>
        Task<Collection<UserNotification>> GetUserNotification(string recordId);

        /// <summary>
        /// API to delete user app content using recordId (ie. - delete the passed away notification based on story id) (based on status)
        /// </summary>
        /// <param name="recordId"></param>
        /// <returns></returns>
        Task DeleteUserNotification(string recordId);

        /// <summary>
        /// API to delete usernotification record from userapp_user_content_history table using id (the id used is not recordid or the userinput unique recordid), ie. - delete the passed away notification based on content history id) (based on status)
        /// This API uses POST (be carefull when calling this api for multiple records)
        /// </summary>
        /// <param name="id">This is the id not recordid</param>
        /// <returns></returns>
        Task DeleteUserNotificationById(string id);

        /// <summary>
        /// API binded to - Notification_Custom - Post API to get all tracker records (type, sheduleDate, status), createdDate based on Created Date (including time, line time zone old USE TIME C#)
        /// </summary>
        /// <param name="notificationType">Notif_Type</param>
        /// <param name="notificationStatus"></param>
        /// <param name="notificationRemindMeType"></param>
        /// <returns></returns>
        Task<Collection<UserNotification>> GetUserNotification(NotificationTypes notificationType, NotificationStatus notificationStatus, NotificationRemindMeType notificationRemindMeType);

        /* userapp.trackerreminder.setting */
        /// <summary>
        /// Tracker Reminder Setting - will have AppTyp and Notifs (only activated by user)
        /// (based on the app content, we have added, each user will have the id in bookmark table...this ID will help us populate the trackers in new app or in the given app_ID
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        Task<Collection<AppTrackerReminderSetting>> GetAppTrackerReminderSetting(string appId);

        /// <summary>
        ///  userapp_user_content_history where content_type = 8 which will display the default time set for all the reminders and which notification will be tured on as default
        /// </summary>
        /// <returns></returns>
        Task<Collection<UserNotification>> GetUserAllDefaultNotification();

        /// <summary>
        /// Don't duplicate the notifications and the pagination is done at device level, 
        /// </summary>
        /// <returns></returns>
        Task<List<UserNotification>> GetUserNotifications();

        /// <summary>
        /// List of all the notification ids the device contains and is best to get the list of notifications from API each time.
        /// </summary>
        /// <returns></returns>
        Task<List<NotificationId>> GetDeviceNotificationIds();

        /// <summary>
        /// all the new and removed notifications for the client. 
        /// &limit is maximum number of notifications that will be returned forexample if the device as 500 and new notification are 1500, it will return only the limit
        /// </summary>
        /// <param name="limit"></param>
        /// <returns></returns>
        Task<NotificationUpdate> GetNotificationUpdates(int limit = 999999);

        /// <summary>
        /// delete all the notifications from the device
        /// </summary>
        /// <returns></returns>
        Task DeleteAllDeviceNotifications();

        /// <summary>
        /// Deletes and schedules the new the notifications if any for the device, need to pass all the notification ids seperated by , this api will merge DeleteNotifications and ScheduleNotifications
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        Task DeleteDeviceNotificationByIds(List<NotificationId> ids);

        /// <summary>
        /// Save the current device notifications 
        /// </summary>
        /// <returns></returns>
        Task<SuccessMessage> SaveDeviceNotifications(List<NotificationId> deviceNotificationIds);

        /// <summary>
        /// Gets the grouped notification list (group by appointment/medication...)
        /// </summary>
        /// <returns></returns>
        Task<List<NotificationTypeGroup>> GetActiveGroupedNotifications();

        /// <summary>
        /// Disables the list of user notifications, ie. based on the list (inputs dependends on your section, so please go through their defition, check what is there in the NotificationStatus (4==Pause), and NotificationRemindme (1==Notification))
        /// </summary>
        /// <param name="disableNotificationInputList"></param>
        /// <returns></returns>
        Task<SuccessStatus> SaveDisabledNotifications(List<DisableNotificationInput> disableNotificationInputList);


        /// <summary>
        /// Logs notification stats, if user has clicked to take action, else dont call this api
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        Task<SuccessStatus> LogNotificationStat(NotificationStatLogInput input);
    }
}
