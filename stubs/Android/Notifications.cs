// Stands in for Android's alarm and notification services and pending intents (Android.App). They
// keep what the app gives them, for the launcher to play the OS: AlarmManager.Scheduled lists the
// alarms and Fire delivers their pending intents; the alarms are kept while the phone runs, whether the
// app runs or not (alarms.json in the phone's folder, $JALVORIA_SETTINGS_DIR), until the phone restarts;
// NotificationManager.Posted lists the notifications shown (with the notification permission only) and Tap
// sends their intents, as the notification shade does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Android.Content;
using Android.Runtime;

namespace Android.App
{
    #region Pending intents

    public enum PendingIntentKind
    {
        Activity,
        Broadcast,
        Service
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x2000000,
        Immutable = 0x4000000,
        UpdateCurrent = 0x8000000,
        CancelCurrent = 0x10000000,
        NoCreate = 0x20000000,
        OneShot = 0x40000000
    }

    /// <summary>
    /// An intent the OS sends for the app later. Asking again with the same kind, request code and
    /// an intent equal for matching gives the same pending intent while it is not cancelled
    /// (UpdateCurrent puts the new extras in it, CancelCurrent cancels it and gives a new one,
    /// NoCreate gives null when there is none).
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private static readonly List<PendingIntent> Live = new List<PendingIntent>();

        private PendingIntent(PendingIntentKind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            Kind = kind;
            RequestCode = requestCode;
            Intent = intent;
            Flags = flags;
        }

        public PendingIntentKind Kind { get; }

        public int RequestCode { get; }

        /// <summary>A copy of the intent it sends.</summary>
        public Intent Intent { get; private set; }

        public PendingIntentFlags Flags { get; }

        public bool IsCancelled { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(PendingIntentKind.Activity, requestCode, intent, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(PendingIntentKind.Broadcast, requestCode, intent, flags);
        }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return Get(PendingIntentKind.Service, requestCode, intent, flags);
        }

        /// <summary>
        /// Mutable or Immutable is not required here; Android 12 and later throws
        /// IllegalArgumentException when an app targeting it gives neither flag.
        /// </summary>
        internal static PendingIntent Get(PendingIntentKind kind, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (Live)
            {
                var existing = Live.FirstOrDefault(live => live.Kind == kind && live.RequestCode == requestCode && live.Intent.FilterEquals(intent));
                if (flags.HasFlag(PendingIntentFlags.NoCreate))
                {
                    return existing;
                }
                if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent))
                {
                    existing.IsCancelled = true;
                    Live.Remove(existing);
                    existing = null;
                }
                if (existing != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent))
                    {
                        // The whole new intent is copied in, so its flags change too; Android
                        // replaces only the extras and keeps the rest of the intent.
                        existing.Intent = new Intent(intent);
                    }
                    return existing;
                }
                var created = new PendingIntent(kind, requestCode, new Intent(intent), flags);
                Live.Add(created);
                return created;
            }
        }

        /// <summary>The same request: kind, request code and an intent equal for matching.</summary>
        internal bool Matches(PendingIntent other)
        {
            return other != null && other.Kind == Kind && other.RequestCode == RequestCode && other.Intent.FilterEquals(Intent);
        }

        public void Cancel()
        {
            lock (Live)
            {
                IsCancelled = true;
                Live.Remove(this);
            }
        }

        /// <summary>Sends the intent: starts the activity, delivers the broadcast or starts the service.</summary>
        public void Send()
        {
            if (IsCancelled)
            {
                throw new CanceledException();
            }
            var intent = new Intent(Intent);
            if (Flags.HasFlag(PendingIntentFlags.OneShot))
            {
                Cancel();
            }
            switch (Kind)
            {
                case PendingIntentKind.Activity:
                    Application.Context.StartActivity(intent);
                    break;
                case PendingIntentKind.Broadcast:
                    Application.Context.SendBroadcast(intent);
                    break;
                case PendingIntentKind.Service:
                    Application.Context.StartService(intent);
                    break;
            }
        }

        public override string ToString()
        {
            return Kind + " #" + RequestCode + " " + Intent;
        }

        public class CanceledException : Exception
        {
            public CanceledException()
                : base("The pending intent was cancelled.")
            {
            }
        }
    }

    #endregion

    #region Alarms

    public enum AlarmType
    {
        RtcWakeup = 0,
        Rtc = 1,
        ElapsedRealtimeWakeup = 2,
        ElapsedRealtime = 3
    }

    public sealed class ScheduledAlarm
    {
        internal ScheduledAlarm(AlarmType type, long triggerAtMillis, long intervalMillis, bool repeating, PendingIntent operation)
        {
            Type = type;
            TriggerAtMillis = triggerAtMillis;
            IntervalMillis = intervalMillis;
            Repeating = repeating;
            Operation = operation;
        }

        public AlarmType Type { get; }

        /// <summary>Milliseconds since 1970 UTC (Rtc types) or since the host started (elapsed types).</summary>
        public long TriggerAtMillis { get; internal set; }

        public long IntervalMillis { get; }

        public bool Repeating { get; }

        public PendingIntent Operation { get; }

        public DateTimeOffset? TriggerTime =>
            Type == AlarmType.Rtc || Type == AlarmType.RtcWakeup ? DateTimeOffset.FromUnixTimeMilliseconds(TriggerAtMillis) : (DateTimeOffset?)null;

        internal long Now =>
            Type == AlarmType.Rtc || Type == AlarmType.RtcWakeup ? Java.Lang.JavaSystem.CurrentTimeMillis() : Environment.TickCount64;

        public override string ToString()
        {
            return (TriggerTime?.ToString("u") ?? TriggerAtMillis + " ms") + (Repeating ? " every " + IntervalMillis + " ms" : string.Empty) + " -> " + Operation;
        }
    }

    public class AlarmManager : Java.Lang.Object
    {
        /// <summary>The shortest period of a repeating alarm; a shorter one repeats after a minute.</summary>
        private const long MinimumIntervalMillis = 60000;

        private static readonly string StorePath = Path.Combine(FormsHeadless.HeadlessPlatform.PhoneFolder, "alarms.json");

        private static readonly List<ScheduledAlarm> Alarms = Load();

        internal static readonly AlarmManager Instance = new AlarmManager();

        private AlarmManager()
        {
        }

        /// <summary>The alarms set and not cancelled, soonest first.</summary>
        public static IReadOnlyList<ScheduledAlarm> Scheduled
        {
            get
            {
                lock (Alarms)
                {
                    return Alarms.OrderBy(alarm => alarm.TriggerAtMillis).ToArray();
                }
            }
        }

        /// <summary>
        /// The alarm is kept at exactly triggerAtMillis, as with SetExact; Android 4.4 and later
        /// treats Set as inexact and may defer it to batch it with other alarms.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Add(new ScheduledAlarm(type, triggerAtMillis, 0, false, operation));
        }

        /// <summary>
        /// No exact-alarm permission is checked here or in SetExactAndAllowWhileIdle; Android 12
        /// and later throws SecurityException to an app targeting it that lacks
        /// SCHEDULE_EXACT_ALARM or USE_EXACT_ALARM.
        /// </summary>
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Add(new ScheduledAlarm(type, triggerAtMillis, 0, false, operation));
        }

        public void SetExactAndAllowWhileIdle(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Add(new ScheduledAlarm(type, triggerAtMillis, 0, false, operation));
        }

        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Add(new ScheduledAlarm(type, triggerAtMillis, intervalMillis, true, operation));
        }

        /// <summary>
        /// Kept exactly as SetRepeating keeps it; Android may shift inexact repeating alarms to
        /// batch them with others.
        /// </summary>
        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation)
        {
            Add(new ScheduledAlarm(type, triggerAtMillis, intervalMillis, true, operation));
        }

        /// <summary>Removes every alarm whose pending intent is the same request as operation.</summary>
        public void Cancel(PendingIntent operation)
        {
            // A null operation removes nothing here and does not throw, since Matches gives false
            // for null; Android throws NullPointerException for apps targeting Android 7.0 and
            // later.
            lock (Alarms)
            {
                Alarms.RemoveAll(alarm => alarm.Operation.Matches(operation));
                Save();
            }
        }

        /// <summary>An alarm for the same request replaces the one set before.</summary>
        private static void Add(ScheduledAlarm alarm)
        {
            if (alarm.Operation == null)
            {
                throw new ArgumentNullException("operation");
            }
            lock (Alarms)
            {
                Alarms.RemoveAll(set => set.Operation.Matches(alarm.Operation));
                Alarms.Add(alarm);
                Save();
            }
        }

        /// <summary>
        /// The alarm goes off: a one-time alarm is removed, a repeating one moves to its next time
        /// after now; then its pending intent is sent (unless it was cancelled meanwhile). Returns
        /// whether it was sent.
        /// </summary>
        public static bool Fire(ScheduledAlarm alarm)
        {
            // The type only picks the clock that Now reads; unlike Android, a non-wakeup alarm is
            // not held back while the phone sleeps, since the launcher alone decides when Fire
            // runs.
            lock (Alarms)
            {
                if (!Alarms.Contains(alarm))
                {
                    return false;
                }
                if (alarm.Repeating && !alarm.Operation.IsCancelled)
                {
                    var interval = Math.Max(alarm.IntervalMillis, MinimumIntervalMillis);
                    var now = alarm.Now;
                    while (alarm.TriggerAtMillis <= now)
                    {
                        alarm.TriggerAtMillis += interval;
                    }
                }
                else
                {
                    Alarms.Remove(alarm);
                }
                Save();
            }
            if (alarm.Operation.IsCancelled)
            {
                return false;
            }
            alarm.Operation.Send();
            return true;
        }

        /// <summary>The phone restarts: Android keeps no alarm across a restart.</summary>
        public static void Restart()
        {
            lock (Alarms)
            {
                Alarms.Clear();
                Save();
            }
        }

        /// <summary>An alarm as kept in alarms.json: its time and its pending intent's request and intent.</summary>
        private sealed class Saved
        {
            public AlarmType Type { get; set; }
            public long TriggerAtMillis { get; set; }
            public long IntervalMillis { get; set; }
            public bool Repeating { get; set; }
            public PendingIntentKind Kind { get; set; }
            public int RequestCode { get; set; }
            public PendingIntentFlags Flags { get; set; }
            public string Action { get; set; }
            public string Data { get; set; }
            public string Component { get; set; }
            public ActivityFlags IntentFlags { get; set; }
            public List<string> Categories { get; set; }
            public Dictionary<string, string> Extras { get; set; }
        }

        private static void Save()
        {
            var saved = Alarms.Select(alarm => new Saved
            {
                Type = alarm.Type, TriggerAtMillis = alarm.TriggerAtMillis, IntervalMillis = alarm.IntervalMillis, Repeating = alarm.Repeating,
                Kind = alarm.Operation.Kind, RequestCode = alarm.Operation.RequestCode, Flags = alarm.Operation.Flags,
                Action = alarm.Operation.Intent.Action, Data = alarm.Operation.Intent.Data?.ToString(),
                Component = alarm.Operation.Intent.ComponentType?.AssemblyQualifiedName, IntentFlags = alarm.Operation.Intent.Flags,
                Categories = alarm.Operation.Intent.Categories.ToList(),
                Extras = alarm.Operation.Intent.Extras?.KeySet().ToDictionary(key => key, key => alarm.Operation.Intent.GetStringExtra(key)) ?? new Dictionary<string, string>()
            });
            Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
            File.WriteAllText(StorePath, JsonSerializer.Serialize(saved));
        }

        private static List<ScheduledAlarm> Load()
        {
            if (!File.Exists(StorePath))
            {
                return new List<ScheduledAlarm>();
            }
            return JsonSerializer.Deserialize<List<Saved>>(File.ReadAllText(StorePath)).Select(saved =>
            {
                var intent = new Intent(saved.Action)
                {
                    Data = saved.Data == null ? null : Android.Net.Uri.Parse(saved.Data),
                    ComponentType = saved.Component == null ? null : System.Type.GetType(saved.Component),
                    Flags = saved.IntentFlags
                };
                saved.Categories.ForEach(category => intent.AddCategory(category));
                foreach (var extra in saved.Extras)
                {
                    intent.PutExtra(extra.Key, extra.Value);
                }
                var operation = PendingIntent.Get(saved.Kind, saved.RequestCode, intent, saved.Flags);
                return new ScheduledAlarm(saved.Type, saved.TriggerAtMillis, saved.IntervalMillis, saved.Repeating, operation);
            }).ToList();
        }
    }

    #endregion

    #region Notifications

    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1
    }

    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; set; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public Android.Net.Uri Sound { get; private set; }

        public Android.Media.AudioAttributes AudioAttributes { get; private set; }

        /// <summary>
        /// Vibration and lights are not recorded here, unlike Android, whose channel keeps them for
        /// ShouldVibrate and ShouldShowLights.
        /// </summary>
        public void EnableVibration(bool vibration)
        {
        }

        public void EnableLights(bool lights)
        {
        }

        public void SetSound(Android.Net.Uri sound, Android.Media.AudioAttributes audioAttributes)
        {
            Sound = sound;
            AudioAttributes = audioAttributes;
        }
    }

    /// <summary>A notification as built by NotificationCompat.Builder.</summary>
    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }

        public int SmallIcon { get; set; }

        public int BadgeIconType { get; set; }

        public int Color { get; set; }

        public string ContentTitle { get; set; }

        public string ContentText { get; set; }

        public string BigText { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public IList<Action> Actions { get; } = new List<Action>();

        public bool AutoCancel { get; set; }

        public bool ShowWhen { get; set; }

        /// <summary>Milliseconds since 1970 UTC, the time it was built.</summary>
        public long When { get; set; }

        public int Priority { get; set; }

        public NotificationVisibility Visibility { get; set; }

        public string Category { get; set; }

        public Android.Net.Uri Sound { get; set; }

        public sealed class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }
    }

    /// <summary>A notification shown in the shade: its id and the notification.</summary>
    public sealed class StatusBarNotification
    {
        internal StatusBarNotification(int id, Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; }

        public Notification Notification { get; }

        public override string ToString()
        {
            var text = Notification.BigText ?? Notification.ContentText;
            return "#" + Id + " " + (Notification.ContentTitle == null ? text : Notification.ContentTitle + ": " + text);
        }
    }

    /// <summary>The notification service: the notifications shown.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        private static readonly List<StatusBarNotification> Shown = new List<StatusBarNotification>();

        internal static readonly NotificationManager Instance = new NotificationManager();

        private NotificationManager()
        {
        }

        /// <summary>The notifications shown, oldest first.</summary>
        public static IReadOnlyList<StatusBarNotification> Posted
        {
            get
            {
                lock (Shown)
                {
                    return Shown.ToArray();
                }
            }
        }

        public static NotificationManager FromContext(Context context)
        {
            return (NotificationManager)context.GetSystemService(Context.NotificationService);
        }

        /// <summary>
        /// The channel is not registered here, and Notify never checks ChannelId; Android 8.0 and
        /// later shows no notification whose channel was not created.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
        }

        /// <summary>Shows the notification, when the app holds the notification permission (Android 13); one shown
        /// under the same id is replaced.</summary>
        public void Notify(int id, Notification notification)
        {
            if (Context.DeviceContext.CheckSelfPermission(Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
            {
                Console.WriteLine("Notification not shown: the app may not post notifications.");
                return;
            }
            lock (Shown)
            {
                Shown.RemoveAll(shown => shown.Id == id);
                Shown.Add(new StatusBarNotification(id, notification));
            }
        }

        public void Cancel(int id)
        {
            lock (Shown)
            {
                Shown.RemoveAll(shown => shown.Id == id);
            }
        }

        public void CancelAll()
        {
            lock (Shown)
            {
                Shown.Clear();
            }
        }

        /// <summary>
        /// The person taps the notification: an auto-cancel notification goes away, then its content
        /// intent is sent. Returns whether an intent was sent.
        /// </summary>
        public static bool Tap(int id)
        {
            var shown = Posted.FirstOrDefault(posted => posted.Id == id);
            if (shown == null)
            {
                return false;
            }
            if (shown.Notification.AutoCancel)
            {
                Instance.Cancel(id);
            }
            return Send(shown.Notification.ContentIntent);
        }

        private static bool Send(PendingIntent intent)
        {
            if (intent == null || intent.IsCancelled)
            {
                return false;
            }
            intent.Send();
            return true;
        }
    }

    #endregion
}
