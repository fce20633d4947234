// Stands in for the Google and Azure services the 002 files call: Play Services availability and the
// Google sign-in result (Xamarin.GooglePlayServices.Base / .Auth), Firebase Analytics and Firebase
// Messaging (the launcher delivers tokens and push messages by calling the app's
// FirebaseMessagingService), and the notification hub client, which keeps the registrations it
// creates in NotificationHubClient.Registrations.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }

    public sealed class GoogleApiAvailability : Java.Lang.Object
    {
        private GoogleApiAvailability()
        {
        }

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>The host plays the Play services the app uses (messaging, analytics, sign-in), so they are there.</summary>
        public int IsGooglePlayServicesAvailable(Context context)
        {
            return ConnectionResult.Success;
        }

        /// <summary>Missing, outdated or disabled services are errors the person can resolve.</summary>
        public bool IsUserResolvableError(int errorCode)
        {
            return errorCode >= ConnectionResult.ServiceMissing && errorCode <= ConnectionResult.ServiceDisabled;
        }

        public string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success:
                    return "SUCCESS";
                case ConnectionResult.ServiceMissing:
                    return "SERVICE_MISSING";
                case ConnectionResult.ServiceVersionUpdateRequired:
                    return "SERVICE_VERSION_UPDATE_REQUIRED";
                case ConnectionResult.ServiceDisabled:
                    return "SERVICE_DISABLED";
                default:
                    return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
            }
        }
    }
}

namespace Android.Gms.Tasks
{
    public sealed class Task : Java.Lang.Object
    {
        internal Task(Java.Lang.Object result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsSuccessful => Exception == null;

        public Java.Lang.Object Result { get; }

        public Exception Exception { get; }
    }
}

namespace Android.Gms.Auth.Api.SignIn
{
    public sealed class GoogleSignInAccount : Java.Lang.Object
    {
        public GoogleSignInAccount(string email)
        {
            Email = email;
        }

        public string Email { get; }
    }

    public static class GoogleSignIn
    {
        /// <summary>The extra of a sign-in result intent that holds the signed-in account's e-mail.</summary>
        public const string AccountExtra = "googleSignInAccount";

        /// <summary>The account the sign-in activity returned, or a failed task when it returned none.</summary>
        public static Android.Gms.Tasks.Task GetSignedInAccountFromIntent(Intent data)
        {
            var email = data?.GetStringExtra(AccountExtra);
            return email == null
                ? new Android.Gms.Tasks.Task(null, new InvalidOperationException("Sign-in failed: no account in the result."))
                : new Android.Gms.Tasks.Task(new GoogleSignInAccount(email), null);
        }

        /// <summary>Play Services keeps the sign-in and the grants between the app's starts: here in
        /// google-signin.json in the phone's folder ($JALVORIA_SETTINGS_DIR).</summary>
        private static readonly string StorePath = System.IO.Path.Combine(FormsHeadless.HeadlessPlatform.PhoneFolder, "google-signin.json");

        private sealed class SignInStore
        {
            public string Account { get; set; }
            public Dictionary<string, HashSet<string>> Granted { get; set; } = new Dictionary<string, HashSet<string>>();
        }

        private static readonly SignInStore Saved = System.IO.File.Exists(StorePath)
            ? System.Text.Json.JsonSerializer.Deserialize<SignInStore>(System.IO.File.ReadAllText(StorePath))
            : new SignInStore();
        private static readonly Dictionary<string, HashSet<string>> Granted = Saved.Granted;
        private static GoogleSignInAccount _lastSignedIn = Saved.Account == null ? null : new GoogleSignInAccount(Saved.Account);

        /// <summary>The account that last signed in on this phone, or null.</summary>
        public static GoogleSignInAccount GetLastSignedInAccount(Context context)
        {
            return _lastSignedIn;
        }

        public static bool HasPermissions(GoogleSignInAccount account, params Android.Gms.Fitness.Data.DataType[] dataTypes)
        {
            lock (Granted)
            {
                return account != null && Granted.TryGetValue(account.Email, out var types) && dataTypes.All(type => types.Contains(type.Name));
            }
        }

        /// <summary>
        /// The sign-in screen: the person picks the account named in $JALVORIA_GOOGLE_ACCOUNT and grants the
        /// data types, or cancels when none is named; the answer comes to the activity's OnActivityResult.
        /// </summary>
        public static void RequestPermissions(Activity activity, int requestCode, GoogleSignInAccount account, params Android.Gms.Fitness.Data.DataType[] dataTypes)
        {
            var email = System.Environment.GetEnvironmentVariable("JALVORIA_GOOGLE_ACCOUNT");
            if (string.IsNullOrEmpty(email))
            {
                activity.PerformActivityResult(requestCode, Result.Canceled, null);
                return;
            }
            lock (Granted)
            {
                if (!Granted.TryGetValue(email, out var types))
                {
                    Granted[email] = types = new HashSet<string>();
                }
                types.UnionWith(dataTypes.Select(type => type.Name));
                Saved.Account = email;
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(StorePath));
                System.IO.File.WriteAllText(StorePath, System.Text.Json.JsonSerializer.Serialize(Saved));
            }
            _lastSignedIn = new GoogleSignInAccount(email);
            activity.PerformActivityResult(requestCode, Result.Ok, new Intent().PutExtra(AccountExtra, email));
        }
    }
}

namespace Firebase.Analytics
{
    public sealed class FirebaseAnalytics : Java.Lang.Object
    {
        private static readonly FirebaseAnalytics Instance = new FirebaseAnalytics();

        private FirebaseAnalytics()
        {
        }

        public static FirebaseAnalytics GetInstance(Context context)
        {
            return Instance;
        }

        /// <summary>The events logged, as the analytics console would list them.</summary>
        public static List<(string Name, Bundle Parameters)> Logged { get; } = new List<(string, Bundle)>();

        public string UserId { get; private set; }

        public void LogEvent(string name, Bundle parameters)
        {
            lock (Logged)
            {
                Logged.Add((name, parameters));
            }
        }

        public void SetUserId(string id)
        {
            UserId = id;
        }

        public static class Event
        {
            public const string ScreenView = "screen_view";
        }

        public static class Param
        {
            public const string ScreenName = "screen_name";
        }
    }
}

namespace Firebase.Messaging
{
    /// <summary>A push message: its data and, when sent as a notification message, its notification.</summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        private readonly Notification _notification;

        public RemoteMessage(IDictionary<string, string> data, Notification notification = null)
        {
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
            _notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification()
        {
            return _notification;
        }

        public sealed class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }

            public string Body { get; }
        }
    }

    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }

        public override IBinder OnBind(Intent intent)
        {
            return null;
        }
    }
}

namespace Microsoft.Azure.NotificationHubs
{
    public class RegistrationDescription
    {
        internal RegistrationDescription(string notificationHubPath, IEnumerable<string> tags)
        {
            NotificationHubPath = notificationHubPath;
            Tags = new HashSet<string>(tags ?? Enumerable.Empty<string>());
            RegistrationId = Guid.NewGuid().ToString("N");
        }

        public string RegistrationId { get; }

        public string NotificationHubPath { get; }

        public ISet<string> Tags { get; }
    }

    public sealed class FcmV1RegistrationDescription : RegistrationDescription
    {
        internal FcmV1RegistrationDescription(string notificationHubPath, string fcmV1RegistrationId, IEnumerable<string> tags)
            : base(notificationHubPath, tags)
        {
            FcmV1RegistrationId = fcmV1RegistrationId;
        }

        /// <summary>The device token the registration sends to.</summary>
        public string FcmV1RegistrationId { get; }
    }

    /// <summary>The client of one hub. The hub keeps every registration created, in NotificationHubClient.Registrations.</summary>
    public class NotificationHubClient
    {
        private static readonly List<FcmV1RegistrationDescription> Created = new List<FcmV1RegistrationDescription>();

        private readonly string _hubPath;

        /// <summary>The connection string names the endpoint and the shared access key (name and key).</summary>
        public NotificationHubClient(string connectionString, string notificationHubPath)
        {
            var parts = (connectionString ?? string.Empty).Split(';', StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split('=', 2))
                .ToDictionary(pair => pair[0].Trim(), pair => pair.Length > 1 ? pair[1] : string.Empty, StringComparer.OrdinalIgnoreCase);
            foreach (var key in new[] { "Endpoint", "SharedAccessKeyName", "SharedAccessKey" })
            {
                if (!parts.ContainsKey(key))
                {
                    throw new ArgumentException("The connection string has no " + key + ".", nameof(connectionString));
                }
            }
            if (string.IsNullOrWhiteSpace(notificationHubPath))
            {
                throw new ArgumentException("The hub path is empty.", nameof(notificationHubPath));
            }
            _hubPath = notificationHubPath;
        }

        public static IReadOnlyList<FcmV1RegistrationDescription> Registrations
        {
            get
            {
                lock (Created)
                {
                    return Created.ToArray();
                }
            }
        }

        public Task<FcmV1RegistrationDescription> CreateFcmV1NativeRegistrationAsync(string fcmV1RegistrationId, IEnumerable<string> tags)
        {
            if (string.IsNullOrEmpty(fcmV1RegistrationId))
            {
                throw new ArgumentException("The device token is empty.", nameof(fcmV1RegistrationId));
            }
            var registration = new FcmV1RegistrationDescription(_hubPath, fcmV1RegistrationId, tags);
            lock (Created)
            {
                Created.Add(registration);
            }
            return Task.FromResult(registration);
        }
    }
}
