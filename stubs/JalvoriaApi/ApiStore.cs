// Stands in for the app's back end: its data, kept in memory and seeded from seed.json. The study,
// the users (each with their own health records, views, consents, reminders and settings), the
// contributor links between users, the issued tokens, the catalogues and master data, and the logs
// (feedback, notification stats). Requests are served one at a time (Gate), so the routes change
// the store without further locking; tests read it between calls. Given a file, the store starts
// from it when it exists and writes itself there after each request, so it is kept between starts.
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public sealed class Study
    {
        public string Id { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        /// <summary>How to reach the study team (the website's study contact page).</summary>
        public string Contact { get; set; } = string.Empty;
        public string AppId { get; set; } = string.Empty;
        public string AppName { get; set; } = string.Empty;
        /// <summary>When it has passed, participants get participation_ended at login.</summary>
        public DateTime? EndDate { get; set; }
        /// <summary>How many participants may use the app; 0 = no limit (study_users_limit_reached).</summary>
        public int UserLimit { get; set; }
        public string IosClientId { get; set; } = string.Empty;
        public string IosClientApiKey { get; set; } = string.Empty;
        public string AndroidClientId { get; set; } = string.Empty;
        public string AndroidClientApiKey { get; set; } = string.Empty;
    }

    public sealed class ApiUser
    {
        public string Id { get; set; } = Api.NewId();
        public string Username { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public bool Approved { get; set; } = true;
        public bool LockedOut { get; set; }
        public bool OnBoardingCompleted { get; set; } = true;
        /// <summary>Set by app/sync-login: the user has used this app.</summary>
        public bool AppRegistered { get; set; }
        public DateTime? LastLogin { get; set; }
        public string Platform { get; set; } = string.Empty;
        /// <summary>The study the participant token belongs to (empty for other users).</summary>
        public string StudyId { get; set; } = string.Empty;
        public string StudyToken { get; set; } = string.Empty;
        /// <summary>For a sub-account: the username of the account holder who manages it.</summary>
        public string OwnerUsername { get; set; } = string.Empty;
        public int? RelationshipWithCarer { get; set; }
        public string VerificationCode { get; set; } = string.Empty;
        public string RecoveryCode { get; set; } = string.Empty;
        public string PlanId { get; set; } = "basic";
        /// <summary>Personal details in the keys of HealthRecordViewDetailUserData (firstName, gender, ...).</summary>
        public JsonObject Profile { get; set; } = new JsonObject();
        public byte[] Photo { get; set; }
        public int PhotoVersion { get; set; }
        public List<JsonObject> Consents { get; set; } = new List<JsonObject>();
        /// <summary>Health records by route name (allergies, conditions, ..., labtests), as posted, camelCased.</summary>
        public Dictionary<string, List<JsonObject>> Records { get; set; } = new Dictionary<string, List<JsonObject>>(StringComparer.OrdinalIgnoreCase);
        public List<JsonObject> Views { get; set; } = new List<JsonObject>();
        public List<JsonObject> ReminderSettings { get; set; } = new List<JsonObject>();
        /// <summary>Notifications posted to user-notification (the ones reminders generate are computed).</summary>
        public List<JsonObject> Notifications { get; set; } = new List<JsonObject>();
        public HashSet<string> DeletedNotifications { get; set; } = new HashSet<string>();
        public List<JsonObject> DisabledNotifications { get; set; } = new List<JsonObject>();
        public Dictionary<string, JsonObject> Settings { get; set; } = new Dictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> ActiveTrackers { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> EnabledLabTests { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> AddedDevices { get; set; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>DeviceConnected records by device provider id.</summary>
        public Dictionary<string, JsonObject> DeviceConnections { get; set; } = new Dictionary<string, JsonObject>(StringComparer.OrdinalIgnoreCase);
        /// <summary>UserHealthPanelSetting records (panel order and visibility).</summary>
        public List<JsonObject> PanelSettings { get; set; } = new List<JsonObject>();

        public List<JsonObject> List(string type)
        {
            if (!Records.TryGetValue(type, out var list))
            {
                list = new List<JsonObject>();
                Records[type] = list;
            }
            return list;
        }

        public bool IsSubAccount => !string.IsNullOrEmpty(OwnerUsername);
    }

    public sealed class Contributor
    {
        public string Id { get; set; } = Api.NewId();
        public string OwnerUsername { get; set; } = string.Empty;
        public string ContributingUsername { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public bool Active { get; set; } = true;
        public bool Deleted { get; set; }
        /// <summary>ContributorInvitationType: 1 Accepted, 2 AwaitingResponse, 3 Declined.</summary>
        public int InvitationStatus { get; set; } = 2;
        public JsonObject Permissions { get; set; } = new JsonObject();
        public string Description { get; set; } = string.Empty;
        public string LatestActivityMessage { get; set; } = string.Empty;
        public DateTime CreationDate { get; set; } = DateTime.UtcNow;

        public bool Accepted => InvitationStatus == 1 && Active && !Deleted;
    }

    /// <summary>Who is calling (the bearer token's user) and whose data the call is about.</summary>
    public sealed class Session
    {
        public ApiUser Caller { get; set; }
        public ApiUser User { get; set; }
    }

    public sealed class ApiStore
    {
        /// <summary>What seed.json holds; a store's own file holds the rest of the store too.</summary>
        sealed class Seed
        {
            public Study Study { get; set; } = new Study();
            public List<ApiUser> Users { get; set; } = new List<ApiUser>();
            public List<Contributor> Contributors { get; set; } = new List<Contributor>();
            public List<JsonObject> Consents { get; set; } = new List<JsonObject>();
            public JsonObject AppSettings { get; set; } = new JsonObject();
            public JsonObject AppInitSettings { get; set; } = new JsonObject();
            public JsonObject PartnerHomepage { get; set; } = new JsonObject();
            public List<JsonObject> Plans { get; set; } = new List<JsonObject>();
            public JsonObject Catalogue { get; set; } = new JsonObject();
            public List<Study> Studies { get; set; } = new List<Study>();
            public bool MaintenanceMode { get; set; }
            public Dictionary<string, (string Username, DateTime Expiry)> AccessTokens { get; set; } = new Dictionary<string, (string, DateTime)>();
            public Dictionary<string, string> RefreshTokens { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, string> WebsiteTokens { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, string> ReservedUsernames { get; set; } = new Dictionary<string, string>();
            public List<JsonObject> Feedback { get; set; } = new List<JsonObject>();
            public List<JsonObject> NotificationStats { get; set; } = new List<JsonObject>();
            public Dictionary<string, byte[]> Files { get; set; } = new Dictionary<string, byte[]>();
            public Dictionary<string, Dictionary<string, int>> DeviceNotifications { get; set; } = new Dictionary<string, Dictionary<string, int>>();
            public Dictionary<string, int> NotificationNumbers { get; set; } = new Dictionary<string, int>();
        }

        /// <summary>The store's file: the seed's options, with the token entries' fields.</summary>
        static readonly JsonSerializerOptions StoreJson = new JsonSerializerOptions(Api.Json) { IncludeFields = true };

        readonly string _storePath;

        public static readonly TimeSpan AccessTokenLifetime = TimeSpan.FromDays(30);

        public ApiStore(string seedPath, string storePath = null)
        {
            _storePath = storePath;
            var kept = storePath != null && File.Exists(storePath);
            var seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(kept ? storePath : seedPath), StoreJson);
            Study = seed.Study;
            Users = seed.Users;
            Contributors = seed.Contributors;
            Consents = seed.Consents;
            AppSettings = seed.AppSettings;
            AppInitSettings = seed.AppInitSettings;
            PartnerHomepage = seed.PartnerHomepage;
            Plans = seed.Plans;
            Catalogue = seed.Catalogue;
            Studies = seed.Studies;
            MaintenanceMode = seed.MaintenanceMode;
            AccessTokens = seed.AccessTokens;
            RefreshTokens = seed.RefreshTokens;
            WebsiteTokens = seed.WebsiteTokens;
            ReservedUsernames = new Dictionary<string, string>(seed.ReservedUsernames, StringComparer.OrdinalIgnoreCase);
            Feedback = seed.Feedback;
            NotificationStats = seed.NotificationStats;
            Files = seed.Files;
            DeviceNotifications = seed.DeviceNotifications;
            _notificationNumbers = seed.NotificationNumbers;
        }

        /// <summary>Writes the store to its file, when it keeps one.</summary>
        public void Save()
        {
            if (_storePath == null)
            {
                return;
            }
            var seed = new Seed
            {
                Study = Study, Users = Users, Contributors = Contributors, Consents = Consents, AppSettings = AppSettings, AppInitSettings = AppInitSettings,
                PartnerHomepage = PartnerHomepage, Plans = Plans, Catalogue = Catalogue, Studies = Studies, MaintenanceMode = MaintenanceMode,
                AccessTokens = AccessTokens, RefreshTokens = RefreshTokens, WebsiteTokens = WebsiteTokens, ReservedUsernames = ReservedUsernames,
                Feedback = Feedback, NotificationStats = NotificationStats, Files = Files, DeviceNotifications = DeviceNotifications,
                NotificationNumbers = _notificationNumbers
            };
            File.WriteAllText(_storePath, JsonSerializer.Serialize(seed, StoreJson));
        }

        public SemaphoreSlim Gate { get; } = new SemaphoreSlim(1, 1);

        public Study Study { get; }
        public List<ApiUser> Users { get; }
        public List<Contributor> Contributors { get; }
        public List<JsonObject> Consents { get; }
        public JsonObject AppSettings { get; }
        public JsonObject AppInitSettings { get; }
        public JsonObject PartnerHomepage { get; }
        public List<JsonObject> Plans { get; }
        public JsonObject Catalogue { get; }
        /// <summary>Earlier studies of the same app (their participants' tokens still name them).</summary>
        public List<Study> Studies { get; }

        /// <summary>While true, answers carry x-maintenance-mode: true and apistatus reports it.</summary>
        public bool MaintenanceMode { get; set; }
        public string MaintenanceMessage { get; set; } = "The service is being updated. Please try again shortly.";
        /// <summary>The header (x-logout or x-unlinked-user) that the next successful reply to each user carries, by username.</summary>
        public Dictionary<string, string> SessionEnds { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Dictionary<string, (string Username, DateTime Expiry)> AccessTokens { get; }
        public Dictionary<string, string> RefreshTokens { get; }
        public Dictionary<string, string> WebsiteTokens { get; }
        /// <summary>Usernames reserved by checkandreserveusername, with the e-mail they were reserved for.</summary>
        public Dictionary<string, string> ReservedUsernames { get; }
        public List<JsonObject> Feedback { get; }
        public List<JsonObject> NotificationStats { get; }
        /// <summary>Uploaded files (tracker images) by id, served under /api/v1/trackers/files/{id}.</summary>
        public Dictionary<string, byte[]> Files { get; }
        /// <summary>The notifications each device has scheduled, by "username|deviceId": notification id to device id.</summary>
        public Dictionary<string, Dictionary<string, int>> DeviceNotifications { get; }
        readonly Dictionary<string, int> _notificationNumbers;

        #region Users

        public ApiUser FindUser(string username)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                return null;
            }
            username = username.Trim();
            return Users.FirstOrDefault(u => u.Username.Equals(username, StringComparison.OrdinalIgnoreCase) ||
                                             u.Id.Equals(username, StringComparison.OrdinalIgnoreCase));
        }

        public ApiUser FindByEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }
            return Users.FirstOrDefault(u => !u.IsSubAccount && u.Email.Equals(email.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The study a participant belongs to (null when it is none of the store's); other users get the current study.</summary>
        public Study StudyOf(ApiUser user)
        {
            if (user == null || string.IsNullOrEmpty(user.StudyId))
            {
                return Study;
            }
            return new[] { Study }.Concat(Studies).FirstOrDefault(s => s.Id.Equals(user.StudyId, StringComparison.OrdinalIgnoreCase));
        }

        public ApiUser FindByStudyToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
            {
                return null;
            }
            return Users.FirstOrDefault(u => !string.IsNullOrEmpty(u.StudyToken) && u.StudyToken == token.Trim());
        }

        /// <summary>True when caller may act for target: itself, its sub-account, or an owner whose accepted contributor it is.</summary>
        public bool MayActFor(ApiUser caller, ApiUser target)
        {
            if (caller == null || target == null)
            {
                return false;
            }
            return caller == target ||
                   target.OwnerUsername.Equals(caller.Username, StringComparison.OrdinalIgnoreCase) ||
                   Contributors.Any(c => c.Accepted &&
                                         c.OwnerUsername.Equals(target.Username, StringComparison.OrdinalIgnoreCase) &&
                                         c.ContributingUsername.Equals(caller.Username, StringComparison.OrdinalIgnoreCase));
        }

        public (string Access, string Refresh, DateTime Expiry) IssueTokens(ApiUser user)
        {
            var access = NewSecret();
            var refresh = NewSecret();
            var expiry = DateTime.UtcNow.Add(AccessTokenLifetime);
            AccessTokens[access] = (user.Username, expiry);
            RefreshTokens[refresh] = user.Username;
            return (access, refresh, expiry);
        }

        public ApiUser UserForAccessToken(string token)
        {
            if (string.IsNullOrEmpty(token) || !AccessTokens.TryGetValue(token, out var entry) || entry.Expiry < DateTime.UtcNow)
            {
                return null;
            }
            return FindUser(entry.Username);
        }

        public static string NewSecret()
        {
            return Convert.ToBase64String(RandomNumberGenerator.GetBytes(24)).Replace('+', '-').Replace('/', '_');
        }

        public static string NewCode()
        {
            return RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
        }

        #endregion

        #region Catalogue

        /// <summary>A catalogue or master-data list of the seed (trackers, labTests, conditions, ...).</summary>
        public List<JsonObject> List(string name)
        {
            return Catalogue[name] is JsonArray array ? array.OfType<JsonObject>().ToList() : new List<JsonObject>();
        }

        public JsonObject Item(string name, string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            return List(name).FirstOrDefault(i => i.Str("id").Equals(id, StringComparison.OrdinalIgnoreCase));
        }

        public JsonObject Plan(string id)
        {
            return Plans.FirstOrDefault(p => p.Str("id").Equals(id ?? string.Empty, StringComparison.OrdinalIgnoreCase)) ?? Plans.FirstOrDefault();
        }

        #endregion

        #region Notifications

        /// <summary>The stable int a device schedules a notification under (UserNotification.NotificationId).</summary>
        public int NotificationNumber(string notificationId)
        {
            if (!_notificationNumbers.TryGetValue(notificationId, out var number))
            {
                number = _notificationNumbers.Count + 1000;
                _notificationNumbers[notificationId] = number;
            }
            return number;
        }

        public Dictionary<string, int> DeviceSet(ApiUser user, string deviceId)
        {
            var key = user.Username + "|" + deviceId;
            if (!DeviceNotifications.TryGetValue(key, out var set))
            {
                set = new Dictionary<string, int>();
                DeviceNotifications[key] = set;
            }
            return set;
        }

        #endregion
    }
}
