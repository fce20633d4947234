// Stands in for AndroidX.Core (Xamarin.AndroidX.Core): the compat wrappers the 002 files call.
// NotificationCompat.Builder builds an Android.App.Notification holding what it is given;
// NotificationManagerCompat and TaskStackBuilder go to the notification service and pending intents;
// the permission calls go to the activity; the window-insets calls keep their listeners and hand
// them the insets of a screen without system bars (all zero).
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public const int BadgeIconSmall = 1;
        public const int VisibilityPublic = 1;
        public const string CategoryAlarm = "alarm";

        public abstract class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public class BigTextStyle : Style
        {
            private string _bigText;

            public BigTextStyle BigText(string cs)
            {
                _bigText = cs;
                return this;
            }

            internal override void Apply(Notification notification)
            {
                notification.BigText = _bigText;
            }
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification { ShowWhen = true };
            private Style _style;

            public Builder(Context context, string channelId)
            {
                _notification.ChannelId = channelId;
            }

            public Builder SetChannelId(string channelId)
            {
                _notification.ChannelId = channelId;
                return this;
            }

            public Builder SetSmallIcon(int icon)
            {
                _notification.SmallIcon = icon;
                return this;
            }

            public Builder SetBadgeIconType(int icon)
            {
                _notification.BadgeIconType = icon;
                return this;
            }

            public Builder SetColor(int argb)
            {
                _notification.Color = argb;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                _notification.ContentTitle = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                _notification.ContentText = text;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                _style = style;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                _notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetShowWhen(bool show)
            {
                _notification.ShowWhen = show;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                _notification.ContentIntent = intent;
                return this;
            }

            public Builder AddAction(int icon, string title, PendingIntent intent)
            {
                _notification.Actions.Add(new Notification.Action(icon, title, intent));
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                _notification.Sound = sound;
                return this;
            }

            public Builder SetPriority(int pri)
            {
                _notification.Priority = pri;
                return this;
            }

            public Builder SetVisibility(int visibility)
            {
                _notification.Visibility = (NotificationVisibility)visibility;
                return this;
            }

            public Builder SetCategory(string category)
            {
                _notification.Category = category;
                return this;
            }

            /// <summary>A notification with what was set, its time now; the builder can go on to build more.</summary>
            public Notification Build()
            {
                // The stub stamps the time when Build is called; AndroidX stamps it when the
                // builder is created, unless SetWhen is called.
                var notification = new Notification
                {
                    ChannelId = _notification.ChannelId,
                    SmallIcon = _notification.SmallIcon,
                    BadgeIconType = _notification.BadgeIconType,
                    Color = _notification.Color,
                    ContentTitle = _notification.ContentTitle,
                    ContentText = _notification.ContentText,
                    ContentIntent = _notification.ContentIntent,
                    AutoCancel = _notification.AutoCancel,
                    ShowWhen = _notification.ShowWhen,
                    When = Java.Lang.JavaSystem.CurrentTimeMillis(),
                    Priority = _notification.Priority,
                    Visibility = _notification.Visibility,
                    Category = _notification.Category,
                    Sound = _notification.Sound
                };
                foreach (var action in _notification.Actions)
                {
                    notification.Actions.Add(action);
                }
                _style?.Apply(notification);
                return notification;
            }
        }
    }

    public sealed class NotificationManagerCompat
    {
        private readonly NotificationManager _manager;

        private NotificationManagerCompat(NotificationManager manager)
        {
            _manager = manager;
        }

        public static NotificationManagerCompat From(Context context)
        {
            return new NotificationManagerCompat(NotificationManager.FromContext(context));
        }

        public void Notify(int id, Notification notification)
        {
            _manager.Notify(id, notification);
        }

        public void Cancel(int id)
        {
            _manager.Cancel(id);
        }

        public void CancelAll()
        {
            _manager.CancelAll();
        }
    }

    /// <summary>A back stack of activity intents; its pending intent starts the last one.</summary>
    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        private readonly List<Intent> _intents = new List<Intent>();
        private readonly Context _context;

        private TaskStackBuilder(Context context)
        {
            _context = context;
        }

        public static TaskStackBuilder Create(Context context)
        {
            return new TaskStackBuilder(context);
        }

        public TaskStackBuilder AddNextIntent(Intent nextIntent)
        {
            _intents.Add(nextIntent);
            return this;
        }

        public PendingIntent GetPendingIntent(int requestCode, int flags)
        {
            if (_intents.Count == 0)
            {
                throw new System.InvalidOperationException("No intents added to TaskStackBuilder; cannot getPendingIntent");
            }
            // AndroidX builds the pending intent from the whole stack, so Back returns through the
            // earlier activities; this stub starts only the last intent added. AndroidX also
            // throws IllegalStateException when the stack is empty, not InvalidOperationException.
            return PendingIntent.GetActivity(_context, requestCode, _intents[_intents.Count - 1], (PendingIntentFlags)flags);
        }
    }

    public static class ActivityCompat
    {
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            return activity.ShouldShowRequestPermissionRationale(permission);
        }

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            activity.RequestPermissions(permissions, requestCode);
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            return context.CheckSelfPermission(permission);
        }
    }
}

namespace AndroidX.Core.Graphics
{
    public sealed class Insets : Java.Lang.Object
    {
        public static readonly Insets None = new Insets(0, 0, 0, 0);

        private Insets(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }

        public int Top { get; }

        public int Right { get; }

        public int Bottom { get; }
    }
}

namespace AndroidX.Core.View
{
    using Android.Views;
    using AndroidX.Core.Graphics;

    public interface IOnApplyWindowInsetsListener
    {
        WindowInsetsCompat OnApplyWindowInsets(View v, WindowInsetsCompat insets);
    }

    /// <summary>The insets of the headless screen: it has no status bar, navigation bar or keyboard, so all are zero.</summary>
    public sealed class WindowInsetsCompat : Java.Lang.Object
    {
        internal static readonly WindowInsetsCompat Screen = new WindowInsetsCompat();

        private WindowInsetsCompat()
        {
        }

        public Insets GetInsets(int typeMask)
        {
            // Returns zero insets for any type mask, where AndroidX reports the window's real bar
            // and keyboard insets.
            return Insets.None;
        }

        public static class Type
        {
            public static int SystemBars()
            {
                return 0x7;
            }

            public static int Ime()
            {
                return 0x8;
            }
        }
    }

    public sealed class WindowInsetsControllerCompat : Java.Lang.Object
    {
        internal WindowInsetsControllerCompat()
        {
        }

        /// <summary>
        /// Setting this only stores the value here; in AndroidX, true switches the status bar icons
        /// to dark.
        /// </summary>
        public bool AppearanceLightStatusBars { get; set; }

        public bool AppearanceLightNavigationBars { get; set; }
    }

    public static class WindowCompat
    {
        public static void SetDecorFitsSystemWindows(Window window, bool decorFitsSystemWindows)
        {
            window.DecorFitsSystemWindows = decorFitsSystemWindows;
        }

        /// <summary>The window's one insets controller, so the bar appearance set through it stays.</summary>
        public static WindowInsetsControllerCompat GetInsetsController(Window window, View view)
        {
            // The view argument is ignored and one controller is kept per window, where AndroidX
            // returns a new wrapper on each call that acts on the window directly.
            return window.InsetsController ?? (window.InsetsController = new WindowInsetsControllerCompat());
        }
    }

    public static class ViewCompat
    {
        public static void SetOnApplyWindowInsetsListener(View v, IOnApplyWindowInsetsListener listener)
        {
            v.InsetsListener = listener;
        }

        public static void RequestApplyInsets(View view)
        {
            // Calls the listener at once with all-zero insets, where AndroidX only requests a new
            // dispatch that reaches the listener later with the real insets.
            view.InsetsListener?.OnApplyWindowInsets(view, WindowInsetsCompat.Screen);
        }
    }
}
