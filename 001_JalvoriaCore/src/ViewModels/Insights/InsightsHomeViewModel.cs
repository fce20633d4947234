/*
 * Builds the insights home menu and routes menu taps to other screens. The constructor fills
 * MoreMenu from the navigation pages enabled in app settings and flags the last entry.
 * NavigateToView opens the chosen entry's page, either modally or pushed, guarded by IsClicked.
 * The cookie loading address gets a fresh GUID query value per instance. Once a web navigation
 * finishes, Navigated opens MyHealthTimelineViewModel and marks this view model loaded.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trends;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Insights
{
    public class InsightsHomeViewModel : ViewModelBase
    {
        #region Properties

        private List<CustomMenuItem> _moreMenu;

        /// <summary>
        /// Cookie Loading Url
        /// </summary>
        private string _cookiesLoadingUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();

        /// <summary>
        /// Cookie Loading Resource
        /// </summary>
        private string _cookiesLoadingSource = string.Empty;
        
        /// <summary>
        /// Cookie Loading Source
        /// </summary>
        public string CookiesLoadingSource
        {
            get { return _cookiesLoadingSource; }
            set
            {
                _cookiesLoadingSource = value;
                // Raises a change notification so a bound web view sees each new source.
                RaisePropertyChanged(() => CookiesLoadingSource);
            }
        }

        /// <summary>
        /// More Menu List
        /// </summary>
        public List<CustomMenuItem> MoreMenu
        {
            get { return _moreMenu; }
            set
            {
                _moreMenu = value;
                RaisePropertyChanged(() => MoreMenu);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Navigating Event
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            }
        }

        /// <summary>
        /// Navigated Event
        /// </summary>
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            }
        }

        /// <summary>
        /// Navigate to specific insight
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                // A new Command is created on each read. The tapped menu item arrives as its
                // parameter.
                return new Command<CustomMenuItem>(async (item) => await NavigateToView(item));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public InsightsHomeViewModel()
        {
            // MoreMenu is filled only here, so the enabled entries are fixed when the instance is
            // created.
            FillMoreMenu();
        }

        /// <summary>
        /// Component Initializer
        /// </summary>
        /// <param name="navigationData"></param>
        /// <returns></returns>
        public async override Task InitializeAsync(object navigationData)
        {
        }

        /// <summary>
        /// Fill More Menu List
        /// </summary>
        private void FillMoreMenu()
        {
            // Show loading
            IsBusy = true;
            // Entries are added only for enabled features, in a fixed order: condition insights
            // with Index 1, then my health with Index 2.
            List<CustomMenuItem> collections = new List<CustomMenuItem>();

            //Get Enabled Features from server
            if (AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Insights))
            {
                // The condition insights entry pushes InsightsMenuViewModel.
                collections.Add(new CustomMenuItem { Name = AppResources.InsightsHomeViewConditionInsights, PageType = typeof(InsightsMenuViewModel), IsModal = false, Image = "insights_conditions.png", Index = 1, Description = AppResources.InsightsHomeViewConditionInsightsDescription });
            }
            if (AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.MyHealth))
            {
                // The my health entry pushes DashboardViewModel.
                collections.Add(new CustomMenuItem { Name = AppResources.InsightsHomeViewMyHealthInsights, PageType = typeof(ViewModels.Dashboard.DashboardViewModel), IsModal = false, Index = 2, Image = "insights_health.png", Description = AppResources.InsightsHomeViewMyHealthInsightsDes });
            }
            // Example: with only my health enabled, that single entry gets IsLastItem. An empty
            // list flags nothing.
            if (collections.Count > 0) { collections[collections.Count - 1].IsLastItem = true; }
            // The whole list is assigned at once, so a single change notification is raised.
            MoreMenu = collections;

            IsBusy = false;
        }

        /// <summary>
        /// Navigating Event
        /// </summary>
        /// <param name="param">Parameter.</param>
        /// <returns></returns>
        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // Show loading
                IsBusy = true;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InsightsHomeViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            // Every web navigation start resets the tap guard.
            IsClicked = false;
        }

        /// <summary>
        /// Navigated Event
        /// </summary>
        /// <param name="param">Parameter.</param>
        /// <returns></returns>
        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Every completed web navigation pushes MyHealthTimelineViewModel, with true as
                // the second argument.
                await NavigationService.NavigateToAsyncByType(typeof(ViewModels.Dashboard.MyHealthTimelineViewModel),true);

                // Hide loading
                IsBusy = false;
                // IsLoaded is set only after that navigation call returns. A failure is logged and
                // leaves it unchanged.
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("InsightsHomeViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Navigate to listing page
        /// </summary>
        /// <returns></returns>
        private async Task NavigateToListing()
        {
            IsBusy = true;
            // If there is a previous page and it is not a TrackerViewModel, the method waits 500
            // ms before removing the current page. Otherwise the current page is removed at once.
            var prev = NavigationService.PreviousPageViewModel;
            if (prev != null)
            {
                if (!(prev is ViewModels.Trackers.TrackerViewModel))
                {
                    await System.Threading.Tasks.Task.Delay(500);
                }
            }
            
            await NavigationService.RemoveCurrentFromBackStackAsync();
            IsBusy = false;
        }
        /// <summary>
        /// Navigate To View
        /// </summary>
        /// <returns></returns>
        public async Task NavigateToView(CustomMenuItem item)
        {
            IsBusy = true;
            // Check if user clicked
            if (IsClicked) { return; }
            // Blocks a second tap until this navigation completes.
            IsClicked = true;

            // Go to new page
            if (item.Parameter == null || !(item.Parameter is string))
            {
                // Only a null or non-string Parameter leads to navigation. IsModal chooses between
                // a modal and a pushed page, and Parameter is forwarded as navigation data.
                if (item.IsModal)
                {
                    await NavigationService.NavigateToModalByType(item.PageType, item.Parameter);
                }
                else
                {
                    await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter);
                }
            }
            // Both flags are cleared after the navigation call returns.
            IsClicked = false;
            IsBusy = false;
        }
        #endregion
    }
}
