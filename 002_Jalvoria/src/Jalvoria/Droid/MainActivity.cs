/*
 * Hosts the Xamarin.Forms app as the Android launcher activity. OnCreate registers crash reporting
 * for unhandled and unobserved exceptions, sets up Forms and its plugins, creates the notification
 * channels, loads the shared App, and subscribes to messages that start or stop a background
 * service and register push tags. Notification taps arrive through OnResume or OnNewIntent, are
 * turned into Settings.LocalNotificationDetailPage, and are then handed to Core.LocalReminder. On
 * SDK 35 and later the window draws edge to edge: InsetsApplier pads content children by the bar
 * and keyboard insets, ChildWatcher covers children added later, and a static entry point tints a
 * status-bar overlay view.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;

using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Common;
using Android.Util;

using Acr.UserDialogs;
using Android.Webkit;
using Xamarin.Auth;
using xf = Xamarin.Forms;

using Firebase;

using Google.Apis.Auth.OAuth2;
using Google.Apis.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Plugin.Permissions;
using Jalvoria.Core.Resources;
using Jalvoria.Core.Helpers;
using System.Globalization;
using AndroidX.Core.Content;
using AndroidX.Core.App;
using Android.Gms.Auth.Api.SignIn;
using Xamarin.Essentials;
using Plugin.CurrentActivity;
using UXDivers.Grial;
using Rg.Plugins.Popup;
using System.Runtime.InteropServices;
using AndroidX.Core.View;
using UXDivers.Effects;
using Jalvoria.Messages;
using View = Android.Views.View;

namespace Jalvoria.Droid
{
    /// <summary>
    /// Single-task launch mode keeps one instance, so a later launch or notification tap reaches an
    /// existing instance through OnNewIntent. The listed configuration changes go to
    /// OnConfigurationChanged instead of recreating the activity. The intent filter opens http and
    /// https links under the given path prefix in this activity.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/icon", Theme = "@style/Theme.Splash", MainLauncher = true,
        ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode
        | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize | ConfigChanges.LayoutDirection,
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden,
        LaunchMode = LaunchMode.SingleTask)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataSchemes = new[] { "http", "https" },
        DataPathPrefix = "/studyapp/",
        DataHost = "app.studyportal.example",
        AutoVerify = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        // Locale captured in OnCreate; OnConfigurationChanged compares the new configuration's
        // locale against it on API 19 and older.
        private Java.Util.Locale _locale;

        // Request code for the file chooser; OnActivityResult hands the chosen item to
        // UploadMessage when a result with this code arrives.
        internal static int FILECHOOSER_RESULTCODE = 1;
        // Pending file chooser callback, static so it is reachable without an activity reference.
        // OnActivityResult invokes it once, with the chosen Uri or null on cancel, and then clears
        // it.
        public static IValueCallback UploadMessage;

        public const string TAG = "MainActivity";
        // Set by OnNewIntent and cleared at the end of OnResume, so the resume that follows a new
        // intent skips the stored Activity.Intent.
        bool _onNewIntentIsCalled = false;

        // Shares the value 1 with FILECHOOSER_RESULTCODE. A code-1 result therefore goes to the
        // file chooser whenever UploadMessage is set, and reaches the sign-in handling only when
        // UploadMessage is null.
        const int REQUEST_OAUTH = 1;
        const string AUTH_PENDING = "auth_state_pending";
        const string DATE_FORMAT = "yyyy.MM.dd HH:mm:ss";
        // Restored from the saved bundle under AUTH_PENDING and set back to false when a
        // REQUEST_OAUTH result arrives.
        bool authInProgress = false;

        // Ids and display names of the three notification channels created in
        // CreateNotificationChannel; internal so other code in the Android project can post to
        // them by id.
        internal static readonly string CHANNEL_IDDefaultImportance = "JalvoriaNotifications";
        internal static readonly string CHANNEL_NAMEDefaultImportance = "Jalvoria Notifications";
        internal static readonly string CHANNEL_IDHighImportance = "JalvoriaNotificationsHighImportance";
        internal static readonly string CHANNEL_NAMEHighImportance = "Jalvoria Notifications - High Importance";
        internal static readonly string CHANNEL_IDLowImportance = "JalvoriaNotificationsLowImportance";
        internal static readonly string CHANNEL_NAMELowImportance = "Jalvoria Notifications - Low Importance";

        // Weak reference to the last created activity, used by the static SetStatusBarOverlay to
        // reach the live instance without keeping a destroyed one alive.
        private static WeakReference<MainActivity> _instance;
        // These three fields are assigned only in EnableEdgeToEdgeWithSafeInsets, so below SDK 35
        // they all stay null.
        private ViewGroup _content;
        private View _formsHost;
        private View _statusOverlay;
        private long lastPress = 0;
        // Order matters here. The exception hooks come first, so failures later in start-up are
        // reported. CrossCurrentActivity is set up before base.OnCreate, and Forms.Init precedes
        // LoadApplication. The edge-to-edge setup runs after LoadApplication, when the content
        // view already holds the child it treats as the Forms host.
        protected override async void OnCreate(Bundle bundle)
        {
            // SetTheme replaces the splash theme named in the Activity attribute with the main
            // theme before base.OnCreate builds any views.
            Window.RequestFeature(WindowFeatures.ActionBar);
            SetTheme(Resource.Style.MainTheme);

            // Layouts the Forms AppCompat renderer uses for its toolbar and tabs; both are set
            // before LoadApplication creates any pages.
            FormsAppCompatActivity.ToolbarResource = Resource.Layout.toolbar;
            FormsAppCompatActivity.TabLayoutResource = Resource.Layout.tabs;

            // Each of the three hooks reports through App Center Crashes with two custom
            // properties: the message (or the stack trace, for unobserved tasks) and which hook
            // caught it.
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                var exception = (Exception)args.ExceptionObject;
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    { " OnCreate(Bundle bundle)", "Message value: " +exception.Message},
                    { "Description: ", "Error captured by AppDomain.CurrentDomain.UnhandledException in android app." },
                };
                Crashes.TrackError(exception, data);
            };

            Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    { " OnCreate(Bundle bundle)", "Message value: " + args.Exception.Message},
                    { "Description: ", "Error captured by AndroidEnvironment.UnhandledExceptionRaiser in android app." },
                };
                Crashes.TrackError(args.Exception, data);
            };

            // Fires when a faulted Task is garbage collected without its exception being observed,
            // so reports from here can arrive well after the failure itself.
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException += (sender, args) =>
            {
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    { "OnCreate(Bundle bundle)", "StackTrace value: " + args.Exception.StackTrace},
                    { "Description: ", "Error captured by UnobservedTaskException in android app." },
                };
                Crashes.TrackError(args.Exception, data);
            };
            CrossCurrentActivity.Current.Init(this, bundle);

            base.OnCreate(bundle);

            // Calls to SetStatusBarOverlay made before this assignment find no instance and do
            // nothing.
            _instance = new WeakReference<MainActivity>(this);
            AdjustFontScale();
            SetDeviceUniqueIndentifier();
            // Logs each string extra of the launch intent for debugging; extras that are not
            // strings come back as null from GetString.
            if (Intent.Extras != null)
            {
                foreach (var key in Intent.Extras.KeySet())
                {
                    if (key != null)
                    {
                        string value = Intent.Extras.GetString(key);
                        Log.Debug(TAG, "Key: {0} Value: {1}", key, value);
                    }
                }
            }

            // The result is discarded here; the call only logs why Play services are unavailable.
            IsPlayServicesAvailable();
            CreateNotificationChannel();

            // Converts pixels to density-independent units for the shared code; for example, 1080
            // px wide at density 2.75 gives about 392.7.
            Core.App.DisplayScreenWidth = Resources.DisplayMetrics.WidthPixels / Resources.DisplayMetrics.Density;
            Core.App.DisplayScreenHeight = Resources.DisplayMetrics.HeightPixels / Resources.DisplayMetrics.Density;
            Core.App.DisplayScaleFactor = Resources.DisplayMetrics.Density;

            FFImageLoading.Forms.Platform.CachedImageRenderer.Init(false);

            // The factory resolves the activity through the Forms context each time a dialog needs
            // one, rather than capturing this instance.
            UserDialogs.Init(() =>
            {
                return (Activity)Forms.Context;
            });

            Forms.Init(this, bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            Rg.Plugins.Popup.Popup.Init(this);
            GrialKit.Init(this, "Jalvoria.Droid.GrialLicense");
            FormsHelper.ForceLoadingAssemblyContainingType(typeof(UXDivers.Effects.Effects));
            Firebase.Analytics.FirebaseAnalytics.GetInstance(this);
            FormsHelper.ForceLoadingAssemblyContainingType(typeof(UXDivers.Effects.Effects));



            // Captured once at creation; OnConfigurationChanged compares incoming locales against
            // this value.
            _locale = Resources.Configuration.Locale;
            // Very important to have, otherwise Arabic calendar will crash the app.
            ReferenceCalendars();

            LoadApplication(new Jalvoria.Core.App());
            if ((int)Build.VERSION.SdkInt >= 35)
            {
                EnableEdgeToEdgeWithSafeInsets();
            }

            // Tint the system status bar to match the app's themed header (first paint).
            try
            {
                // Applies the theme's default status bar colour on SDK 21 and later. Any error is
                // swallowed, which leaves the window's existing colour in place.
                if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
                {
                    Window.SetStatusBarColor(Jalvoria.Core.Helpers.ThemeHelper.GetDefaultStatusBarColour().ToAndroid());
                }
            }
            catch { }


            // A non-null bundle means the activity is being recreated, so a sign-in flow that was
            // pending before is restored from it.
            if (bundle != null)
            {
                authInProgress = bundle.GetBoolean(AUTH_PENDING);
            }

            AdjustFontScale();

            // The start and stop messages both target the same DroidBackgroundRunningTask service.
            // This activity is the subscriber key for each subscription.
            MessagingCenter.Subscribe<StartUserHealthDataSync>(this, "StartUserHealthDataSyncGoogleFit",message =>
            {
                var intent = new Android.Content.Intent(this, typeof(DroidBackgroundRunningTask));
                StartService(intent);
            });

            MessagingCenter.Subscribe<StopUserHealthDataSync>(this, "StopLongRunningTaskMessage", message =>
            {
                var intent = new Android.Content.Intent(this, typeof(DroidBackgroundRunningTask));
                StopService(intent);
            });


            // Set to true on every creation of the activity so shared code knows it should reset
            // notifications.
            Core.GlobalSetting.IsNotificationsResettingRequired = true;

            SetupNotificationHubMessage();
            // On SDK 33 and later, posting notifications needs a runtime grant; it is requested
            // only when not already granted, and the answer comes back through
            // OnRequestPermissionsResult.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 33)
            {
                if (!CheckPermissionGranted(Manifest.Permission.PostNotifications))
                    RequestPostNotificationsPermission();
            }
        }

        // Extends rendering behind the status/nav bars (matches iOS edge-to-edge) while keeping
        // app content inset via WindowInsets. Needed because Android 15 (SDK 35) forces edge-to-edge
        // and the legacy setStatusBarColor/Visibility API no longer works.
        private void EnableEdgeToEdgeWithSafeInsets()
        {
            // Stops the framework from fitting content inside the bars, so insets reach the
            // listeners attached below and InsetsApplier applies the padding instead.
            WindowCompat.SetDecorFitsSystemWindows(Window, false);
            // Clearing the translucent flags and setting DrawsSystemBarBackgrounds lets the
            // transparent bar colours set next take effect.
            Window.ClearFlags(WindowManagerFlags.TranslucentStatus | WindowManagerFlags.TranslucentNavigation);
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Window.SetStatusBarColor(Android.Graphics.Color.Transparent);
            Window.SetNavigationBarColor(Android.Graphics.Color.Transparent);
            Window.SetSoftInputMode(SoftInput.AdjustResize | SoftInput.StateHidden);

            // The first child of the content frame is treated as the Forms host; with no children
            // yet, the content view itself takes that role. IsFullscreenModal uses it to tell the
            // host apart from modal containers.
            _content = Window.DecorView.FindViewById<ViewGroup>(Android.Resource.Id.Content);
            _formsHost = _content != null && _content.ChildCount > 0 ? _content.GetChildAt(0) : _content;

            // A zero-height, non-clickable strip at the top of the content frame. InsetsApplier
            // sets its height to the status bar inset and SetStatusBarOverlay colours it, giving
            // the transparent status bar a visible background.
            _statusOverlay = new View(this)
            {
                LayoutParameters = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 0, GravityFlags.Top)
            };
            _statusOverlay.SetBackgroundColor(Android.Graphics.Color.Transparent);
            _statusOverlay.Clickable = false;
            _statusOverlay.ImportantForAccessibility = ImportantForAccessibility.No;
            _content.AddView(_statusOverlay);

            var insetsController = WindowCompat.GetInsetsController(Window, _formsHost ?? Window.DecorView);
            // Light appearance means dark icons; the status bar setting keeps this value until
            // SetStatusBarOverlay passes its own.
            insetsController.AppearanceLightStatusBars = true;
            insetsController.AppearanceLightNavigationBars = true;

            // Children present now get listeners here; the hierarchy listener set next covers
            // children added later, such as modal page containers.
            AttachInsetsToExistingChildren();

            _content.SetOnHierarchyChangeListener(new ChildWatcher(this));
        }

        // Attaches an insets listener to every current child of the content view and then to the
        // Forms host. When the host is the content view itself, that final call is the one that
        // pads it. Returns at once below SDK 35, where _content is null.
        private void AttachInsetsToExistingChildren()
        {
            if (_content == null)
            {
                return;
            }
            for (int i = 0; i < _content.ChildCount; i++)
            {
                AttachInsetsToChild(_content.GetChildAt(i));
            }
            AttachInsetsToChild(_formsHost);
        }

        // Setting the listener replaces any earlier one on the same view, so attaching twice is
        // harmless. RequestApplyInsets triggers a fresh pass so the padding applies immediately.
        // The overlay is skipped because InsetsApplier sizes it directly instead of padding it.
        private void AttachInsetsToChild(View child)
        {
            if (child == null || child == _statusOverlay)
            {
                return;
            }

            bool modalSystemBarsOnly = IsFullscreenModal(child);
            ViewCompat.SetOnApplyWindowInsetsListener(child, new InsetsApplier(this, modalSystemBarsOnly));
            ViewCompat.RequestApplyInsets(child);
        }

        // The inner FragmentContainer that hosts a full-screen modal page in its own Fragment.
        // It is match_parent in height and is NOT the Forms host container. Such containers get
        // only the system-bar bottom inset, without the IME inset.
        private bool IsFullscreenModal(View child)
        {
            if (child == null || child == _formsHost)
            {
                return false;
            }
            var layoutParams = child.LayoutParameters;
            // Only an explicit match_parent height counts; wrap_content or a fixed height makes
            // the view non-modal.
            bool fullscreen = layoutParams != null && layoutParams.Height == ViewGroup.LayoutParams.MatchParent;
            // Matching is by substring of the Java class name, ignoring case, so any class whose
            // name contains FragmentContainer qualifies.
            var className = child.Class?.Name ?? string.Empty;
            bool fragmentContainer = className.IndexOf("FragmentContainer", StringComparison.OrdinalIgnoreCase) >= 0
                || className.IndexOf("FragmentContainerView", StringComparison.OrdinalIgnoreCase) >= 0
                || className.IndexOf("crc64720bb2db43a66fe9.FragmentContainer", StringComparison.OrdinalIgnoreCase) >= 0;
            // Both conditions must hold; a match_parent view of any other class gets the normal
            // keyboard-aware bottom padding.
            return fullscreen && fragmentContainer;
        }

        // RunOnUiThread lets this be called from any thread. The null-conditional makes the colour
        // a no-op below SDK 35, where only the status bar icon appearance changes. Navigation bar
        // icons are always kept dark.
        private void UpdateStatusBarOverlay(Android.Graphics.Color colour, bool darkIcons)
        {
            RunOnUiThread(() =>
            {
                _statusOverlay?.SetBackgroundColor(colour);
                var insetsController = WindowCompat.GetInsetsController(Window, _formsHost ?? Window.DecorView);
                insetsController.AppearanceLightStatusBars = darkIcons;
                insetsController.AppearanceLightNavigationBars = true;
            });
        }

        // Static entry for shared code: forwards to the live activity, and does nothing if none
        // has been created or it has been collected.
        public static void SetStatusBarOverlay(Android.Graphics.Color colour, bool darkIcons)
        {
            if (_instance != null && _instance.TryGetTarget(out var activity))
            {
                activity.UpdateStatusBarOverlay(colour, darkIcons);
            }
        }

        // The grant result arrives in OnRequestPermissionsResult under this request code; an
        // exception leaves the permission state as it was.
        private void RequestPostNotificationsPermission()
        {
            try
            {
                int REQUEST_CODE_ASK_PERMISSIONS = 10023;
                string[] PERMISSIONS_NOTIFICATIONS = { Manifest.Permission.PostNotifications };

                if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.PostNotifications))
                {
                    ActivityCompat.RequestPermissions(this, PERMISSIONS_NOTIFICATIONS, REQUEST_CODE_ASK_PERMISSIONS);
                }
                else
                {
                    ActivityCompat.RequestPermissions(this, PERMISSIONS_NOTIFICATIONS, REQUEST_CODE_ASK_PERMISSIONS);
                }
            }
            catch (Exception ex)
            {

            }
        }

        // Returns true only when the permission is currently granted; a denied state and any
        // exception both return false.
        public bool CheckPermissionGranted(string Permissions)
        {
            try
            {
                var permissionStatus = ContextCompat.CheckSelfPermission(this, Permissions);
                if (permissionStatus != Android.Content.PM.Permission.Granted)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception ex)
            {

            }
            return false;
        }

        // Runs only while the stored identifier is blank, so the value chosen on first launch
        // persists. It prefers the Android ID and falls back to a random GUID when that is empty.
        private void SetDeviceUniqueIndentifier()
        {
            if (String.IsNullOrWhiteSpace(Settings.DeviceUniqueIdentifier))
            {
                var randomId = Android.Provider.Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Android.Provider.Settings.Secure.AndroidId);
                if (String.IsNullOrWhiteSpace(randomId))
                {
                    randomId = Guid.NewGuid().ToString();
                }
                Settings.DeviceUniqueIdentifier = randomId;
            }
        }

        // Pins text scaling to 1 regardless of the user's system font size by forcing the
        // configuration's font scale to 1 and recomputing the scaled density from it. For example,
        // at density 2.75 with a user font scale of 1.3, ScaledDensity becomes 2.75 instead of
        // 3.575, so sp sizes render like dp. It is reapplied on resume and after each
        // configuration change.
        private void AdjustFontScale()
        {
            var configuration = Resources.Configuration;
            float fontScale = configuration.FontScale;
            configuration.FontScale = 1;
            DisplayMetrics metrics = new DisplayMetrics();
            WindowManager.DefaultDisplay.GetMetrics(metrics);
            metrics.ScaledDensity = configuration.FontScale * metrics.Density;
            BaseContext.Resources.UpdateConfiguration(configuration, metrics);
        }

        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(@base);
        }


        // Returns true only for ConnectionResult.Success. Otherwise it logs the library's error
        // text for user-resolvable errors, or a generic message for the rest, and returns false
        // without showing any dialog.
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    Log.Debug(Consts.DebugTag, GoogleApiAvailability.Instance.GetErrorString(resultCode));
                else
                {
                    Log.Debug(Consts.DebugTag, "This device is not supported");
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        // Returns early below Android 8.0 (API 26), where channels don't exist. Creating a channel
        // whose id already exists leaves the user's importance choice untouched, so repeating this
        // on every launch keeps user settings.
        void CreateNotificationChannel()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                return;

            if ((int)Android.OS.Build.VERSION.SdkInt >= 26)
            {
                // A fourth channel, separate from the three named fields, whose id and display
                // name are the same string.
                string FriendlyName = "ResearchAppNotifyChannel";
                string Description = "";
                NotificationChannel channel = new NotificationChannel(FriendlyName, FriendlyName, NotificationImportance.Default);
                channel.Description = Description;
                NotificationManager channelManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
                channelManager.CreateNotificationChannel(channel);
            }

            var channelDefaultImportance = new NotificationChannel(CHANNEL_IDDefaultImportance, CHANNEL_NAMEDefaultImportance, NotificationImportance.Default)
            {
                Description = "This is jalvoria default notification channel"
            };

            var channelHighImportance = new NotificationChannel(CHANNEL_IDHighImportance, CHANNEL_NAMEHighImportance, NotificationImportance.High)
            {
                Description = "This is jalvoria high importance notification channel"
            };
            // Vibration, lights, the default notification sound and public lock-screen visibility
            // are set only on the high-importance channel. They are set before the channel is
            // created, because the system ignores most later changes to an existing channel.
            channelHighImportance.EnableVibration(true);
            channelHighImportance.EnableLights(true);
            channelHighImportance.SetSound(Android.Media.RingtoneManager.GetDefaultUri(Android.Media.RingtoneType.Notification), new Android.Media.AudioAttributes.Builder()
                .SetUsage(Android.Media.AudioUsageKind.Notification).Build());
            channelHighImportance.LockscreenVisibility = NotificationVisibility.Public;

            var channelLowImportance = new NotificationChannel(CHANNEL_IDLowImportance, CHANNEL_NAMELowImportance, NotificationImportance.Low)
            {
                Description = "This is jalvoria low importance notification channel"
            };

            var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channelDefaultImportance);
            notificationManager.CreateNotificationChannel(channelHighImportance);
            notificationManager.CreateNotificationChannel(channelLowImportance);
        }

        // Three sender types publish the same message name, each carrying a tag array. Every
        // subscription forwards the tags, with the stored cloud messaging token, to
        // FirebaseService for registration. The sender type is part of each subscription, so a new
        // sender type needs its own Subscribe.
        private void SetupNotificationHubMessage()
        {
            MessagingCenter.Subscribe<Core.ViewModels.Users.LoginViewModel, string[]>(this, Consts.NotificationHubMessage, async (s, arg) =>
            {
                await FirebaseService.RegisterNotifiationHubTags(Settings.CloudMessagingToken, arg);
            });

            MessagingCenter.Subscribe<Core.ViewModels.Users.TokenLoginViewModel, string[]>(this, Consts.NotificationHubMessage, async (s, arg) =>
            {
                await FirebaseService.RegisterNotifiationHubTags(Settings.CloudMessagingToken, arg);
            });

            MessagingCenter.Subscribe<Core.ViewModels.Trackers.TrackerViewModel, string[]>(this, Consts.NotificationHubMessage, async (s, arg) =>
            {
                await FirebaseService.RegisterNotifiationHubTags(Settings.CloudMessagingToken, arg);
            });
        }

        // async void: the awaited notification handling continues after the lifecycle call has
        // returned.
        protected override async void OnResume()
        {
            base.OnResume();
            AdjustFontScale();

            //check for google play services
            IsPlayServicesAvailable();

            if (!_onNewIntentIsCalled && Intent != null)
            {
                // this is done to handle ordering issue, since onResume is called after onNewIntent
                // onNewIntent sets the flag to true, so that this block doesn't execute in this omstance
                var intentAction = Intent.Action;
                if (intentAction != null)
                {
                    // Activity.Intent is still the launching intent here.
                    // NotificationClickedOnAsync sets its action to MAIN afterwards, so later
                    // resumes return early instead of reopening the same page.
                    await NotificationClickedOnAsync(Intent);
                }
            }

            _onNewIntentIsCalled = false; // this flag will be reset on every call, as intended.
        }

        // Runs in place of recreation for the changes listed in the Activity attribute. The font
        // scale is pinned again and Grial is told about the new configuration.
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            AdjustFontScale();
            GrialKit.NotifyConfigurationChanged(newConfig);

            // Fix for the bug which trigger the locale change on API level 19
            if (Build.VERSION.SdkInt <= BuildVersionCodes.Kitkat && !_locale.Equals(newConfig.Locale))
            {
                Recreate();
            }
        }

        // Forwards every result to Xamarin.Essentials and the Permissions plugin so that their
        // awaited permission requests can complete.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent intent)
        {
            if (requestCode == FILECHOOSER_RESULTCODE && UploadMessage != null)
            {
                // The Uri is null when no intent came back or the result was not OK, which tells
                // the callback the chooser was cancelled.
                Java.Lang.Object result = intent == null || (int)resultCode != (int)Android.App.Result.Ok ? null : intent.Data;
                UploadMessage.OnReceiveValue(result);
                UploadMessage = null;
                return;

            }

            if (requestCode == REQUEST_OAUTH)
            {
                authInProgress = false;
            }
            if (requestCode == REQUEST_OAUTH)
            {
                // On success the account is read from the task result; on failure only a console
                // line is written.
                var task = GoogleSignIn.GetSignedInAccountFromIntent(intent);
                if (task.IsSuccessful)
                {
                    var account = (GoogleSignInAccount)task.Result;
                }
                else
                {
                    Console.WriteLine("Sign In failed");
                }
            }
        }

        // Receives intents for the existing single-task instance. Activity.Intent is not replaced
        // by this call, so the flag stops the following OnResume from handling the older launch
        // intent.
        protected override async void OnNewIntent(Android.Content.Intent intent)
        {
            base.OnNewIntent(intent);
            _onNewIntentIsCalled = true;

            if (intent.Action != null)
            {
                await NotificationClickedOnAsync(intent);
            }
        }

        // Maps a notification action to the page key that Core.LocalReminder.NotificationClicked
        // opens. Branches are tested in order by substring, and the first key that the action
        // contains wins. Record-bearing reminders use "action?recordId?extra", with an empty extra
        // when unused. An action that matches nothing keeps the previously stored key but still
        // triggers NotificationClicked.
        private async Task NotificationClickedOnAsync(Android.Content.Intent intent)
        {
            // MAIN is the normal launcher action and also the value this method writes back at the
            // end, so an intent handled earlier stops here.
            if (intent.Action == null || intent.Action.Contains("android.intent.action.MAIN"))
            {
                return;
            }
            if (intent.Action.Contains(Settings.PushNotificationHome))
                Settings.LocalNotificationDetailPage = intent.Action;

            else if (intent.Action.Contains(Settings.PushNotificationCustomUrl))
                Settings.LocalNotificationDetailPage = intent.Action;

            else if (intent.Action.Contains(Settings.PushNotificationTrackerReminder))
                Settings.LocalNotificationDetailPage = intent.Action;

            else if (intent.Action.Contains(Settings.UserMedicineReminder))
            {
                // A missing recordId extra becomes empty; for example, action A with recordId 42
                // gives "A?42?".
                string RecordId = intent.GetStringExtra("recordId") ?? string.Empty;
                Settings.LocalNotificationDetailPage = $"{intent.Action}?{RecordId}?{string.Empty}";
            }

            else if (intent.Action.Contains(Settings.UserAppointmentReminder))
            {
                string RecordId = intent.GetStringExtra("recordId") ?? string.Empty;
                Settings.LocalNotificationDetailPage = $"{intent.Action}?{RecordId}?{string.Empty}";
            }

            else if (intent.Action.Contains(Settings.UserProcedureReminder))
            {
                string RecordId = intent.GetStringExtra("recordId") ?? string.Empty;
                Settings.LocalNotificationDetailPage = $"{intent.Action}?{RecordId}?{string.Empty}";
            }

            else if (intent.Action.Contains(Settings.UserImmunisationReminder))
            {
                string RecordId = intent.GetStringExtra("recordId") ?? string.Empty;
                Settings.LocalNotificationDetailPage = $"{intent.Action}?{RecordId}?{string.Empty}";
            }

            else if (intent.Action.Contains(Settings.TrackerReminder))
            {
                string RecordId = intent.GetStringExtra("recordId") ?? string.Empty;
                string appTrackerReminderSettingId = intent.GetStringExtra("appTrackerReminderSettingId") ?? string.Empty;
                string broadcastMessageId = intent.GetStringExtra("broadcastMessageId") ?? string.Empty;
                // With recordId 42 and setting id 9 this gives "A?42?9". Without a setting id and
                // with broadcast id 7, it switches to pipe separators: "A|42|7".
                if (!string.IsNullOrEmpty(appTrackerReminderSettingId))
                {
                    Settings.LocalNotificationDetailPage = $"{intent.Action}?{RecordId}?{appTrackerReminderSettingId}";
                }
                else
                {
                    Settings.LocalNotificationDetailPage = $"{intent.Action}|{RecordId}|{broadcastMessageId}";
                }
            }

            else if (intent.Action.Contains(Settings.LabtestReminder))
            {
                string RecordId = intent.GetStringExtra("recordId") ?? string.Empty;
                Settings.LocalNotificationDetailPage = $"{intent.Action}?{RecordId}?{string.Empty}";
            }

            else if (intent.Action.Contains(Settings.NoConditionAddedReminder))
                Settings.LocalNotificationDetailPage = intent.Action;

            else if (intent.Action.Contains(Settings.NoConditionSeverityAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoConditionSeverityAddedReminder;

            else if (intent.Action.Contains(Settings.NoConditionRelatedTrackerUpdatedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoConditionRelatedTrackerUpdatedReminder;

            else if (intent.Action.Contains(Settings.NoTreatmentAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoTreatmentAddedReminder;

            else if (intent.Action.Contains(Settings.NoTreatmentEffectivenessAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoTreatmentEffectivenessAddedReminder;

            else if (intent.Action.Contains(Settings.NoAllergyAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoAllergyAddedReminder;

            else if (intent.Action.Contains(Settings.NoAllergySeverityAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoAllergySeverityAddedReminder;

            else if (intent.Action.Contains(Settings.NoSymptomAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoSymptomAddedReminder;

            else if (intent.Action.Contains(Settings.NoSymptomSeverityAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoSymptomSeverityAddedReminder;

            else if (intent.Action.Contains(Settings.NoSideEffectAddedReminder))
                Settings.LocalNotificationDetailPage = Settings.NoSideEffectAddedReminder;

            else if (intent.Action.Contains(Settings.AppointmentConfirmationReminder))
                Settings.LocalNotificationDetailPage = $"{Settings.AppointmentConfirmationReminder}?{intent.GetStringExtra("recordId") ?? string.Empty}?";

            else if (intent.Action.Contains(Settings.AppointmentConditionAssociationReminder))
                Settings.LocalNotificationDetailPage = Settings.AppointmentConditionAssociationReminder;

            else if (intent.Action.Contains(Settings.ProcedureConfirmationReminder))
                Settings.LocalNotificationDetailPage = $"{Settings.ProcedureConfirmationReminder}?{intent.GetStringExtra("recordId") ?? string.Empty}?";

            else if (intent.Action.Contains(Settings.ProcedureConditionAssociationReminder))
                Settings.LocalNotificationDetailPage = $"{Settings.ProcedureConditionAssociationReminder}?{intent.GetStringExtra("recordId") ?? string.Empty}?";

            else if (intent.Action == "Take")
            {
                // Take and Skip use exact equality, unlike the substring checks above, so only an
                // action that is exactly one of these words reaches these branches.
                Settings.LocalNotificationDetailPage = "Take";
            }
            else if (intent.Action == "Skip")
            {
                Settings.LocalNotificationDetailPage = "Skip";
            }

            // Marks the intent as handled, so a later OnResume that re-reads the same intent
            // returns early.
            intent.SetAction(Android.Content.Intent.ActionMain);
            // Runs even when no branch matched, using whatever page key is currently stored.
            await Core.LocalReminder.NotificationClicked();
        }

        // At the root of the navigation stack with no modal open, back goes to the home page when
        // an access token exists and the current page is not already home. Otherwise it falls
        // through to the default Android back handling.
        public override async void OnBackPressed()
        {
            if (!DoBack)
            {
                var navigationService = Jalvoria.Core.ViewModels.Base.ViewModelLocator.Resolve<Jalvoria.Core.Services.INavigationService>();
                if (navigationService.CurrentPageViewModel.GetType() != navigationService.HomePageViewModelType && !string.IsNullOrWhiteSpace(Settings.AuthAccessToken))
                {
                    await navigationService.NavigateToHome();
                }
                else
                {
                    base.OnBackPressed();
                }
            }
            else
            {
                base.OnBackPressed();
            }
        }

        // True when Android should handle back normally: the main page is not a
        // CustomNavigationView, or it has more than one page pushed, or a modal is open. For
        // example, a stack count of 1 with no modals gives false, leaving the decision to
        // OnBackPressed.
        public bool DoBack
        {
            get
            {
                if (xf.Application.Current.MainPage is Jalvoria.Core.Views.Navigation.CustomNavigationView currentPage)
                {
                    if (currentPage.Navigation.NavigationStack.Count > 1 || currentPage.Navigation.ModalStack.Count > 0)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
        }

        // Constructs the Um Al-Qura calendar once during start-up; the instance is discarded, and
        // only the construction itself matters.
        private void ReferenceCalendars()
        {
            UmAlQuraCalendar umAlQuraCalendar = new UmAlQuraCalendar();
        }

        // SDK 35+ only: pads the view by the system bar insets, less a 16 dp design-time top
        // allowance (top padding of 1 dp or less is dropped). The bottom includes the IME inset
        // unless the view is a full-screen modal container.
        private sealed class InsetsApplier : Java.Lang.Object, AndroidX.Core.View.IOnApplyWindowInsetsListener
        {
            private readonly MainActivity _activity;
            private readonly bool _modalSystemBarsOnly;
            private readonly int _designTopPx;
            private readonly int _oneDpPx;

            public InsetsApplier(MainActivity activity, bool modalSystemBarsOnly)
            {
                _activity = activity;
                _modalSystemBarsOnly = modalSystemBarsOnly;
                // Converts the dp constants once per listener; for example, density 3.0 gives 48
                // px for the top allowance and 3 px for the threshold.
                float density = activity.Resources.DisplayMetrics.Density;
                _designTopPx = (int)Math.Round(16 * density);
                _oneDpPx = (int)Math.Round(1 * density);
            }

            public AndroidX.Core.View.WindowInsetsCompat OnApplyWindowInsets(View v, AndroidX.Core.View.WindowInsetsCompat insets)
            {
                var systemBars = insets.GetInsets(AndroidX.Core.View.WindowInsetsCompat.Type.SystemBars());
                var ime = insets.GetInsets(AndroidX.Core.View.WindowInsetsCompat.Type.Ime());
                // Full-screen modals ignore the keyboard. Other views take the larger of the
                // system bar and keyboard bottom insets, for example 48 against 800 gives 800
                // while the keyboard is open.
                int bottom = _modalSystemBarsOnly
                    ? systemBars.Bottom
                    : Math.Max(systemBars.Bottom, ime.Bottom);

                // With a 48 px allowance, a 63 px status bar leaves 15 px of padding. A 50 px bar
                // leaves 2 px, which is within the 3 px threshold and becomes 0.
                int top = Math.Max(0, systemBars.Top - _designTopPx);
                if (top <= _oneDpPx)
                {
                    top = 0;
                }

                v.SetPadding(systemBars.Left, top, systemBars.Right, bottom);

                // Keep the decor-level status-bar scrim in sync with the device status bar height.
                if (_activity._statusOverlay?.LayoutParameters is FrameLayout.LayoutParams overlayParams && overlayParams.Height != systemBars.Top)
                {
                    overlayParams.Height = systemBars.Top;
                    _activity._statusOverlay.LayoutParameters = overlayParams;
                }

                // The insets are returned unconsumed, so other views in the hierarchy still
                // receive them.
                return insets;
            }
        }

        // Listens on the content view so that each view added later gets an insets listener, with
        // modal detection decided at the moment it is added. Removal needs no cleanup.
        private sealed class ChildWatcher : Java.Lang.Object, ViewGroup.IOnHierarchyChangeListener
        {
            private readonly MainActivity _activity;

            public ChildWatcher(MainActivity activity) => _activity = activity;

            public void OnChildViewAdded(View parent, View child) => _activity.AttachInsetsToChild(child);

            public void OnChildViewRemoved(View parent, View child)
            {
            }
        }
    }
}
