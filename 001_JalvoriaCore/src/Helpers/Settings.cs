/*
 * Persists app-wide and per-user values in the platform key-value store that Plugin.Settings
 * exposes, through one static class of typed properties. Each property pairs a private key string
 * with a default: the getter returns the stored value, or that default when the key is absent, and
 * the setter writes straight through. Nothing is cached in memory, so every read goes to storage.
 * Two async helpers resolve the identity service from ViewModelLocator, await one of its token
 * calls, and then return whichever token the store holds afterwards. ResetAllUserSettings deletes
 * a fixed subset of keys, so those properties fall back to their defaults on the next read while
 * all other keys keep their values.
 */
using System;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.ViewModels.Base;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Jalvoria.Core.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static class Settings
    {
        #region Setting Constants

        /// <summary>
        /// Each constant is the on-device key for one setting, and the literal string is what gets
        /// stored, not the constant's name. If a string is changed, the old value stays under the
        /// old key and the getter returns its default instead. For example, editing the
        /// access-token string would make AuthAccessToken read as empty until a new token is
        /// written. If two constants held the same string, two properties would read and write one
        /// shared slot.
        /// </summary>
        private const string AccessToken = "access_token";
        private const string RefreshToken = "refresh_token";
        private const string TokenExpiry = "token_expiry";
        private const string WebsiteAccessToken = "website_access_token";
        private const string WebsiteTokenExpiry = "website_token_expiry";

        /// <summary>
        /// The two update-time keys are different strings, so the last and the current update times
        /// are stored independently. Both read DateTimeUtility.MinDate until they are written, and
        /// ResetAllUserSettings removes neither.
        /// </summary>
        private const string Id_AppSettingsLastUpdateDateTime = "app_settings_last_update_datetime";
        private const string Id_AppSettingsCurrentUpdateDateTime = "app_settings_last_current_datetime";
        /// <summary>
        /// These keys back the signed-in identity. ResetAllUserSettings removes the profile
        /// picture, the parent and sub usernames and the contributor flag, but keeps the parent
        /// user id, user type and study id. After a reset, the removed values read their defaults
        /// while the kept ones still return their last written values.
        /// </summary>
        private const string IdParentUserProfilePic = "IdParentUserProfilePic";
        private const string IdWalkThroughScreensToken = "IdWalkThroughScreensToken";
        private const string IdParentUsername = "id_username";
        private const string IdParentUserId = "id_user_id";
        private const string IdUserType = "id_user_type";
        private const string IdStudyId = "id_study_id";
        private const string IdSubUsername = "id_sub_username";
        /// <summary>
        /// The record ids are held as one string that the property setter trims. Nothing in this
        /// class splits, parses or validates the list, and ResetAllUserSettings keeps it.
        /// </summary>
        private const string IdPartnerReminderSettingRecordIds = "id_partner_reminder_setting_record_ids";
        private const string IdPartnerReminderSettingSchedulerDatetime = "id_partner_reminder_setting_scheduler_datetime";
        private const string IdIsContributorProfile = "id_is_contributor_profile";
        /// <summary>
        /// The value under this key is a DateTime, not a span of time, and it defaults to
        /// DateTimeUtility.MinDate. It is not part of the sign-out reset.
        /// </summary>
        private const string IdAppBackgroundStateDuration = "id_app_background_state_duration";
        /// <summary>
        /// The device identifier survives ResetAllUserSettings, so it stays the same across
        /// sign-out and sign-in on the same install. Its getter supplies string.Empty inline
        /// instead of using a named default field.
        /// </summary>
        private const string Id_DeviceUniqueIdentifier = "id_device_unique_identifier";
        private const string Id_UserSettingFirstTimeLoginDateTime = "id_user_setting_first_time_login_datetime";

        private const string NotificationConditionNameTemplate = "{ConditionName}";
        private const string NotificationTrackerNameTemplate = "{TrackerName}";
        private const string NotificationMedicineNameTemplate = "{MedicineName}";
        private const string NotificationAllergyNameTemplate = "{AllergyName}";
        private const string NotificationSymptomNameTemplate = "{SymptomName}";
        private const string NotificationAppointmentDateTemplate = "{AppointmentDate}";
        private const string NotificationProcedureNameTemplate = "{ProcedureName}";
        private const string NotificationProcedureDateTemplate = "{ProcedureDate}";

        /// <summary>
        /// This key backs AuthIdToken. Unlike the access and refresh token setters, that setter
        /// stores its value without trimming. ResetAllUserSettings removes the key, so after a
        /// reset the id token reads as empty.
        /// </summary>
        private const string IdToken = "id_token";
        /// <summary>
        /// The footer has four slots: a home page and the second, third and forth options. Each
        /// slot has an int selector and a custom page URL, and only the non-home slots also store a
        /// title and an icon. All fourteen footer keys are removed on reset, so every selector
        /// reads 0 again and every URL, title and icon reads empty.
        /// </summary>
        private const string IdFooterMenuHomePage = "id_footer_menu_home_page";
        private const string IdFooterMenuSecondOption = "id_footer_menu_second_option";
        private const string IdFooterMenuThirdOption = "id_footer_menu_third_option";
        private const string IdFooterMenuForthOption = "id_footer_menu_forth_option";
        private const string IdFooterMenuHomeCustomPageUrl = "id_footer_menu_home_custom_page_url";
        private const string IdFooterMenuSecondCustomOptionPageUrl = "IdFooterMenuSecondCustomOptionPageUrl";
        private const string IdFooterMenuThirdCustomOptionPageUrl = "IdFooterMenuThirdCustomOptionPageUrl";
        private const string IdFooterMenuForthCustomOptionPageUrl = "IdFooterMenuForthCustomOptionPageUrl";
        private const string IdFooterMenuSecondOptionTitle = "IdFooterMenuSecondOptionTitle";
        private const string IdFooterMenuThirdOptionTitle = "IdFooterMenuThirdOptionTitle";
        private const string IdFooterMenuForthOptionTitle = "IdFooterMenuForthOptionTitle";
        private const string IdFooterMenuSecondOptionIcon = "IdFooterMenuSecondOptionIcon";
        private const string IdFooterMenuThirdOptionIcon = "IdFooterMenuThirdOptionIcon";
        private const string IdFooterMenuForthOptionIcon = "IdFooterMenuForthOptionIcon";

        /// <summary>
        /// There is one bool key per side-menu entry, plus a string for custom links, and every
        /// flag defaults to false. ResetAllUserSettings removes only some of these keys:
        /// Conditions, Medicines, Timeline, Trackers, HealthRecord, CircleOfCare, Insights,
        /// MyHealth, Communities, LatestNews, Journal, More, Logout and the custom links. The rest,
        /// such as Appointments, Allergies and LabTests, keep their stored values after a reset.
        /// </summary>
        private const string IdBurgerMenuItemBuildHealthRecord = "IdBurgerMenuItemBuildHealthRecord";
        private const string IdBurgerMenuItemViewHealthRecord = "IdBurgerMenuItemViewHealthRecord";
        private const string IdBurgerMenuItemConditions = "IdBurgerMenuItemConditions";
        private const string IdBurgerMenuItemMedicines = "IdBurgerMenuItemMedicines";
        private const string IdBurgerMenuItemAppointments = "IdBurgerMenuItemAppointments";
        private const string IdBurgerMenuItemAllergies = "IdBurgerMenuItemAllergies";
        private const string IdBurgerMenuItemSideEffects = "IdBurgerMenuItemSideEffects";
        private const string IdBurgerMenuItemSymptoms = "IdBurgerMenuItemSymptoms";
        private const string IdBurgerMenuItemImmunisations = "IdBurgerMenuItemImmunisations";
        private const string IdBurgerMenuItemProcedures = "IdBurgerMenuItemProcedures";
        private const string IdBurgerMenuItemLabTests = "IdBurgerMenuItemLabTests";
        private const string IdBurgerMenuItemObservations = "IdBurgerMenuItemObservations";
        private const string IdBurgerMenuItemFamilyHistory = "IdBurgerMenuItemFamilyHistory";
        private const string IdBurgerMenuItemPersonalInfo = "IdBurgerMenuItemPersonalInfo";
        private const string IdBurgerMenuItemTimeline = "IdBurgerMenuItemTimeline";
        private const string IdBurgerMenuItemTrackers = "IdBurgerMenuItemTrackers";
        private const string IdBurgerMenuItemHealthRecord = "IdBurgerMenuItemHealthRecord";
        private const string IdBurgerMenuItemCircleOfCare = "IdBurgerMenuItemCircleOfCare";
        private const string IdBurgerMenuItemInsights = "IdBurgerMenuItemInsights";
        private const string IdBurgerMenuItemMyHealth = "IdBurgerMenuItemMyHealth";
        private const string IdBurgerMenuItemCommunities = "IdBurgerMenuItemCommunities";
        private const string IdBurgerMenuItemTemplateDashboard = "IdBurgerMenuItemTemplateDashboard";
        private const string IdBurgerMenuItemLatestNews = "IdBurgerMenuItemLatestNews";
        private const string IdBurgerMenuItemJournal = "IdBurgerMenuItemJournal";
        private const string IdBurgerMenuItemMore = "IdBurgerMenuItemMore";
        private const string IdBurgerMenuItemLogout = "IdBurgerMenuItemLogout";
        private const string IdBurgerMenuCustomLinks = "IdBurgerMenuCustomLinks";

        /// <summary>
        /// There is one bool key per entry of the more menu, plus a custom-links string, and every
        /// flag defaults to false. ResetAllUserSettings removes all of them except SubscriptionPlan
        /// and MyReminders, so those two flags keep whatever value was last written.
        /// </summary>
        private const string IdMoreMenuItemMyProfile = "IdMoreMenuItemMyProfile";
        /// <summary>
        /// The stored key is the literal string, which does not match the constant's name. Values
        /// already on devices can be found only under this exact spelling, so it has to stay as it
        /// is.
        /// </summary>
        private const string IdMoreMenuItemEditProfile = "IdMoreMenuItemEditrofile";
        private const string IdMoreMenuItemInbox = "IdMoreMenuItemInbox";
        private const string IdMoreMenuItemFriends = "IdMoreMenuItemFriends";
        private const string IdMoreMenuItemLogout = "IdMoreMenuItemLogout";
        private const string IdMoreMenuItemChangePassword = "IdMoreMenuItemChangePassword";
        private const string IdMoreMenuItemEmailSettings = "IdMoreMenuItemEmailSettings";
        private const string IdMoreMenuItemPrivacySettings = "IdMoreMenuItemPrivacySettings";
        private const string IdMoreMenuItemManagePrivacy = "IdMoreMenuItemManagePrivacy";
        private const string IdMoreMenuItemSubscriptionPlan = "IdMoreMenuItemSubscriptionPlan";
        private const string IdMoreMenuItemMyData = "IdMoreMenuItemMyData";
        private const string IdMoreMenuItemResetReminders = "IdMoreMenuItemResetReminders";
        private const string IdMoreMenuItemMyReminders = "IdMoreMenuItemMyReminders";
        private const string IdMoreMenuItemLatestNews = "IdMoreMenuItemLatestNews";
        private const string IdMoreMenuItemTermsOfUse = "IdMoreMenuItemTermsOfUse";
        private const string IdMoreMenuItemPrivacyPolicy = "IdMoreMenuItemPrivacyPolicy";
        /// <summary>
        /// The Disclaimer and Help keys use a different prefix from the other more-menu keys. The
        /// literal strings are what is stored, so they must not be changed to match the constant
        /// names.
        /// </summary>
        private const string IdMoreMenuItemDisclaimer = "IdMoreMenuDisclaimer";
        private const string IdMoreMenuItemHelp = "IdMoreMenuHelp";
        private const string IdMoreMenuCustomLinks = "IdMoreMenuCustomLinks";

        /// <summary>
        /// ResetAllUserSettings removes the mock flag and the url_base key, but not the app type.
        /// After a reset, UseMocks reads false while AppType keeps its stored value.
        /// </summary>
        private const string IdAppType = "id_app_type";
        private const string IdUseMocks = "use_mocks";
        private const string IdUrlBase = "url_base";

        /// <summary>
        /// Latitude and longitude are stored as strings. All four location keys are removed on
        /// reset. After that, Latitude and Longitude return the double defaults converted with
        /// ToString, which formats them using the current culture, so the decimal separator depends
        /// on the device locale.
        /// </summary>
        private const string IdUseFakeLocation = "use_fake_location";
        private const string IdLatitude = "latitude";
        private const string IdLongitude = "longitude";
        private const string IdAllowGpsLocation = "allow_gps_location";
        private const string IdUserVerified = "user_verified";

        /// <summary>
        /// Reset clears onboarding-done, remaining steps, registration-completed and the timeline
        /// help flag, but keeps WalkThroughScreensIsClosed. So after a reset, OnBoardingDone reads
        /// false again while a walkthrough that was already closed still reads true.
        /// </summary>
        private const string IdOnBoardingDone = "on_boarding_done";
        private const string IdOnBoardingRemainingSteps = "on_boarding_remaining_steps";
        private const string IdRegistrationCompleted = "registration_completed";
        private const string IdWalkThroughScreensIsClosed = "walk_through_screens_is_closed";
        private const string IdMyHealthTimelineHelpIsClosed = "myhealth_timeline_helpis_closed";

        /// <summary>
        /// Each contributor permission pairs a key with a false default, and ResetAllUserSettings
        /// removes every one of them. So after sign-out, all of these permission flags read false
        /// until they are written again.
        /// </summary>
        private const string Id_ContributingPermissionMyHealth = "id_contributor_permission_myhealth";
        private const bool ContributingPermissionMyHealthDefault = false;

        /// <summary>
        /// The Google Fit and HealthKit flags are not removed by ResetAllUserSettings, so this
        /// integration state carries over across sign-out and sign-in on the same device.
        /// </summary>
        private const string Id_IsGoogleFitPermissionsGiven = "id_is_google_fit_permissions_given";
        private const bool IsGoogleFitPermissionsGivenDefault = false;

        private const string Id_IsGoogleFitInstalled = "id_is_google_fit_installed";
        private const bool IsGoogleFitInstalledDefault = false;

        private const string Id_IsHealthKitPermissionsGiven = "id_is_health_kit_permissions_given";
        private const bool IsHealthKitPermissionsDefault = false;

        private const string Id_ContributingPermissionHealthRecord = "id_contributor_permission_healthrecord";
        private const bool ContributingPermissionHealthRecordDefault = false;

        private const string Id_ContributingPermissionTrackers = "id_contributor_permission_trackers";
        private const bool ContributingPermissionTrackersDefault = false;

        private const string Id_ContributingPermissionCharts = "id_contributor_permission_charts";
        private const bool ContributingPermissionChartsDefault = false;

        private const string Id_ContributingPermissionProfile = "id_contributor_permission_profile";
        private const bool ContributingPermissionProfileDefault = false;

        private const string Id_ContributingPermissionInbox = "id_contributor_permission_inbox";
        private const bool ContributingPermissionInboxDefault = false;

        private const string Id_ContributingPermissionCommunities = "id_contributor_permission_communities";
        private const bool ContributingPermissionCommunitiesDefault = false;

        private const string Id_ContributingPermissionManageProfiles = "id_contributor_permission_manageprofiles";
        private const bool ContributingPermissionManageProfilesDefault = false;

        private const string Id_ContributingPermissionManagePrivacy = "id_contributor_permission_manageprivacy";
        private const bool ContributingPermissionManagePrivacyDefault = false;

        private const string Id_ContributingPermissionConditionInsights = "id_contributing_permission_condition_insights";
        private const bool ContributingPermissionConditionInsightsDefault = false;

        /// <summary>
        /// This is the one permission whose default is true. Because reset removes its key,
        /// SubAccountPermissionAddSubAccount reads true right after sign-out, not false like the
        /// contributor flags.
        /// </summary>
        private const string Id_SubAccountPermissionAddSubAccount = "id_sub_account_permission_add_sub_account";
        private const bool SubAccountPermissionAddSubAccountDefault = true;

        /// <summary>
        /// Page header visibility is stored as a string, not a bool, and its default is "1".
        /// Nothing here parses it, and reset keeps it.
        /// </summary>
        private const string IdPageHeaderVisibility = "pageheadervisibility";
        
        /// <summary>
        /// The detail page string, the sign-up loading flag and the consent flag are all kept by
        /// ResetAllUserSettings. A value written before the app closed is still read on the next
        /// launch.
        /// </summary>
        private const string Id_LocalNotificationDetailPage = "id_local_notification_detail_page";
        private const string Id_IsSignUpViewLoading = "id_IsSignUpViewLoading";
        private const string Id_IsAppConsentDone = "id_IsAppConsentDone";

        /// <summary>
        /// Each reminder key has a matching default below, which is a fixed non-empty string,
        /// except for the user tags and the two tracking ids. Of this whole block,
        /// ResetAllUserSettings removes only the push custom URL and the push user tags.
        /// </summary>
        private const string Id_UserAppointmentReminder = "id_user_appointment_reminder";
        private const string Id_UserMedicineReminder = "id_user_medicine_reminder_reminder";
        private const string Id_UserProcedureReminder = "id_user_procedure_reminder";
        private const string Id_UserImmunisationReminder = "id_user_immunisation_reminder";
        private const string Id_NoConditionAddedReminder = "id_no_condition_added_reminder";
        private const string Id_NoConditionSeverityAddedReminder = "id_no_condition_severity_added_reminder";
        private const string Id_NoConditionRelatedTrackerUpdatedReminder = "id_no_nondition_related_tracker_updated_reminder";
        private const string Id_NoTreatmentAddedReminder = "id_no_treatment_added_reminder";
        private const string Id_NoTreatmentEffectivenessAddedReminder = "id_no_treatment_effectiveness_added_reminder";
        private const string Id_NoAllergyAddedReminder = "id_no_allergy_added_reminder";
        private const string Id_NoAllergySeverityAddedReminder = "id_no_allergys_severity_added_reminder";
        private const string Id_NoSymptomAddedReminder = "id_no_symptom_added_reminder";
        private const string Id_NoSymptomSeverityAddedReminder = "id_no_symptom_severity_added_reminder";
        private const string Id_NoSideEffectAddedReminder = "id_no_sideEffect_added_reminder";
        private const string Id_AppointmentConfirmationReminder = "id_appointment_confirmation_reminder";
        private const string Id_AppointmentConditionAssociationReminder = "id_appointment_condition_association_reminder";
        private const string Id_ProcedureConfirmationReminder = "id_procedure_confirmation_reminder";
        private const string Id_ProcedureConditionAssociationReminder = "id_procedure_condition_association_reminder";
        private const string Id_TrackerReminder = "id_tracker_reminder";
        private const string Id_PushNotificationTrackerReminder = "push_notification_id_tracker_reminder";
        private const string Id_PushNotificationCustomUrl = "push_notification_id_custom_url";
        private const string Id_PushNotificationHome = "push_notification_id_home";
        /// <summary>
        /// This value defaults to string.Empty, unlike the reminder keys around it, so an install
        /// with no tags written reads as empty text rather than as a fixed name.
        /// </summary>
        private const string Id_PushNotificationUserTags = "id_push_notification_user_tags";
        private const string Id_LabtestReminder = "id_labtest_reminder";
        /// <summary>
        /// Both tracking ids default to string.Empty, and reset keeps them, so after sign-out they
        /// still return the last id written.
        /// </summary>
        private const string Id_BroadcastMessageTracking = "id_broadcast_message_tracking";
        private const string Id_AppTrackerReminderSettingTracking = "id_app_tracker_reminder_setting_tracking";
        /// <summary>
        /// These defaults are static readonly strings, not consts, but callers see no difference. A
        /// getter returns the exact string when its key is absent. For example,
        /// UserMedicineReminder returns user_medicine_reminder_reminder until a value is written.
        /// </summary>
        private static readonly string UserAppointmentReminderDefault = "user_appointment_reminder";
        private static readonly string UserMedicineReminderDefault = "user_medicine_reminder_reminder";
        private static readonly string UserProcedureReminderDefault = "user_procedure_reminder";
        private static readonly string UserImmunisationReminderDefault = "user_immunisation_reminder";
        private static readonly string NoConditionAddedReminderDefault = "no_condition_added_reminder";
        private static readonly string NoConditionSeverityAddedReminderDefault = "no_condition_severity_added_reminder";
        private static readonly string NoConditionRelatedTrackerUpdatedReminderDefault = "no_nondition_related_tracker_updated_reminder";
        private static readonly string NoTreatmentAddedReminderDefault = "no_treatment_added_reminder";
        private static readonly string NoTreatmentEffectivenessAddedReminderDefault = "no_treatment_effectiveness_added_reminder";
        private static readonly string NoAllergyAddedReminderDefault = "no_allergy_added_reminder";
        private static readonly string NoAllergySeverityAddedReminderDefault = "no_allergys_severity_added_reminder";
        private static readonly string NoSymptomAddedReminderDefault = "no_symptom_added_reminder";
        private static readonly string NoSymptomSeverityAddedReminderDefault = "id_no_symptom_severity_added_reminder";
        private static readonly string NoSideEffectAddedReminderDefault = "no_sideEffect_adde_reminderd";
        private static readonly string AppointmentConfirmationReminderDefault = "appointment_confirmation_reminder";
        private static readonly string AppointmentConditionAssociationReminderDefault = "appointment_condition_association_reminder";
        private static readonly string ProcedureConfirmationReminderDefault = "procedure_confirmation_reminder";
        private static readonly string ProcedureConditionAssociationReminderDefault = "procedure_condition_association_reminder";
        private static readonly string TrackerReminderDefault = "tracker_reminder";
        private static readonly string PushNotificationTrackerReminderDefault = "push_notification_tracker_reminder";
        private static readonly string PushNotificationCustomUrlDefault = "push_notification_custom_url";
        private static readonly string PushNotificationHomeDefault = "push_notification_home";
        /// <summary>
        /// Because the default is empty and reset removes the key, PushNotificationUserTags reads
        /// string.Empty both on an install with no tags written and right after sign-out.
        /// </summary>
        private static readonly string PushNotificationUserTagsDefault = string.Empty;
        private static readonly string LabtestReminderDefault = "labtest_reminder";
        private static readonly string BroadcastMessageTrackingIdDefault = string.Empty;
        private static readonly string AppTrackerReminderSettingTrackingIdDefault = string.Empty;

        /// <summary>
        /// Among these tracker and custom-link options, ResetAllUserSettings removes only the
        /// add-trackers, add-devices and hide-search keys. Compact view, the reminder option and
        /// the custom-link settings keep their stored values.
        /// </summary>
        private const string Id_IsCompactTrackerView = "id_is_compact_tracker_view";
        private const string IdAddTrackersOption = "id_add_trackers_option";
        private const string IdEnableTrackersReminderOption = "id_enable_trackers_reminder_option";
        private const string IdAddDevicesOption = "id_add_devices_option";
        private const string IdHideTrackersSearch = "id_hide_trackers_search";
        private const string IdCustomLinksShowHeader = "id_custom_links_show_header";
        /// <summary>
        /// These two custom-link options are stored as strings, not bools, and both default to
        /// empty. This class only stores and returns them and does no parsing.
        /// </summary>
        private const string IdCustomLinksHideHtmlBlocks = "id_custom_links_hide_html_blocks";
        private const string IdCustomLinksOpenUrlsInBrowser = "id_custom_links_open_urls_in_browser";

        /// <summary>
        /// Each global setting getter returns its literal default text until a value is written.
        /// Reset removes all six keys for the app name and client credentials, so after sign-out
        /// these getters return those default strings again, not empty.
        /// </summary>
        private const string Id_GlobalSettingsAppId = "id_global_settings_appid";
        private static readonly string GlobalSettingsAppIdDefault = "YOUR_GLOBAL_SETTINGS_APP_ID";

        private const string Id_GlobalSettingsIOSClientId = "id_global_settings_ios_clientid";
        private static readonly string GlobalSettingsIOSClientIdDefault = "YOUR_IOS_CLIENT_ID";

        private const string Id_GlobalSettingsIOSClientSecret = "id_global_settings_ios_client_secret";
        private static readonly string GlobalSettingsIOSClientSecretDefault = "YOUR_IOS_CLIENT_SECRET";

        private const string Id_GlobalSettingsAndroidClientId = "id_global_settings_android_clientid";
        private static readonly string GlobalSettingsAndroidClientIdDefault = "YOUR_ANDROID_CLIENT_ID";

        private const string Id_GlobalSettingsAndroidClientSecret = "id_global_settings_android_client_secret";
        private static readonly string GlobalSettingsAndroidClientSecretDefault = "YOUR_ANDROID_CLIENT_SECRET";

        private const string Id_GlobalSettingsAppName = "id_global_settings_android_app_name";
        private static readonly string GlobalSettingsAppNameDefault = "";

        /// <summary>
        /// The description and logo URL default to empty and the show-logo flag to false. All three
        /// keys are removed on reset.
        /// </summary>
        private const string Id_BasicAppInfoDescription = "Id_BasicAppInfoDescription";
        private static readonly string BasicAppInfoDescriptionDefault = string.Empty;

        private const string Id_BasicAppInfoLogoUrl = "Id_BasicAppInfoLogoUrl";
        private static readonly string BasicAppInfoLogoUrlDefault = string.Empty;

        private const string Id_BasicAppInfoShowSettingLogo = "Id_BasicAppInfoShowSettingLogo";

        /// <summary>
        /// This flag defaults to false and is not removed on reset, so a customised tracker view
        /// stays set across sign-out.
        /// </summary>
        private const string IdUserCustomisedTrackerView = "id_user_customised_tracker_view";

        private const string IdLastDevicesSyncDateTime = "id_last_sync_datetime";

        /// <summary>
        /// The sync timer reads -1 until a value is written, so "never set" can be told apart from
        /// 0 or any positive minute count.
        /// </summary>
        private const string IdSyncTimerMinutes = "id_sync_timer_minutes";

        /// <summary>
        /// Both powered-by keys are removed on reset, after which ShowPoweredBy reads false and
        /// PoweredByText reads empty.
        /// </summary>
        private const string IdShowPoweredBy = "id_show_powered_by";

        private const string IdPoweredByText = "id_powered_by_text";
        private const bool ShowPoweredByDefault = false;
        private const string PoweredByTextDefault = "";

        /// <summary>
        /// Of the three cloud messaging keys, reset removes only the tags-registered flag. The
        /// token and the handler string survive sign-out, while CloudMessagingTagsRegistered reads
        /// false again.
        /// </summary>
        private const string Id_CloudMessagingToken = "id_cloud_messaging_token";
        private const string CloudMessagingTokenDefault = "";

        private const string Id_CloudMessagingHnadler = "id_cloud_messaging_handler";
        private const string CloudMessagingHnadlerDefault = "";

        private const string Id_CloudMessagingTagsRegistered = "id_cloud_messaging_tags_registered";
        private const bool CloudMessagingTagsRegisteredDefault = false;

        /// <summary>
        /// The expiry date is removed on reset and then reads DateTimeUtility.MinDate.
        /// </summary>
        private const string Id_AppExpiryDate = "id_app_expiry_date";

        /// <summary>
        /// The delay is an int under the key id_after_new_delay, it defaults to 0, and reset keeps
        /// it.
        /// </summary>
        private const string Id_AfterNewRecordDelay = "id_after_new_delay";

        /// <summary>
        /// This key's default is true, and reset removes it, so IsUserSwitched reads true right
        /// after sign-out.
        /// </summary>
        private const string Id_IsUserSwitched = "id_is_User_switched";

        /// <summary>
        /// Compact view, add trackers, the reminder option and add devices all default to true. So
        /// on an install where they were never written, these options read as enabled, and only an
        /// explicit write of false turns them off.
        /// </summary>
        private static readonly bool IsCompactTrackerViewDefault = true;

        private static readonly bool AddTrackersOptionDefault = true;
        private static readonly bool EnableTrackersReminderOptionDefault = true;

        private static readonly bool AddDevicesOptionDefault = true;

        private static readonly bool HideTrackersSearchDefault = false;

        private static readonly bool CustomLinksShowHeaderDefault = false;
        private static readonly string CustomLinksHideHtmlBlocksDefault = string.Empty;
        private static readonly string CustomLinksOpenUrlsInBrowserDefault = string.Empty;

        /// <summary>
        /// A default of 0 means AfterNewRecordDelay reads zero until a value is written.
        /// </summary>
        private const int AfterNewRecordDelayDefault = 0;

        private static readonly bool IsSignUpViewLoadingDefault = false;
        private static readonly string LocalNotificationDetailPageDefault = string.Empty;

        #endregion

        /// <summary>
        /// The token strings default to empty and the expiries to DateTimeUtility.MinDate. After
        /// ResetAllUserSettings, the signed-out state therefore reads as an empty AuthAccessToken
        /// and WebsiteAuthAccessToken with that minimum expiry.
        /// </summary>
        private static readonly string AccessTokenDefault = string.Empty;
        private static readonly string RefreshTokenDefault = string.Empty;
        private static readonly DateTime TokenExpiryDefault = DateTimeUtility.MinDate;
        private static readonly DateTime AppBackgroundStateDurationDefault = DateTimeUtility.MinDate;
        private static readonly string WebsiteAccessTokenDefault = string.Empty;
        private static readonly DateTime WebsiteTokenExpiryDefault = DateTimeUtility.MinDate;
        private static readonly DateTime AppSettingsLastUpdateDateTimeDefault = DateTimeUtility.MinDate;
        private static readonly DateTime AppSettingsCurrentUpdateDateTimeDefault = DateTimeUtility.MinDate;
        private static readonly DateTime UserSettingFirstTimeLoginDateTimeDefault = DateTimeUtility.MinDate;
        private static readonly string IdTokenDefault = string.Empty;

        /// <summary>
        /// The footer selectors default to 0 and all footer strings to empty, and reset restores
        /// these values for every slot.
        /// </summary>
        private static readonly int FooterMenuHomePageDefault = 0;
        private static readonly int FooterMenuSecondOptionDefault = 0;
        private static readonly int FooterMenuThirdOptionDefault = 0;
        private static readonly int FooterMenuForthOptionDefault = 0;
        private static readonly string FooterMenuHomeCustomPageUrlDefault = string.Empty;
        private static readonly string FooterMenuSecondCustomOptionPageUrlDefault = string.Empty;
        private static readonly string FooterMenuThirdCustomOptionPageUrlDefault = string.Empty;
        private static readonly string FooterMenuForthCustomOptionPageUrlDefault = string.Empty;
        private static readonly string FooterMenuSecondOptionTitleDefault = string.Empty;
        private static readonly string FooterMenuThirdOptionTitleDefault = string.Empty;
        private static readonly string FooterMenuForthOptionTitleDefault = string.Empty;
        private static readonly string FooterMenuSecondOptionIconDefault = string.Empty;
        private static readonly string FooterMenuThirdOptionIconDefault = string.Empty;
        private static readonly string FooterMenuForthOptionIconDefault = string.Empty;

        private static readonly bool BurgerMenuItemBuildHealthRecordDefault = false;
        private static readonly bool BurgerMenuItemViewHealthRecordDefault = false;
        private static readonly bool BurgerMenuItemConditionsDefault = false;
        private static readonly bool BurgerMenuItemMedicinesDefault = false;
        private static readonly bool BurgerMenuItemAppointmentsDefault = false;
        private static readonly bool BurgerMenuItemAllergiesDefault = false;
        private static readonly bool BurgerMenuItemSideEffectsDefault = false;
        private static readonly bool BurgerMenuItemSymptomsDefault = false;
        private static readonly bool BurgerMenuItemImmunisationsDefault = false;
        private static readonly bool BurgerMenuItemProceduresDefault = false;
        private static readonly bool BurgerMenuItemLabTestsDefault = false;
        private static readonly bool BurgerMenuItemObservationsDefault = false;
        private static readonly bool BurgerMenuItemFamilyHistoryDefault = false;
        private static readonly bool BurgerMenuItemPersonalInfoDefault = false;
        private static readonly bool BurgerMenuItemTimelineDefault = false;
        private static readonly bool BurgerMenuItemTrackersDefault = false;
        private static readonly bool BurgerMenuItemHealthRecordDefault = false;
        private static readonly bool BurgerMenuItemCircleOfCareDefault = false;
        private static readonly bool BurgerMenuItemInsightsDefault = false;
        private static readonly bool BurgerMenuItemMyHealthDefault = false;
        private static readonly bool BurgerMenuItemCommunitiesDefault = false;
        private static readonly bool BurgerMenuItemTemplateDashboardDefault = false;
        private static readonly bool BurgerMenuItemLatestNewsDefault = false;
        private static readonly bool BurgerMenuItemJournalDefault = false;
        private static readonly bool BurgerMenuItemMoreDefault = false;
        private static readonly bool BurgerMenuItemLogoutDefault = false;
        private static readonly string BurgerMenuCustomLinksDefault = string.Empty;

        private static readonly bool MoreMenuItemMyProfileDefault = false;
        private static readonly bool MoreMenuItemEditProfileDefault = false;
        private static readonly bool MoreMenuItemInboxDefault = false;
        private static readonly bool MoreMenuItemFriendsDefault = false;
        private static readonly bool MoreMenuItemLogoutDefault = false;
        private static readonly bool MoreMenuItemChangePasswordDefault = false;
        private static readonly bool MoreMenuItemEmailSettingsDefault = false;
        private static readonly bool MoreMenuItemPrivacySettingsDefault = false;
        private static readonly bool MoreMenuItemManagePrivacyDefault = false;
        private static readonly bool MoreMenuItemSubscriptionPlanDefault = false;
        private static readonly bool MoreMenuItemMyDataDefault = false;
        private static readonly bool MoreMenuItemResetRemindersDefault = false;
        private static readonly bool MoreMenuItemMyRemindersDefault = false;
        private static readonly bool MoreMenuItemLatestNewsDefault = false;
        private static readonly bool MoreMenuItemTermsOfUseDefault = false;
        private static readonly bool MoreMenuItemPrivacyPolicyDefault = false;
        private static readonly bool MoreMenuItemDisclaimerDefault = false;
        private static readonly bool MoreMenuItemHelpDefault = false;
        private static readonly string MoreMenuCustomLinksDefault = string.Empty;

        /// <summary>
        /// The app type defaults to 1. The mock, fake-location and GPS flags default to false, so
        /// an install where they were never written reads them as off.
        /// </summary>
        private static readonly int AppTypeDefault = 1;
        private static readonly bool UseMocksDefault = false;
        private static readonly string UrlBaseDefault = GlobalSetting.DefaultEndpoint;
        private static readonly bool UseFakeLocationDefault = false;
        private static readonly bool AllowGpsLocationDefault = false;

        /// <summary>
        /// These are doubles, but Latitude and Longitude expose strings. Each read that finds no
        /// stored value converts the double again with ToString, under the current culture.
        /// </summary>
        private const double FakeLatitudeDefault = 47.604610;
        private const double FakeLongitudeDefault = -122.315752;

        private static readonly bool WalkThroughScreensIsClosedDefault = false;
        private static readonly bool UserVerifiedDefault = false;

        private static readonly bool OnBoardingDoneDefault = false;
        private static readonly string OnBoardingRemainingStepsDefault = string.Empty;
        private static readonly bool RegistrationCompletedDefault = false;
        private static readonly string ParentUserProfilePicDefault = string.Empty;
        private static readonly string WalkThroughScreensTokenDefault = string.Empty;

        private static readonly string ParentUsernameDefault = string.Empty;
        private static readonly string ParentUserIdDefault = string.Empty;
        /// <summary>
        /// The settings store holds the int value of the enum member, and the UserType property
        /// casts it back when read.
        /// </summary>
        private static readonly int UserTypeDefault = (int)LoggedInUserType.Primary;
        private static readonly string StudyIdDefault = string.Empty;
        private static readonly string SubUsernameDefault = string.Empty;
        private static readonly string PartnerReminderSettingRecordIdsDefault = string.Empty;
        private static readonly DateTime PartnerReminderSettingSchedulerDatetimeDefault = DateTimeUtility.MinDate;
        private static readonly bool IsContributorProfileDefault = false;
        /// <summary>
        /// This default is the string "1", not a bool or an int, and it is returned as is when the
        /// key is absent.
        /// </summary>
        private static readonly string PageHeaderVisibilityDefault = "1";

        private static readonly bool IsAppConsentDoneDefault = false;

        private static readonly bool UserCustomisedTrackerViewDefault = false;
        private static readonly bool BasicAppInfoShowSettingLogoDefault = false;

        /// <summary>
        /// A static readonly field is set once, when the type is initialised. This default is
        /// therefore the moment the class was first used in this process, not the time of the read:
        /// two reads an hour apart with nothing stored return the same instant.
        /// </summary>
        private readonly static DateTime LastDevicesSyncDateTimeDefault = DateTime.UtcNow;

        private static readonly int SyncTimerMinutesDefault = -1;

        /// <summary>
        /// The expiry default is DateTimeUtility.MinDate, which is what AppExpiryDate returns when
        /// its key is absent.
        /// </summary>
        private static DateTime AppExpiryDateDefault = DateTimeUtility.MinDate;

        /// <summary>
        /// CrossSettings.Current is read again on every access, and every property goes through it.
        /// No value is held in this class and there is no locking here, so each get or set is a
        /// separate call into the platform store.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        #region Application Settings

        /// <summary>
        /// All properties below follow one pattern. The getter calls GetValueOrDefault with the key
        /// and the typed default, and the setter calls AddOrUpdateValue. A string setter writes its
        /// value as given unless it calls Trim.
        /// </summary>
        public static string GlobalSettingsAppId
        {
            get => AppSettings.GetValueOrDefault(
                Id_GlobalSettingsAppId, GlobalSettingsAppIdDefault);
            set => AppSettings.AddOrUpdateValue(Id_GlobalSettingsAppId, value);
        }

        /// <summary>
        /// The client id and secret for each platform are separate keys. Reset removes all four,
        /// and their getters then return the literal defaults again.
        /// </summary>
        public static string GlobalSettingsIOSClientId
        {
            get => AppSettings.GetValueOrDefault(
                Id_GlobalSettingsIOSClientId, GlobalSettingsIOSClientIdDefault);
            set => AppSettings.AddOrUpdateValue(Id_GlobalSettingsIOSClientId, value);
        }

        public static string GlobalSettingsIOSClientSecret
        {
            get => AppSettings.GetValueOrDefault(
                Id_GlobalSettingsIOSClientSecret, GlobalSettingsIOSClientSecretDefault);
            set => AppSettings.AddOrUpdateValue(Id_GlobalSettingsIOSClientSecret, value);
        }

        public static string GlobalSettingsAndroidClientId
        {
            get => AppSettings.GetValueOrDefault(
                Id_GlobalSettingsAndroidClientId, GlobalSettingsAndroidClientIdDefault);
            set => AppSettings.AddOrUpdateValue(Id_GlobalSettingsAndroidClientId, value);
        }

        public static string GlobalSettingsAndroidClientSecret
        {
            get => AppSettings.GetValueOrDefault(
                Id_GlobalSettingsAndroidClientSecret, GlobalSettingsAndroidClientSecretDefault);
            set => AppSettings.AddOrUpdateValue(Id_GlobalSettingsAndroidClientSecret, value);
        }

        /// <summary>
        /// The app name defaults to an empty string and is removed on reset along with the other
        /// global settings.
        /// </summary>
        public static string GlobalSettingsAppName
        {
            get => AppSettings.GetValueOrDefault(
                Id_GlobalSettingsAppName, GlobalSettingsAppNameDefault);
            set => AppSettings.AddOrUpdateValue(Id_GlobalSettingsAppName, value);
        }

        public static string BasicAppInfoDescription
        {
            get => AppSettings.GetValueOrDefault(
                Id_BasicAppInfoDescription, BasicAppInfoDescriptionDefault);
            set => AppSettings.AddOrUpdateValue(Id_BasicAppInfoDescription, value);
        }

        public static string BasicAppInfoLogoUrl
        {
            get => AppSettings.GetValueOrDefault(
                Id_BasicAppInfoLogoUrl, BasicAppInfoLogoUrlDefault);
            set => AppSettings.AddOrUpdateValue(Id_BasicAppInfoLogoUrl, value);
        }

        /// <summary>
        /// This show-logo flag defaults to false. Reset removes its key, so it reads false again
        /// after sign-out.
        /// </summary>
        public static bool BasicAppInfoShowSettingLogo
        {
            get => AppSettings.GetValueOrDefault(
                Id_BasicAppInfoShowSettingLogo, BasicAppInfoShowSettingLogoDefault);
            set => AppSettings.AddOrUpdateValue(Id_BasicAppInfoShowSettingLogo, value);
        }

        /// <summary>
        /// The default is given inline as string.Empty. Since reset keeps this key, the identifier
        /// read after sign-out is the same one written before it.
        /// </summary>
        public static string DeviceUniqueIdentifier
        {
            get => AppSettings.GetValueOrDefault(Id_DeviceUniqueIdentifier, string.Empty);
            set => AppSettings.AddOrUpdateValue(Id_DeviceUniqueIdentifier, value);
        }

        /// <summary>
        /// This consent flag is kept by reset and is stored under a different key from
        /// IsJalvoriaConsentDone, so each one has to be written separately.
        /// </summary>
        public static bool IsAppConsentDone
        {
            get => AppSettings.GetValueOrDefault(Id_IsAppConsentDone, IsAppConsentDoneDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsAppConsentDone, value);
        }

        /// <summary>
        /// Because the flag is persisted, a true written before the app stops is still read as true
        /// on the next launch, until something writes false.
        /// </summary>
        public static bool IsSignUpViewLoading
        {
            get => AppSettings.GetValueOrDefault(Id_IsSignUpViewLoading, IsSignUpViewLoadingDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsSignUpViewLoading, value);
        }

        public static string LocalNotificationDetailPage
        {
            get => AppSettings.GetValueOrDefault(Id_LocalNotificationDetailPage, LocalNotificationDetailPageDefault);
            set => AppSettings.AddOrUpdateValue(Id_LocalNotificationDetailPage, value);
        }

        /// <summary>
        /// Every reminder-key property has this shape. The getter returns the stored string or the
        /// fixed default, and the setter writes the value without trimming, so surrounding
        /// whitespace is kept.
        /// </summary>
        public static string UserAppointmentReminder
        {
            get => AppSettings.GetValueOrDefault(Id_UserAppointmentReminder, UserAppointmentReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_UserAppointmentReminder, value);

        }

        public static string UserMedicineReminder
        {
            get => AppSettings.GetValueOrDefault(Id_UserMedicineReminder, UserMedicineReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_UserMedicineReminder, value);

        }
        public static string UserProcedureReminder
        {
            get => AppSettings.GetValueOrDefault(Id_UserProcedureReminder, UserProcedureReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_UserProcedureReminder, value);

        }
        public static string UserImmunisationReminder
        {
            get => AppSettings.GetValueOrDefault(Id_UserImmunisationReminder, UserImmunisationReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_UserImmunisationReminder, value);

        }
        /// <summary>
        /// The condition, treatment, allergy, symptom and side-effect reminder keys each have their
        /// own slot. Setting one does not affect the others, and reset removes none of them.
        /// </summary>
        public static string NoConditionAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoConditionAddedReminder, NoConditionAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoConditionAddedReminder, value);

        }
        public static string NoConditionSeverityAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoConditionSeverityAddedReminder, NoConditionSeverityAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoConditionSeverityAddedReminder, value);

        }
        public static string NoConditionRelatedTrackerUpdatedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoConditionRelatedTrackerUpdatedReminder, NoConditionRelatedTrackerUpdatedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoConditionRelatedTrackerUpdatedReminder, value);

        }
        public static string NoTreatmentAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoTreatmentAddedReminder, NoTreatmentAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoTreatmentAddedReminder, value);

        }
        public static string NoTreatmentEffectivenessAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoTreatmentEffectivenessAddedReminder, NoTreatmentEffectivenessAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoTreatmentEffectivenessAddedReminder, value);

        }
        public static string NoAllergyAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoAllergyAddedReminder, NoAllergyAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoAllergyAddedReminder, value);

        }

        public static string NoAllergySeverityAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoAllergySeverityAddedReminder, NoAllergySeverityAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoAllergySeverityAddedReminder, value);

        }
        public static string NoSymptomAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoSymptomAddedReminder, NoSymptomAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoSymptomAddedReminder, value);

        }
        /// <summary>
        /// When nothing is stored, this getter returns its default string, which is a different
        /// value from the key string it reads.
        /// </summary>
        public static string NoSymptomSeverityAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoSymptomSeverityAddedReminder, NoSymptomSeverityAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoSymptomSeverityAddedReminder, value);

        }
        public static string NoSideEffectAddedReminder
        {
            get => AppSettings.GetValueOrDefault(Id_NoSideEffectAddedReminder, NoSideEffectAddedReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_NoSideEffectAddedReminder, value);

        }

        public static string AppointmentConfirmationReminder
        {
            get => AppSettings.GetValueOrDefault(Id_AppointmentConfirmationReminder, AppointmentConfirmationReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_AppointmentConfirmationReminder, value);

        }

        public static string AppointmentConditionAssociationReminder
        {
            get => AppSettings.GetValueOrDefault(Id_AppointmentConditionAssociationReminder, AppointmentConditionAssociationReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_AppointmentConditionAssociationReminder, value);

        }

        public static string ProcedureConfirmationReminder
        {
            get => AppSettings.GetValueOrDefault(Id_ProcedureConfirmationReminder, ProcedureConfirmationReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_ProcedureConfirmationReminder, value);

        }

        public static string ProcedureConditionAssociationReminder
        {
            get => AppSettings.GetValueOrDefault(Id_ProcedureConditionAssociationReminder, ProcedureConditionAssociationReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_ProcedureConditionAssociationReminder, value);

        }
        /// <summary>
        /// TrackerReminder and PushNotificationTrackerReminder use separate keys and separate
        /// defaults, so writing one leaves the other unchanged.
        /// </summary>
        public static string TrackerReminder
        {
            get => AppSettings.GetValueOrDefault(Id_TrackerReminder, TrackerReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_TrackerReminder, value);

        }
        public static string PushNotificationTrackerReminder
        {
            get => AppSettings.GetValueOrDefault(Id_PushNotificationTrackerReminder, PushNotificationTrackerReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_PushNotificationTrackerReminder, value);

        }
        /// <summary>
        /// Reset removes this key, so afterwards the getter returns push_notification_custom_url
        /// rather than an empty string.
        /// </summary>
        public static string PushNotificationCustomUrl
        {
            get => AppSettings.GetValueOrDefault(Id_PushNotificationCustomUrl, PushNotificationCustomUrlDefault);
            set => AppSettings.AddOrUpdateValue(Id_PushNotificationCustomUrl, value);

        }
        /// <summary>
        /// Unlike the custom URL, this key is kept by reset, so the last value written is still
        /// returned after sign-out.
        /// </summary>
        public static string PushNotificationHome
        {
            get => AppSettings.GetValueOrDefault(Id_PushNotificationHome, PushNotificationHomeDefault);
            set => AppSettings.AddOrUpdateValue(Id_PushNotificationHome, value);

        }

        /// <summary>
        /// After reset this reads string.Empty, because its key is removed and its default is
        /// empty.
        /// </summary>
        public static string PushNotificationUserTags
        {
            get => AppSettings.GetValueOrDefault(Id_PushNotificationUserTags, PushNotificationUserTagsDefault);
            set => AppSettings.AddOrUpdateValue(Id_PushNotificationUserTags, value);

        }


        public static string LabtestReminder
        {
            get => AppSettings.GetValueOrDefault(Id_LabtestReminder, LabtestReminderDefault);
            set => AppSettings.AddOrUpdateValue(Id_LabtestReminder, value);

        }

        /// <summary>
        /// The id is kept by reset and reads string.Empty only on an install where it was never
        /// written.
        /// </summary>
        public static string BroadcastMessageTrackingId
        {
            get => AppSettings.GetValueOrDefault(Id_BroadcastMessageTracking, BroadcastMessageTrackingIdDefault);
            set => AppSettings.AddOrUpdateValue(Id_BroadcastMessageTracking, value);
        }

        public static string AppTrackerReminderSettingTrackingId
        {
            get => AppSettings.GetValueOrDefault(Id_AppTrackerReminderSettingTracking, AppTrackerReminderSettingTrackingIdDefault);
            set => AppSettings.AddOrUpdateValue(Id_AppTrackerReminderSettingTracking, value);
        }

        /// <summary>
        /// The Google Fit and HealthKit flags default to false and are kept by reset.
        /// </summary>
        public static bool IsGoogleFitPermissionsGiven
        {
            get => AppSettings.GetValueOrDefault(Id_IsGoogleFitPermissionsGiven, IsGoogleFitPermissionsGivenDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsGoogleFitPermissionsGiven, value);
        }
        public static bool IsGoogleFitInstalled
        {
            get => AppSettings.GetValueOrDefault(Id_IsGoogleFitInstalled, IsGoogleFitInstalledDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsGoogleFitInstalled, value);
        }
        public static bool IsHealthKitPermissionsGiven
        {
            get => AppSettings.GetValueOrDefault(Id_IsHealthKitPermissionsGiven, IsHealthKitPermissionsDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsHealthKitPermissionsGiven, value);
        }

        /// <summary>
        /// All contributor permission properties share this shape and a false default. Reset
        /// removes each key, so all of them read false after sign-out.
        /// </summary>
        public static bool ContributingPermissionMyHealth
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionMyHealth, ContributingPermissionMyHealthDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionMyHealth, value);
        }

        public static bool ContributingPermissionHealthRecord
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionHealthRecord, ContributingPermissionHealthRecordDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionHealthRecord, value);
        }

        public static bool ContributingPermissionTrackers
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionTrackers, ContributingPermissionTrackersDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionTrackers, value);
        }

        public static bool ContributingPermissionCharts
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionCharts, ContributingPermissionChartsDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionCharts, value);
        }

        public static bool ContributingPermissionProfile
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionProfile, ContributingPermissionProfileDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionProfile, value);
        }

        public static bool ContributingPermissionInbox
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionInbox, ContributingPermissionInboxDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionInbox, value);
        }

        public static bool ContributingPermissionCommunities
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionCommunities, ContributingPermissionCommunitiesDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionCommunities, value);
        }

        public static bool ContributingPermissionManageProfiles
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionManageProfiles, ContributingPermissionManageProfilesDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionManageProfiles, value);
        }

        public static bool ContributingPermissionManagePrivacy
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionManagePrivacy, ContributingPermissionManagePrivacyDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionManagePrivacy, value);
        }

        public static bool ContributingPermissionConditionInsights
        {
            get => AppSettings.GetValueOrDefault(Id_ContributingPermissionConditionInsights, ContributingPermissionConditionInsightsDefault);
            set => AppSettings.AddOrUpdateValue(Id_ContributingPermissionConditionInsights, value);
        }
        /// <summary>
        /// The true default means that on an install where this was never written, and right after
        /// reset, adding sub accounts reads as allowed.
        /// </summary>
        public static bool SubAccountPermissionAddSubAccount
        {
            get => AppSettings.GetValueOrDefault(Id_SubAccountPermissionAddSubAccount, SubAccountPermissionAddSubAccountDefault);
            set => AppSettings.AddOrUpdateValue(Id_SubAccountPermissionAddSubAccount, value);
        }

        public static bool WalkThroughScreensIsClosed
        {
            get => AppSettings.GetValueOrDefault(IdWalkThroughScreensIsClosed, WalkThroughScreensIsClosedDefault);
            set => AppSettings.AddOrUpdateValue(IdWalkThroughScreensIsClosed, value);
        }

        /// <summary>
        /// The setter trims before storing, so a value that is only whitespace is stored as an
        /// empty string. A null value throws from Trim before anything is written.
        /// </summary>
        public static string WalkThroughScreensToken
        {
            get => AppSettings.GetValueOrDefault(IdWalkThroughScreensToken, WalkThroughScreensTokenDefault);
            set => AppSettings.AddOrUpdateValue(IdWalkThroughScreensToken, value.Trim());
        }

        /// <summary>
        /// The user-verified, onboarding-done and registration-completed flags default to false and
        /// are removed on reset.
        /// </summary>
        public static bool UserVerified
        {
            get => AppSettings.GetValueOrDefault(IdUserVerified, UserVerifiedDefault);
            set => AppSettings.AddOrUpdateValue(IdUserVerified, value);
        }

        public static bool OnBoardingDone
        {
            get => AppSettings.GetValueOrDefault(IdOnBoardingDone, OnBoardingDoneDefault);
            set => AppSettings.AddOrUpdateValue(IdOnBoardingDone, value);
        }

        /// <summary>
        /// Remaining steps is one opaque string. This class neither parses it nor removes
        /// individual steps from it.
        /// </summary>
        public static string OnBoardingRemainingSteps
        {
            get => AppSettings.GetValueOrDefault(IdOnBoardingRemainingSteps, OnBoardingRemainingStepsDefault);
            set => AppSettings.AddOrUpdateValue(IdOnBoardingRemainingSteps, value);
        }

        public static bool RegistrationCompleted
        {
            get => AppSettings.GetValueOrDefault(IdRegistrationCompleted, RegistrationCompletedDefault);
            set => AppSettings.AddOrUpdateValue(IdRegistrationCompleted, value);
        }

        /// <summary>
        /// The profile picture, usernames, parent id and partner record ids all trim before
        /// storing. Passing null to any of these setters throws in Trim, so nothing is written.
        /// </summary>
        public static string ParentUserProfilePic
        {
            get => AppSettings.GetValueOrDefault(IdParentUserProfilePic, ParentUserProfilePicDefault);
            set => AppSettings.AddOrUpdateValue(IdParentUserProfilePic, value.Trim());
        }

        /// <summary>
        /// Reset keeps this id but removes ParentUsername. Right after sign-out, ParentUsername
        /// reads empty while ParentUserId still returns the last id written.
        /// </summary>
        public static string ParentUserId
        {
            get => AppSettings.GetValueOrDefault(IdParentUserId, ParentUserIdDefault);
            set => AppSettings.AddOrUpdateValue(IdParentUserId, value.Trim());
        }

        /// <summary>
        /// The stored int is cast to the enum without checking. An int with no matching member
        /// still comes back as a LoggedInUserType value, and the default is the Self member.
        /// </summary>
        public static LoggedInUserType UserType
        {
            get => (LoggedInUserType)AppSettings.GetValueOrDefault(IdUserType, UserTypeDefault);
            set => AppSettings.AddOrUpdateValue(IdUserType, (int)value);
        }

        /// <summary>
        /// The setter does not trim, and reset keeps the study id.
        /// </summary>
        public static string StudyId
        {
            get => AppSettings.GetValueOrDefault(IdStudyId, StudyIdDefault);
            set => AppSettings.AddOrUpdateValue(IdStudyId, value);
        }

        public static string ParentUsername
        {
            get => AppSettings.GetValueOrDefault(IdParentUsername, ParentUsernameDefault);
            set => AppSettings.AddOrUpdateValue(IdParentUsername, value.Trim());
        }

        public static string SubUsername
        {
            get => AppSettings.GetValueOrDefault(IdSubUsername, SubUsernameDefault);
            set => AppSettings.AddOrUpdateValue(IdSubUsername, value.Trim());
        }
        public static string PartnerReminderSettingRecordIds
        {
            get => AppSettings.GetValueOrDefault(IdPartnerReminderSettingRecordIds, PartnerReminderSettingRecordIdsDefault);
            set => AppSettings.AddOrUpdateValue(IdPartnerReminderSettingRecordIds, value.Trim());
        }


        /// <summary>
        /// The contributor-profile flag defaults to false and is removed on reset.
        /// </summary>
        public static bool IsContributorProfile
        {
            get => AppSettings.GetValueOrDefault(IdIsContributorProfile, IsContributorProfileDefault);
            set => AppSettings.AddOrUpdateValue(IdIsContributorProfile, value);
        }

        /// <summary>
        /// The access token is trimmed before storing, so " abc " is saved as "abc". Null throws in
        /// Trim. The key is removed on reset, after which the getter returns string.Empty.
        /// </summary>
        public static string AuthAccessToken
        {
            get => AppSettings.GetValueOrDefault(AccessToken, AccessTokenDefault);
            set => AppSettings.AddOrUpdateValue(AccessToken, value.Trim());
        }

        public static string AuthRefreshToken
        {
            get => AppSettings.GetValueOrDefault(RefreshToken, RefreshTokenDefault);
            set => AppSettings.AddOrUpdateValue(RefreshToken, value.Trim());
        }

        /// <summary>
        /// The expiry is written separately from the token, and nothing here ties the two writes
        /// together. A caller that stores a new token must set the expiry as well, or a read in
        /// between sees the new token with the old expiry.
        /// </summary>
        public static DateTime AuthTokenExpiry
        {
            get => AppSettings.GetValueOrDefault(TokenExpiry, TokenExpiryDefault);
            set => AppSettings.AddOrUpdateValue(TokenExpiry, value);
        }

        /// <summary>
        /// This value is stored as a DateTime and read back unchanged. It defaults to
        /// DateTimeUtility.MinDate and reset keeps it.
        /// </summary>
        public static DateTime AppBackgroundStateDuration
        {
            get => AppSettings.GetValueOrDefault(IdAppBackgroundStateDuration, AppBackgroundStateDurationDefault);
            set => AppSettings.AddOrUpdateValue(IdAppBackgroundStateDuration, value);
        }
        /// <summary>
        /// The website token is trimmed before storing, just like the app token, and it is removed
        /// on reset together with its expiry.
        /// </summary>
        public static string WebsiteAuthAccessToken
        {
            get => AppSettings.GetValueOrDefault(WebsiteAccessToken, WebsiteAccessTokenDefault);
            set => AppSettings.AddOrUpdateValue(WebsiteAccessToken, value.Trim());
        }

        public static DateTime WebsiteAuthTokenExpiry
        {
            get => AppSettings.GetValueOrDefault(WebsiteTokenExpiry, WebsiteTokenExpiryDefault);
            set => AppSettings.AddOrUpdateValue(WebsiteTokenExpiry, value);
        }
        /// <summary>
        /// The last-update and current-update times are both kept by reset, so they carry over
        /// across sign-out.
        /// </summary>
        public static DateTime AppSettingsLastUpdateDateTime
        {
            get => AppSettings.GetValueOrDefault(Id_AppSettingsLastUpdateDateTime, AppSettingsLastUpdateDateTimeDefault);
            set => AppSettings.AddOrUpdateValue(Id_AppSettingsLastUpdateDateTime, value);
        }
        public static DateTime AppSettingsCurrentUpdateDateTime
        {
            get => AppSettings.GetValueOrDefault(Id_AppSettingsCurrentUpdateDateTime, AppSettingsCurrentUpdateDateTimeDefault);
            set => AppSettings.AddOrUpdateValue(Id_AppSettingsCurrentUpdateDateTime, value);
        }

        /// <summary>
        /// Every side-menu flag follows the same get and set pattern with a false default. Only the
        /// subset listed in ResetAllUserSettings returns to false after sign-out.
        /// </summary>
        public static bool BurgerMenuItemBuildHealthRecord
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemBuildHealthRecord, BurgerMenuItemBuildHealthRecordDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemBuildHealthRecord, value);
        }
        public static bool BurgerMenuItemViewHealthRecord
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemViewHealthRecord, BurgerMenuItemViewHealthRecordDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemViewHealthRecord, value);
        }
        public static bool BurgerMenuItemConditions
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemConditions, BurgerMenuItemConditionsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemConditions, value);
        }
        public static bool BurgerMenuItemMedicines
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemMedicines, BurgerMenuItemMedicinesDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemMedicines, value);
        }

        public static bool BurgerMenuItemAppointments
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemAppointments, BurgerMenuItemAppointmentsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemAppointments, value);
        }

        public static bool BurgerMenuItemAllergies
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemAllergies, BurgerMenuItemAllergiesDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemAllergies, value);
        }
        public static bool BurgerMenuItemSideEffects
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemSideEffects, BurgerMenuItemSideEffectsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemSideEffects, value);
        }
        public static bool BurgerMenuItemSymptoms
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemSymptoms, BurgerMenuItemSymptomsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemSymptoms, value);
        }
        public static bool BurgerMenuItemImmunisations
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemImmunisations, BurgerMenuItemImmunisationsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemImmunisations, value);
        }
        public static bool BurgerMenuItemProcedures
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemProcedures, BurgerMenuItemProceduresDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemProcedures, value);
        }
        public static bool BurgerMenuItemLabTests
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemLabTests, BurgerMenuItemLabTestsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemLabTests, value);
        }
        public static bool BurgerMenuItemObservations
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemObservations, BurgerMenuItemObservationsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemObservations, value);
        }
        public static bool BurgerMenuItemFamilyHistory
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemFamilyHistory, BurgerMenuItemFamilyHistoryDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemFamilyHistory, value);
        }
        public static bool BurgerMenuItemPersonalInfo
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemPersonalInfo, BurgerMenuItemPersonalInfoDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemPersonalInfo, value);
        }
        public static bool BurgerMenuItemTimeline
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemTimeline, BurgerMenuItemTimelineDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemTimeline, value);
        }
        public static bool BurgerMenuItemTrackers
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemTrackers, BurgerMenuItemTrackersDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemTrackers, value);
        }
        public static bool BurgerMenuItemHealthRecord
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemHealthRecord, BurgerMenuItemHealthRecordDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemHealthRecord, value);
        }
        public static bool BurgerMenuItemCircleOfCare
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemCircleOfCare, BurgerMenuItemCircleOfCareDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemCircleOfCare, value);
        }
        public static bool BurgerMenuItemInsights
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemInsights, BurgerMenuItemInsightsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemInsights, value);
        }
        public static bool BurgerMenuItemMyHealth
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemMyHealth, BurgerMenuItemMyHealthDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemMyHealth, value);
        }
        public static bool BurgerMenuItemCommunities
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemCommunities, BurgerMenuItemCommunitiesDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemCommunities, value);
        }
        public static bool BurgerMenuItemLatestNews
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemLatestNews, BurgerMenuItemLatestNewsDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemLatestNews, value);
        }
        public static bool BurgerMenuItemJournal
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemJournal, BurgerMenuItemJournalDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemJournal, value);
        }
        public static bool BurgerMenuItemMore
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemMore, BurgerMenuItemMoreDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemMore, value);
        }
        public static bool BurgerMenuItemLogout
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuItemLogout, BurgerMenuItemLogoutDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuItemLogout, value);
        }

        /// <summary>
        /// The custom links are one string, stored and returned as given. It defaults to empty and
        /// is removed on reset.
        /// </summary>
        public static string BurgerMenuCustomLinks
        {
            get => AppSettings.GetValueOrDefault(IdBurgerMenuCustomLinks, BurgerMenuCustomLinksDefault);
            set => AppSettings.AddOrUpdateValue(IdBurgerMenuCustomLinks, value);
        }

        public static bool MoreMenuItemMyProfile
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemMyProfile, MoreMenuItemMyProfileDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemMyProfile, value);
        }
        public static bool MoreMenuItemEditProfile
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemEditProfile, MoreMenuItemEditProfileDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemEditProfile, value);
        }

        public static bool MoreMenuItemInbox
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemInbox, MoreMenuItemInboxDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemInbox, value);
        }

        public static bool MoreMenuItemFriends
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemFriends, MoreMenuItemFriendsDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemFriends, value);
        }

        public static bool MoreMenuItemLogout
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemLogout, MoreMenuItemLogoutDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemLogout, value);
        }

        public static bool MoreMenuItemChangePassword
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemChangePassword, MoreMenuItemChangePasswordDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemChangePassword, value);
        }
        public static bool MoreMenuItemEmailSettings
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemEmailSettings, MoreMenuItemEmailSettingsDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemEmailSettings, value);
        }
        public static bool MoreMenuItemPrivacySettings
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemPrivacySettings, MoreMenuItemPrivacySettingsDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemPrivacySettings, value);
        }

        public static bool MoreMenuItemManagePrivacy
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemManagePrivacy, MoreMenuItemManagePrivacyDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemManagePrivacy, value);
        }
        /// <summary>
        /// This flag and MoreMenuItemMyReminders are the only more-menu flags that reset keeps.
        /// </summary>
        public static bool MoreMenuItemSubscriptionPlan
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemSubscriptionPlan, MoreMenuItemSubscriptionPlanDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemSubscriptionPlan, value);
        }
        public static bool MoreMenuItemMyData
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemMyData, MoreMenuItemMyDataDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemMyData, value);
        }

        public static bool MoreMenuItemResetReminders
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemResetReminders, MoreMenuItemResetRemindersDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemResetReminders, value);
        }
        public static bool MoreMenuItemMyReminders
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemMyReminders, MoreMenuItemMyRemindersDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemMyReminders, value);
        }
        public static bool MoreMenuItemLatestNews
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemLatestNews, MoreMenuItemLatestNewsDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemLatestNews, value);
        }

        public static bool MoreMenuItemTermsOfUse
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemTermsOfUse, MoreMenuItemTermsOfUseDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemTermsOfUse, value);
        }
        public static bool MoreMenuItemPrivacyPolicy
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemPrivacyPolicy, MoreMenuItemPrivacyPolicyDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemPrivacyPolicy, value);
        }

        public static bool MoreMenuItemDisclaimer
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemDisclaimer, MoreMenuItemDisclaimerDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemDisclaimer, value);
        }

        public static bool MoreMenuItemHelp
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuItemHelp, MoreMenuItemHelpDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuItemHelp, value);
        }
        /// <summary>
        /// The more-menu custom links are a plain string, stored untrimmed, defaulting to empty and
        /// removed on reset.
        /// </summary>
        public static string MoreMenuCustomLinks
        {
            get => AppSettings.GetValueOrDefault(IdMoreMenuCustomLinks, MoreMenuCustomLinksDefault);
            set => AppSettings.AddOrUpdateValue(IdMoreMenuCustomLinks, value);
        }

        /// <summary>
        /// The default and the key are declared next to the property. The key is not in
        /// ResetAllUserSettings, so this consent value carries over across sign-out.
        /// </summary>
        private static readonly bool IsJalvoriaConsentDoneDefault = false;
        private const string IdIsJalvoriaConsentDone = "IdIsJalvoriaConsentDone";
        public static bool IsJalvoriaConsentDone
        {
            get => AppSettings.GetValueOrDefault(IdIsJalvoriaConsentDone, IsJalvoriaConsentDoneDefault);
            set => AppSettings.AddOrUpdateValue(IdIsJalvoriaConsentDone, value);
        }

        /// <summary>
        /// Each footer selector is an int that defaults to 0. Its matching custom page URL is a
        /// separate string key, so writing the selector does not change the URL.
        /// </summary>
        public static int FooterMenuHomePage
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuHomePage, FooterMenuHomePageDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuHomePage, value);
        }
        public static string FooterMenuHomeCustomPageUrl
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuHomeCustomPageUrl, FooterMenuHomeCustomPageUrlDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuHomeCustomPageUrl, value);
        }

        public static int FooterMenuSecondOption
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuSecondOption, FooterMenuSecondOptionDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuSecondOption, value);
        }
        public static string FooterMenuSecondCustomOptionPageUrl
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuSecondCustomOptionPageUrl, FooterMenuSecondCustomOptionPageUrlDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuSecondCustomOptionPageUrl, value);
        }
        public static int FooterMenuThirdOption
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuThirdOption, FooterMenuThirdOptionDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuThirdOption, value);
        }
        public static string FooterMenuThirdCustomOptionPageUrl
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuThirdCustomOptionPageUrl, FooterMenuThirdCustomOptionPageUrlDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuThirdCustomOptionPageUrl, value);
        }
        public static int FooterMenuForthOption
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuForthOption, FooterMenuForthOptionDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuForthOption, value);
        }
        public static string FooterMenuForthCustomOptionPageUrl
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuForthCustomOptionPageUrl, FooterMenuForthCustomOptionPageUrlDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuForthCustomOptionPageUrl, value);
        }

        /// <summary>
        /// Titles and icons exist only for the second, third and forth slots. The home slot has a
        /// selector and a URL only.
        /// </summary>
        public static string FooterMenuSecondOptionTitle
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuSecondOptionTitle, FooterMenuSecondOptionTitleDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuSecondOptionTitle, value);
        }
        public static string FooterMenuThirdOptionTitle
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuThirdOptionTitle, FooterMenuThirdOptionTitleDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuThirdOptionTitle, value);
        }
        public static string FooterMenuForthOptionTitle
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuForthOptionTitle, FooterMenuForthOptionTitleDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuForthOptionTitle, value);
        }
        public static string FooterMenuSecondOptionIcon
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuSecondOptionIcon, FooterMenuSecondOptionIconDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuSecondOptionIcon, value);
        }
        public static string FooterMenuThirdOptionIcon
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuThirdOptionIcon, FooterMenuThirdOptionIconDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuThirdOptionIcon, value);
        }
        public static string FooterMenuForthOptionIcon
        {
            get => AppSettings.GetValueOrDefault(IdFooterMenuForthOptionIcon, FooterMenuForthOptionIconDefault);
            set => AppSettings.AddOrUpdateValue(IdFooterMenuForthOptionIcon, value);
        }

        public static bool EnableTrackersReminderOption
        {
            get => AppSettings.GetValueOrDefault(IdEnableTrackersReminderOption, EnableTrackersReminderOptionDefault);
            set => AppSettings.AddOrUpdateValue(IdEnableTrackersReminderOption, value);
        }

        /// <summary>
        /// The default is true and reset removes the key, so AddTrackersOption reads true after
        /// sign-out even if it was false before.
        /// </summary>
        public static bool AddTrackersOption
        {
            get => AppSettings.GetValueOrDefault(IdAddTrackersOption, AddTrackersOptionDefault);
            set => AppSettings.AddOrUpdateValue(IdAddTrackersOption, value);
        }

        /// <summary>
        /// Like AddTrackersOption, this flag defaults to true and reads true again after reset.
        /// </summary>
        public static bool AddDevicesOption
        {
            get => AppSettings.GetValueOrDefault(IdAddDevicesOption, AddDevicesOptionDefault);
            set => AppSettings.AddOrUpdateValue(IdAddDevicesOption, value);
        }
        public static bool UserCustomisedTrackerView
        {
            get => AppSettings.GetValueOrDefault(IdUserCustomisedTrackerView, UserCustomisedTrackerViewDefault);
            set => AppSettings.AddOrUpdateValue(IdUserCustomisedTrackerView, value);
        }

        /// <summary>
        /// Hide-search defaults to false and is removed on reset, so the search reads as shown
        /// again after sign-out.
        /// </summary>
        public static bool HideTrackersSearch
        {
            get => AppSettings.GetValueOrDefault(IdHideTrackersSearch, HideTrackersSearchDefault);
            set => AppSettings.AddOrUpdateValue(IdHideTrackersSearch, value);
        }

        /// <summary>
        /// The int is returned as stored, with no range check. It defaults to 1 and reset keeps it.
        /// </summary>
        public static int AppType
        {
            get => AppSettings.GetValueOrDefault(IdAppType, AppTypeDefault);
            set => AppSettings.AddOrUpdateValue(IdAppType, value);
        }

        public static bool CustomLinksShowHeader
        {
            get => AppSettings.GetValueOrDefault(IdCustomLinksShowHeader, CustomLinksShowHeaderDefault);
            set => AppSettings.AddOrUpdateValue(IdCustomLinksShowHeader, value);
        }
        /// <summary>
        /// Both custom-link values are strings, stored and returned without parsing, and reset
        /// keeps them.
        /// </summary>
        public static string CustomLinksHideHtmlBlocks
        {
            get => AppSettings.GetValueOrDefault(IdCustomLinksHideHtmlBlocks, CustomLinksHideHtmlBlocksDefault);
            set => AppSettings.AddOrUpdateValue(IdCustomLinksHideHtmlBlocks, value);
        }
        public static string CustomLinksOpenUrlsInBrowser
        {
            get => AppSettings.GetValueOrDefault(IdCustomLinksOpenUrlsInBrowser, CustomLinksOpenUrlsInBrowserDefault);
            set => AppSettings.AddOrUpdateValue(IdCustomLinksOpenUrlsInBrowser, value);
        }
        /// <summary>
        /// This setter does not trim, unlike the access and refresh token setters. The key is
        /// removed on reset.
        /// </summary>
        public static string AuthIdToken
        {
            get => AppSettings.GetValueOrDefault(IdToken, IdTokenDefault);
            set => AppSettings.AddOrUpdateValue(IdToken, value);
        }

        public static bool UseMocks
        {
            get => AppSettings.GetValueOrDefault(IdUseMocks, UseMocksDefault);
            set => AppSettings.AddOrUpdateValue(IdUseMocks, value);
        }

        public static string UrlBase
        {
            get => AppSettings.GetValueOrDefault(IdUrlBase, UrlBaseDefault);
            set => AppSettings.AddOrUpdateValue(IdUrlBase, value);
        }

        public static bool UseFakeLocation
        {
            get => AppSettings.GetValueOrDefault(IdUseFakeLocation, UseFakeLocationDefault);
            set => AppSettings.AddOrUpdateValue(IdUseFakeLocation, value);
        }

        /// <summary>
        /// Coordinates are set as strings, and the getter falls back to the double default
        /// formatted with ToString under the current culture.
        /// </summary>
        public static string Latitude
        {
            get => AppSettings.GetValueOrDefault(IdLatitude, FakeLatitudeDefault.ToString());
            set => AppSettings.AddOrUpdateValue(IdLatitude, value);
        }

        public static string Longitude
        {
            get => AppSettings.GetValueOrDefault(IdLongitude, FakeLongitudeDefault.ToString());
            set => AppSettings.AddOrUpdateValue(IdLongitude, value);
        }

        public static bool AllowGpsLocation
        {
            get => AppSettings.GetValueOrDefault(IdAllowGpsLocation, AllowGpsLocationDefault);
            set => AppSettings.AddOrUpdateValue(IdAllowGpsLocation, value);
        }
        public static string PageHeaderVisibility
        {
            get => AppSettings.GetValueOrDefault(IdPageHeaderVisibility, PageHeaderVisibilityDefault);
            set => AppSettings.AddOrUpdateValue(IdPageHeaderVisibility, value);
        }

        /// <summary>
        /// The property name differs from its key constant, but both refer to the same stored flag.
        /// It defaults to true and reset keeps it.
        /// </summary>
        public static bool IsTrackerCompactView
        {
            get => AppSettings.GetValueOrDefault(Id_IsCompactTrackerView, IsCompactTrackerViewDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsCompactTrackerView, value);
        }

        private static readonly bool IsUserSwitchedDefault = true;
        /// <summary>
        /// The default is true and reset removes the key, so after sign-out IsUserSwitched reads
        /// true until false is written.
        /// </summary>
        public static bool IsUserSwitched
        {
            get => AppSettings.GetValueOrDefault(Id_IsUserSwitched, IsUserSwitchedDefault);
            set => AppSettings.AddOrUpdateValue(Id_IsUserSwitched, value);
        }

        /// <summary>
        /// With nothing stored, this getter returns the fixed instant captured when the type was
        /// initialised, not the current time.
        /// </summary>
        public static DateTime LastDevicesSyncDateTime
        {
            get => AppSettings.GetValueOrDefault(IdLastDevicesSyncDateTime, LastDevicesSyncDateTimeDefault);
            set => AppSettings.AddOrUpdateValue(IdLastDevicesSyncDateTime, value);
        }

        public static int SyncTimerMinutes
        {
            get => AppSettings.GetValueOrDefault(IdSyncTimerMinutes, SyncTimerMinutesDefault);
            set => AppSettings.AddOrUpdateValue(IdSyncTimerMinutes, value);
        }

        public static bool ShowPoweredBy
        {
            get => AppSettings.GetValueOrDefault(IdShowPoweredBy, ShowPoweredByDefault);
            set => AppSettings.AddOrUpdateValue(IdShowPoweredBy, value);
        }

        public static string PoweredByText
        {
            get => AppSettings.GetValueOrDefault(IdPoweredByText, PoweredByTextDefault);
            set => AppSettings.AddOrUpdateValue(IdPoweredByText, value);
        }

        /// <summary>
        /// The messaging token and the handler string are kept by reset, so they are still returned
        /// after sign-out.
        /// </summary>
        public static string CloudMessagingToken
        {
            get => AppSettings.GetValueOrDefault(Id_CloudMessagingToken, CloudMessagingTokenDefault);
            set => AppSettings.AddOrUpdateValue(Id_CloudMessagingToken, value);
        }

        public static string CloudMessagingHnadler
        {
            get => AppSettings.GetValueOrDefault(Id_CloudMessagingHnadler, CloudMessagingHnadlerDefault);
            set => AppSettings.AddOrUpdateValue(Id_CloudMessagingHnadler, value);
        }

        /// <summary>
        /// Reset removes this flag, so after sign-out it reads false while the token itself is
        /// kept.
        /// </summary>
        public static bool CloudMessagingTagsRegistered
        {
            get => AppSettings.GetValueOrDefault(Id_CloudMessagingTagsRegistered, CloudMessagingTagsRegisteredDefault);
            set => AppSettings.AddOrUpdateValue(Id_CloudMessagingTagsRegistered, value);
        }

        public static DateTime AppExpiryDate
        {
            get => AppSettings.GetValueOrDefault(Id_AppExpiryDate, AppExpiryDateDefault);
            set => AppSettings.AddOrUpdateValue(Id_AppExpiryDate, value);
        }

        public static int AfterNewRecordDelay
        {
            get => AppSettings.GetValueOrDefault(Id_AfterNewRecordDelay, AfterNewRecordDelayDefault);
            set => AppSettings.AddOrUpdateValue(Id_AfterNewRecordDelay, value);
        }
        #endregion

        /// <summary>
        /// The identity service is resolved from ViewModelLocator on every call, and its
        /// RefreshToken is always awaited before anything is returned. This method does not look at
        /// AuthTokenExpiry first. Any exception from the service reaches the caller, since nothing
        /// is caught here. The result is read from storage only after the await completes, so it is
        /// whatever AuthAccessToken holds at that point.
        /// </summary>
        public static async Task<string> GetAccessToken()
        {
            var identityService = ViewModelLocator.Resolve<Services.Identity.IIdentityService>();
            await identityService.RefreshToken();

            return AuthAccessToken;
        }

        /// <summary>
        /// This follows the same pattern as GetAccessToken, but awaits the service's
        /// GetWebsiteAccessToken and then reads WebsiteAuthAccessToken from storage. The call is
        /// made on every use, and exceptions are not caught.
        /// </summary>
        public static async Task<string> GetWebsiteAccessToken()
        {
            var identityService = ViewModelLocator.Resolve<Services.Identity.IIdentityService>();
            await identityService.GetWebsiteAccessToken();

            return WebsiteAuthAccessToken;
        }

        /// <summary>
        /// The keys are removed one at a time, and the method does not restore earlier removals if
        /// a later call fails. Any key not listed here keeps its value, for example the device
        /// identifier, the parent user id, user type, study id, reminder tracking keys, the consent
        /// flags, the walkthrough flags and the cloud messaging token.
        /// </summary>
        public static void ResetAllUserSettings()
        {
            // Removing both token pairs and their expiries together makes the tokens read empty
            // and the expiries read DateTimeUtility.MinDate.
            AppSettings.Remove(AccessToken);
            AppSettings.Remove(RefreshToken);
            AppSettings.Remove(TokenExpiry);
            AppSettings.Remove(WebsiteAccessToken);
            AppSettings.Remove(WebsiteTokenExpiry);
            AppSettings.Remove(IdParentUserProfilePic);
            AppSettings.Remove(IdParentUsername);
            AppSettings.Remove(IdSubUsername);
            AppSettings.Remove(IdIsContributorProfile);
            AppSettings.Remove(IdToken);
            // This removes the mock flag, the url_base key and the location keys, so the location
            // getters fall back to the double defaults formatted as strings.
            AppSettings.Remove(IdUseMocks);
            AppSettings.Remove(IdUrlBase);
            AppSettings.Remove(IdUseFakeLocation);
            AppSettings.Remove(IdLatitude);
            AppSettings.Remove(IdLongitude);
            AppSettings.Remove(IdAllowGpsLocation);
            AppSettings.Remove(IdUserVerified);
            AppSettings.Remove(IdOnBoardingDone);
            AppSettings.Remove(IdOnBoardingRemainingSteps);
            AppSettings.Remove(IdRegistrationCompleted);
            AppSettings.Remove(IdMyHealthTimelineHelpIsClosed);
            // Every contributor permission and the sub-account permission is removed, so the next
            // reads return false for the contributor flags and true for the sub-account flag.
            AppSettings.Remove(Id_ContributingPermissionMyHealth);
            AppSettings.Remove(Id_ContributingPermissionHealthRecord);
            AppSettings.Remove(Id_ContributingPermissionTrackers);
            AppSettings.Remove(Id_ContributingPermissionCharts);
            AppSettings.Remove(Id_ContributingPermissionProfile);
            AppSettings.Remove(Id_ContributingPermissionInbox);
            AppSettings.Remove(Id_ContributingPermissionCommunities);
            AppSettings.Remove(Id_ContributingPermissionManageProfiles);
            AppSettings.Remove(Id_ContributingPermissionManagePrivacy);
            AppSettings.Remove(Id_ContributingPermissionConditionInsights);
            AppSettings.Remove(Id_SubAccountPermissionAddSubAccount);
            // The global settings and basic app info keys are removed, so the global getters
            // return their literal default texts and the basic info getters return empty values or
            // false.
            AppSettings.Remove(Id_GlobalSettingsAppId);
            AppSettings.Remove(Id_GlobalSettingsAppName);
            AppSettings.Remove(Id_GlobalSettingsIOSClientId);
            AppSettings.Remove(Id_GlobalSettingsIOSClientSecret);
            AppSettings.Remove(Id_GlobalSettingsAndroidClientId);
            AppSettings.Remove(Id_GlobalSettingsAndroidClientSecret);
            AppSettings.Remove(Id_BasicAppInfoLogoUrl);
            AppSettings.Remove(Id_BasicAppInfoShowSettingLogo);
            AppSettings.Remove(Id_BasicAppInfoDescription);
            // All fourteen footer keys are cleared, so every slot reads 0 with an empty URL, title
            // and icon.
            AppSettings.Remove(IdFooterMenuHomePage);
            AppSettings.Remove(IdFooterMenuHomeCustomPageUrl);
            AppSettings.Remove(IdFooterMenuSecondOption);
            AppSettings.Remove(IdFooterMenuSecondCustomOptionPageUrl);
            AppSettings.Remove(IdFooterMenuSecondOptionTitle);
            AppSettings.Remove(IdFooterMenuSecondOptionIcon);
            AppSettings.Remove(IdFooterMenuThirdOption);
            AppSettings.Remove(IdFooterMenuThirdCustomOptionPageUrl);
            AppSettings.Remove(IdFooterMenuThirdOptionTitle);
            AppSettings.Remove(IdFooterMenuThirdOptionIcon);
            AppSettings.Remove(IdFooterMenuForthOption);
            AppSettings.Remove(IdFooterMenuForthCustomOptionPageUrl);
            AppSettings.Remove(IdFooterMenuForthOptionTitle);
            AppSettings.Remove(IdFooterMenuForthOptionIcon);
            // Only these side-menu keys are removed, and the other side-menu flags keep their
            // stored values.
            AppSettings.Remove(IdBurgerMenuItemConditions);
            AppSettings.Remove(IdBurgerMenuItemMedicines);
            AppSettings.Remove(IdBurgerMenuItemTimeline);
            AppSettings.Remove(IdBurgerMenuItemTrackers);
            AppSettings.Remove(IdBurgerMenuItemHealthRecord);
            AppSettings.Remove(IdBurgerMenuItemCircleOfCare);
            AppSettings.Remove(IdBurgerMenuItemInsights);
            AppSettings.Remove(IdBurgerMenuItemMyHealth);
            AppSettings.Remove(IdBurgerMenuItemCommunities);
            AppSettings.Remove(IdBurgerMenuItemLatestNews);
            AppSettings.Remove(IdBurgerMenuItemJournal);
            AppSettings.Remove(IdBurgerMenuItemMore);
            AppSettings.Remove(IdBurgerMenuItemLogout);
            AppSettings.Remove(IdBurgerMenuCustomLinks);
            // SubscriptionPlan and MyReminders are not in this list, so those two more-menu flags
            // survive the reset.
            AppSettings.Remove(IdMoreMenuItemMyProfile);
            AppSettings.Remove(IdMoreMenuItemEditProfile);
            AppSettings.Remove(IdMoreMenuItemInbox);
            AppSettings.Remove(IdMoreMenuItemFriends);
            AppSettings.Remove(IdMoreMenuItemLogout);
            AppSettings.Remove(IdMoreMenuItemChangePassword);
            AppSettings.Remove(IdMoreMenuItemEmailSettings);
            AppSettings.Remove(IdMoreMenuItemPrivacySettings);
            AppSettings.Remove(IdMoreMenuItemManagePrivacy);
            AppSettings.Remove(IdMoreMenuItemMyData);
            AppSettings.Remove(IdMoreMenuItemResetReminders);
            AppSettings.Remove(IdMoreMenuItemLatestNews);
            AppSettings.Remove(IdMoreMenuItemTermsOfUse);
            AppSettings.Remove(IdMoreMenuItemPrivacyPolicy);
            AppSettings.Remove(IdMoreMenuItemDisclaimer);
            AppSettings.Remove(IdMoreMenuItemHelp);
            AppSettings.Remove(IdMoreMenuCustomLinks);
            // Of the push keys, only the custom URL and the user tags are removed. The custom URL
            // then reads its fixed default string and the tags read empty.
            AppSettings.Remove(Id_PushNotificationCustomUrl);
            AppSettings.Remove(Id_PushNotificationUserTags);            
            // Removing these three tracker options makes AddTrackersOption and AddDevicesOption
            // read true and HideTrackersSearch read false.
            AppSettings.Remove(IdAddTrackersOption);
            AppSettings.Remove(IdAddDevicesOption);
            AppSettings.Remove(IdHideTrackersSearch);
            // Removing the user-switched flag makes it read true, because its default is true.
            AppSettings.Remove(Id_IsUserSwitched);            
            AppSettings.Remove(Id_AppExpiryDate);
            AppSettings.Remove(IdShowPoweredBy);
            AppSettings.Remove(IdPoweredByText);
            // Only the tags-registered flag of the cloud messaging state is removed here, so it
            // reads false while the token and the handler remain stored.
            AppSettings.Remove(Id_CloudMessagingTagsRegistered);
        }
    }
}
