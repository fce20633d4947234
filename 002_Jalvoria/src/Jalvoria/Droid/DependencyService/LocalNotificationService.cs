/*
 * Schedules a reminder by turning its interval into milliseconds, working out a trigger time on
 * the epoch scale, packing the reminder as XML into a broadcast intent and registering that intent
 * with the alarm service. Cancelling rebuilds the same intent so the system can match it.
 * CreateIntent links the two paths: both key the pending intent on the notification id, used as
 * the request code and inside the intent action, so scheduling and cancelling must stay in step.
 * Repeating reminders use the interval as the alarm period. The class can also clear all shown
 * notifications and return the app's launch intent.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using AndroidX.Core.App;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Notification;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvoria.Droid.DependencyService.LocalNotificationService))]

namespace Jalvoria.Droid.DependencyService
{
    public class LocalNotificationService : ILocalNotificationService
    {
        /// <summary>
        /// Unix epoch in UTC; subtracting it from a UTC time gives the milliseconds scale that the
        /// alarm service and CurrentTimeMillis use.
        /// </summary>
        readonly DateTime _jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Holds the id of the last scheduled reminder as text; every call overwrites it, and it is
        /// parsed back with Convert.ToInt32, so the id must fit in an int.
        /// </summary>
        internal string _requestCode;

        int _notificationIconId { get; set; }

        public void ScheduleLocalNotification(NotificationItem localNotification)
        {
            // Stays zero when the unit is neither days nor hours, so no past-time shift is added
            // and a repeating alarm gets a zero period. Example: 2 days gives 172,800,000 ms; 6
            // hours gives 21,600,000 ms.
            double intervalValue = 0;

            if (localNotification.IntervalUnit == IntervalUnits.Day)
            {
                intervalValue = TimeSpan.FromDays(Convert.ToDouble(localNotification.Interval)).TotalMilliseconds;
            }
            else if (localNotification.IntervalUnit == IntervalUnits.Hour)
            {
                intervalValue = TimeSpan.FromHours(Convert.ToDouble(localNotification.Interval)).TotalMilliseconds;
            }

            TimeZoneInfo tzone = TimeZoneInfo.Local;

            int minutesToSubtract = 0;
            var utcOffsetTimeSpan = tzone.GetUtcOffset(DateTime.Now);

            // Both branches set minutesToSubtract to the negated UTC offset: at UTC+5:30 it is
            // -330, at UTC-4 it is 240, and at UTC it is 0.
            if (utcOffsetTimeSpan.Minutes > 0 || utcOffsetTimeSpan.Hours > 0)
            {
                minutesToSubtract = ((utcOffsetTimeSpan.Hours * 60) + utcOffsetTimeSpan.Minutes) * -1;
            }
            else
            {
                minutesToSubtract = Math.Abs((utcOffsetTimeSpan.Hours * 60) + utcOffsetTimeSpan.Minutes);
            }
            // The unshifted time is used only for the check against the current time, while the
            // trigger comes from the time moved by minutesToSubtract. The reminder's time is the
            // phone's wall-clock time whatever its Kind says, so it is shifted once, here, and not
            // again by ToUniversalTime (a Local time would otherwise move twice).
            TimeSpan localTimeUtcSpan = localNotification.NotificationDateTime.ToUniversalTime() - _jan1st1970;
            TimeSpan realUtcTimeSpan = DateTime.SpecifyKind(localNotification.NotificationDateTime, DateTimeKind.Utc).AddMinutes(minutesToSubtract) - _jan1st1970;

            var triggerTime = (long)(realUtcTimeSpan.TotalMilliseconds);

            var compareValue = Java.Lang.JavaSystem.CurrentTimeMillis();

            // A reminder time that has already passed moves the trigger forward by exactly one
            // interval, however far in the past that time lies.
            if (localTimeUtcSpan.TotalMilliseconds < compareValue)
            {
                triggerTime += (long)(intervalValue);
            }

            localNotification.Image = 2131165541;
            localNotification.IconId = 2131165542;
            localNotification.Description = localNotification.Description;

            // Built through CreateIntent so that Cancel can rebuild an intent that matches this
            // one.
            Intent intent = CreateIntent((int)localNotification.NotificationId);

            // The whole reminder travels as an XML string extra, which the receiver has to
            // deserialize as the same type.
            var notificationSerialize = SerializeNotification(localNotification);

            intent.PutExtra("LocalNotification", notificationSerialize);

            _requestCode = localNotification.NotificationId.ToString();

            var alarmManager = GetAlarmManager();

            // Android 12 and later require an explicit mutability flag. UpdateCurrent replaces the
            // extras of a matching pending intent with the new serialized reminder.
            var pendingIntentFlags = global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable : PendingIntentFlags.UpdateCurrent;

            // Any pending intent already registered under this id is cancelled together with its
            // alarm. Rescheduling therefore replaces the earlier reminder instead of leaving a
            // second one behind.
            if (PendingIntent.GetBroadcast(Application.Context, Convert.ToInt32(_requestCode), intent, pendingIntentFlags) != null)
            {
                var pendingIntentToCancel = PendingIntent.GetBroadcast(Application.Context, Convert.ToInt32(_requestCode), intent, pendingIntentFlags);
                if (pendingIntentToCancel != null && alarmManager != null)
                {
                    pendingIntentToCancel.Cancel();
                    alarmManager.Cancel(pendingIntentToCancel);
                }
            }

            // Requested after the cancel above, so this is a new pending intent carrying the
            // current extras.
            var pendingIntent = PendingIntent.GetBroadcast(Application.Context, Convert.ToInt32(_requestCode), intent, pendingIntentFlags);

            Console.WriteLine("\n\n\n\n\n\n LocalNotification Id: " + localNotification.NotificationId.ToString() + "\n\n");
            Console.WriteLine("LocalNotification Description: " + localNotification.Description + "\n\n");
            Console.WriteLine("LocalNotification Time: " + localNotification.NotificationDateTime.ToString() + "\n\n");

            if (localNotification.Repeat)
            {
                // From KitKat on, repeating alarms are inexact, so the system may batch and delay
                // them; older versions get an exact repeat.
                if (global::Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.Kitkat)
                {
                    alarmManager.SetRepeating(AlarmType.RtcWakeup, triggerTime, (long)intervalValue, pendingIntent);
                }
                else
                {
                    alarmManager.SetInexactRepeating(AlarmType.RtcWakeup, triggerTime, (long)intervalValue, pendingIntent);
                }
            }
            else
            {
                // One-time alarms use the most exact call each version offers. From Marshmallow
                // on, SetExactAndAllowWhileIdle also fires while the device is dozing.
                if (global::Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M)
                {
                    if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
                    {
                        alarmManager.SetExact(AlarmType.RtcWakeup, triggerTime, pendingIntent);
                    }
                    else
                    {
                        alarmManager.Set(AlarmType.RtcWakeup, triggerTime, pendingIntent);
                    }
                }
                else
                {
                    alarmManager.SetExactAndAllowWhileIdle(AlarmType.RtcWakeup, triggerTime, pendingIntent);
                }
            }
        }

        /// <summary>
        /// Rebuilds the intent and request code used when scheduling. Pending intents match on
        /// action and component, not extras, so the alarm is found without the serialized reminder.
        /// Also removes the shown notification with the same id.
        /// </summary>
        public void Cancel(int id)
        {
            Intent intent = CreateIntent(id);

            var pendingIntentFlags = global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.S ? PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable : PendingIntentFlags.UpdateCurrent;

            var pendingIntent = PendingIntent.GetBroadcast(Application.Context, id, intent, pendingIntentFlags);
            var alarmManager = GetAlarmManager();
            alarmManager.Cancel(pendingIntent);
            NotificationManagerCompat.From(Application.Context).Cancel(id);
        }

        /// <summary>
        /// Clears every shown notification of the app through both the compat wrapper and the
        /// platform manager; scheduled alarms stay registered.
        /// </summary>
        public void CancelAllNotifications()
        {
            NotificationManagerCompat.From(Application.Context).CancelAll();
            (Application.Context.GetSystemService(Context.NotificationService) as NotificationManager).CancelAll();
        }

        public void GetAllNotifications()
        {

        }

        /// <summary>
        /// Returns the launch intent for this package, which is null when the package has no
        /// launcher activity.
        /// </summary>
        public static Intent GetLauncherActivity()
        {
            var packageName = Application.Context.PackageName;
            return Application.Context.PackageManager.GetLaunchIntentForPackage(packageName);
        }

        /// <summary>
        /// Putting the id into the action makes the intents for different ids differ, which keeps
        /// their pending intents apart. The broadcast goes to BootBroadcastReceiver.
        /// </summary>
        Intent CreateIntent(int id)
        {
            var action = $"LocalNotifierIntent{id}";

            return new Intent(Application.Context, typeof(BootBroadcastReceiver)).SetAction(action);
        }

        AlarmManager GetAlarmManager()
        {
            return Application.Context.GetSystemService(Context.AlarmService) as AlarmManager;
        }

        /// <summary>
        /// Serializes by the runtime type, so a subclass of NotificationItem is written with its
        /// own members.
        /// </summary>
        string SerializeNotification(NotificationItem notification)
        {
            var xmlSerializer = new XmlSerializer(notification.GetType());

            using (var stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, notification);
                return stringWriter.ToString();
            }
        }
    }
}
