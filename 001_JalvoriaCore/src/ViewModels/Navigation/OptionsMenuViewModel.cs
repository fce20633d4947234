/*
 * Builds the side menu once from user settings and turns taps on its entries into navigation. The
 * constructor calls GetMenu, which reads one flag per built-in entry plus a semicolon-separated
 * list of custom links and returns a CustomMenu. The view binds to Menu and sends taps through
 * ViewCommand. NavigateToView first closes the modal menu through CloseView, then routes the item
 * by its Parameter and page type. Both methods share the base class IsClicked flag, which makes a
 * tap that arrives while a close or navigation is running return without doing anything.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.HealthRecord;
using Jalvoria.Core.Resx;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Navigation
{
    /// <summary>
    /// View model for the options menu shown as a modal page. Its entries are fixed when it is
    /// constructed, so a later settings change appears only if Menu is assigned again.
    /// </summary>
    public class OptionsMenuViewModel : ViewModelBase
    {
        private CustomMenu _menu;
        /// <summary>
        /// Setting Menu raises change notification so a bound view can rebuild its list. The
        /// constructor writes the backing field directly, so no notification fires before the view
        /// binds.
        /// </summary>
        public CustomMenu Menu
        {
            get { return _menu; }
            set
            {
                _menu = value;
                RaisePropertyChanged(() => Menu);
            }
        }
        /// <summary>
        /// Each read of this property returns a new Command. Its parameter is the tapped
        /// CustomMenuItem.
        /// </summary>
        public ICommand ViewCommand
        {
            get
            {
                return new Command<CustomMenuItem>(async (item) => await NavigateToView(item));
            }
        }
        /// <summary>
        /// The command parameter is ignored, and any invocation just dismisses the menu.
        /// </summary>
        public ICommand CloseViewCommand
        {
            get
            {
                return new Command(async (item) => await CloseView());
            }
        }
        /// <summary>
        /// The menu is built here rather than in InitializeAsync, so it exists before the page
        /// binds but reflects settings as they were at construction time.
        /// </summary>
        public OptionsMenuViewModel()
        {
            _menu = GetMenu();
        }


        /// <summary>
        /// Adds nothing to the base initialization, because the menu content already comes from the
        /// constructor.
        /// </summary>
        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {            
            await base.InitializeAsync(navigationData);
        }
        /// <summary>
        /// Routes a tapped item in one of three ways. A non-null Parameter other than the logout
        /// constant is treated as a URL string and opened in CustomLinksViewModel. Otherwise the
        /// item's page type is pushed normally when its configured open state is NonModal, and
        /// shown modally in every other case. Exceptions are logged and not rethrown.
        /// </summary>
        private async System.Threading.Tasks.Task NavigateToView(CustomMenuItem item)
        {
            try
            {
                // A null command parameter leads to no action.
                if (item != null)
                {
                    // Ignores taps that arrive while another navigation or close is running.
                    if (IsClicked)
                    {
                        return;
                    }
                    // Disabled entries stay in the list but do nothing when tapped.
                    if(!item.IsEnabled)
                    {
                        return;
                    }

                    // The menu is dismissed before IsClicked is set, because CloseView skips its
                    // work when IsClicked is already true.
                    await CloseView();
                    IsClicked = true;                    
                    // Only custom-link entries carry a URL as Parameter. The logout entry carries
                    // Consts.Logout and the built-in entries carry null, so both fall through to
                    // page-type navigation.
                    if (item.Parameter != null && item.Parameter.ToString() != Jalvoria.Core.Helpers.Consts.Logout)
                    {
                        string url = (string)item.Parameter;
                        // Relative site pages are made absolute. A Parameter of
                        // "Contentpage.aspx?id=7" becomes GlobalSetting.WebsiteUrl followed by
                        // that text, while a URL without that substring is passed on unchanged.
                        if (url.Contains("Contentpage.aspx"))
                        {
                            url = GlobalSetting.WebsiteUrl + url;
                        }
                        // Opens the link view with the URL as navigation data and true as the
                        // second argument. The partner homepage passes false here for its own
                        // links.
                        await NavigationService.NavigateToAsync<CustomLinksViewModel>(url, true);

                    }
                    else if(AppSettingHelper.GetNavigationPageState(item.PageType) == PrimaryNavigationOpenState.NonModal)
                    {
                        // Passes the item's Parameter and IsLanding flag along with the page type.
                        await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter, item.IsLanding);
                    }
                    else
                    {                        
                        // Modal navigation passes only the page type, so Parameter and IsLanding
                        // are not used on this path.
                        await NavigationService.NavigateToModalByType(item.PageType);
                    }
                    // Lets taps through again once the navigation call has returned.
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {

                // Failures in closing or navigating are logged with Error severity and not
                // rethrown.
                await EventLogHelper.LogEvent("OptionsMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Removes the modal menu page and holds IsClicked for the duration, so overlapping close
        /// or navigate calls are ignored. When IsClicked is already set, the call does nothing.
        /// Errors are logged.
        /// </summary>
        private async System.Threading.Tasks.Task CloseView()
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await NavigationService.RemoveModalAsync();
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {

                await EventLogHelper.LogEvent("OptionsMenuViewModel - CloseView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Assembles the entries in a fixed order: custom links first, then each built-in page
        /// whose Settings flag is on, with Logout and More last. Built-in entries take their title
        /// and page from AppSettingHelper for their PrimaryNavigation value. Most also take their
        /// icon and enabled state from it. With every flag off and no custom links, the menu is
        /// empty.
        /// </summary>
        private CustomMenu GetMenu()
        {
            List<CustomMenuItem> data = new List<CustomMenuItem>();

            // Custom links are skipped entirely when the setting is null or empty.
            if (!string.IsNullOrEmpty(Settings.BurgerMenuCustomLinks) && Helpers.Settings.BurgerMenuCustomLinks.Length > 0)
            {
                // Entries are separated by ';' and the fields of each entry by '|', in the order
                // name, url, icon. For example, "Help|Contentpage.aspx?id=7|info;Broken|x" gives
                // two entries. The first has three fields and becomes a menu item, while the
                // second has two and is skipped.
                string[] items = Settings.BurgerMenuCustomLinks.Split(';');
                foreach (var item in items)
                {
                    string[] app = item.Split('|');
                    // Entries with fewer than three fields are skipped, including the empty entry
                    // left by a trailing ';'. Fields beyond the third are ignored.
                    if (app.Length < 3)
                    {
                        continue;
                    }
                    string name = app[0];
                    string url = app[1];
                    string icon = app[2];
                    // Every custom link uses the CustomLink page and is always enabled. Its url
                    // becomes the Parameter that NavigateToView opens in the link view.
                    data.Add(new CustomMenuItem(name, JalvoriaIconsFontStatic.GetIcon(icon), AppSettingHelper.GetNavigationPage(PrimaryNavigation.CustomLink), true, false, false, url, isEnabled: true));
                }
            }
             
            // Each built-in entry below follows the same pattern. A Settings flag controls whether
            // it appears, and AppSettingHelper supplies its title, icon and page and, for most
            // entries, whether it can be tapped.
            if (Settings.BurgerMenuItemBuildHealthRecord)
            {
                //Build health
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.BuildHealthRecord),
                                  AppSettingHelper.GetNavigationIcon(PrimaryNavigation.BuildHealthRecord),
                                AppSettingHelper.GetNavigationPage(PrimaryNavigation.BuildHealthRecord),
                                true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.BuildHealthRecord)));
            }
            // This entry differs from most others only in passing true as the second boolean
            // constructor argument, as the personal info entry also does.
            if (Settings.BurgerMenuItemViewHealthRecord)
            {
                //View health
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.ViewHealthRecord),
                  AppSettingHelper.GetNavigationIcon(PrimaryNavigation.ViewHealthRecord),
                AppSettingHelper.GetNavigationPage(PrimaryNavigation.ViewHealthRecord),
                true, true, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.ViewHealthRecord)));
            }
            if (Settings.BurgerMenuItemConditions)
            {
                // Conditions
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Conditions),
                 AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Conditions),
                AppSettingHelper.GetNavigationPage(PrimaryNavigation.Conditions),
                true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Conditions)));
            }
            if (Settings.BurgerMenuItemMedicines)
            {
                // Medicines
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Medicines),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Medicines),
                                             AppSettingHelper.GetNavigationPage(PrimaryNavigation.Medicines),
                                             true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Medicines)));
            }
            if (Settings.BurgerMenuItemAppointments)
            {
                //Appointments
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Appointments),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Appointments),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Appointments),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Appointments)));
            }
            if (Settings.BurgerMenuItemAllergies)
            {
                //Allergies
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Allergies),
                                                AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Allergies),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Allergies),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Allergies)));
            }
            if (Settings.BurgerMenuItemSideEffects)
            {
                //Side effects
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.SideEffects),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.SideEffects),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.SideEffects),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.SideEffects)));
            }
            if (Settings.BurgerMenuItemSymptoms)
            {
                //Symptoms
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Symptoms),
                                            AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Symptoms),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Symptoms),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Symptoms)));
            }
            if (Settings.BurgerMenuItemImmunisations)
            {
                //Immunisations
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Immunisations),
                              AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Immunisations),
                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Immunisations),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Immunisations)));
            }
            if (Settings.BurgerMenuItemProcedures)
            {

                //Procedures
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Procedures),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Procedures),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Procedures),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Procedures)));
            }
            if (Settings.BurgerMenuItemLabTests)
            {
                //Lab test
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.LabTests),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.LabTests),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.LabTests),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.LabTests)));
            }
            if (Settings.BurgerMenuItemObservations)
            {
                //Observations
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Observations),
                              AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Observations),
                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Observations),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Observations)));
            }
            if (Settings.BurgerMenuItemFamilyHistory)
            {
                //Family History
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.FamilyHistory),
                                                AppSettingHelper.GetNavigationIcon(PrimaryNavigation.FamilyHistory),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.FamilyHistory),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.FamilyHistory)));
            }
            if (Settings.BurgerMenuItemPersonalInfo)
            {
                //Personal Info
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.PersonalInfo),
                                                AppSettingHelper.GetNavigationIcon(PrimaryNavigation.PersonalInfo),                        
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.PersonalInfo),
                                            true, true, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.PersonalInfo)));
            }
            if (Settings.BurgerMenuItemTimeline)
            {
                //Timeline
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Timeline),
                                                AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Timeline),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Timeline),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Timeline)));

            }
            // This entry uses a literal glyph string for its icon instead of the AppSettingHelper
            // icon lookup.
            if (Settings.BurgerMenuItemTrackers)
            {
                //Trackers
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Trackers),
                                                "\uEA57",
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Trackers),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Trackers)));

            }
            if (Settings.BurgerMenuItemHealthRecord)
            {
                //Health Record
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.HealthRecord),
                                                AppSettingHelper.GetNavigationIcon(PrimaryNavigation.HealthRecord),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.HealthRecord),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.HealthRecord)));
            }
            if (Settings.BurgerMenuItemCircleOfCare)
            {
                //Circle of care
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.CircleOfCare),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.CircleOfCare),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.CircleOfCare),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.CircleOfCare)));
            }
            if (Settings.BurgerMenuItemInsights)
            {
                //Insights
                bool isEnabled = false;
                // The insights entry is enabled when either the insights page or the my-health
                // page is enabled. It is disabled only when both are off.
                bool isInsightsEnabled = AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Insights);
                bool isMyHealthEnabled = AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.MyHealth);
                if (isInsightsEnabled || isMyHealthEnabled)
                {
                    isEnabled = true;
                }
                else if (isInsightsEnabled == false && isMyHealthEnabled == false)
                {
                    isEnabled = false;
                }

                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Insights),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Insights),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Insights),
                                            true, false, false, null, isEnabled: isEnabled));
            }

            
            if (Settings.BurgerMenuItemCommunities)
            {
                //Communities
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Communities),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Communities),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Communities),
                                            true, false, false, null, isEnabled: AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Communities)));
            }
            // The news entry, like journal, logout and more, is always enabled and does not
            // consult the page-enabled configuration.
            if (Settings.BurgerMenuItemLatestNews)
            {
                //News
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.LatestNews),
                            AppSettingHelper.GetNavigationIcon(PrimaryNavigation.LatestNews),
                          AppSettingHelper.GetNavigationPage(PrimaryNavigation.LatestNews),
                                          true, false, false, null, isEnabled: true));
            }
            if (Settings.BurgerMenuItemJournal)
            {
                //Journal
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Journal),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Journal),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Journal),
                                            true, false, false, null, isEnabled: true));
            }
            //Logout
            if (Settings.BurgerMenuItemLogout)
            {
                // Logout carries Consts.Logout as its Parameter, which NavigateToView recognises
                // so that it skips the URL path and navigates by page type instead.
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.Logout),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.Logout),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.Logout),
                                            true, false, false, Jalvoria.Core.Helpers.Consts.Logout, isEnabled: true));
            }
            //More
            if (Settings.BurgerMenuItemMore)
            {
                // Added after every other entry, so when present it ends the list.
                data.Add(new CustomMenuItem(AppSettingHelper.GetNavigationTitle(PrimaryNavigation.MorePage),
                                               AppSettingHelper.GetNavigationIcon(PrimaryNavigation.MorePage),
                                            AppSettingHelper.GetNavigationPage(PrimaryNavigation.MorePage),
                                            true, false, false, null, isEnabled: true));
            }

            // The menu title comes from the localized resource string NavigationStringMore.
            return new CustomMenu(AppResources.NavigationStringMore, data);
        }

    }
}
