/*
 * Central table of fixed identifiers and keys shared across the app: health panel ids, tracker
 * ids, device provider ids, message names for starting and stopping health-data sync, category and
 * subscription plan ids, push-notification template bodies and user tag names. Most members are
 * const strings, which the compiler copies into every calling assembly, so a change needs those
 * callers rebuilt. The static fields and properties are read at run time, and the non-readonly
 * ones can be reassigned while the app runs.
 */
#region "Nuget References"

using Xamarin.Forms;

#endregion "Nuget References"

namespace Jalvoria.Core.Helpers
{
	public class Consts
	{
		/// <summary>
		/// Health panel identifiers in upper-case GUID form; since they are plain strings, an
		/// ordinal comparison with a lower-case copy of the same GUID would not match.
		/// </summary>
		public const string ActivityHealthPanel = "A19B68EC-BA55-4E82-88A1-F46632A0F34C";
		public const string CaloriesHealthPanel = "87CF7853-B0AA-49C1-A78D-7B2C521C3F41";
		public const string NutritionHealthPanel = "1525F502-437A-4A3E-B278-C818831ED2B6";
		public const string WeightHealthPanel = "F1ED36A6-A291-403A-8FF5-9914624D2116";
		public const string UserDataFeedHealthPanel = "51B80C7E-710B-41ED-97BB-0AF172AB1046";
        public const string SymptomsHealthPanel = "785C35BA-5730-4C2D-8DD9-9A3597156021";
        public const string ConditionsHealthPanel = "839703C8-28EA-4924-9472-E0CBB9225862";
        public const string SideeffectsHealthPanel = "10FB7C53-3E2A-45F3-B943-B768D8E76EA1";
        public const string AllergiesHealthPanel = "5D68579F-E533-4721-A04B-6787526DD68C";
        public const string SleepHealthPanel = "17F4A75B-3E3A-4DCD-8740-B461053CDE6C";
        public const string BloodPressureHealthPanel = "E1918208-110B-474E-BD1B-52319FA68CC5";
        public const string TreatmentEffectivenessHealthPanel = "BDDB2D67-52CD-4C60-BC6D-3B0468A81A35";
        public const string CycleHealthPanel = "07EFACFE-E246-460C-9C40-A7012E56B0A1";
        public const string AppointmentHealthPanel = "C02F4EC6-E03E-466D-B43D-25F1B2DE66F3";
        public const string LabTestHealthPanel = "50BC437C-DAB6-42A3-A222-B59195365937";
        public const string QOLPanel = "4994FC58-8F2C-4FA4-9898-D1D40E62321B";
        /// <summary>
        /// The first five tracker ids are short numeric strings, while the trackers below use
        /// lower-case GUID strings, so Guid.Parse would throw on these five.
        /// </summary>
        public const string AllergyTrackerId = "1";
		public const string SymptomTrackerId = "2";
        public const string SideEffectTrackerId = "3";
		public const string ConditionTrackerId = "4";
        public const string TreatmentTrackerId = "5";

        public const string NutritionTrackerId = "9826cd89-c5a4-4212-a18d-d5aae3b7c99b";
        public const string BloodPressureTrackerId = "084112b7-a731-4e2f-baf8-4d89a504ab61";
        public const string PeriodTrackerId = "95cfb65f-e7cc-44ae-a5b2-b8c580bb0433";
        public const string QOLTrackerId = "93a05fcb-2186-4d68-9e3b-624ce9717917";
        public const string SleepTrackerId = "e80ce108-e0bc-43b1-9cea-a0fc3638088d";
        public const string WeightTrackerId = "608b30ec-e137-431f-8280-b9afd0ba0444";
        public const string Covid19SymptomTrackerId = "b7ae49ac-dd5a-4f67-8d53-95e28531b73c";
        public const string JournalTrackerId = "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4";
        public const string BloodOxygenTrackerId = "cc99082e-9d43-433b-a593-faf6dc8afa83";
        public const string BodyTempratureTrackerId = "3e1d8ed5-dab9-4037-9cd9-eccdd41a0752";
        public const string BloodGlucoseTrackerId = "11f714af-98f1-400b-b817-279c59cdaf97";
        public const string StepsTrackerId = "42749069-eebb-4c35-a46b-4d650e30b444";
        public const string WaterTrackerId = "c01848c3-2f8f-4701-aab0-b70655939870";
        public const string AverageHeartRateTrackerId = "d82991de-3fb6-48e1-931c-86178368a660";

        /// <summary>
        /// Identifiers of the two device providers, kept in upper-case GUID form like the panel
        /// ids.
        /// </summary>
        public const string AppleHealthDeviceProviderId = "DEDF6074-95EF-4C5F-B23E-BA6819439992";
        public const string GoogleFitDeviceProviderId = "AB5FC525-8078-4FDD-BE96-058FFCEA9A3F";

        /// <summary>
        /// Message names; any code matching on them must use these exact strings.
        /// </summary>
        public const string StartHealthKitDataSync = "StartUserHealthDataSyncHealthKit";
        public const string StartGoogleFitDataSync = "StartUserHealthDataSyncGoogleFit";
        public const string StopLongRunningTaskMessage = "StopLongRunningTaskMessage";

        /// <summary>
        /// static readonly rather than const, so the value is read from this assembly at run time
        /// and callers pick up a change without being recompiled.
        /// </summary>
        public static readonly string MyTrackersCategoryId = "d46f8eb4-f6c9-4853-b4c9-483dfcf9d4ae";
        public static readonly string DevicesCategoryId = "4f17d300-d943-497b-b9e0-b468084a82b4";

        /// <summary>
        /// Evaluated once, at type initialisation, from Xamarin.Forms Device.Idiom; it keeps
        /// whatever Device.Idiom held at that moment and does not follow later changes.
        /// </summary>
        public static string Idiom = Device.Idiom.ToString();


        /// <summary>
        /// Mutable statics: unlike the consts these can be reassigned at run time, and every reader
        /// then sees the new value.
        /// </summary>
        public static string DebugTag { get; set; } = "XamarinNotify";
        public static string Logout = "logout";
        public static string SwitchBackToMainAccount = "switch_back_to_main_account";

        public static string IsDefaultView = "IsDefaultView";
        public static string SubscriptionPlanBasic = "fa5f926a-4a12-49b9-9504-e0c6c61bf2a0";
        public static string SubscriptionPlanPremium = "98513d3f-774d-42f7-8e67-8cda329ba3a1";
        /// <summary>
        /// The array is created once and shared, so editing its elements changes the tags for every
        /// reader.
        /// </summary>
        public static string[] SubscriptionTags { get; set; } = new string[] { "default", "installed" };

        /// <summary>
        /// Push template bodies as JSON strings with a $(messageParam) placeholder: the FCM form
        /// nests it under data.message, the APNs form under aps.alert, with mutable-content set to
        /// 1.
        /// </summary>
        public static string FCMTemplateBody { get; set; } = "{\"data\":{\"message\":\"$(messageParam)\"}}";

        public static string APNTemplateBody { get; set; } = "{\"aps\":{\"alert\":\"$(messageParam)\",mutable-content: 1}}";

        /// <summary>
        /// User-state and tag-group names, kept as fixed strings.
        /// </summary>
        public const string NewUserWithoutCondition = "UserWithoutCondition";
        public const string LoggedInUser = "LoggedInUser";
        public const string LoggedOutUser = "LoggedOutUser";
        public const string LoginTagGroup = "LoginTagGroup";
        public const string NewUserTagGroup = "NewUserTagGroup";
        public static string NotificationHubMessage { get; set; } = "NotificationHubMessage";

        public const string UserDisplaynameProperty = "UserDisplayName";
    }
}
