/*
 * Wraps the notification and reminder endpoints under NotificationEndpointBase: reading, saving,
 * updating and deleting reminder settings, user notifications and device notification ids, plus
 * logging notification stats. Each method builds its URI from GlobalSetting.Instance.APIEndpoint
 * and issues one GET, POST, PUT or DELETE through the injected request provider with token-based
 * auth. Afterwards it copies HasError and Error into the inherited BaseService properties, which
 * therefore reflect only the most recent request. Task is written fully qualified because
 * System.Threading.Tasks is not imported here.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Notification;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;

namespace Jalvoria.Core.Services.Notification
{
    public class LocalReminderService : BaseService, ILocalReminderService
    {
        private readonly IRequestProvider _requestProvider;

        public LocalReminderService(IRequestProvider requestProvider)
        {
            _requestProvider = requestProvider;
        }

        public async System.Threading.Tasks.Task<List<NotificationItem>> GetNotification(NotificationTypes type)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/all";
            // The enum is sent by its member name through ToString; Trim changes nothing for a
            // member name.
            builder.Query = $"type={WebUtility.UrlEncode(type.ToString().Trim())}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<NotificationItem>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        /// <summary>
        /// This uses the same path as UpdateUserReminderSetting, but it is a POST whose request and
        /// response share one type, so the saved setting comes back. The update is a PUT that
        /// returns only a SuccessStatus.
        /// </summary>
        public async System.Threading.Tasks.Task<UserAppReminderSetting> SaveUserReminderSetting(UserAppReminderSetting userAppReminderSetting)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/user-reminder-setting";

            var fullUri = builder.ToString();
            var results = await _requestProvider.PostAsync<UserAppReminderSetting>(fullUri, userAppReminderSetting, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<SuccessStatus> UpdateUserReminderSetting(UserAppReminderSetting userAppReminderSetting)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/user-reminder-setting";

            var fullUri = builder.ToString();
            var results = await _requestProvider.PutAsync<SuccessStatus, UserAppReminderSetting>(fullUri, userAppReminderSetting, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<UserAppReminderSetting> GetUserReminderSetting(string recordId)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // recordId is URL-encoded but not trimmed. A null value becomes an empty segment,
            // which leaves the path ending in "user-reminder-setting/".
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/user-reminder-setting/{WebUtility.UrlEncode(recordId)}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<UserAppReminderSetting>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        /// <summary>
        /// The whole collection is posted in one request and the server's collection is returned;
        /// UpdateUserNotification sends the same kind of body with PUT and gets only a status back.
        /// </summary>
        public async System.Threading.Tasks.Task<Collection<UserNotification>> SaveUserNotification(Collection<UserNotification> userNotifications)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/user-notification";

            var fullUri = builder.ToString();
            var results = await _requestProvider.PostAsync<Collection<UserNotification>>(fullUri, userNotifications, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<SuccessStatus> UpdateUserNotification(Collection<UserNotification> userNotifications)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/user-notification";

            var fullUri = builder.ToString();
            var results = await _requestProvider.PutAsync<SuccessStatus, Collection<UserNotification>>(fullUri, userNotifications, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        /// <summary>
        /// This overload looks up notifications by record id; the one below filters by three enum
        /// values instead.
        /// </summary>
        public async System.Threading.Tasks.Task<Collection<UserNotification>> GetUserNotification(string recordId)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/user-notification/{WebUtility.UrlEncode(recordId)}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<Collection<UserNotification>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<Collection<UserNotification>> GetUserNotification(NotificationTypes notificationType, NotificationStatus notificationStatus, NotificationRemindMeType notificationRemindMeType)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // Each enum is written by its member name as its own path segment, e.g.
            // ".../user-notification/Medicine/Active/Daily". An undefined value is written as its
            // number.
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/user-notification/{notificationType}/{notificationStatus}/{notificationRemindMeType}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<Collection<UserNotification>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<Collection<UserNotification>> GetUserAllDefaultNotification()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // The trailing slash is part of the requested path.
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/user-default-notification/all/";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<Collection<UserNotification>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task DeleteUserNotification(string recordId)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // This deletes every notification tied to the record, through the "all" segment.
            // DeleteUserNotificationById removes a single notification by its own id.
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/user-notification/all/{WebUtility.UrlEncode(recordId)}";

            var fullUri = builder.ToString();
            await _requestProvider.DeleteAsync(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async System.Threading.Tasks.Task DeleteUserNotificationById(string id)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/user-notification/{WebUtility.UrlEncode(id)}";

            var fullUri = builder.ToString();
            await _requestProvider.DeleteAsync(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async System.Threading.Tasks.Task<Collection<AppTrackerReminderSetting>> GetAppTrackerReminderSetting(string appId)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/app-reminder-setting/{WebUtility.UrlEncode(appId)}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<Collection<AppTrackerReminderSetting>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<List<UserNotification>> GetUserNotifications()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/all-user-notifications";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<UserNotification>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<List<NotificationId>> GetDeviceNotificationIds()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/all-device-notification-ids";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<NotificationId>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        /// <summary>
        /// The limit is written into the path, and the default 999999 is used when the caller
        /// passes none.
        /// </summary>
        public async System.Threading.Tasks.Task<NotificationUpdate> GetNotificationUpdates(int limit = 999999)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/notification-updates/{limit}";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<NotificationUpdate>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task DeleteAllDeviceNotifications()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/all-device-notifications";

            var fullUri = builder.ToString();
            // Nothing is returned, so HasError and Error are the only signal of the outcome.
            await _requestProvider.DeleteAsync(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async System.Threading.Tasks.Task DeleteDeviceNotificationByIds(List<NotificationId> ids)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/delete-device-notifications-by-ids";

            var fullUri = builder.ToString();
            // The ids are sent as a PUT body, not a DELETE, and the SuccessMessage reply is
            // discarded; only the error state is kept.
            await _requestProvider.PutAsync<Jalvoria.Core.Models.Generic.SuccessMessage, List<NotificationId>>(fullUri, ids, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async System.Threading.Tasks.Task<Jalvoria.Core.Models.Generic.SuccessMessage> SaveDeviceNotifications(List<NotificationId> deviceNotificationIds)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/save-device-notifications";

            var fullUri = builder.ToString();
            // This posts the ids with separate request and response types, and returns the
            // server's SuccessMessage.
            var results = await _requestProvider.PostAsync<Jalvoria.Core.Models.Generic.SuccessMessage, List<NotificationId>>(fullUri, deviceNotificationIds, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<List<NotificationTypeGroup>> GetActiveGroupedNotifications()
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + $"/active-grouped-notifications";

            var fullUri = builder.ToString();
            var results = await _requestProvider.GetAsync<List<NotificationTypeGroup>>(fullUri, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<SuccessStatus> SaveDisabledNotifications(List<DisableNotificationInput> disableNotificationInputList)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/save-disabled-notifications";

            var fullUri = builder.ToString();
            // The whole list of disable inputs is sent in one PUT, and only a SuccessStatus comes
            // back.
            var results = await _requestProvider.PutAsync<SuccessStatus, List<DisableNotificationInput>>(fullUri, disableNotificationInputList, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }

        public async System.Threading.Tasks.Task<SuccessStatus> LogNotificationStat(NotificationStatLogInput input)
        {
            var builder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            builder.Path = GlobalSetting.Instance.NotificationEndpointBase + "/log-notification-stats";

            var fullUri = builder.ToString();
            // Stats are logged with PUT rather than POST, and the call returns the server's
            // SuccessStatus.
            var results = await _requestProvider.PutAsync<SuccessStatus, NotificationStatLogInput>(fullUri, input, HttpRequestAuthType.TokenBased);

            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;

            return results;
        }
    }
}
