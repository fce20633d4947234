/*
 * Keeps the device's scheduled local reminders in step with the user notifications held by
 * ILocalReminderService, and takes the user to the matching screen when a reminder is tapped.
 * ResetAll clears every device reminder and stored device id through DeleteAll, then schedules
 * each notification through SetupLocalNotification and saves the ids of those that were scheduled,
 * while Update applies only the deleted and new entries the service reports. Both share
 * GlobalSetting.IsNotificationsUpdateProcessRunning as a busy flag, so while one runs a second
 * call returns at once, and both do nothing when no parent username is stored. NotificationClicked
 * parses the page string saved in Settings.LocalNotificationDetailPage, logs a stat when it
 * carries an id, runs Update, then navigates and clears the saved string.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Notification;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Notification;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Essentials;
using Xamarin.Forms;
using EventLogHelper = Jalvoria.Core.Helpers.EventLogHelper;
using Settings = Jalvoria.Core.Helpers.Settings;

namespace Jalvoria.Core
{
    /// <summary>
    /// Stateless static helper. Its only shared state is the busy flag in GlobalSetting and the
    /// values in Settings, so callers from any page see the same guard.
    /// </summary>
    public static class LocalReminder
    {
        #region Reminder

        /// <summary>
        /// Full rebuild: wipes every reminder on the device and in the stored id list, then
        /// schedules all notifications again from the service.
        /// </summary>
        public static async Task ResetAll()
        {
            //If user is not login then update all notification will cause error.
            if (GlobalSetting.IsNotificationsUpdateProcessRunning ||
                string.IsNullOrWhiteSpace(Settings.ParentUsername)) return;
            // The guard returns before this try, so the finally block below clears the flag only
            // in a run that set it, never in a call that was turned away.
            try
            {
                //Prevent multiple update process
                GlobalSetting.IsNotificationsUpdateProcessRunning = true;
                //Delete all reminder notification in device
                await DeleteAll();
                // The service is resolved on each call rather than held in a field, so every run
                // uses whatever instance the locator holds at that moment.
                ILocalReminderService reminderService = ViewModelLocator.Resolve<ILocalReminderService>();
                List<UserNotification> notifications = await reminderService.GetUserNotifications();
                List<NotificationId> deviceNotificationIds = new List<NotificationId>();
                //Process calendar reminder notification
                foreach (var notification in notifications)
                {
                    // Only notifications that were actually scheduled are recorded. Past or
                    // expired ones return false and get no stored device id, so a later DeleteAll
                    // or Update never tries to cancel them.
                    if (SetupLocalNotification(notification))
                        deviceNotificationIds.Add(new NotificationId()
                        {
                            Id = notification.Id,
                            DeviceNotificationId = notification.NotificationId
                        });
                }

                // An empty batch skips the service call entirely.
                if (deviceNotificationIds.Count > 0)
                    await reminderService.SaveDeviceNotifications(deviceNotificationIds);
            }
            catch (Exception e)
            {
                // Any failure, from DeleteAll, the service or the platform scheduler, is logged
                // and swallowed, so callers never see an exception and the scheduling done before
                // the failure is kept.
                await EventLogHelper.LogEvent("LocalReminder - ResetAll", e.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // The flag must be cleared even after an exception; otherwise every later ResetAll
                // and Update would return at the guard.
                GlobalSetting.IsNotificationsUpdateProcessRunning = false;
            }
        }

        /// <summary>
        /// Not guarded by the busy flag itself; ResetAll calls it inside its own guard and try
        /// block, so there its exceptions are logged instead of thrown.
        /// </summary>
        public static async Task DeleteAll()
        {
            ILocalReminderService reminderService = ViewModelLocator.Resolve<ILocalReminderService>();
            #region Reminder

            // Cancels everything the platform service has scheduled before the per-id loop below,
            // so reminders whose ids were never stored are removed too.
            DependencyService.Get<ILocalNotificationService>().CancelAllNotifications();
            // A null id list from the service is treated as empty, so the loop runs zero times
            // rather than throwing.
            foreach (var notificationId in await reminderService.GetDeviceNotificationIds() ?? new List<NotificationId>())
            {
                CancelLocalNotification(notificationId.DeviceNotificationId);
            }
            // The stored ids are dropped last, after the device cancels, so an exception during
            // cancelling leaves the ids in place for a later run.
            await reminderService.DeleteAllDeviceNotifications();

            #endregion
        }

        /// <summary>
        /// Runs Update with a large limit, meaning no practical cap.
        /// </summary>
        public static async Task UpdateAll()
        {
            await Update(999999);
        }

        /// <summary>
        /// Incremental sync: applies the service's list of deleted and new notifications instead of
        /// rebuilding everything, under the same busy flag and login guard as ResetAll.
        /// </summary>
        public static async Task Update(int limit)
        {
            //If user is not login then update all notification will cause error.
            if (GlobalSetting.IsNotificationsUpdateProcessRunning ||
                string.IsNullOrWhiteSpace(Settings.ParentUsername)) return;
            try
            {
                //Prevent multiple update process
                GlobalSetting.IsNotificationsUpdateProcessRunning = true;
                ILocalReminderService reminderService = ViewModelLocator.Resolve<ILocalReminderService>();

                // The returned object supplies both a Deleted and a New list; the loops below read
                // each one without a null check, so a missing list raises an exception that the
                // catch block logs.
                NotificationUpdate notificationUpdate = await reminderService.GetNotificationUpdates(999999);
                List<NotificationId> deviceNotificationIds = new List<NotificationId>();

                #region Delete existing reminder notification

                // Removals are done before additions, so a reminder that appears in both lists
                // ends up scheduled rather than cancelled.
                foreach (var notificationId in notificationUpdate.Deleted)
                {
                    CancelLocalNotification(notificationId.DeviceNotificationId);
                }

                // Stored ids are removed only after their device reminders have been cancelled,
                // and only when there is at least one.
                if (notificationUpdate.Deleted.Count > 0)
                    await reminderService.DeleteDeviceNotificationByIds(notificationUpdate.Deleted);

                #endregion

                #region Add new reminder notification

                // Same scheduling and recording path as ResetAll, but limited to the new entries.
                foreach (var notification in notificationUpdate.New)
                {
                    if (SetupLocalNotification(notification))
                        deviceNotificationIds.Add(new NotificationId()
                        {
                            Id = notification.Id,
                            DeviceNotificationId = notification.NotificationId
                        });
                }

                if (deviceNotificationIds.Count > 0)
                    await reminderService.SaveDeviceNotifications(deviceNotificationIds);

                #endregion
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("LocalReminder - Update", e.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                GlobalSetting.IsNotificationsUpdateProcessRunning = false;
            }
        }

        #region Cancel Local Notification

        /// <summary>
        /// Thin wrapper over the platform service, keyed by the device notification id that
        /// SetupLocalNotification and the stored NotificationId records use.
        /// </summary>
        public static void CancelLocalNotification(int notificationId)
        {
            DependencyService.Get<ILocalNotificationService>().Cancel(notificationId);
        }

        #endregion

        #region Setup local notification

        /// <summary>
        /// Copies a UserNotification into a NotificationItem, picks the time to fire and schedules
        /// it on the device. Returns true only when it was scheduled, which is how ResetAll and
        /// Update decide which ids to save.
        /// </summary>
        public static bool SetupLocalNotification(UserNotification notification)
        {
            //Create local notification item
            NotificationItem notificationItem = new NotificationItem();
            notificationItem.Interval = notification.Interval;
            notificationItem.IntervalUnit = notification.IntervalUnit;
            notificationItem.Repeat = notification.Repeat;
            notificationItem.NotificationType = notification.NotificationType;
            notificationItem.Title = notification.Title;
            notificationItem.AppTrackerReminderSettingId = notification.AppTrackerReminderSettingId;
            notificationItem.Description = notification.Description;
            notificationItem.NotificationId = notification.NotificationId;

            // Only repeating reminders are moved forward. A one-off reminder keeps its original
            // time, and if that time has passed the check below rejects it.
            if (notification.Repeat)
            {
                // A future first occurrence is used unchanged; only a past start is rolled forward
                // to the next due time.
                if (notification.NotificationDateTime < DateTime.Now)
                {
                    notificationItem.NotificationDateTime =
                        GetNotificationDate(notification.NotificationDateTime, notification.Interval);
                }
                else
                    notificationItem.NotificationDateTime = notification.NotificationDateTime;
            }
            else
                notificationItem.NotificationDateTime = notification.NotificationDateTime;

            // The existing device reminder with this id is cancelled before the checks, so a
            // reminder that fails them is removed rather than left firing at its old time.
            notificationItem.RecordId = notification.RecordId;

            //First cancel the local notification if exist
            CancelLocalNotification(notification.NotificationId);

            // The repeat-until date is compared by calendar day, so a reminder whose end date is
            // today is still eligible for the rest of today.
            if (notification.RepeatUntilDate.Date >= DateTime.Now.Date)
            {
                // Both conditions must hold. For example, with repeat-until today, a chosen time
                // of today 09:00 and a current time of 08:00, it is scheduled; at 10:00 it is not,
                // and the method returns false.
                if (notification.RepeatUntilDate.Date >= notificationItem.NotificationDateTime.Date &&
                    notificationItem.NotificationDateTime >= DateTime.Now)
                {
                    //Throw notification to local device
                    DependencyService.Get<ILocalNotificationService>().ScheduleLocalNotification(notificationItem);
                    // Reaching here is the only way to return true.
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Get notification date

        /// <summary>
        /// Finds the next occurrence after now for a reminder that started at notificationDate and
        /// recurs every interval days, keeping the original time of day.
        /// </summary>
        private static DateTime GetNotificationDate(DateTime notificationDate, int interval)
        {
            DateTime nextDay;
            DateTime currentDateTime = DateTime.Now;
            // Whole calendar days from the start date to today. Because both sides are midnight
            // values, TotalDays has no fraction before the cast.
            int days = (int) (currentDateTime.Date - notificationDate.Date).TotalDays;
            // The modulo branches run only for interval above 1, so an interval of 0 never reaches
            // a modulo by zero.
            if (interval > 1)
            {
                // Today is itself an occurrence day. Since AddDays keeps the start's time of day,
                // nextDay is today at the original time, and it is pushed one interval ahead if
                // that time has already passed.
                if (days % interval == 0)
                {
                    nextDay = notificationDate.AddDays(days);
                    if (nextDay < currentDateTime)
                        nextDay = nextDay.AddDays(interval);
                }
                else
                {
                    // Days left until the next occurrence day. For example, with a start on day D
                    // at 13:10:56, interval 3 and now D+4: days = 4, 4 % 3 = 1, nextInterval = 2,
                    // so nextDay is D+6 at 13:10:56, matching the series D, D+3, D+6.
                    int nextInterval = interval - days % interval;
                    //Get next interval datetime (8 Feb 2020)
                    nextDay = currentDateTime.AddDays(nextInterval);
                    //Removed time info in next interval datetime (8 Feb 2020 00:00:00)
                    nextDay = nextDay.Date;
                    //Assign notification date time to next interval datetime (8 Feb 2020 13:10:56)
                    nextDay = nextDay.AddHours(notificationDate.Hour);
                    // Minutes and seconds are copied like the hour, so the reminder fires at the
                    // same clock time as the first one. The start's milliseconds are not carried
                    // over.
                    nextDay = nextDay.AddMinutes(notificationDate.Minute);
                    nextDay = nextDay.AddSeconds(notificationDate.Second);
                }
            }
            else
            {
                // Daily case: today at the original time, or tomorrow if that has passed. With an
                // interval of 0 or below, the added days do not move the time past now, so
                // SetupLocalNotification's time check rejects it.
                nextDay = notificationDate.AddDays(days);
                if (nextDay < currentDateTime)
                    nextDay = nextDay.AddDays(interval);
            }

            return nextDay;
        }

        #endregion

        #region Notification clicked

        /// <summary>
        /// Acts on the page string saved in Settings when a reminder was tapped. It parses extra
        /// ids from the string, logs stats, refreshes reminders, then navigates by the first
        /// matching page key.
        /// </summary>
        public static async Task NotificationClicked()
        {
            //If there is no page navigation detail saved or user not login then exist from here
            if (string.IsNullOrWhiteSpace(Settings.LocalNotificationDetailPage) ||
                string.IsNullOrWhiteSpace(Settings.AuthAccessToken)) return;

            INavigationService navigationService = ViewModelLocator.Resolve<INavigationService>();

            // Two encodings are handled: name?recordId?settingId, and
            // name|recordIdOrUrl|broadcastMessageId. A plain name carries no ids.
            string pageName = Settings.LocalNotificationDetailPage;
            string recordId = string.Empty;
            string appTrackerReminderSettingId = string.Empty;
            string customUrl = string.Empty;
            string broadcastMessageId = string.Empty;

            #region Extract extra data from name

            // The '?' form is checked first, so a string containing both separators is split on
            // '?'. It needs at least three parts; fewer raise an index exception here, before the
            // saved string is cleared.
            if (pageName.Contains("?"))
            {
                string[] splitPageName = pageName.Split('?');
                pageName = splitPageName[0].Trim();
                recordId = splitPageName[1].Trim();
                appTrackerReminderSettingId = splitPageName[2].Trim();
            }
            else if (pageName.Contains("|"))
            {
                // The '|' form also needs three parts. Its middle part is treated as a URL when it
                // contains '/', and as a record id otherwise.
                string[] splitPageName = pageName.Split('|');
                pageName = splitPageName[0].Trim();
                if (!splitPageName[1].Contains("/"))
                    recordId = splitPageName[1].Trim();
                else
                    customUrl = splitPageName[1].Trim();
                broadcastMessageId = splitPageName[2].Trim();
            }

            // A stat is logged when either id is present; the one that is absent is sent as an
            // empty string.
            if (!string.IsNullOrWhiteSpace(broadcastMessageId) ||
                !string.IsNullOrWhiteSpace(appTrackerReminderSettingId)) //Notification stats
                await LogNotificationStat(broadcastMessageId, appTrackerReminderSettingId);

            #endregion
            // Refreshes device reminders before navigating. It shares the busy flag, so if a sync
            // is already running this call returns at once.
            await Update(4);

            //Delay 10 milliseconds to go to next step to prevent crash in the middle of launcher or page appearing
            await Task.Delay(10);

            // Branches are tested with Contains in this order and only the first match runs, so a
            // key that contains another key must come before it.
            if (pageName.Contains(Settings.PushNotificationHome))
            {
                // Navigating home is skipped when the home page is already current, so tapping a
                // home reminder does not rebuild it.
                if (navigationService.CurrentPageViewModel.GetType() != navigationService.HomePageViewModelType)
                {
                    await navigationService.RemoveAllModalAsync();
                    await navigationService.NavigateToHome();
                }
            }
            else if (pageName.Contains(Settings.PushNotificationTrackerReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
            }
            else if (pageName.Contains(Settings.PushNotificationCustomUrl))
            {
                // Only the '|' form can fill customUrl. An empty value opens nothing, while a
                // malformed one makes the Uri constructor throw.
                if (customUrl != string.Empty)
                    await Launcher.OpenAsync(new Uri(customUrl));
            }
            else if (pageName.Contains(Settings.UserMedicineReminder))
            {
                await navigationService.RemoveAllModalAsync();
                // When the HealthRecord section is available, the list is reached through the
                // health record home and manage pages; otherwise the list is opened directly as
                // the first page.
                if (AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord))
                {
                    await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await navigationService.NavigateToAsync<MedicinesListViewModel>();
                }
                else
                {
                    await navigationService.NavigateToAsync<MedicinesListViewModel>(true);
                }
            }
            else if (pageName.Contains(Settings.UserAppointmentReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<AppointmentsListViewModel>();
                // The record id from the parsed string is passed to the add page.
                await navigationService.NavigateToModalAsync<AddAppointmentViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.UserProcedureReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ProceduresListViewModel>();
                await navigationService.NavigateToModalAsync<AddProcedureViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.UserImmunisationReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ImmunisationsListViewModel>();
                await navigationService.NavigateToModalAsync<AddImmunisationViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.TrackerReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                // The tracker entry page receives the record id parsed from the page string.
                await navigationService
                    .NavigateToModalAsync<TrackerEntryViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.LabtestReminder))
            {
                // Unlike most branches, this one does not call RemoveAllModalAsync before
                // navigating.
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<LabTestViewModel>();
                await navigationService.NavigateToModalAsync<LabTestEntryViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.NoConditionAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                if (AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord))
                {
                    await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await navigationService.NavigateToAsync<ConditionsListViewModel>();
                    await navigationService.NavigateToModalAsync<AddConditionViewModel>();
                }
                else
                {
                    await navigationService.NavigateToAsync<ConditionsListViewModel>(true);
                    await navigationService
                        .NavigateToModalAsync<AddConditionViewModel>();
                }
            }
            else if (pageName.Contains(Settings.NoConditionSeverityAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService
                    .NavigateToModalAsync<TrackerEntryViewModel>("4");
            }
            else if (pageName.Contains(Settings.NoConditionRelatedTrackerUpdatedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
            }
            else if (pageName.Contains(Settings.NoTreatmentAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                if (AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord))
                {
                    await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await navigationService.NavigateToAsync<MedicinesListViewModel>();
                    await navigationService.NavigateToModalAsync<AddMedicineViewModel>();
                }
                else
                {
                    await navigationService.NavigateToAsync<MedicinesListViewModel>(true);
                    await navigationService.NavigateToModalAsync<AddMedicineViewModel>();
                }
            }
            else if (pageName.Contains(Settings.NoTreatmentEffectivenessAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService
                    .NavigateToModalAsync<TrackerEntryViewModel>("5");
            }
            else if (pageName.Contains(Settings.NoAllergyAddedReminder))
            {
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<AllergiesListViewModel>();
                await navigationService.NavigateToModalAsync<AddAllergyViewModel>();
            }
            else if (pageName.Contains(Settings.NoAllergySeverityAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService
                    .NavigateToModalAsync<TrackerEntryViewModel>("1");
            }
            else if (pageName.Contains(Settings.NoSymptomAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<SymptomsListViewModel>();
                await navigationService.NavigateToModalAsync<AddSymptomViewModel>();
            }
            else if (pageName.Contains(Settings.NoSymptomSeverityAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<TrackerViewModel>(true);
                await navigationService
                    .NavigateToModalAsync<TrackerEntryViewModel>("2");
            }
            else if (pageName.Contains(Settings.NoSideEffectAddedReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<SideEffectsListViewModel>();
                await navigationService.NavigateToModalAsync<AddSideEffectViewModel>();
            }
            else if (pageName.Contains(Settings.AppointmentConfirmationReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<AppointmentsListViewModel>();
                // The appointment page is opened only when a record id was supplied; otherwise the
                // user stops at the list.
                if (!string.IsNullOrWhiteSpace(recordId))
                    await navigationService
                        .NavigateToModalAsync<AddAppointmentViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.AppointmentConditionAssociationReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<AppointmentsListViewModel>();
            }
            else if (pageName.Contains(Settings.ProcedureConfirmationReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ProceduresListViewModel>();
                if (!string.IsNullOrWhiteSpace(recordId))
                    await navigationService
                        .NavigateToModalAsync<AddProcedureViewModel>(recordId);
            }
            else if (pageName.Contains(Settings.ProcedureConditionAssociationReminder))
            {
                await navigationService.RemoveAllModalAsync();
                await navigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                await navigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await navigationService.NavigateToAsync<ProceduresListViewModel>();
                if (!string.IsNullOrWhiteSpace(recordId))
                    await navigationService
                        .NavigateToModalAsync<AddProcedureViewModel>(recordId);
            }

            //Reset after noticication clicked
            Settings.LocalNotificationDetailPage = string.Empty;
        }

        #endregion

        #region Log notification status

        /// <summary>
        /// Sends one stat record per tapped reminder, tagged with the device's region. Called from
        /// NotificationClicked after the page string is parsed.
        /// </summary>
        public static async Task LogNotificationStat(string broadcastMessageId,
            string appTrackerReminderSettingId)
        {
            ILocalReminderService reminderService = ViewModelLocator.Resolve<ILocalReminderService>();

            // The country id is looked up from the display name of the current region in
            // System.Globalization, not from anything in the notification, so the result depends
            // on the device's region settings.
            string countryId =
                LocalData.GetCountryIdByName(System.Globalization
                    .RegionInfo
                    .CurrentRegion.DisplayName);

            NotificationStatLogInput notificationStatLogInput = new NotificationStatLogInput()
            {
                BroadcastMessageId = broadcastMessageId,
                AppTrackerReminderSettingId = appTrackerReminderSettingId,
                CountryId = countryId
            };

            // Not wrapped in a try block, so a failure here propagates to NotificationClicked and
            // stops the navigation that follows.
            await reminderService.LogNotificationStat(notificationStatLogInput);
        }

        #endregion

        #endregion
    }
}
