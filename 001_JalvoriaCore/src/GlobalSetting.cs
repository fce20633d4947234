/*
 * Holds the app's fixed settings as constants, plus one shared instance reached through Instance
 * that carries per-platform client credentials, store links and the API base address with its
 * route prefixes. Building that instance sets AuthToken and then BaseEndpoint, and the
 * BaseEndpoint setter runs UpdateEndpoint, so every route prefix is filled before Instance is
 * first read. Static fields beside it hold sync, notification and navigation state shared across
 * the whole process rather than per instance. Two static properties work out the deployment
 * environment by matching substrings of the fixed endpoint and website addresses.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using System;

namespace Jalvoria.Core
{
    public class GlobalSetting
    {
        public const string DefaultEndpoint = "https://liveapi.portal.example";
        public const string WebsiteUrl = "https://app.portal.example";
        public const string IonicAppUrl = "https://pwa.portal.example";
        public const string WebsiteHostName = "app.portal.example";
        /// <summary>
        /// Under the cookie rules, a domain with a leading dot covers the website host and its
        /// sibling subdomains under the same parent domain.
        /// </summary>
        public const string WebsiteCookieDomain = ".portal.example";
        public const bool IsDebugMode = false;
        /// <summary>
        /// Cookie names are kept in one place so every caller agrees on the same key, and renaming
        /// one here changes the cookie that every user of the constant addresses.
        /// </summary>
        public const string WebsiteAuthCookieName = "Pow";
        public const string ApiAuthCookieName = "Token";
        public const string ClientSecretCookieName = "ClientKey";
        public const string WebsiteClientCookieName = "ClientId";
        public const string WebsiteContributorUserIdCookieName = "ContributorUserId";
        public const string WebsiteParentUserIdCookieName = "ParentUserId";
        public const string WebsiteDeviceUniqueIdentifierCookieName = "DeviceUniqueIdentifier";
        public const string PlatformTypeCookieName = "PlatformType";
        public const string SubAccountUsernameCookieName = "SubAccountUsername";
        public const string ContributorUsernameCookieName = "ContributorUsername";
        public const bool ShowOnBoardingScreens = false;
        public const int PaginationSize = 20;
        public const int MinimumMainUserAgeYears = 16;
        /// <summary>
        /// Field initializers run once when the shared instance is created, so these keep the
        /// Settings values from that moment.
        /// </summary>
        public string AppId = Settings.GlobalSettingsAppId;
        public string AppName = Settings.GlobalSettingsAppName;
        public const string UserSettingFirstTimeLoginKey = "user_first_time_login";
        public const string AppSourceKey = "studyapp";
        public const string HelpWebsiteUrl = "http://support.portal.example";
        /// <summary>
        /// The three display names pair in order with the three channel ids that follow: default,
        /// high and low importance.
        /// </summary>
        public const string LocalNotificationChannelDefaultImportance = "Jalvoria Notifications";
        public const string LocalNotificationChannelHighImportance = "Jalvoria Notifications - High Importance";
        public const string LocalNotificationChannelLowImportance = "Jalvoria Notifications - Low Importance";
        public const string LocalNotificationChannelDefaultId = "JalvoriaNotifications";
        public const string LocalNotificationChannelHighImportanceId = "JalvoriaNotificationsHighImportance";
        public const string LocalNotificationChannelLowImportanceId = "JalvoriaNotificationsLowImportance";

        public const string CorporateWebsiteUrl = "https://www.portal.example";
        public const AppTypes AppTypesSetting = AppTypes.ResearchApp;
        public const string AppCenterIOSAppSecret = "YOUR_APPCENTER_IOS_APP_SECRET";
        public const string AppCenterAndroidAppSecret = "YOUR_APPCENTER_ANDROID_APP_SECRET";
        public const string NotificationChannelName = "ResearchAppNotifyChannel";
        public const string NotificationHubName = "JalvoriaHubResearchAppProd";
        public const string ListenConnectionString = "Endpoint=sb://your-namespace.servicebus.windows.net/;SharedAccessKeyName=DefaultListenSharedAccessSignature;SharedAccessKey=YOUR_SHARED_ACCESS_KEY";
        public const string AzureTag = "Azure";
        public const string MockTag = "Mock";
        /// <summary>
        /// Per-platform credentials, read once at construction and exposed only through ClientId
        /// and ClientSecret, which pick the pair for the running platform.
        /// </summary>
        private string _iosClientId = Settings.GlobalSettingsIOSClientId;
        private string _iosClientSecret = Settings.GlobalSettingsIOSClientSecret;
        private string _androidClientId = Settings.GlobalSettingsAndroidClientId;
        private string _androidClientSecret = Settings.GlobalSettingsAndroidClientSecret;
        public double AppVersion = 1;
        public AppIdentifiers AppIdentifier = AppIdentifiers.StudyApp;
        private string _playStoreUrl = @"https://play.google.com/store/apps/details?id=com.jalvoria.droid";
        private string _appStoreUrl = @"https://apps.apple.com/gb/app/researchapp-join-a-study/idYOUR_APP_STORE_ID";

        private string _baseEndpoint;
        /// <summary>
        /// Assigning this always reruns UpdateEndpoint, so APIEndpoint follows the new value and
        /// every route prefix is reset, discarding any prefix set directly through its own setter.
        /// </summary>
        public string BaseEndpoint { get => _baseEndpoint; set { _baseEndpoint = value; UpdateEndpoint(_baseEndpoint); } }

        /// <summary>
        /// The static fields below are process-wide state shared by every caller, not part of
        /// Instance.
        /// </summary>
        public static int FooterMenuSelectedIndex = 0;

        public static string UserLoginToken = string.Empty;

        /// <summary>
        /// A time of day written as hours, minutes and seconds, ten in the morning here.
        /// </summary>
        public static string AppRemindersNonSpecifictime = "10:00:00";
        public static bool IsNotificationsUpdateProcessRunning = false;
        public static bool IsNotificationsResettingRequired = false;

        public static bool IsDevicesSyncRunning = false;
        public static bool IsDevicesSyncTimerRequiredUpdate = false;
        public static bool IsStartOnLoadSync = true;
        public static bool IsDeviceConnected = false;
        public static bool IsValidateDevicePermissionsAgain = false;
        public static int SynRunningCount = 0;
        /// <summary>
        /// Starts at DateTime.MinValue, which is earlier than any real time, so any elapsed-time
        /// comparison against it sees the largest possible gap.
        /// </summary>
        public static DateTime LastAutoSyncChecked = DateTime.MinValue;
        public GlobalSetting()
        {
            AuthToken = "INSERT AUTHENTICATION TOKEN";
            // Assigned through the property rather than the backing field, so UpdateEndpoint runs
            // and the prefixes exist before Instance is handed out.
            BaseEndpoint = GlobalSetting.DefaultEndpoint;
        }

        public static bool IsLive
        {
            get
            {
                // With the current constants this is true, because WebsiteUrl is the host name
                // with a scheme in front, so the substring test succeeds.
                return GlobalSetting.WebsiteUrl.Contains(GlobalSetting.WebsiteHostName);
            }
        }

        public static GlobalSetting Instance { get { return _instance; } }

        /// <summary>
        /// Static initializers run in declaration order, so the static fields above already hold
        /// their starting values when this constructor runs.
        /// </summary>
        private static readonly GlobalSetting _instance = new GlobalSetting();

        public string ClientId
        {
            get
            {
                // Only iOS and Android have credentials, and any other platform gets an empty
                // string.
                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Xamarin.Forms.Device.iOS:
                        return _iosClientId;
                    case Xamarin.Forms.Device.Android:
                        return _androidClientId;
                    default:
                        return string.Empty;
                }
            }
        }

        public string ClientSecret
        {
            get
            {
                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Xamarin.Forms.Device.iOS:
                        return _iosClientSecret;
                    case Xamarin.Forms.Device.Android:
                        return _androidClientSecret;
                    default:
                        return string.Empty;
                }
            }
        }

        public int ClientRuntimePlatform
        {
            get
            {
                // Unlike ClientId, an unknown platform does not get an empty value: it reports the
                // Android value.
                switch (Xamarin.Forms.Device.RuntimePlatform)
                {
                    case Xamarin.Forms.Device.iOS:
                        return (int)AppPlatformTypes.IOS;
                    case Xamarin.Forms.Device.Android:
                        return (int)AppPlatformTypes.Android;
                    default:
                        return (int)AppPlatformTypes.Android;
                }
            }
        }

        public static string DataSourceIdentifier
        {
            get
            {
                // Checks run in order and the first match wins, and every comparison is
                // lowercased, so case in the addresses does not matter. Dev, Staging and Alpha
                // need the word in both DefaultEndpoint and WebsiteUrl, while Live needs live in
                // the endpoint and either live or app. in the website. With the current constants,
                // dev, staging and alpha are absent, the endpoint contains live and the website
                // contains app., giving Live. If nothing matches, or the endpoint has live but the
                // website has neither, the result stays Local.
                string _identifier = "Local";

                if (DefaultEndpoint.ToLower().Contains("dev") && WebsiteUrl.ToLower().Contains("dev"))
                {
                    _identifier = "Dev";
                }
                else if (DefaultEndpoint.ToLower().Contains("staging") && WebsiteUrl.ToLower().Contains("staging"))
                {
                    _identifier = "Staging";
                }
                else if (DefaultEndpoint.ToLower().Contains("alpha") && WebsiteUrl.ToLower().Contains("alpha"))
                {
                    _identifier = "Alpha";
                }
                else if (DefaultEndpoint.ToLower().Contains("live"))
                {
                    if (GlobalSetting.WebsiteUrl.ToLower().Contains("live") || GlobalSetting.WebsiteUrl.ToLower().Contains("app."))
                    {
                        _identifier = "Live";
                    }
                }
                return _identifier;
            }
        }
        public string AppStoreUrl
        {
            get { return _appStoreUrl; }
        }

        public string PlayStoreUrl
        {
            get { return _playStoreUrl; }
        }

        /// <summary>
        /// A plain auto property with no checks, and the constructor gives it its starting value.
        /// </summary>
        public string AuthToken
        {
            get; set;
        }
        /// <summary>
        /// Inside this class it is set only by UpdateEndpoint, though its public setter lets
        /// callers change it on its own.
        /// </summary>
        public string APIEndpoint
        {
            get;
            set;
        }
        public string UserEndpointBase
        {
            get;
            set;
        }

        public string UtilityEndpointBase
        {
            get;
            set;
        }

        public string AppSettingEndpointBase
        {
            get;
            set;
        }
        public string IdentityEndpointBase
        {
            get;
            set;
        }

        public string HealthRecordEndpointBase
        {
            get;
            set;
        }

        public string ConditionEndpointBase
        {
            get;
            set;
        }

        public string MyHealthEndpointBase
        {
            get;
            set;
        }
        public string AppointmentEndpointBase
        {
            get;
            set;
        }

        public string JournalEndpointBase
        {
            get;
            set;
        }

        public string SymptomEndpointBase
        {
            get;
            set;
        }

        public string AllergyEndpointBase
        {
            get;
            set;
        }

        public string FamilyHistoryEndpointBase
        {
            get;
            set;
        }

        public string ImmunisationEndpointBase
        {
            get;
            set;
        }

        public string ObservationEndpointBase
        {
            get;
            set;
        }

        public string ProcedureEndpointBase
        {
            get;
            set;
        }

        public string SideEffectEndpointBase
        {
            get;
            set;
        }
        public string MedicineEndpointBase
        {
            get;
            set;
        }

        public string TrackerEndpointBase
        {
            get;
            set;
        }

        public string LabTestEndpointBase
        {
            get;
            set;
        }

        public string DeviceEndpointBase
        {
            get;
            set;
        }

        public string FileVaultEndpointBase
        {
            get;
            set;
        }

        public string GoalEndpointBase
        {
            get;
            set;
        }

        public string MyChartsEndpointBase
        {
            get;
            set;
        }

        public string NotificationEndpointBase
        {
            get;
            set;
        }

        private void UpdateEndpoint(string baseEndpoint)
        {
            // Only APIEndpoint depends on baseEndpoint. The prefixes are fixed relative paths that
            // stay the same for any base address, and IdentityEndpointBase is always empty.
            APIEndpoint = baseEndpoint;
            IdentityEndpointBase = string.Empty;
            UserEndpointBase = "/api/v1/users";
            UtilityEndpointBase = "/api/v1/utility";
            HealthRecordEndpointBase = "/api/v1/healthrecord";
            ConditionEndpointBase = "/api/v1/conditions";
            AppointmentEndpointBase = "/api/v1/appointments";
            SymptomEndpointBase = "/api/v1/symptoms";
            AllergyEndpointBase = "/api/v1/allergies";
            FamilyHistoryEndpointBase = "/api/v1/familyhistory";
            ImmunisationEndpointBase = "/api/v1/immunisations";
            ObservationEndpointBase = "/api/v1/observations";
            ProcedureEndpointBase = "/api/v1/procedures";
            SideEffectEndpointBase = "/api/v1/sideeffects";
            MedicineEndpointBase = "/api/v1/medicines";
            MyHealthEndpointBase = "/api/v1/healthPanel";
            TrackerEndpointBase = "/api/v1/trackers";
            GoalEndpointBase = "/api/v1/goals";
            LabTestEndpointBase = "/api/v1/labtests";
            DeviceEndpointBase = "/api/v1/devices";
            FileVaultEndpointBase = "/api/v1/filevault";
            MyChartsEndpointBase = "/api/v1/mycharts";
            NotificationEndpointBase = "/api/v1/notification";
            JournalEndpointBase = "/api/v1/journal";
            AppSettingEndpointBase = "/api/v1/settings";
        }
    }
}
