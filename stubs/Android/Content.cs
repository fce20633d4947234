// Stands in for Android.Content, Android.Content.PM, Android.Content.Res and Android.OS: contexts,
// intents and bundles that keep their actions, data, flags and extras; the package manager, which
// plays the app's manifest (the activity, receiver and service attributes on the app's types, and the
// permissions its AndroidManifest.xml, packaged in the app's assembly, declares); the
// shared resources (display metrics, configuration, colours read from the app's packaged
// values/*.xml); Build.VERSION.SdkInt = 33 (Android 13).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
    #region Contexts

    /// <summary>
    /// A context of the one app on the one phone: every context shares the app's package, resources,
    /// system services and granted permissions.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";
        public const string AlarmService = "alarm";

        /// <summary>The app's own context, which activities and services wrap.</summary>
        internal static readonly Context DeviceContext = new Context();

        private static readonly HashSet<string> GrantedPermissions = new HashSet<string>();

        protected Context()
        {
        }

        public virtual string PackageName => PackageManager.AppPackageName;

        public virtual PackageManager PackageManager => PackageManager.Instance;

        public virtual ContentResolver ContentResolver => ContentResolver.Instance;

        public virtual Resources Resources => Resources.System;

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return NotificationManager.Instance;
                case AlarmService:
                    return AlarmManager.Instance;
                default:
                    return null;
            }
        }

        public int GetColor(int id)
        {
            return Resources.GetColor(id);
        }

        public Permission CheckSelfPermission(string permission)
        {
            lock (GrantedPermissions)
            {
                return GrantedPermissions.Contains(permission) ? Permission.Granted : Permission.Denied;
            }
        }

        internal static void Grant(IEnumerable<string> permissions)
        {
            lock (GrantedPermissions)
            {
                GrantedPermissions.UnionWith(permissions);
            }
        }

        /// <summary>
        /// Starts the activity the intent names, or the app's activity whose intent filter takes it:
        /// a running one gets it through OnNewIntent, else a new one is created with it. An intent no
        /// activity of the app takes is opened outside the app (see Activity.StartedOutside).
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            Activity.Start(intent);
        }

        /// <summary>
        /// Creates the service the intent names (once) and calls OnStartCommand; returns null, as
        /// Android does, when the intent names no service of the app.
        /// </summary>
        public virtual ComponentName StartService(Intent service)
        {
            return Service.Start(service);
        }

        public virtual bool StopService(Intent service)
        {
            return Service.Stop(service);
        }

        /// <summary>
        /// Delivers the intent to the receiver it names, or to each receiver of the app whose intent
        /// filter lists its action: a new receiver, OnReceive with the app's context. BOOT_COMPLETED
        /// reaches the app only when its manifest declares RECEIVE_BOOT_COMPLETED.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
            if (intent.Action == Intent.ActionBootCompleted && !PackageManager.Declares("android.permission.RECEIVE_BOOT_COMPLETED"))
            {
                return;
            }
            foreach (var type in PackageManager.ReceiversFor(intent))
            {
                var receiver = (BroadcastReceiver)Activator.CreateInstance(type);
                AndroidEnvironment.Run(() => receiver.OnReceive(Application.Context, new Intent(intent)));
            }
        }
    }

    public class ContextWrapper : Context
    {
        public Context BaseContext { get; private set; }

        protected virtual void AttachBaseContext(Context @base)
        {
            BaseContext = @base;
        }

        internal void Attach()
        {
            if (BaseContext == null)
            {
                AttachBaseContext(DeviceContext);
            }
        }
    }

    public sealed class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();

        private ContentResolver()
        {
        }
    }

    public sealed class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls)
        {
            PackageName = pkg;
            ClassName = cls;
        }

        public string PackageName { get; }

        public string ClassName { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    #endregion

    #region Intents

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 0x8000,
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionBootCompleted = "android.intent.action.BOOT_COMPLETED";
        public const string ActionTimeChanged = "android.intent.action.TIME_SET";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";

        private readonly Bundle _extras = new Bundle();
        private readonly SortedSet<string> _categories = new SortedSet<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            ComponentType = type;
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Flags = o.Flags;
            ComponentType = o.ComponentType;
            _extras.PutAll(o._extras);
            _categories.UnionWith(o._categories);
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; set; }

        /// <summary>The app's class the intent names (the component), or null for an implicit intent.</summary>
        public Type ComponentType { get; set; }

        public ComponentName Component =>
            ComponentType == null ? null : new ComponentName(PackageManager.AppPackageName, ComponentType.FullName);

        internal IEnumerable<string> Categories => _categories;

        /// <summary>A copy of the extras, or null when there are none.</summary>
        public Bundle Extras => _extras.Size == 0 ? null : new Bundle(_extras);

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent AddCategory(string category)
        {
            _categories.Add(category);
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        /// <summary>The MIME type of the data asked for (ACTION_GET_CONTENT).</summary>
        public string Type { get; set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            _extras.PutString(name, value);
            return this;
        }

        public Intent PutExtras(Bundle extras)
        {
            _extras.PutAll(extras);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return _extras.GetString(name);
        }

        /// <summary>Whether the two intents are the same for matching: action, data, component and categories (not extras).</summary>
        public bool FilterEquals(Intent other)
        {
            return other != null
                && other.Action == Action
                && Equals(other.Data, Data)
                && other.ComponentType == ComponentType
                && other._categories.SetEquals(_categories);
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (ComponentType != null)
            {
                parts.Add("cmp=" + ComponentType.FullName);
            }
            if (_extras.Size > 0)
            {
                parts.Add("(has extras)");
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    #endregion

    #region Manifest attributes

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }

        public string[] Categories { get; set; }

        public string[] DataSchemes { get; set; }

        public string DataHost { get; set; }

        public string DataPathPrefix { get; set; }

        public bool AutoVerify { get; set; }

        public int Priority { get; set; }

        /// <summary>Whether an implicit intent passes the filter: its action, and for data its scheme, host and path prefix.</summary>
        internal bool Takes(Intent intent)
        {
            if (intent.Action == null || !Actions.Contains(intent.Action))
            {
                return false;
            }
            if (intent.Data == null)
            {
                return DataSchemes == null;
            }
            return DataSchemes != null
                && DataSchemes.Contains(intent.Data.Scheme)
                && (DataHost == null || string.Equals(DataHost, intent.Data.Host, StringComparison.OrdinalIgnoreCase))
                && (DataPathPrefix == null || (intent.Data.Path ?? string.Empty).StartsWith(DataPathPrefix, StringComparison.Ordinal));
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public string Name { get; set; }

        public bool Enabled { get; set; }

        public bool Exported { get; set; }
    }

    #endregion
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Locale = 0x4,
        Orientation = 0x80,
        ScreenLayout = 0x100,
        UiMode = 0x200,
        ScreenSize = 0x400,
        SmallestScreenSize = 0x800,
        LayoutDirection = 0x2000
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    /// <summary>
    /// The package manager of the phone, which has the one app installed. The app's manifest is read
    /// from the attributes on its types: the types of the loaded assemblies built against this
    /// stand-in.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public const string AppPackageName = "com.jalvoria.droid";

        internal static readonly PackageManager Instance = new PackageManager();

        private PackageManager()
        {
        }

        /// <summary>The MAIN/LAUNCHER intent for the app's activity marked MainLauncher.</summary>
        public Intent GetLaunchIntentForPackage(string packageName)
        {
            var launcher = packageName == AppPackageName
                ? AppTypes().FirstOrDefault(type => type.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true)
                : null;
            if (launcher == null)
            {
                return null;
            }
            var intent = new Intent(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).SetFlags(ActivityFlags.NewTask);
            intent.ComponentType = launcher;
            return intent;
        }

        internal static IEnumerable<Assembly> AppAssemblies()
        {
            var self = typeof(PackageManager).Assembly.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic && assembly.GetReferencedAssemblies().Any(name => name.Name == self));
        }

        private static IEnumerable<Type> AppTypes()
        {
            return AppAssemblies().SelectMany(assembly => assembly.GetTypes()).Where(type => !type.IsAbstract);
        }

        /// <summary>Whether the app's manifest declares the permission (uses-permission).</summary>
        internal static bool Declares(string permission)
        {
            XNamespace android = "http://schemas.android.com/apk/res/android";
            foreach (var assembly in AppAssemblies())
            {
                using (var stream = assembly.GetManifestResourceStream("AndroidManifest.xml"))
                {
                    if (stream != null && XDocument.Load(stream).Root.Elements("uses-permission").Any(used => (string)used.Attribute(android + "name") == permission))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        internal static IEnumerable<Type> ReceiversFor(Intent intent)
        {
            if (intent.ComponentType != null)
            {
                return typeof(BroadcastReceiver).IsAssignableFrom(intent.ComponentType) ? new[] { intent.ComponentType } : new Type[0];
            }
            return AppTypes().Where(type => typeof(BroadcastReceiver).IsAssignableFrom(type)
                && type.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Takes(intent)));
        }

        internal static Type ActivityFor(Intent intent)
        {
            return AppTypes().FirstOrDefault(type => typeof(Activity).IsAssignableFrom(type)
                && type.GetCustomAttributes<IntentFilterAttribute>().Any(filter => filter.Takes(intent)));
        }
    }
}

namespace Android.Content.Res
{
    public class Configuration : Java.Lang.Object
    {
        public float FontScale { get; set; } = 1;

        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.From(CultureInfo.CurrentUICulture);
    }

    /// <summary>
    /// The app's resources: one display (1080 x 1920 pixels at density 3, a 360 x 640 dp phone),
    /// its configuration, and the colours of the app's values/*.xml, packaged in the app's assembly
    /// as embedded resources named Resources/values/*.xml.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        private readonly Dictionary<int, int> _colors = new Dictionary<int, int>();

        public static Resources System { get; } = new Resources();

        public Configuration Configuration { get; private set; } = new Configuration();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 1920,
            Density = 3,
            ScaledDensity = 3
        };

        public void UpdateConfiguration(Configuration config, DisplayMetrics metrics)
        {
            Configuration = config;
            if (metrics != null)
            {
                DisplayMetrics.CopyFrom(metrics);
            }
        }

        public int GetColor(int id)
        {
            lock (_colors)
            {
                if (_colors.Count == 0)
                {
                    LoadColors();
                }
                if (_colors.TryGetValue(id, out var argb))
                {
                    return argb;
                }
            }
            throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        }

        /// <summary>Each colour of the packaged values files, by the id its app's Resource.Color class gives its name.</summary>
        private void LoadColors()
        {
            foreach (var assembly in PackageManager.AppAssemblies())
            {
                var ids = assembly.GetTypes().FirstOrDefault(type => type.FullName.EndsWith(".Resource+Color", StringComparison.Ordinal));
                if (ids == null)
                {
                    continue;
                }
                foreach (var name in assembly.GetManifestResourceNames().Where(name => name.StartsWith("Resources/values/", StringComparison.Ordinal)))
                {
                    using (var stream = assembly.GetManifestResourceStream(name))
                    {
                        foreach (var color in XDocument.Load(stream).Root.Elements("color"))
                        {
                            var field = ids.GetField((string)color.Attribute("name"));
                            if (field != null)
                            {
                                _colors[(int)field.GetValue(null)] = ParseColor(color.Value.Trim());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>#RGB, #ARGB, #RRGGBB or #AARRGGBB; a missing alpha is opaque.</summary>
        private static int ParseColor(string text)
        {
            var hex = text.TrimStart('#');
            if (hex.Length <= 4)
            {
                hex = string.Concat(hex.Select(digit => new string(digit, 2)));
            }
            if (hex.Length == 6)
            {
                hex = "FF" + hex;
            }
            return (int)uint.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Kitkat = 19,
        Lollipop = 21,
        M = 23,
        O = 26,
        S = 31,
        Tiramisu = 33
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone runs Android 13.</summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
        }
    }

    public interface IBinder
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            PutAll(b);
        }

        public int Size => _values.Count;

        public ICollection<string> KeySet()
        {
            return _values.Keys.ToList();
        }

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }

        public string GetString(string key)
        {
            return _values.TryGetValue(key, out var value) ? value as string : null;
        }

        public bool GetBoolean(string key)
        {
            return _values.TryGetValue(key, out var value) && value is bool flag && flag;
        }

        public void PutAll(Bundle bundle)
        {
            foreach (var pair in bundle._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }
    }
}
