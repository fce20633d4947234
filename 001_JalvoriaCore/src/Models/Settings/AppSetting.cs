/*
 * The app settings read at login by AppSettingHelper.SetAppSettings, which copies them into
 * Helpers.Settings. The footer options hold either a PrimaryNavigation number or the Id of one of
 * CustomLinks; the *CustomLinks menu members hold CustomLink ids separated by '|'. AppExpiryDate
 * is a date in text, parsed by the helper.
 */
using System.Collections.Generic;

namespace Jalvoria.Core.Models.Settings
{
    public class AppSetting
    {
        /// <summary>
        /// Only BasicAppInfo, LogoUrl, CustomLinks and the hide, open-in-browser and powered-by
        /// texts get starting values here. AppExpiryDate, the four footer options and both menu
        /// CustomLinks strings start null, so code that reads them before the settings are filled
        /// in must allow for null.
        /// </summary>
        public AppSetting()
        {
            // A fresh BasicAppInfo with empty Name and Description, so BasicAppInfo.Name can be
            // read on a new instance without a null check.
            BasicAppInfo = new BasicAppInfo();
            LogoUrl = string.Empty;
            CustomLinks = new List<CustomLink>();
            CustomLinksHideHtmlBlocks = string.Empty;
            CustomLinksOpenUrlsInBrowser = string.Empty;
            PoweredByText = string.Empty;
        }

        #region App

        public BasicAppInfo BasicAppInfo { get; set; }
        public string LogoUrl { get; set; }
        /// <summary>
        /// Null on a new instance, since the constructor does not set it.
        /// </summary>
        public string AppExpiryDate { get; set; }
        public bool ShowPoweredBy { get; set; }
        /// <summary>
        /// Starts empty, so a true ShowPoweredBy with no text set leaves an empty string here.
        /// </summary>
        public string PoweredByText { get; set; }
        /// <summary>
        /// An int with no unit stated in this class; it is 0 when the settings do not set it.
        /// </summary>
        public int AfterNewRecordDelay { get; set; }

        #endregion

        #region Footer menu

        /// <summary>
        /// Kept as strings because a value may be a PrimaryNavigation number or a CustomLink Id;
        /// all four start null, not empty.
        /// </summary>
        public string FooterMenuHomePage { get; set; }
        public string FooterMenuSecondOption { get; set; }
        public string FooterMenuThirdOption { get; set; }
        public string FooterMenuForthOption { get; set; }

        #endregion

        #region Burger menu

        /// <summary>
        /// Every flag of this group starts false, the bool default, and only a true value from the
        /// settings changes that.
        /// </summary>
        public bool BurgerMenuItemConditions { get; set; }
        public bool BurgerMenuItemMedicines { get; set; }
        public bool BurgerMenuItemBuildHealthRecord { get; set; }
        public bool BurgerMenuItemViewHealthRecord { get; set; }
        public bool BurgerMenuItemAppointments { get; set; }
        public bool BurgerMenuItemAllergies { get; set; }
        public bool BurgerMenuItemSideEffects { get; set; }
        public bool BurgerMenuItemSymptoms { get; set; }
        public bool BurgerMenuItemImmunisations { get; set; }
        public bool BurgerMenuItemProcedures { get; set; }
        public bool BurgerMenuItemLabTests { get; set; }
        public bool BurgerMenuItemObservations { get; set; }
        public bool BurgerMenuItemFamilyHistory { get; set; }
        public bool BurgerMenuItemPersonalInfo { get; set; }
        public bool BurgerMenuItemTimeline { get; set; }
        public bool BurgerMenuItemTrackers { get; set; }
        public bool BurgerMenuItemHealthRecord { get; set; }
        public bool BurgerMenuItemCircleOfCare { get; set; }
        public bool BurgerMenuItemInsights { get; set; }
        public bool BurgerMenuItemMyHealth { get; set; }
        public bool BurgerMenuItemCommunities { get; set; }
        public bool BurgerMenuItemLatestNews { get; set; }
        public bool BurgerMenuItemJournal { get; set; }
        public bool BurgerMenuItemMore { get; set; }
        public bool BurgerMenuItemLogout { get; set; }
        /// <summary>
        /// A value such as "a|b" names the two CustomLinks entries whose Id is a and b; it starts
        /// null, not empty.
        /// </summary>
        public string BurgerMenuItemCustomLinks { get; set; }

        #endregion

        #region More menu

        /// <summary>
        /// Each More menu flag also starts false until the settings set it.
        /// </summary>
        public bool MoreMenuItemMyProfile { get; set; }
        public bool MoreMenuItemEditProfile { get; set; }
        public bool MoreMenuItemInbox { get; set; }
        public bool MoreMenuItemFriends { get; set; }
        public bool MoreMenuItemLogout { get; set; }
        public bool MoreMenuItemChangePassword { get; set; }
        public bool MoreMenuItemEmailSettings { get; set; }
        public bool MoreMenuItemPrivacySettings { get; set; }
        public bool MoreMenuItemManagePrivacy { get; set; }
        public bool MoreMenuItemMyData { get; set; }
        public bool MoreMenuItemResetReminders { get; set; }
        public bool MoreMenuItemMyReminders { get; set; }
        public bool MoreMenuItemSubscriptionPlan { get; set; }
        public bool MoreMenuItemLatestNews { get; set; }
        public bool MoreMenuItemTermsOfUse { get; set; }
        public bool MoreMenuItemPrivacyPolicy { get; set; }
        public bool MoreMenuItemDisclaimer { get; set; }
        public bool MoreMenuItemHelp { get; set; }
        /// <summary>
        /// Same '|' format as BurgerMenuItemCustomLinks, and likewise null until set.
        /// </summary>
        public string MoreMenuItemCustomLinks { get; set; }

        #endregion

        #region Custom links

        /// <summary>
        /// Starts as an empty list, so on a new instance the ids in the menu and footer members can
        /// be looked up in it without a null check.
        /// </summary>
        public List<CustomLink> CustomLinks { get; set; }
        public bool CustomLinksShowHeader { get; set; }
        /// <summary>
        /// Both of these strings start empty rather than null.
        /// </summary>
        public string CustomLinksHideHtmlBlocks { get; set; }
        public string CustomLinksOpenUrlsInBrowser { get; set; }

        #endregion

        #region Trackers and devices

        /// <summary>
        /// The tracker and device options all start false.
        /// </summary>
        public bool AddTrackersOption { get; set; }
        public bool EnableTrackersReminderOption { get; set; }
        public bool AddDevicesOption { get; set; }
        public bool HideTrackersSearch { get; set; }
        public bool TrackersWideViewAsDefault { get; set; }

        #endregion
    }
}
