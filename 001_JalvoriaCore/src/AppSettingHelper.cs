/*
 * Pulls app configuration from IAppSettingService into the static Settings store, then answers
 * navigation questions from what was stored. SetAppSettings fills the footer slots, menu flags,
 * custom links, logo, powered-by text and expiry date; AutoUpdateAppSettings runs it only when the
 * stored last-update stamp is older than the current-update stamp. The navigation methods read
 * those Settings back to map PrimaryNavigation values to view model types, titles and icons, to
 * decide which page is available or enabled, and to pick the highlighted footer index.
 * CheckAppExpiry reads the stored expiry date and, once it has passed, opens a modal
 * NoDataViewModel page with a logout button.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.AppSettings;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.ViewModels.Insights;
using Jalvoria.Core.ViewModels.LabTests;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.ViewModels.Help;
using Jalvoria.Core.ViewModels.SocialNetworking;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Users;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvoria.Core
{
    /// <summary>
    /// Holds no state of its own apart from the service reference below; every result comes from
    /// Settings, GlobalSetting, AppResources and the enum-to-type tables in this class.
    /// </summary>
    public static class AppSettingHelper
    {
        /// <summary>
        /// Shared by SetAppSettings and SetAppInitSettings; each call resolves the service again
        /// before use, so the field never carries a stale instance from one call to the next.
        /// </summary>
        private static IAppSettingService _appSettingService;

        /// <summary>
        /// Call this often, for example when a page appears; the work is skipped unless a refresh
        /// is due and a parent user is signed in.
        /// </summary>
        public static async Task AutoUpdateAppSettings()
        {
            // Both conditions must hold: the last applied update must be strictly earlier than the
            // current-update stamp, and ParentUsername must be non-empty. If the two stamps are
            // equal, nothing runs.
            if (Settings.AppSettingsLastUpdateDateTime < Settings.AppSettingsCurrentUpdateDateTime && !string.IsNullOrEmpty(Settings.ParentUsername))
            {
                await SetAppSettings();
            }
        }

        /// <summary>
        /// Maps one app-settings object onto many Settings properties in a fixed order. Any
        /// exception is caught and logged, so a failure part-way leaves every setting written
        /// before the failing line in place and every later one unchanged.
        /// </summary>
        public static async Task SetAppSettings()
        {
            try
            {
                // Resolved on every call rather than cached across calls, so the instance always
                // comes from the current locator registration.
                _appSettingService = ViewModelLocator.Resolve<IAppSettingService>();
                var appSetting = await _appSettingService.GetAppSettings();
                // A null result changes nothing, including the last-update stamp, so
                // AutoUpdateAppSettings will try again on its next call.
                if (appSetting != null)
                {
                    // All custom-link URLs, titles and icons for the four footer slots are cleared
                    // first. A slot that no longer points at a custom link, or whose link id is
                    // not found, therefore ends up with empty strings rather than the values from
                    // an earlier run.
                    Settings.FooterMenuHomeCustomPageUrl = string.Empty;
                    Settings.FooterMenuSecondCustomOptionPageUrl = string.Empty;
                    Settings.FooterMenuSecondOptionTitle = string.Empty;
                    Settings.FooterMenuSecondOptionIcon = string.Empty;
                    Settings.FooterMenuThirdCustomOptionPageUrl = string.Empty;
                    Settings.FooterMenuThirdOptionTitle = string.Empty;
                    Settings.FooterMenuThirdOptionIcon = string.Empty;
                    Settings.FooterMenuForthCustomOptionPageUrl = string.Empty;
                    Settings.FooterMenuForthOptionTitle = string.Empty;
                    Settings.FooterMenuForthOptionIcon = string.Empty;

                    // A null BasicAppInfo throws here and jumps to the catch, after the footer
                    // fields above were already cleared.
                    Settings.GlobalSettingsAppName = appSetting.BasicAppInfo.Name;

                    // These receive the TryParse results; their initial zero is never stored,
                    // because each slot is written only inside a successful branch.
                    var cmsMenuHomePage = 0;
                    var cmsMenuSecondOption = 0;
                    var cmsMenuThirdOption = 0;
                    var cmsMenuForthOption = 0;

                    // Each footer slot string holds either a PrimaryNavigation number or a
                    // custom-link id. For example, "7" parses and is stored as slot value 7. "abc"
                    // fails to parse, so it is looked up as a custom-link id. If the value is null
                    // or whitespace, neither branch runs and the slot keeps whatever value it held
                    // before.
                    if (int.TryParse(appSetting.FooterMenuHomePage, out cmsMenuHomePage))
                    {
                        Settings.FooterMenuHomePage = cmsMenuHomePage;
                    }
                    else if (!string.IsNullOrWhiteSpace(appSetting.FooterMenuHomePage))
                    {
                        // Find on a null CustomLinks list throws, and the catch below ends the
                        // whole update. An id with no matching link still sets the slot to
                        // CustomLink, but the URL stays empty.
                        var cLink = appSetting.CustomLinks.Find(x => x.Id == appSetting.FooterMenuHomePage);
                        if (cLink != null)
                        {
                            Settings.FooterMenuHomeCustomPageUrl = cLink.Url;
                        }
                        // The home slot keeps only the URL of its custom link. The other three
                        // slots also keep the link's title and icon.
                        Settings.FooterMenuHomePage = (int)PrimaryNavigation.CustomLink;
                    }

                    // Same parse-or-link-id rule as the home slot. Here the matched link's Text
                    // and Icon are stored as well.
                    if (int.TryParse(appSetting.FooterMenuSecondOption, out cmsMenuSecondOption))
                    {
                        Settings.FooterMenuSecondOption = cmsMenuSecondOption;
                    }
                    else if (!string.IsNullOrWhiteSpace(appSetting.FooterMenuSecondOption))
                    {
                        // The match is an exact, case-sensitive string comparison of the link Id
                        // against the slot value.
                        var cLink = appSetting.CustomLinks.Find(x => x.Id == appSetting.FooterMenuSecondOption);

                        if (cLink != null)
                        {
                            Settings.FooterMenuSecondCustomOptionPageUrl = cLink.Url;
                            Settings.FooterMenuSecondOptionTitle = cLink.Text;
                            Settings.FooterMenuSecondOptionIcon = cLink.Icon;
                        }
                        Settings.FooterMenuSecondOption = (int)PrimaryNavigation.CustomLink;
                    }

                    // Same rule for the third slot; its fields were cleared above, so an unmatched
                    // id leaves an empty URL, title and icon.
                    if (int.TryParse(appSetting.FooterMenuThirdOption, out cmsMenuThirdOption))
                    {
                        Settings.FooterMenuThirdOption = cmsMenuThirdOption;
                    }
                    else if (!string.IsNullOrWhiteSpace(appSetting.FooterMenuThirdOption))
                    {
                        var cLink = appSetting.CustomLinks.Find(x => x.Id == appSetting.FooterMenuThirdOption);
                        if (cLink != null)
                        {
                            Settings.FooterMenuThirdCustomOptionPageUrl = cLink.Url;
                            Settings.FooterMenuThirdOptionTitle = cLink.Text;
                            Settings.FooterMenuThirdOptionIcon = cLink.Icon;
                        }
                        Settings.FooterMenuThirdOption = (int)PrimaryNavigation.CustomLink;
                    }

                    // Same rule for the fourth slot.
                    if (int.TryParse(appSetting.FooterMenuForthOption, out cmsMenuForthOption))
                    {
                        Settings.FooterMenuForthOption = cmsMenuForthOption;
                    }
                    else if (!string.IsNullOrWhiteSpace(appSetting.FooterMenuForthOption))
                    {
                        var cLink = appSetting.CustomLinks.Find(x => x.Id == appSetting.FooterMenuForthOption);
                        if (cLink != null)
                        {
                            Settings.FooterMenuForthCustomOptionPageUrl = cLink.Url;
                            Settings.FooterMenuForthOptionTitle = cLink.Text;
                            Settings.FooterMenuForthOptionIcon = cLink.Icon;
                        }
                        Settings.FooterMenuForthOption = (int)PrimaryNavigation.CustomLink;
                    }

                    // Convert.ToBoolean maps a null to false. A value it cannot convert throws,
                    // which skips every later assignment in this method, including the last-update
                    // stamp.
                    Settings.BurgerMenuItemConditions = Convert.ToBoolean(appSetting.BurgerMenuItemConditions);
                    Settings.BurgerMenuItemMedicines = Convert.ToBoolean(appSetting.BurgerMenuItemMedicines);

                    Settings.BurgerMenuItemBuildHealthRecord = Convert.ToBoolean(appSetting.BurgerMenuItemBuildHealthRecord);
                    Settings.BurgerMenuItemViewHealthRecord = Convert.ToBoolean(appSetting.BurgerMenuItemViewHealthRecord);

                    Settings.BurgerMenuItemAppointments = Convert.ToBoolean(appSetting.BurgerMenuItemAppointments);
                    Settings.BurgerMenuItemAllergies = Convert.ToBoolean(appSetting.BurgerMenuItemAllergies);
                    Settings.BurgerMenuItemSideEffects = Convert.ToBoolean(appSetting.BurgerMenuItemSideEffects);
                    Settings.BurgerMenuItemSymptoms = Convert.ToBoolean(appSetting.BurgerMenuItemSymptoms);
                    Settings.BurgerMenuItemImmunisations = Convert.ToBoolean(appSetting.BurgerMenuItemImmunisations);
                    Settings.BurgerMenuItemProcedures = Convert.ToBoolean(appSetting.BurgerMenuItemProcedures);
                    Settings.BurgerMenuItemLabTests = Convert.ToBoolean(appSetting.BurgerMenuItemLabTests);
                    Settings.BurgerMenuItemObservations = Convert.ToBoolean(appSetting.BurgerMenuItemObservations);
                    Settings.BurgerMenuItemFamilyHistory = Convert.ToBoolean(appSetting.BurgerMenuItemFamilyHistory);

                    Settings.BurgerMenuItemPersonalInfo = Convert.ToBoolean(appSetting.BurgerMenuItemPersonalInfo);
                    Settings.BurgerMenuItemTimeline = Convert.ToBoolean(appSetting.BurgerMenuItemTimeline);
                    Settings.BurgerMenuItemTrackers = Convert.ToBoolean(appSetting.BurgerMenuItemTrackers);
                    Settings.BurgerMenuItemHealthRecord = Convert.ToBoolean(appSetting.BurgerMenuItemHealthRecord);
                    Settings.BurgerMenuItemCircleOfCare = Convert.ToBoolean(appSetting.BurgerMenuItemCircleOfCare);
                    Settings.BurgerMenuItemInsights = Convert.ToBoolean(appSetting.BurgerMenuItemInsights);
                    Settings.BurgerMenuItemMyHealth = Convert.ToBoolean(appSetting.BurgerMenuItemMyHealth);
                    Settings.BurgerMenuItemCommunities = Convert.ToBoolean(appSetting.BurgerMenuItemCommunities);
                    Settings.BurgerMenuItemLatestNews = Convert.ToBoolean(appSetting.BurgerMenuItemLatestNews);
                    Settings.BurgerMenuItemJournal = Convert.ToBoolean(appSetting.BurgerMenuItemJournal);
                    Settings.BurgerMenuItemMore = Convert.ToBoolean(appSetting.BurgerMenuItemMore);
                    Settings.BurgerMenuItemLogout = Convert.ToBoolean(appSetting.BurgerMenuItemLogout);

                    // A non-empty pipe-separated id list becomes the encoded link string built by
                    // FormatCustomLink. A null or empty list stores an empty string, so links from
                    // a previous run are removed.
                    if (!string.IsNullOrEmpty(appSetting.BurgerMenuItemCustomLinks))
                    {
                        Settings.BurgerMenuCustomLinks = FormatCustomLink(appSetting.CustomLinks, appSetting.BurgerMenuItemCustomLinks);
                    }
                    else
                    {
                        Settings.BurgerMenuCustomLinks = string.Empty;
                    }

                    Settings.MoreMenuItemMyProfile = Convert.ToBoolean(appSetting.MoreMenuItemMyProfile);
                    Settings.MoreMenuItemEditProfile = Convert.ToBoolean(appSetting.MoreMenuItemEditProfile);
                    Settings.MoreMenuItemInbox = Convert.ToBoolean(appSetting.MoreMenuItemInbox);
                    Settings.MoreMenuItemFriends = Convert.ToBoolean(appSetting.MoreMenuItemFriends);
                    Settings.MoreMenuItemLogout = Convert.ToBoolean(appSetting.MoreMenuItemLogout);
                    Settings.MoreMenuItemChangePassword = Convert.ToBoolean(appSetting.MoreMenuItemChangePassword);
                    Settings.MoreMenuItemEmailSettings = Convert.ToBoolean(appSetting.MoreMenuItemEmailSettings);
                    Settings.MoreMenuItemPrivacySettings = Convert.ToBoolean(appSetting.MoreMenuItemPrivacySettings);
                    Settings.MoreMenuItemManagePrivacy = Convert.ToBoolean(appSetting.MoreMenuItemManagePrivacy);
                    Settings.MoreMenuItemMyData = Convert.ToBoolean(appSetting.MoreMenuItemMyData);
                    // These three are assigned without conversion, unlike the flags around them.
                    Settings.MoreMenuItemResetReminders = appSetting.MoreMenuItemResetReminders;
                    Settings.MoreMenuItemMyReminders = appSetting.MoreMenuItemMyReminders;
                    Settings.MoreMenuItemSubscriptionPlan = appSetting.MoreMenuItemSubscriptionPlan;
                    Settings.MoreMenuItemLatestNews = Convert.ToBoolean(appSetting.MoreMenuItemLatestNews);
                    Settings.MoreMenuItemTermsOfUse = Convert.ToBoolean(appSetting.MoreMenuItemTermsOfUse);
                    Settings.MoreMenuItemPrivacyPolicy = Convert.ToBoolean(appSetting.MoreMenuItemPrivacyPolicy);
                    Settings.MoreMenuItemDisclaimer = Convert.ToBoolean(appSetting.MoreMenuItemDisclaimer);
                    Settings.MoreMenuItemHelp = Convert.ToBoolean(appSetting.MoreMenuItemHelp);

                    // Same encoding as the burger-menu links, built from the same CustomLinks pool
                    // but with the More menu's own id list.
                    if (!string.IsNullOrEmpty(appSetting.MoreMenuItemCustomLinks))
                    {
                        Settings.MoreMenuCustomLinks = FormatCustomLink(appSetting.CustomLinks, appSetting.MoreMenuItemCustomLinks);
                    }
                    else
                    {
                        Settings.MoreMenuCustomLinks = string.Empty;
                    }

                    // The logo URL is stored as given. The show-logo flag is derived from it: it
                    // is true only when the URL has non-whitespace text.
                    Settings.BasicAppInfoDescription = appSetting.BasicAppInfo.Description;
                    Settings.BasicAppInfoLogoUrl = appSetting.LogoUrl;
                    Settings.BasicAppInfoShowSettingLogo = !string.IsNullOrWhiteSpace(appSetting.LogoUrl);
                    Settings.AddTrackersOption = appSetting.AddTrackersOption;
                    Settings.EnableTrackersReminderOption = appSetting.EnableTrackersReminderOption;
                    Settings.AddDevicesOption = appSetting.AddDevicesOption;
                    Settings.HideTrackersSearch = appSetting.HideTrackersSearch;
                    Settings.CustomLinksShowHeader = appSetting.CustomLinksShowHeader;
                    Settings.CustomLinksHideHtmlBlocks = appSetting.CustomLinksHideHtmlBlocks;
                    Settings.CustomLinksOpenUrlsInBrowser = appSetting.CustomLinksOpenUrlsInBrowser;
                    Settings.AfterNewRecordDelay = appSetting.AfterNewRecordDelay;

                    // The server's default tracker layout is applied only while the user has not
                    // picked one. The two flags are opposites, so TrackersWideViewAsDefault = true
                    // stores IsTrackerCompactView = false.
                    if (!Settings.UserCustomisedTrackerView)
                    {
                        Settings.IsTrackerCompactView = !appSetting.TrackersWideViewAsDefault;
                    }

                    // The stamp is set 10 seconds before the current UTC time. A current-update
                    // stamp set within that window still compares as newer in
                    // AutoUpdateAppSettings, so the next call refreshes again. This line is
                    // reached only when every conversion above succeeded.
                    Settings.AppSettingsLastUpdateDateTime = DateTime.UtcNow.AddSeconds(-10);

                    Settings.ShowPoweredBy = appSetting.ShowPoweredBy;
                    Settings.PoweredByText = appSetting.PoweredByText;

                    // A blank expiry string leaves the previously stored expiry date untouched.
                    if (!string.IsNullOrWhiteSpace(appSetting.AppExpiryDate))
                    {
                        DateTime expDate;
                        // DateTime.TryParse uses the current culture, so the accepted date formats
                        // depend on the device's culture.
                        if (DateTime.TryParse(appSetting.AppExpiryDate, out expDate))
                        {
                            Settings.AppExpiryDate = expDate;
                        }
                        else
                        {
                            // An unparseable date stores MinDate. CheckAppExpiry treats MinDate as
                            // "no expiry" and returns early.
                            Settings.AppExpiryDate = DateTimeUtility.MinDate;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed; callers get a completed task either way and
                // cannot tell whether the settings were applied.
                await EventLogHelper.LogEvent("AppSettingHelper - SetAppSettings", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Resolves the same service and fetches a separate init-settings object. Its only effect
        /// is applying a theme when one is given.
        /// </summary>
        public static async Task SetAppInitSettings()
        {
            try
            {
                _appSettingService = ViewModelLocator.Resolve<IAppSettingService>();
                var appSetting = await _appSettingService.GetAppInitSettings();
                if (appSetting != null)
                {
                    // A ThemeName of zero or below leaves the current theme unchanged. A positive
                    // value is cast straight to Theme, so it must match one of that enum's values.
                    if (appSetting.ThemeName > 0)
                    {
                        ThemeHelper.SetTheme((Theme)(appSetting.ThemeName));
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, matching SetAppSettings.
                await EventLogHelper.LogEvent("AppSettingHelper - SetAppInitSettings", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds a string in the form "Text|Url|Icon;Text|Url|Icon" from a pipe-separated id list.
        /// For example, ids "b|x|a", where a has SortOrder 1 and b has SortOrder 2, give a's fields
        /// first and then b's. The id x has no match and is dropped. With no matches at all, the
        /// result is an empty string.
        /// </summary>
        private static string FormatCustomLink(System.Collections.Generic.List<Models.Settings.CustomLink> settings, string menuItemCustomLinksIds)
        {
            var customLinkPart = string.Empty;
            var customLinkList = new System.Collections.Generic.List<Models.Settings.CustomLink>();
            System.Collections.Generic.List<Models.Settings.CustomLink> sortedCustomLinkList;
            // Split keeps empty entries, so "a||b" yields an empty id between a and b. That empty
            // id is looked up like any other.
            var customLinkIds = menuItemCustomLinksIds.Split('|');
            for (int i = 0; i < customLinkIds.Length; i++)
            {
                var id = customLinkIds[i];
                // A repeated id adds the same link twice, so it appears twice in the output.
                var cLink = settings.Find(x => x.Id == id);
                if (cLink != null)
                {
                    customLinkList.Add(cLink);
                }
            }
            if (customLinkList.Count > 0)
            {
                // The order comes from each link's SortOrder, not from the id order. OrderBy is
                // stable, so links with equal SortOrder keep the order of their ids.
                sortedCustomLinkList = customLinkList.OrderBy(x => x.SortOrder).ToList();
                foreach (var link in sortedCustomLinkList)
                {
                    // Every entry ends with ';' as it is appended; the trailing separator is
                    // removed once at the end.
                    customLinkPart += link.Text + "|" + link.Url + "|" + link.Icon + ";";
                }

            }
            // Only the final trailing ';' is relevant here; TrimEnd also strips any further ';'
            // characters at the very end, such as from an icon value ending in ';'.
            return customLinkPart.TrimEnd(';');
        }

        /// <summary>
        /// Returns Modal for the view model types listed below and NonModal for every other type,
        /// including null.
        /// </summary>
        public static PrimaryNavigationOpenState GetNavigationPageState(Type pageType)
        {
            var tVal = PrimaryNavigationOpenState.NonModal;
            // Matching is by exact Type equality, so a subclass of a listed view model opens
            // NonModal.
            if (pageType == typeof(CommunitiesViewModel) || pageType == typeof(JoinNewCommunityViewModel)
                || pageType == typeof(OptionsMenuViewModel) || pageType == typeof(MyProfileViewModel)
                || pageType == typeof(UserLoginProfileViewModel) || pageType == typeof(InboxViewModel) || pageType == typeof(FriendsViewModel)
                || pageType == typeof(EditPasswordViewModel) || pageType == typeof(EmailSettingViewModel)
                || pageType == typeof(TrackerEntryViewModel) || pageType == typeof(LabTestEntryViewModel)|| pageType == typeof(UserAccountPlanViewModel)
                || pageType == typeof(HealthRecordDetailViewModel) || pageType == typeof(MyNotificationsViewModel))
            {
                tVal = PrimaryNavigationOpenState.Modal;
            }

            return tVal;
        }

        /// <summary>
        /// Sets GlobalSetting.FooterMenuSelectedIndex to the first footer slot (0–3) whose page
        /// matches the given view model type. Any page not found in the footer falls back to index
        /// 3.
        /// </summary>
        public static void SetFooterNavigationSelection(Type page)
        {
            var isFooterMenuSelected = false;
            var cmsUrl = string.Empty;
            // In contributor mode, GetNavigationPage returns CarerModeViewModel for the home slot,
            // so that page is pinned to index 0 before the slot loop runs.
            if (Settings.IsContributorProfile && page == typeof(CarerModeViewModel))
            {
                GlobalSetting.FooterMenuSelectedIndex = 0;
                return;
            }
            // Slots are checked in order 0 to 3 and the loop stops at the first match. If two
            // slots lead to the same page, the lower index wins.
            for (int c = 0; c < 4; c++)
            {
                cmsUrl = string.Empty;
                PrimaryNavigation tempPage;
                if (c == 0)
                {
                    tempPage = (PrimaryNavigation)(Settings.FooterMenuHomePage);
                    cmsUrl = Settings.FooterMenuHomeCustomPageUrl;
                }
                else if (c == 1)
                {
                    tempPage = (PrimaryNavigation)(Settings.FooterMenuSecondOption);
                    cmsUrl = Settings.FooterMenuSecondCustomOptionPageUrl;
                }
                else if (c == 2)
                {
                    tempPage = (PrimaryNavigation)(Settings.FooterMenuThirdOption);
                    cmsUrl = Settings.FooterMenuThirdCustomOptionPageUrl;
                }
                else
                {
                    tempPage = (PrimaryNavigation)(Settings.FooterMenuForthOption);
                    cmsUrl = Settings.FooterMenuForthCustomOptionPageUrl;
                }

                // GetNavigationPage can return null, for example for Blank or an unmapped value. A
                // null slot never matches through the first test below.
                Type footerPage = GetNavigationPage(tempPage);
                // A slot's custom URL is resolved only when it is non-blank;
                // GetNavigationPageByUrl would throw on a null URL.
                Type customPage = string.IsNullOrWhiteSpace(cmsUrl) ? null : GetNavigationPageByUrl(cmsUrl);

                // A slot matches either by type name, or when it is a custom-link slot whose URL
                // resolves to the given page. For example, slot 1 set to CustomLink with a URL
                // containing "/mv/trackers" matches TrackerViewModel and selects index 1.
                if ((footerPage != null && footerPage.ToString() == page.ToString()) ||
                    (customPage != null && footerPage == typeof(CustomLinksViewModel) && page == customPage))
                {
                    GlobalSetting.FooterMenuSelectedIndex = c;
                    isFooterMenuSelected = true;
                    break;
                }
            }

            // With no match, the last footer index is selected.
            if (!isFooterMenuSelected)
            {
                GlobalSetting.FooterMenuSelectedIndex = 3;
            }
        }

        /// <summary>
        /// A page counts as available only if it passes GetNavigationPageEnabled and either sits in
        /// one of the four footer slots or has its burger-menu flag set. Values without a burger
        /// branch here, such as Today or MyHealth, are available only when placed in a footer slot.
        /// </summary>
        public static bool IsPageAvailable(PrimaryNavigation navPage)
        {
            // The permission check comes first; a page that fails it is unavailable even if it
            // sits in a footer slot.
            var tVal = GetNavigationPageEnabled(navPage);
            if (tVal)
            {
                // From here on the answer is false unless one of the branches below sets it.
                tVal = false;
                // Footer slots are compared as raw integers against the enum value, so a slot
                // holding CustomLink only matches navPage CustomLink.
                if ((int)navPage == Settings.FooterMenuHomePage)
                {
                    tVal = true;
                }

                else if ((int)navPage == Settings.FooterMenuSecondOption)
                {
                    tVal = true;
                }

                else if ((int)navPage == Settings.FooterMenuThirdOption)
                {
                    tVal = true;
                }

                else if ((int)navPage == Settings.FooterMenuForthOption)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemBuildHealthRecord && navPage == PrimaryNavigation.BuildHealthRecord)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemViewHealthRecord && navPage == PrimaryNavigation.ViewHealthRecord)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemConditions && navPage == PrimaryNavigation.Conditions)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemMedicines && navPage == PrimaryNavigation.Medicines)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemAppointments && navPage == PrimaryNavigation.Appointments)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemAllergies && navPage == PrimaryNavigation.Allergies)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemSideEffects && navPage == PrimaryNavigation.SideEffects)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemSymptoms && navPage == PrimaryNavigation.Symptoms)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemImmunisations && navPage == PrimaryNavigation.Immunisations)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemProcedures && navPage == PrimaryNavigation.Procedures)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemLabTests && navPage == PrimaryNavigation.LabTests)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemObservations && navPage == PrimaryNavigation.Observations)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemFamilyHistory && navPage == PrimaryNavigation.FamilyHistory)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemPersonalInfo && navPage == PrimaryNavigation.PersonalInfo)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemTimeline && navPage == PrimaryNavigation.Timeline)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemTrackers && navPage == PrimaryNavigation.Trackers)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemHealthRecord && navPage == PrimaryNavigation.HealthRecord)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemCircleOfCare && navPage == PrimaryNavigation.CircleOfCare)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemInsights && navPage == PrimaryNavigation.Insights)
                {
                    var isInsightsEnabled = false;
                    // In this branch, availability becomes whether either Insights or MyHealth
                    // passes the contributor permission check.
                    var conditionInsightsEnabled = GetNavigationPageEnabled(PrimaryNavigation.Insights);
                    var myHealthEnabled = GetNavigationPageEnabled(PrimaryNavigation.MyHealth);
                    if (conditionInsightsEnabled || myHealthEnabled)
                    {
                        isInsightsEnabled = true;
                    }
                    else if (!conditionInsightsEnabled && !myHealthEnabled)
                    {
                        isInsightsEnabled = false;
                    }
                    tVal = isInsightsEnabled;
                }

                else if (Settings.BurgerMenuItemCommunities && navPage == PrimaryNavigation.Communities)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemLatestNews && navPage == PrimaryNavigation.LatestNews)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemJournal && navPage == PrimaryNavigation.Journal)
                {
                    tVal = true;
                }

                else if (Settings.BurgerMenuItemLogout && navPage == PrimaryNavigation.Logout)
                {
                    tVal = true;
                }
            }

            // A disabled page, or an enabled page that is neither in the footer nor flagged in the
            // burger menu, returns false.
            return tVal;
        }

        /// <summary>
        /// Outside contributor mode, every page is enabled. In contributor mode, the listed pages
        /// are disabled when their ContributingPermission flag is false and SubUsername is not the
        /// empty string; every other value stays enabled.
        /// </summary>
        public static bool GetNavigationPageEnabled(PrimaryNavigation pNav)
        {
            var tVal = false;
            // tVal means "blocked" inside this block, and the method returns its negation.
            if (Settings.IsContributorProfile)
            {
                switch (pNav)
                {
                    case PrimaryNavigation.Timeline:
                        // Timeline is governed by the MyHealth permission flag, the same flag used
                        // for MyHealth below.
                        tVal = !Settings.ContributingPermissionMyHealth && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;

                    case PrimaryNavigation.Trackers:
                        tVal = !Settings.ContributingPermissionTrackers && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;

                    case PrimaryNavigation.HealthRecord:
                    case PrimaryNavigation.Conditions:
                    case PrimaryNavigation.Medicines:
                    case PrimaryNavigation.Appointments:
                    case PrimaryNavigation.Allergies:
                    case PrimaryNavigation.SideEffects:
                    case PrimaryNavigation.Symptoms:
                    case PrimaryNavigation.Immunisations:
                    case PrimaryNavigation.Procedures:
                    case PrimaryNavigation.LabTests:
                    case PrimaryNavigation.Observations:
                    case PrimaryNavigation.FamilyHistory:
                    case PrimaryNavigation.PersonalInfo:
                    case PrimaryNavigation.BuildHealthRecord:
                    case PrimaryNavigation.ViewHealthRecord:
                        // One flag covers the health-record hub and all its sub-record pages.
                        // Setting ContributingPermissionHealthRecord to false blocks them all
                        // together.
                        tVal = !Settings.ContributingPermissionHealthRecord && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;

                    case PrimaryNavigation.Insights:
                        tVal = !Settings.ContributingPermissionConditionInsights && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;

                    case PrimaryNavigation.MyHealth:
                        tVal = !Settings.ContributingPermissionMyHealth && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;

                    case PrimaryNavigation.Communities:
                        tVal = !Settings.ContributingPermissionCommunities && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;

                    case PrimaryNavigation.Inbox:
                        tVal = !Settings.ContributingPermissionInbox && Settings.SubUsername != string.Empty && Settings.IsContributorProfile;
                        break;
                }
            }

            // The negation turns "blocked" into "enabled". For example, a contributor with a
            // non-empty SubUsername and ContributingPermissionInbox false gets false for Inbox.
            return !tVal;
        }

        /// <summary>
        /// Finds a page type by looking for "/mv/" followed by a lower-cased PrimaryNavigation name
        /// anywhere in the URL. The first branch in the listed order wins, and null is returned
        /// when nothing matches.
        /// </summary>
        public static Type GetNavigationPageByUrl(string url)
        {
            Type tVal = null;
            // The "/mv/" prefix keeps shorter names from matching longer ones. For example,
            // "/mv/healthrecord" is not a substring of "/mv/buildhealthrecord", so each of those
            // two URLs resolves to its own page.
            var delimiter = "/mv/";
            // Lower-casing makes the match case-insensitive; a path such as "/MV/Conditions"
            // becomes "/mv/conditions". ToLower throws on a null URL.
            url = url.ToLower();
            // Contains also matches longer names and trailing text. For example, "/mv/todayfeed"
            // still resolves to Today.
            if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Today.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Today);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.BuildHealthRecord.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.BuildHealthRecord);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.ViewHealthRecord.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.ViewHealthRecord);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Conditions.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Conditions);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Medicines.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Medicines);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Appointments.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Appointments);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Allergies.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Allergies);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.SideEffects.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.SideEffects);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Symptoms.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Symptoms);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Immunisations.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Immunisations);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Procedures.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Procedures);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.LabTests.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.LabTests);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Observations.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Observations);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.FamilyHistory.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.FamilyHistory);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.PersonalInfo.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.PersonalInfo);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Timeline.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Timeline);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Trackers.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Trackers);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.HealthRecord.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.HealthRecord);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.CircleOfCare.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.CircleOfCare);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Insights.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Insights);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Communities.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Communities);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.LatestNews.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.LatestNews);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.Journal.ToString().ToLower())))
            {
                tVal = GetNavigationPage(PrimaryNavigation.Journal);
            }

            else if (url.Contains(string.Format("{0}{1}", delimiter, PrimaryNavigation.TrackerEntry.ToString().ToLower())))
            {
                // Each hit is routed through GetNavigationPage, so in contributor mode a value
                // equal to the home-slot number yields CarerModeViewModel instead of its usual
                // page.
                tVal = GetNavigationPage(PrimaryNavigation.TrackerEntry);
            }

            // Null means no known page name followed "/mv/" in the URL.
            return tVal;
        }

        /// <summary>
        /// Maps a PrimaryNavigation value to the view model type to open. Blank and every value
        /// without a case, such as MyHealth, return null.
        /// </summary>
        public static Type GetNavigationPage(PrimaryNavigation pNav)
        {
            Type tVal = null;
            // In contributor mode, the value stored in the home footer slot always opens
            // CarerModeViewModel, whatever that value normally maps to.
            if ((int)pNav == Settings.FooterMenuHomePage && Settings.IsContributorProfile)
            {
                tVal = typeof(CarerModeViewModel);
            }
            else
            {
                switch (pNav)
                {
                    case PrimaryNavigation.BuildHealthRecord:
                        tVal = typeof(ManageHealthRecordViewModel);
                        break;

                    case PrimaryNavigation.ViewHealthRecord:
                        tVal = typeof(HealthRecordDetailViewModel);
                        break;

                    case PrimaryNavigation.Conditions:
                        tVal = typeof(ConditionsListViewModel);
                        break;

                    case PrimaryNavigation.Medicines:
                        tVal = typeof(MedicinesListViewModel);
                        break;

                    case PrimaryNavigation.Appointments:
                        tVal = typeof(AppointmentsListViewModel);
                        break;

                    case PrimaryNavigation.Allergies:
                        tVal = typeof(AllergiesListViewModel);
                        break;

                    case PrimaryNavigation.SideEffects:
                        tVal = typeof(SideEffectsListViewModel);
                        break;

                    case PrimaryNavigation.Symptoms:
                        tVal = typeof(SymptomsListViewModel);
                        break;

                    case PrimaryNavigation.Immunisations:
                        tVal = typeof(ImmunisationsListViewModel);
                        break;

                    case PrimaryNavigation.Procedures:
                        tVal = typeof(ProceduresListViewModel);
                        break;

                    case PrimaryNavigation.LabTests:
                        tVal = typeof(LabTestViewModel);
                        break;

                    case PrimaryNavigation.Observations:
                        tVal = typeof(ObservationsListViewModel);
                        break;

                    case PrimaryNavigation.FamilyHistory:
                        tVal = typeof(FamilyHistoryListViewModel);
                        break;

                    case PrimaryNavigation.PersonalInfo:
                        tVal = typeof(BasicsViewModel);
                        break;

                    case PrimaryNavigation.Timeline:
                        tVal = typeof(MyHealthTimelineViewModel);
                        break;

                    case PrimaryNavigation.Today:
                        tVal = typeof(TodayFeedViewModel);
                        break;

                    case PrimaryNavigation.Trackers:
                        tVal = typeof(TrackerViewModel);
                        break;

                    case PrimaryNavigation.HealthRecord:
                        tVal = typeof(HealthRecordHomeViewModel);
                        break;

                    case PrimaryNavigation.CircleOfCare:
                        tVal = typeof(CircleOfCareHomeViewModel);
                        break;

                    case PrimaryNavigation.Insights:
                        tVal = typeof(InsightsHomeViewModel);
                        break;

                    case PrimaryNavigation.Communities:
                        tVal = typeof(CommunitiesHomeViewModel);
                        break;

                    case PrimaryNavigation.LatestNews:
                        tVal = typeof(NewsViewModel);
                        break;

                    case PrimaryNavigation.Journal:
                        tVal = typeof(JournalListViewModel);
                        break;

                    case PrimaryNavigation.Blank:
                        tVal = null;
                        break;

                    case PrimaryNavigation.BurgerMenu:
                        tVal = typeof(OptionsMenuViewModel);
                        break;

                    case PrimaryNavigation.MorePage:
                        tVal = typeof(MoreMenuViewModel);
                        break;

                    case PrimaryNavigation.TemplateDashboard:
                        tVal = typeof(PartnerHomepageViewModel);
                        break;
                    case PrimaryNavigation.Logout:
                        tVal = typeof(TokenLoginViewModel);
                        break;

                    case PrimaryNavigation.CustomLink:
                        tVal = typeof(CustomLinksViewModel);
                        break;

                    case PrimaryNavigation.MyProfile:
                        tVal = typeof(MyProfileViewModel);
                        break;

                    case PrimaryNavigation.EditProfile:
                        tVal = typeof(UserLoginProfileViewModel);
                        break;

                    case PrimaryNavigation.Inbox:
                        tVal = typeof(InboxViewModel);
                        break;

                    case PrimaryNavigation.Friends:
                        tVal = typeof(FriendsViewModel);
                        break;

                    case PrimaryNavigation.ChangePassword:
                        tVal = typeof(EditPasswordViewModel);
                        break;

                    case PrimaryNavigation.EmailSettings:
                        tVal = typeof(EmailSettingViewModel);
                        break;

                    case PrimaryNavigation.PrivacySettings:
                        tVal = typeof(PrivacySettingViewModel);
                        break;

                    case PrimaryNavigation.ManagePrivacy:
                        tVal = typeof(PrivacyComplianceViewModel);
                        break;

                    case PrimaryNavigation.MyData:
                        tVal = typeof(MyDataViewModel);
                        break;

                    case PrimaryNavigation.ResetReminders:
                        tVal = typeof(HomeMenuViewModel);
                        break;

                    case PrimaryNavigation.MyReminders:
                        tVal = typeof(MyNotificationsViewModel);
                        break;

                    case PrimaryNavigation.Disclaimer:
                        tVal = typeof(DisclaimerViewModel);
                        break;

                    case PrimaryNavigation.Help:
                        tVal = typeof(HelpViewModel);
                        break;

                    case PrimaryNavigation.TermsOfUse:
                        tVal = typeof(TermsAppViewModel);
                        break;

                    case PrimaryNavigation.PrivacyPolicy:
                        tVal = typeof(PrivacyPolicyAppViewModel);
                        break;

                    case PrimaryNavigation.SubscriptionPlan:
                        tVal = typeof(UserAccountPlanViewModel);
                        break;

                    case PrimaryNavigation.TrackerEntry:
                        tVal = typeof(TrackerEntryViewModel);
                        break;
                }
            }

            // Callers must handle null; SetFooterNavigationSelection checks for it before
            // comparing types.
            return tVal;
        }

        /// <summary>
        /// Returns the localized AppResources text for a navigation value. Blank returns null,
        /// while values with no case, such as Today, CustomLink, SubscriptionPlan and TrackerEntry,
        /// return an empty string.
        /// </summary>
        public static string GetNavigationTitle(PrimaryNavigation pNav)
        {
            var tVal = string.Empty;
            switch (pNav)
            {
                case PrimaryNavigation.BuildHealthRecord:
                    tVal = AppResources.NavigationStringBuildHealthRecord;
                    break;

                case PrimaryNavigation.ViewHealthRecord:
                    tVal = AppResources.NavigationStringViewHealthRecord;
                    break;

                case PrimaryNavigation.Conditions:
                    tVal = AppResources.NavigationStringConditions;
                    break;

                case PrimaryNavigation.Medicines:
                    tVal = AppResources.NavigationStringMedicines;
                    break;

                case PrimaryNavigation.Appointments:
                    tVal = AppResources.NavigationStringAppointments;
                    break;

                case PrimaryNavigation.Allergies:
                    tVal = AppResources.NavigationStringAllergies;
                    break;

                case PrimaryNavigation.SideEffects:
                    tVal = AppResources.NavigationStringSideEffects;
                    break;

                case PrimaryNavigation.Symptoms:
                    tVal = AppResources.NavigationStringSymptoms;
                    break;

                case PrimaryNavigation.Immunisations:
                    tVal = AppResources.NavigationStringImmunisation;
                    break;

                case PrimaryNavigation.Procedures:
                    tVal = AppResources.NavigationStringProcedures;
                    break;

                case PrimaryNavigation.LabTests:
                    tVal = AppResources.NavigationStringLabResults;
                    break;

                case PrimaryNavigation.Observations:
                    tVal = AppResources.NavigationStringObservations;
                    break;

                case PrimaryNavigation.FamilyHistory:
                    tVal = AppResources.NavigationStringFamilyHistory;
                    break;

                case PrimaryNavigation.PersonalInfo:
                    tVal = AppResources.NavigationStringBasics;
                    break;

                case PrimaryNavigation.Timeline:
                    tVal = AppResources.NavigationStringTimeline;
                    break;

                case PrimaryNavigation.Trackers:
                    tVal = AppResources.NavigationStringTrackers;
                    break;

                case PrimaryNavigation.HealthRecord:
                    tVal = AppResources.NavigationStringHealthRecord;
                    break;

                case PrimaryNavigation.CircleOfCare:
                    tVal = AppResources.NavigationStringCareCircle;
                    break;

                case PrimaryNavigation.Insights:
                    tVal = AppResources.NavigationStringInsights;
                    break;

                case PrimaryNavigation.Communities:
                    tVal = AppResources.NavigationStringCommunities;
                    break;

                case PrimaryNavigation.LatestNews:
                    tVal = AppResources.NavigationStringNews;
                    break;

                case PrimaryNavigation.Journal:
                    tVal = AppResources.NavigationStringJournal;
                    break;

                case PrimaryNavigation.Blank:
                    // Blank is the only value set to null; callers that only test for empty
                    // strings will not catch it.
                    tVal = null;
                    break;

                case PrimaryNavigation.BurgerMenu:
                    tVal = AppResources.NavigationTabMore;
                    break;

                case PrimaryNavigation.MorePage:
                    tVal = AppResources.NavigationStringMore;
                    break;

                case PrimaryNavigation.TemplateDashboard:
                    tVal = AppResources.NavigationStringDashboard;
                    break;

                case PrimaryNavigation.Logout:
                    tVal = AppResources.NavigationStringLogout;
                    break;

                case PrimaryNavigation.MyProfile:
                    tVal = AppResources.NavigationStringMyProfile;
                    break;

                case PrimaryNavigation.EditProfile:
                    tVal = AppResources.NavigationStringEditProfile;
                    break;

                case PrimaryNavigation.Inbox:
                    tVal = AppResources.NavigationStringInbox;
                    break;

                case PrimaryNavigation.Friends:
                    tVal = AppResources.NavigationStringFriends;
                    break;

                case PrimaryNavigation.ChangePassword:
                    tVal = AppResources.NavigationStringPassword;
                    break;

                case PrimaryNavigation.EmailSettings:
                    tVal = AppResources.NavigationStringEmailSettings;
                    break;

                case PrimaryNavigation.PrivacySettings:
                    tVal = AppResources.NavigationStringPrivacySettings;
                    break;

                case PrimaryNavigation.ManagePrivacy:
                    tVal = AppResources.NavigationStringManagePrivacy;
                    break;

                case PrimaryNavigation.MyData:
                    tVal = AppResources.NavigationStringMyData;
                    break;

                case PrimaryNavigation.ResetReminders:
                    tVal = AppResources.NavigationStringResetReminders;
                    break;

                case PrimaryNavigation.MyReminders:
                    tVal = AppResources.NavigationStringMyReminders;
                    break;

                case PrimaryNavigation.Disclaimer:
                    tVal = AppResources.NavigationStringDisclaimer;
                    break;

                case PrimaryNavigation.Help:
                    tVal = AppResources.NavigationStringHelp;
                    break;

                case PrimaryNavigation.TermsOfUse:
                    tVal = AppResources.NavigationStringTermsOfUse;
                    break;

                case PrimaryNavigation.PrivacyPolicy:
                    tVal = AppResources.NavigationStringPrivacyPolicy;
                    break;
            }

            // An empty string here means the value has no title case.
            return tVal;
        }

        /// <summary>
        /// Returns a one-character string for each navigation value, taken from the fixed table
        /// below. Several values share the same character.
        /// </summary>
        public static string GetNavigationIcon(PrimaryNavigation pNav)
        {
            var tVal = string.Empty;
            switch (pNav)
            {
                case PrimaryNavigation.BuildHealthRecord:
                    tVal = "\uea79";
                    break;

                case PrimaryNavigation.ViewHealthRecord:
                    tVal = "\uea30";
                    break;

                case PrimaryNavigation.Conditions:
                    tVal = "\uea3b";
                    break;

                case PrimaryNavigation.Medicines:
                    tVal = "\uea2f";
                    break;

                case PrimaryNavigation.Appointments:
                    tVal = "\uea21";
                    break;

                case PrimaryNavigation.Allergies:
                    tVal = "\uea20";
                    break;

                case PrimaryNavigation.SideEffects:
                    tVal = "\uea3c";
                    break;

                case PrimaryNavigation.Symptoms:
                    tVal = "\uea3f";
                    break;

                case PrimaryNavigation.Immunisations:
                    tVal = "\uea2c";
                    break;

                case PrimaryNavigation.Procedures:
                    tVal = "\uea35";
                    break;

                case PrimaryNavigation.LabTests:
                    tVal = "\uea9f";
                    break;

                case PrimaryNavigation.Observations:
                    tVal = "\uea33";
                    break;

                case PrimaryNavigation.FamilyHistory:
                    tVal = "\uea29";
                    break;

                case PrimaryNavigation.PersonalInfo:
                    tVal = "\uea25";
                    break;

                case PrimaryNavigation.Timeline:
                    tVal = "\uea2d";
                    break;

                case PrimaryNavigation.Trackers:
                    tVal = "\uea57";
                    break;

                case PrimaryNavigation.HealthRecord:
                    tVal = "\uea30";
                    break;

                case PrimaryNavigation.CircleOfCare:
                    tVal = "\uebc9";
                    break;

                case PrimaryNavigation.Insights:
                    tVal = "\ueb30";
                    break;

                case PrimaryNavigation.Communities:
                    tVal = "\uea50";
                    break;

                case PrimaryNavigation.LatestNews:
                    tVal = "\uebb2";
                    break;

                case PrimaryNavigation.Journal:
                    tVal = "\uea9e";
                    break;

                case PrimaryNavigation.Blank:
                    // As with titles, Blank returns null, while values with no case, such as
                    // Today, CustomLink and MyHealth, return an empty string.
                    tVal = null;
                    break;

                case PrimaryNavigation.BurgerMenu:
                    tVal = "\uea04";
                    break;

                case PrimaryNavigation.MorePage:
                    tVal = "\uea79";
                    break;

                case PrimaryNavigation.TemplateDashboard:
                    tVal = "\uea57";
                    break;

                case PrimaryNavigation.Logout:
                    tVal = "\uebb0";
                    break;

                case PrimaryNavigation.MyProfile:
                    tVal = "\ueb4a";
                    break;

                case PrimaryNavigation.EditProfile:
                    tVal = "\uebb8";
                    break;

                case PrimaryNavigation.Inbox:
                    tVal = "\uebaf";
                    break;

                case PrimaryNavigation.Friends:
                    tVal = "\uebac";
                    break;

                case PrimaryNavigation.ChangePassword:
                    tVal = "\uebb9";
                    break;

                case PrimaryNavigation.EmailSettings:
                    tVal = "\uebab";
                    break;

                case PrimaryNavigation.PrivacySettings:
                    tVal = "\uebae";
                    break;

                case PrimaryNavigation.ManagePrivacy:
                    tVal = "\uebA8";
                    break;

                case PrimaryNavigation.MyData:
                    tVal = "\uebb1";
                    break;

                case PrimaryNavigation.ResetReminders:
                    tVal = "\uea02";
                    break;

                case PrimaryNavigation.MyReminders:
                    tVal = "\uea8e";
                    break;

                case PrimaryNavigation.Disclaimer:
                    tVal = "\uebc5";
                    break;

                case PrimaryNavigation.Help:
                    tVal = "\uebb2";
                    break;

                case PrimaryNavigation.TermsOfUse:
                    tVal = "\uea9E";
                    break;

                case PrimaryNavigation.PrivacyPolicy:
                    tVal = "\ueb37";
                    break;

                case PrimaryNavigation.SubscriptionPlan:
                    tVal = "\ueb20";
                    break;

                case PrimaryNavigation.TrackerEntry:
                    tVal = "\uea57";
                    break;
            }

            // The returned string is one of the fixed escapes above, null or empty.
            return tVal;
        }

        /// <summary>
        /// Blank is the only value that hides its navigation option; every other value, including
        /// unmapped ones, is visible.
        /// </summary>
        public static bool GetNavigationOptionVisiblity(PrimaryNavigation pNav)
        {
            var tVal = true;
            if (pNav == PrimaryNavigation.Blank)
            {
                tVal = false;
            }

            return tVal;
        }

        /// <summary>
        /// Opens a modal page once the stored expiry day has passed. It is a no-op when no parent
        /// user is set, when no usable expiry date is stored, or when the current page is the
        /// no-data page or a login page.
        /// </summary>
        public static async Task CheckAppExpiry()
        {
            try
            {
                // The current page's view model is read before the check, so the result depends on
                // which page is showing when this is called.
                INavigationService navigationService = ViewModelLocator.Resolve<INavigationService>();
                ViewModelBase baseViewModel = navigationService.CurrentPageViewModel;
                // MinDate marks "no expiry", as stored by SetAppSettings for an unparseable date.
                // Skipping NoDataViewModel stops the expiry page from being opened again on top of
                // itself.
                if (string.IsNullOrEmpty(Settings.ParentUsername) || Settings.AppExpiryDate.Date == DateTimeUtility.MinDate.Date || baseViewModel is NoDataViewModel || baseViewModel is LoginViewModel || baseViewModel is TokenLoginViewModel || baseViewModel is TokenLoginViewModel)
                {
                    return;
                }

                // Dates are compared by day in local time. On the expiry day itself the check is
                // false; from the next calendar day on it is true.
                if (DateTime.Now.Date > Settings.AppExpiryDate.Date)
                {
                    // The page's button leads to LogoutViewModel and is modal. The image comes
                    // from the application resource dictionary; if "StopResearchImage" is missing
                    // there, the lookup throws and the catch below logs it.
                    var noRecordDataPoint = new Models.Generic.NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonLogout,
                        Heading = AppResources.StopResearchTitle,
                        PageType = typeof(LogoutViewModel),
                        Description1 = AppResources.NoDataStopResearchDescription1,
                        Description2 = AppResources.NoDataStopResearchDescription2,
                        IsModal = true,
                        Image = (ImageSource)(Xamarin.Forms.Application.Current.Resources["StopResearchImage"])
                    };

                    // The item is passed as the navigation parameter of NoDataViewModel.
                    await navigationService.NavigateToAsync<NoDataViewModel>(noRecordDataPoint);
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether in resolving the service, looking up the resource or
                // navigating, is logged and not rethrown.
                await EventLogHelper.LogEvent("AppSettingHelper - CheckAppExpiry", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
