/*
 * Drives a tabbed health-panel screen whose tabs are web pages. InitializeAsync takes a panel id,
 * either inside a TodayNavigationArgs or as a plain string. It builds the recent, goal and
 * all-time URLs and the number of tabs to show, then fetches the panel's name from
 * IMyHealthService. The web views report their navigations through the commands, and Navigating
 * intercepts some URLs: a no-data marker swaps the modal for a NoDataViewModel page, and tracker
 * entry pages become native TrackerEntryViewModel modals. IsClicked is shared across these calls
 * so that web navigations are cancelled while such a modal is opening.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.ViewModels.Base;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    using Jalvoria.Core.Models.Generic;
    using Jalvoria.Core.Services.Users;
    using Jalvoria.Core.Services.HealthRecord;
    using Jalvoria.Core.ViewModels.Trackers;
    using Jalvoria.Core.ViewModels.Users;
    using Jalvoria.Core.ViewModels.Utility;
    using Jalvoria.Core.Resx;
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    public class MyHealthTabbedViewModel : ViewModelBase
    {
        /// <summary>
        /// Used only by InitializeAsync, to look up the panel's display name once the URLs are
        /// built.
        /// </summary>
        private IMyHealthService _myHealthService;
        /// <summary>
        /// Set only when the navigation data is a TodayNavigationArgs; for string or other data it
        /// keeps whatever value it already had.
        /// </summary>
        private TodayNavigationArgs _todayNavArgs;

        string _panelName = string.Empty;
        /// <summary>
        /// Filled from the panel model returned by the service; stays empty when no panel id
        /// arrives.
        /// </summary>
        public string PanelName
        {
            get { return _panelName; }
            set { _panelName = value; RaisePropertyChanged(() => PanelName); }
        }

        string _recentSource = string.Empty;
        /// <summary>
        /// Bound source of the first tab. InitializeAsync copies RecentUrl into it as its last
        /// step, so the view sees one change, carrying the final URL and query string.
        /// </summary>
        public string RecentSource
        {
            get { return _recentSource; }
            set { _recentSource = value; RaisePropertyChanged(() => RecentSource); }
        }

        string _allTimeSource = string.Empty;
        public string AllTimeSource
        {
            get { return _allTimeSource; }
            set { _allTimeSource = value; RaisePropertyChanged(() => AllTimeSource); }
        }

        string _goalSource = string.Empty;
        public string GoalSource
        {
            get { return _goalSource; }
            set { _goalSource = value; RaisePropertyChanged(() => GoalSource); }
        }

        /// <summary>
        /// Starts at 1. InitializeAsync sets 1, 2 or 3 according to the panel id, and leaves the
        /// current value alone when the id is empty or matches the branch that sets nothing.
        /// </summary>
        int _tabsLimit = 1;
        public int TabsLimit
        {
            get { return _tabsLimit; }
            set { _tabsLimit = value; RaisePropertyChanged(() => TabsLimit); }
        }

        /// <summary>
        /// RecentUrl, AllTimeUrl and GoalUrl raise no change notification; the view gets the recent
        /// URL only through RecentSource.
        /// </summary>
        string _recentUrl = string.Empty;
        public string RecentUrl
        {
            get { return _recentUrl; }
            set { _recentUrl = value; }
        }

        string _allTimeUrl = string.Empty;
        public string AllTimeUrl
        {
            get { return _allTimeUrl; }
            set { _allTimeUrl = value; }
        }

        /// <summary>
        /// Holds the base page until InitializeAsync reassigns it and appends the panel query.
        /// </summary>
        string _goalUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealth.aspx";
        public string GoalUrl
        {
            get { return _goalUrl; }
            set { _goalUrl = value; }
        }

        /// <summary>
        /// Exposes the arguments received in InitializeAsync; nothing else in this class reads them
        /// back.
        /// </summary>
        public TodayNavigationArgs TodayNavArgs
        {
            get { return _todayNavArgs; }
            set { _todayNavArgs = value; }
        }

        public MyHealthTabbedViewModel(IMyHealthService myHealthService)
        {
            _myHealthService = myHealthService;
        }

        /// <summary>
        /// Each get builds a new Command. This one calls the same Navigating handler as
        /// NavigatingCommand, so both share the IsClicked guard.
        /// </summary>
        public ICommand CurrentPageChangedCommand
        {
            get { return new Command<WebNavigatingEventArgs>(async p => await Navigating(p)); }
        }

        public ICommand NavigatingCommand
        {
            get { return new Command<WebNavigatingEventArgs>(async p => await Navigating(p)); }
        }

        public ICommand NavigatedCommand
        {
            // Forwards the web view's navigated event to Navigated, which clears IsBusy and sets
            // IsLoaded.
            get { return new Command<WebNavigatedEventArgs>(async p => await Navigated(p)); }
        }

        /// <summary>
        /// Builds every tab URL from GlobalSetting.WebsiteUrl and the panel id, sets TabsLimit,
        /// loads the panel name, and only then runs the base initialization.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            // Reset to the base page on every call, so a second call doesn't append a second query
            // string to the recent and goal URLs.
            RecentUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealth.aspx";
            GoalUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealth.aspx";
            string panelId = string.Empty;

            // Any other navigation data, null included, leaves panelId empty; then no query is
            // added and RecentSource gets the bare base page.
            if (navigationData is TodayNavigationArgs)
            {
                TodayNavArgs = (TodayNavigationArgs)navigationData;
                panelId = TodayNavArgs.Id;
            }
            else if (navigationData is string)
            {
                panelId = (string)navigationData;
            }

            //For goal panel
            if (!string.IsNullOrWhiteSpace(panelId))
            {
                // Example: with the Weight id, RecentUrl becomes WebsiteUrl +
                // "/Mobile/MyHealth.aspx?HealthPanelId=F1ED36A6-A291-403A-8FF5-9914624D2116", and
                // GoalUrl is the same with "&Goal=True" added.
                RecentUrl = RecentUrl + "?HealthPanelId=" + panelId;
                GoalUrl = GoalUrl + "?HealthPanelId=" + panelId + "&Goal=True";

                // Ids are compared with ==, an exact, case-sensitive match. A lowercase or braced
                // id falls through to the final else and gets a single tab.
                if (panelId == "50BC437C-DAB6-42A3-A222-B59195365937") //symptoms
                {
                    TabsLimit = 1;
                }
                else if (panelId == "87CF7853-B0AA-49C1-A78D-7B2C521C3F41") //Calories
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/CaloriesTrends.aspx";
                    // Panels with a trends page get three tabs; AllTimeUrl points at that panel's
                    // trends page.
                    TabsLimit = 3;
                }
                else if (panelId == "A19B68EC-BA55-4E82-88A1-F46632A0F34C") //Excercise
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/ActivityTrends.aspx";
                    TabsLimit = 3;
                }
                else if (panelId == "1525F502-437A-4A3E-B278-C818831ED2B6") //Nutrition
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/NutritionTrends.aspx";
                    TabsLimit = 3;
                }
                else if (panelId == "F1ED36A6-A291-403A-8FF5-9914624D2116") //Weight
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/WeightTrends.aspx";
                    TabsLimit = 3;
                }
                else if (panelId == "17F4A75B-3E3A-4DCD-8740-B461053CDE6C") //SleepTrends
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/SleepTrends.aspx";
                    TabsLimit = 3;
                }
                else if (panelId == "07EFACFE-E246-460C-9C40-A7012E56B0A1") //Period/ MyCycleTrends
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/MyCycleTrends.aspx";
                    // This panel gets two tabs rather than three, as does the quality-of-life
                    // panel below.
                    TabsLimit = 2;
                }
                else if (panelId == "839703C8-28EA-4924-9472-E0CBB9225862") //Condition
                {

                }
                else if (panelId == "E1918208-110B-474E-BD1B-52319FA68CC5") //Blood Pressure/ Blood pressurre entries
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/BloodPressureTrends.aspx";
                    TabsLimit = 3;
                }
                else if (panelId == "4994FC58-8F2C-4FA4-9898-D1D40E62321B") // Quality of life
                {
                    AllTimeUrl = GlobalSetting.WebsiteUrl + "/Mobile/Trends/QOLTrends.aspx";
                    TabsLimit = 2;
                }
                else
                {
                    // Unknown ids show only the first tab and leave AllTimeUrl unchanged.
                    TabsLimit = 1;
                }

                // Awaited only when a panel id is present. The model's Name is the only value
                // taken from it.
                Models.HealthPanels.HealthPanel panelModel = await _myHealthService.GetHealthPanel(panelId);
                PanelName = panelModel.Name;
            }

            // Done outside the id check, so RecentSource is set whether or not a panel id was
            // given.
            RecentSource = RecentUrl;

            // The base initialization runs last, after every property above has been set.
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Decides whether the web view may load a URL. It cancels the load and opens a native page
        /// instead for no-data URLs and tracker entry pages, and lets every other URL through.
        /// </summary>
        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While a modal opened below is still being awaited, IsClicked is true, so each
                // further web navigation is cancelled and returns before IsBusy is touched.
                if (IsClicked == true)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Checked before the entry-page paths, so a URL carrying DataFound=0 takes this
                // branch even if it also names an entry page. This test is case-sensitive.
                if (param.Url.Contains("DataFound=0"))
                {
                    // If no known panel id appears in the URL, no branch matches and the item is
                    // sent to NoDataViewModel with its default values.
                    NoRecordDataItem noRecordDataItem = new NoRecordDataItem();

                    // The panel is found by searching the whole URL for its id, in the order of
                    // these branches; the first id found wins.
                    if (param.Url.Contains("E1918208-110B-474E-BD1B-52319FA68CC5")) //Blood Pressure/ Blood pressurre entries
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringBloodPressure;
                        noRecordDataItem.Icon = "\U0000EA9D";
                        // This default target stays when the URL contains neither Add nor Update;
                        // in that case no button caption or IsAddButton value is set.
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringBloodPressurePanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "E1918208-110B-474E-BD1B-52319FA68CC5";

                        // Add is tested first, so a URL containing both words gets the add button.
                        // Both tests are case-sensitive and match anywhere in the URL.
                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonAddBloodPressureTracker;
                            // The add case opens the tracker list instead of the entry page.
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonUpdateBloodPressureTracker;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("1525F502-437A-4A3E-B278-C818831ED2B6")) //Nutrition
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringNutrition;
                        noRecordDataItem.Icon = "\U0000EAA8";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringNutritionPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "1525F502-437A-4A3E-B278-C818831ED2B6";
                        
                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonAddNutritionTracker;
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonUpdateNutritionTracker;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("A19B68EC-BA55-4E82-88A1-F46632A0F34C")) //Excercise
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringActivity;
                        noRecordDataItem.Icon = "\U0000EA87";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringActivityPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "A19B68EC-BA55-4E82-88A1-F46632A0F34C";

                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            // Both cases of this panel use the same browse caption; only
                            // IsAddButton and PageType differ.
                            noRecordDataItem.ButtonCaption = AppResources.ButtonBrowseExcerciseTrackers;
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if(param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonBrowseExcerciseTrackers;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("07EFACFE-E246-460C-9C40-A7012E56B0A1")) //Period
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringPeriod;
                        noRecordDataItem.Icon = "\U0000EAA5";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringPeriodPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "07EFACFE-E246-460C-9C40-A7012E56B0A1";

                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonAddPeriodTracker;
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if(param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonUpdatePeriodTracker;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("4994FC58-8F2C-4FA4-9898-D1D40E62321B")) //Quality Of Life
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringQualityOfLife;
                        noRecordDataItem.Icon = "\U0000EA9C";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringQOLPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "4994FC58-8F2C-4FA4-9898-D1D40E62321B";

                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonAddQOLTracker;
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonUpdateQOLTracker;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("17F4A75B-3E3A-4DCD-8740-B461053CDE6C")) //Sleep
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringSleep;
                        noRecordDataItem.Icon = "\U0000EA49";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringSleepPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "17F4A75B-3E3A-4DCD-8740-B461053CDE6C";
                        
                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonAddSleepTracker;
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonUpdateSleepTracker;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("F1ED36A6-A291-403A-8FF5-9914624D2116")) //Weight
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringWeight;
                        noRecordDataItem.Icon = "\U0000EAB9";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringWeightPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "F1ED36A6-A291-403A-8FF5-9914624D2116";

                        if (param.Url.Contains("Add"))
                        {
                            noRecordDataItem.IsAddButton = true;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonAddWeightTracker;
                            noRecordDataItem.PageType = typeof(TrackerViewModel);
                        }
                        else if (param.Url.Contains("Update"))
                        {
                            noRecordDataItem.IsAddButton = false;
                            noRecordDataItem.ButtonCaption = AppResources.ButtonUpdateWeightTracker;
                            noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        }
                    }
                    else if (param.Url.Contains("87CF7853-B0AA-49C1-A78D-7B2C521C3F41")) //Calories
                    {
                        noRecordDataItem.PageTitle = AppResources.NavigationStringMyHealth;
                        noRecordDataItem.Heading = AppResources.NavigationStringCalories;
                        noRecordDataItem.Icon = "\U0000EBC7";
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                        noRecordDataItem.Description1 = AppResources.NoDataViewStringCaloriesPanelDescription1;
                        noRecordDataItem.Description2 = string.Empty;
                        noRecordDataItem.HealthPanelId = "87CF7853-B0AA-49C1-A78D-7B2C521C3F41";
                        
                        //Only has UPDATE
                        noRecordDataItem.IsAddButton = false;
                        // The caption and target are set whether or not the URL contains Add or
                        // Update.
                        noRecordDataItem.ButtonCaption = AppResources.ButtonUpdateCaloriesTracker;
                        noRecordDataItem.PageType = typeof(TrackerEntryViewModel);
                    }

                    // Cancelling stops the web view from loading the no-data URL, since a native
                    // page replaces it.
                    param.Cancel = true;
                    // The panel is a modal: its no-data page opens in the app's pages, where its button's screens open too.
                    await NavigationService.RemoveModalAsync();
                    // The item built above becomes the navigation parameter of the no-data page.
                    await NavigationService.NavigateToAsync<NoDataViewModel>(noRecordDataItem);
                }
                else if (param.Url.ToLower().Contains("Pages/AllergyTrackerEntry.aspx".ToLower())) //Allergy
                {
                    param.Cancel = true;
                    // Each entry page maps to a fixed id string passed to TrackerEntryViewModel: 1
                    // here, then 4, 5, 3 and 2 in the branches below.
                    string id = "1";
                    // Set before the modal opens and cleared only after the await returns.
                    // Navigations raised in between are cancelled by the guard at the top.
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(id);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/ConditionTrackerEntry.aspx".ToLower())) //Condition
                {
                    param.Cancel = true;
                    string id = "4";
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(id);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/TreatmentTrackerEntry.aspx".ToLower())) //Treatment
                {
                    param.Cancel = true;
                    string id = "5";
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(id);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/SideEffectTrackerEntry.aspx".ToLower())) //Side Effects
                {
                    param.Cancel = true;
                    string id = "3";
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(id);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("Pages/SymptomTrackerEntry.aspx".ToLower())) //Symptoms
                {
                    param.Cancel = true;
                    string id = "2";
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(id);
                    IsClicked = false;
                }

                // Reached after every branch, including URLs that match nothing and load normally.
                // An exception jumps to the catch, which only logs it.
                IsBusy = false;
            }
            catch (Exception e)
            {
                // Exceptions are logged and not rethrown, so the command's async lambda never
                // faults.
                await EventLogHelper.LogEvent("MyHealthTabbedViewModel - Navigating", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Called once the web view finishes a navigation; it clears the busy flag and marks the
        /// page loaded, logging any exception.
        /// </summary>
        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("MyHealthTabbedViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
