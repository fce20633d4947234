/*
 * Handles two kinds of broadcast. On boot-completed or time-changed it makes sure Xamarin.Forms
 * and the dependency container exist, then starts LocalReminder.ResetAll in the background. Any
 * other intent is read as an XML-serialized NotificationItem from the "LocalNotification" extra
 * and posted as a high-priority, alarm-category notification. The item's type selects the action
 * string and extras that the launcher intent carries when the notification is tapped. Its
 * NotificationId serves as both the notification id and the PendingIntent request code. Payloads
 * that are missing or fail to parse post nothing; parse failures are reported to App Center.
 */
using System;
using Android.Content;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Notification;
using System.IO;
using System.Xml.Serialization;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using Jalvoria.Droid.DependencyService;
using Android.Media;
using AndroidX.Core.App;
using Android.OS;
using Jalvoria.Core.Helpers;
using Android.App;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels;
using System.Threading.Tasks;
using TaskStackBuilder = AndroidX.Core.App.TaskStackBuilder;

namespace Jalvoria.Droid
{
    /// <summary>
    /// Receiver for boot completion and for scheduled local notification intents.
    /// </summary>
    [BroadcastReceiver(Name = "Jalvoria.Droid.BootBroadcastReceiver", Enabled = true, Exported = false)]
    [IntentFilter(new[] { Intent.ActionBootCompleted }, Priority = 1000, Categories = new[] { Intent.CategoryHome })]
    public class BootBroadcastReceiver : BroadcastReceiver
    {
        // Extra key for the serialized NotificationItem; FirebaseService writes its launch intents
        // under this same key, so both sides must agree on it.
        public const string LocalNotificationKey = "LocalNotification";

        public override void OnReceive(Context context, Intent intent)
        {
            // Intents with no action, or with any action other than the two checked below, fall
            // through to the notification path.
            if (null != intent.Action)
            {
                if (intent.Action.Equals("android.intent.action.BOOT_COMPLETED") || intent.Action == Intent.ActionTimeChanged)
                {
                    var notificationIntent = new Intent(context, typeof(MainActivity));
                    context.StartService(notificationIntent);
                    if (Xamarin.Forms.Application.Current == null)
                    {
                        // After a restart no App has run in this process: build what ResetAll resolves, as App.InitApp does.
                        Forms.Init(context, null);
                        Core.GlobalSetting.Instance.BaseEndpoint = Core.Helpers.Settings.UrlBase;
                        Core.ViewModels.Base.ViewModelLocator.RegisterDependencies(Core.Helpers.Settings.UseMocks);
                    }
                    // The task is not awaited, so OnReceive returns while ResetAll may still be
                    // running, and any exception inside it is not observed here.
                    Task.Run(async () =>
                    {
                        await Core.LocalReminder.ResetAll();
                    });
                    // Returning here stops boot and time-change broadcasts from being treated as
                    // notification payloads.
                    return;
                }
            }
            // A missing extra yields null, which DeserializeNotification turns into a null item,
            // so nothing is posted.
            var notificationString = intent.GetStringExtra(LocalNotificationKey);
            var notification = DeserializeNotification(notificationString);

            if (notification != null)
            {
                // The same int is the notification id and the PendingIntent request code, so a
                // later notification with an equal id replaces this one in the shade.
                var notificationIdInt = (int)notification.NotificationId;

                var color = context.GetColor(Resource.Color.login_back);

                // The builder starts on the shared high-importance channel, but on API 26 and
                // above the item's own channel id replaces it. On those versions the channel's
                // settings, not the sound and priority set here, govern how it alerts.
                var notificationBuilder =
                    new NotificationCompat.Builder(Android.App.Application.Context, "JalvoriaNotificationsHighImportance")
                        .SetSmallIcon(notification.IconId)
                        .SetColor(color)
                        .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Alarm))
                        .SetPriority((int)NotificationPriority.High)
                        .SetContentTitle(notification.Title)
                        .SetContentText(notification.Description)
                        .SetStyle(new NotificationCompat.BigTextStyle().BigText(notification.Description))
                        .SetAutoCancel(true);

                var resultIntent = LocalNotificationService.GetLauncherActivity();
                // NewTask with ClearTask starts the launcher activity in a fresh task, discarding
                // any activity stack the app already had.
                resultIntent.SetFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
                var stackBuilder = TaskStackBuilder.Create(global::Android.App.Application.Context);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    notificationBuilder.SetChannelId(notification.NotificationChannelId);
                }

                    // Each type maps to an action string the app reads on launch. Record-based
                    // types also carry a "recordId" extra, and AppTrackerReminder additionally
                    // carries appTrackerReminderSettingId. UserConditionReminder, and any type not
                    // listed, leaves the action as GetLauncherActivity returned it.
                    switch (notification.NotificationType)
                    {
                        case NotificationTypes.TrackerCustomReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.PushNotificationTrackerReminder);
                            break;
                        // This type builds its own MainActivity intent and PendingIntent and uses
                        // it for both the tap and the action button. The check before the generic
                        // content intent is set keeps this one from being overwritten.
                        case NotificationTypes.MedicationTrackerReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.NoConditionAddedReminder);

                            var hackIntent = new Intent(context, typeof(MainActivity));
                            hackIntent.SetAction(Core.Helpers.Settings.NoConditionAddedReminder);
                            hackIntent.PutExtra("Event", Core.Helpers.Settings.NoConditionAddedReminder);
                            hackIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTask);
                            TaskStackBuilder _hackBuilder = TaskStackBuilder.Create(Android.App.Application.Context);
                            _hackBuilder.AddNextIntent(hackIntent);
                            // CancelCurrent drops any existing PendingIntent with this request
                            // code before creating the new one. API 31 and above require a
                            // mutability flag, so Immutable is added there.
                            PendingIntent hackPendingIntent = _hackBuilder.GetPendingIntent(notificationIdInt, (int)(Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntentFlags.CancelCurrent | PendingIntentFlags.Immutable : PendingIntentFlags.CancelCurrent));

                            notificationBuilder.SetContentIntent(hackPendingIntent);
                            notificationBuilder.AddAction(Resource.Drawable.trackerbottom, notification.ButtonTitle1, hackPendingIntent);

                            break;
                        case NotificationTypes.UserAppointmentReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.UserAppointmentReminder);
                            // The record id travels in a bundle beside the action so the launched
                            // activity receives both together.
                            var bundleApp = new Bundle();
                            bundleApp.PutString("recordId", notification.RecordId);
                            resultIntent.PutExtras(bundleApp);
                            break;
                        case NotificationTypes.UserMedicineReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.UserMedicineReminder);
                            var bundleMed = new Bundle();
                            bundleMed.PutString("recordId", notification.RecordId);
                            resultIntent.PutExtras(bundleMed);
                            break;
                        case NotificationTypes.UserProcedureReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.UserProcedureReminder);
                            var bundleProc = new Bundle();
                            bundleProc.PutString("recordId", notification.RecordId);
                            resultIntent.PutExtras(bundleProc);
                            break;
                        case NotificationTypes.UserImmunisationReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.UserImmunisationReminder);
                            var bundleImm = new Bundle();
                            bundleImm.PutString("recordId", notification.RecordId);
                            resultIntent.PutExtras(bundleImm);
                            break;
                        case NotificationTypes.AppTrackerReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.TrackerReminder);
                            var bundleTra = new Bundle();
                            bundleTra.PutString("recordId", notification.RecordId);
                            bundleTra.PutString("appTrackerReminderSettingId", notification.AppTrackerReminderSettingId);
                            resultIntent.PutExtras(bundleTra);
                            break;
                        case NotificationTypes.LabtestReminder:
                            resultIntent.SetAction(Core.Helpers.Settings.LabtestReminder);
                            var bundleLabtest = new Bundle();
                            bundleLabtest.PutString("recordId", notification.RecordId);
                            resultIntent.PutExtras(bundleLabtest);
                            break;
                        case NotificationTypes.UserConditionReminder:
                            break;
                        case NotificationTypes.NoConditionAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoConditionAddedReminder);
                            break;
                        case NotificationTypes.NoConditionSeverityAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoConditionSeverityAddedReminder);
                            break;
                        case NotificationTypes.NoConditionRelatedTrackerUpdated:
                            resultIntent.SetAction(Core.Helpers.Settings.NoConditionRelatedTrackerUpdatedReminder);
                            break;
                        case NotificationTypes.NoTreatmentAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoTreatmentAddedReminder);
                            break;
                        case NotificationTypes.NoTreatmentEffectivenessAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoTreatmentEffectivenessAddedReminder);
                            break;
                        case NotificationTypes.NoAllergyAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoAllergyAddedReminder);
                            break;
                        case NotificationTypes.NoAllergySeverityAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoAllergySeverityAddedReminder);
                            break;
                        case NotificationTypes.NoSymptomAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoSymptomAddedReminder);
                            break;
                        case NotificationTypes.NoSymptomSeverityAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoSymptomSeverityAddedReminder);
                            break;
                        case NotificationTypes.NoSideEffectAdded:
                            resultIntent.SetAction(Core.Helpers.Settings.NoSideEffectAddedReminder);
                            break;
                        // Here the record id is put straight onto the intent rather than through a
                        // bundle, which ends up as the same "recordId" extra.
                        case NotificationTypes.AppointmentConfirmation:
                            resultIntent.SetAction(Core.Helpers.Settings.AppointmentConfirmationReminder);
                            resultIntent.PutExtra("recordId", notification.RecordId);
                            break;
                        case NotificationTypes.AppointmentConditionAssociation:
                            resultIntent.SetAction(Core.Helpers.Settings.AppointmentConditionAssociationReminder);
                            break;
                        case NotificationTypes.ProcedureConfirmation:
                            resultIntent.SetAction(Core.Helpers.Settings.ProcedureConfirmationReminder);
                            resultIntent.PutExtra("recordId", notification.RecordId);
                            break;
                        case NotificationTypes.ProcedureConditionAssociation:
                            resultIntent.SetAction(Core.Helpers.Settings.ProcedureConditionAssociationReminder);
                            resultIntent.PutExtra("recordId", notification.RecordId);
                            break;
                    }

                    // The stack holds only the launcher intent, so no parent activities are placed
                    // beneath it.
                    stackBuilder.AddNextIntent(resultIntent);

                    // Create the PendingIntent with the back stack:            
                    var pendingIntentFlags = Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable : PendingIntentFlags.UpdateCurrent;
                    // UpdateCurrent keeps a matching existing PendingIntent but replaces its
                    // extras with these, so a repeated id opens with the newest record id.
                    var resultPendingIntent = stackBuilder.GetPendingIntent(notificationIdInt, (int)pendingIntentFlags);
                    if (notification.NotificationType != NotificationTypes.MedicationTrackerReminder)
                        notificationBuilder.SetContentIntent(resultPendingIntent);

                    // Public visibility shows the full text on the lock screen, and the alarm
                    // category marks the notification as time-critical.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    {
                        notificationBuilder.SetVisibility(NotificationCompat.VisibilityPublic);
                        notificationBuilder.SetCategory(NotificationCompat.CategoryAlarm);
                    }

                    // Finally, publish the notification:
                    var notificationManager = NotificationManagerCompat.From(global::Android.App.Application.Context);
                    var noti = notificationBuilder.Build();
                    // Notifying with an id that is already shown updates that notification instead
                    // of adding a second one.
                    notificationManager.Notify(notificationIdInt, noti);
            }
        }

        // Returns null for null or empty input without touching the serializer's reader. Malformed
        // XML is caught, reported to App Center and also yields null, so callers only need a null
        // check.
        NotificationItem DeserializeNotification(string notificationString)
        {
            NotificationItem xmlResult = null;
            try
            {
                // The serializer is built inside the try, so a failure constructing it is reported
                // the same way as a parse failure.
                var xmlSerializer = new XmlSerializer(typeof(NotificationItem));
                if (!string.IsNullOrEmpty(notificationString))
                {
                    using (var textReader = new StringReader(notificationString))
                    {
                        xmlResult = (NotificationItem)xmlSerializer.Deserialize(textReader);
                    }
                }
            }
            catch (Exception ex)
            {
                // Non-empty input is blanked before it goes into the report, so the payload text
                // is never sent to App Center; a null input concatenates as nothing.
                if (!string.IsNullOrEmpty(notificationString))
                {
                    notificationString = string.Empty;
                }
                Dictionary<string, string> properties = new Dictionary<string, string>
                    {
                        { "Funtion", "DeserializeNotification - notificationString value: " + notificationString },
                        { "Description: ", "Error in BootBroadcastReceiver.cs file. " }
                    };
                Crashes.TrackError(ex, properties);
            }

            return xmlResult;
        }   
    }
}
