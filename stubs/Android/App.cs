// Stands in for Android.App: the application context, activities and services with the lifecycle
// calls the OS makes (the launcher makes them through the Perform* methods), and the manifest
// attributes. Running activities and services are kept, so that an intent for a running activity
// reaches it through OnNewIntent and a started service is created once. The file picker answers
// StartActivityForResult from the phone's gallery folder.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin.Forms;

namespace Android.App
{
    #region Attributes and enums

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }

        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public enum StartCommandResult
    {
        NotSticky = 2,
        Sticky = 1
    }

    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2
    }

    #endregion

    #region Application

    public class Application : ContextWrapper
    {
        private static readonly Application Instance = CreateInstance();

        /// <summary>The application context (getApplicationContext).</summary>
        public static Context Context => Instance;

        private static Application CreateInstance()
        {
            var application = new Application();
            application.Attach();
            return application;
        }
    }

    #endregion

    #region Activity

    public class Activity : ContextWrapper
    {
        private static readonly List<Activity> RunningActivities = new List<Activity>();
        private static readonly List<Intent> Outside = new List<Intent>();

        private enum State
        {
            New,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        private State _state = State.New;

        public Activity()
        {
            Window = new Window(this);
        }

        /// <summary>The activities created and not yet finished, oldest first.</summary>
        public static IReadOnlyList<Activity> Running
        {
            get
            {
                lock (RunningActivities)
                {
                    return RunningActivities.ToArray();
                }
            }
        }

        /// <summary>The intents started that no activity of the app takes (a browser's part).</summary>
        public static IReadOnlyList<Intent> StartedOutside
        {
            get
            {
                lock (Outside)
                {
                    return Outside.ToArray();
                }
            }
        }

        public Intent Intent { get; set; }

        public Window Window { get; }

        public IWindowManager WindowManager => Window.WindowManager;

        public bool IsFinishing { get; private set; }

        public virtual void SetTheme(int resid)
        {
        }

        #region Lifecycle the app overrides

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>Back on the root activity (Android 12 and later): the task goes to the background.</summary>
        public virtual void OnBackPressed()
        {
            MoveTaskToBack(true);
        }

        #endregion

        #region Calls the app makes

        public bool MoveTaskToBack(bool nonRoot)
        {
            MoveToBackground();
            return true;
        }

        public void Finish()
        {
            IsFinishing = true;
            MoveToBackground();
            if (_state != State.Destroyed)
            {
                OnDestroy();
                _state = State.Destroyed;
            }
            lock (RunningActivities)
            {
                RunningActivities.Remove(this);
            }
        }

        /// <summary>Finishes this activity and creates a new one of its class with its intent.</summary>
        public virtual void Recreate()
        {
            Finish();
            var activity = (Activity)Activator.CreateInstance(GetType());
            activity.Intent = Intent;
            activity.PerformCreate(null);
        }

        /// <summary>Runs the action on the main thread: now when already on it, else queued.</summary>
        public void RunOnUiThread(System.Action action)
        {
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// The phone's file picker answers ACTION_GET_CONTENT: the person picks the first file (by name) in
        /// $JALVORIA_MEDIA_DIR, the phone's gallery, or cancels when it holds none; the answer comes to
        /// OnActivityResult as a file: address. No other activity answers with a result here.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Action != Intent.ActionGetContent)
            {
                throw new InvalidOperationException("No activity found to handle " + intent);
            }
            var folder = System.Environment.GetEnvironmentVariable("JALVORIA_MEDIA_DIR");
            var file = string.IsNullOrEmpty(folder) || !System.IO.Directory.Exists(folder)
                ? null : System.IO.Directory.GetFiles(folder).OrderBy(name => name, StringComparer.Ordinal).FirstOrDefault();
            if (file == null)
            {
                PerformActivityResult(requestCode, Result.Canceled, null);
                return;
            }
            PerformActivityResult(requestCode, Result.Ok, new Intent { Data = Android.Net.Uri.Parse(new System.Uri(file).AbsoluteUri) });
        }

        public bool ShouldShowRequestPermissionRationale(string permission)
        {
            // Asked only after the person has turned a permission down; here every request they see is granted.
            return false;
        }

        /// <summary>The person grants the permissions the app's manifest declares; Android refuses any other
        /// without asking. The answer comes through OnRequestPermissionsResult on the main thread.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Grant(permissions.Where(PackageManager.Declares));
            var results = permissions.Select(permission => PackageManager.Declares(permission) ? Permission.Granted : Permission.Denied).ToArray();
            Device.BeginInvokeOnMainThread(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        #endregion

        #region Calls the OS makes (the launcher plays them)

        // Each runs on the main thread once Forms runs (see AndroidEnvironment.Run).

        /// <summary>Attaches the context, then OnCreate, OnStart and OnResume.</summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            AndroidEnvironment.Run(() =>
            {
                Attach();
                lock (RunningActivities)
                {
                    RunningActivities.Add(this);
                }
                OnCreate(savedInstanceState);
                OnStart();
                OnResume();
                _state = State.Resumed;
            });
        }

        /// <summary>An intent for this running activity: back to the front if stopped, OnNewIntent, OnResume.</summary>
        public void PerformNewIntent(Intent intent)
        {
            AndroidEnvironment.Run(() =>
            {
                if (_state == State.Stopped)
                {
                    OnRestart();
                    OnStart();
                }
                else if (_state == State.Resumed)
                {
                    OnPause();
                }
                OnNewIntent(intent);
                OnResume();
                _state = State.Resumed;
            });
        }

        public void PerformActivityResult(int requestCode, Result resultCode, Intent data)
        {
            AndroidEnvironment.Run(() => OnActivityResult(requestCode, resultCode, data));
        }

        /// <summary>Home, or another app in front: OnPause and OnStop.</summary>
        public void MoveToBackground()
        {
            AndroidEnvironment.Run(() =>
            {
                if (_state == State.Resumed)
                {
                    OnPause();
                    _state = State.Paused;
                }
                if (_state == State.Paused)
                {
                    OnStop();
                    _state = State.Stopped;
                }
            });
        }

        /// <summary>Back to the app: OnRestart, OnStart and OnResume.</summary>
        public void BringToForeground()
        {
            AndroidEnvironment.Run(() =>
            {
                if (_state == State.Stopped)
                {
                    OnRestart();
                    OnStart();
                }
                if (_state == State.Stopped || _state == State.Paused)
                {
                    OnResume();
                    _state = State.Resumed;
                }
            });
        }

        #endregion

        internal static void Start(Intent intent)
        {
            var type = intent.ComponentType ?? PackageManager.ActivityFor(intent);
            if (type == null || !typeof(Activity).IsAssignableFrom(type))
            {
                lock (Outside)
                {
                    Outside.Add(new Intent(intent));
                }
                Console.WriteLine("Opened outside the app: " + (intent.Data?.ToString() ?? intent.ToString()));
                return;
            }
            var running = Running.FirstOrDefault(activity => activity.GetType() == type);
            if (running != null)
            {
                running.PerformNewIntent(new Intent(intent));
            }
            else
            {
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = new Intent(intent);
                activity.PerformCreate(null);
            }
        }
    }

    #endregion

    #region Service

    public abstract class Service : ContextWrapper
    {
        private static readonly Dictionary<Type, Service> RunningServices = new Dictionary<Type, Service>();

        private int _lastStartId;

        /// <summary>The services started and not yet stopped.</summary>
        public static IReadOnlyList<Service> Running
        {
            get
            {
                lock (RunningServices)
                {
                    return RunningServices.Values.ToArray();
                }
            }
        }

        public virtual void OnCreate()
        {
        }

        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            return StartCommandResult.Sticky;
        }

        public virtual void OnDestroy()
        {
        }

        public abstract IBinder OnBind(Intent intent);

        public void StopSelf()
        {
            Stop(GetType());
        }

        internal static ComponentName Start(Intent intent)
        {
            var type = intent.ComponentType;
            if (type == null || type.IsAbstract || !typeof(Service).IsAssignableFrom(type))
            {
                return null;
            }
            Service service;
            bool created = false;
            lock (RunningServices)
            {
                if (!RunningServices.TryGetValue(type, out service))
                {
                    service = (Service)Activator.CreateInstance(type);
                    service.Attach();
                    RunningServices[type] = service;
                    created = true;
                }
            }
            AndroidEnvironment.Run(() =>
            {
                if (created)
                {
                    service.OnCreate();
                }
                service.OnStartCommand(new Intent(intent), 0, ++service._lastStartId);
            });
            return intent.Component;
        }

        internal static bool Stop(Intent intent)
        {
            return intent.ComponentType != null && Stop(intent.ComponentType);
        }

        private static bool Stop(Type type)
        {
            Service service;
            lock (RunningServices)
            {
                if (!RunningServices.TryGetValue(type, out service))
                {
                    return false;
                }
                RunningServices.Remove(type);
            }
            AndroidEnvironment.Run(service.OnDestroy);
            return true;
        }
    }

    #endregion
}
