/*
 * Hosts the lab test list web page and intercepts certain links from it. LabTestsListViewSource is
 * what the web view is bound to, and Navigated marks the page as loaded once a source is set.
 * Navigating cancels web navigation to the entry page or the manage page and opens the matching
 * app screen instead: the lab test entry modal with the LabTestId query value, or the category
 * menu. CheckLabTestExist sends the user to a NoDataViewModel prompt when they have no lab tests
 * yet. Reload clears IsLoaded.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.LabTests
{
    public class LabTestViewModel : ViewModelBase
    {
        #region Properties

        private ILabTestService _labTestService;

        /// <summary>
        /// Lab Test Url
        /// </summary>
        public string _labTestsListViewUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/LabTestsList.aspx";

        /// <summary>
        /// Source to web view
        /// </summary>
        public string _labTestsListViewSource = string.Empty;

        /// <summary>
        /// Lab Test Url
        /// </summary>
        public string LabTestsListViewUrl { get { return _labTestsListViewUrl; } set { _labTestsListViewUrl = value; } }

        /// <summary>
        /// Source to web view
        /// </summary>
        public string LabTestsListViewSource
        {
            get { return _labTestsListViewSource; }
            set
            {
                // Unlike LabTestsListViewUrl, this setter raises a change notification, so a bound
                // web view sees each new source.
                _labTestsListViewSource = value;
                RaisePropertyChanged(() => LabTestsListViewSource);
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
                // A new Command is created on each read. It forwards the web view's event
                // arguments to Navigating.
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
        /// Navigated Event
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // IsLoaded is set only when a source has been assigned, so a navigation that ends
                // before then does not count as a load. IsBusy is cleared either way.
                if (!string.IsNullOrWhiteSpace(LabTestsListViewSource)) { IsLoaded = true; }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LabTestViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Navigating Event
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While an app navigation started here is in progress, every further web
                // navigation is cancelled.
                if (IsClicked) { param.Cancel = true; return; }

                // Show loading
                IsBusy = true;

                // mobile Tracker LabTestEntry.aspx
                if (param.Url.Contains("/Mobile/Tracker/LabTestEntry.aspx"))
                {
                    // The LabTestId query value is read from the link and passed as navigation
                    // data to the entry modal.
                    string trackNo = GenericHelper.GetQueryStringParam(param.Url, "LabTestId");
                    // Cancel must be set before the first await. The handler runs synchronously
                    // only up to that point, and the web view checks Cancel once the event
                    // returns.
                    param.Cancel = true;

                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<LabTestEntryViewModel>(trackNo);
                    // The guard is lifted when the modal navigation call returns.
                    IsClicked = false;
                }
                else if (param.Url.Contains("/Pages/HealthRecord/ManageLabTests.aspx"))
                {
                    // This link opens the category menu in place of the web manage page.
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsync<LabTestMenuViewModel>();
                    IsClicked = false;
                }
                // Hide loading
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("LabTestViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="labTestService"></param>
        public LabTestViewModel(ILabTestService labTestService)
        {
            _labTestService = labTestService;
        }

        /// <summary>
        /// Component Initializer
        /// </summary>
        /// <returns></returns>
        public async override Task InitializeAsync(object navigationData)
        {
            // Adds nothing to base initialization, and LabTestsListViewSource is not set here.
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Check if lab test exist. If not, it will transfer to add first lab test view
        /// </summary>
        /// <returns></returns>
        public async Task<bool> CheckLabTestExist()
        {
            CountResult countResult = await _labTestService.GetLabTestCount();
            // A count of zero sends the user to the prompt. The method returns true only when at
            // least one lab test exists.
            if (countResult.Count == 0)
            {
                // The prompt's button leads to LabTestMenuViewModel, and ReturnPageType names this
                // view model. Description2 is left empty.
                NoRecordDataItem data = new NoRecordDataItem
                {
                    ButtonCaption = AppResources.ButtonAddLabTest,
                    PageTitle = AppResources.LabTestViewStringTitle,
                    Heading = AppResources.StringNothingYetHere,
                    PageType = typeof(LabTestMenuViewModel),
                    ReturnPageType = typeof(LabTestViewModel),
                    Description1 = AppResources.NoDataViewLabTestDescription1,
                    Description2 = string.Empty
                };

                await NavigationService.NavigateToAsync<NoDataViewModel>(data);
                // After the prompt is pushed, the last back-stack entry is removed, so going back
                // from the prompt skips it.
                await NavigationService.RemoveLastFromBackStackAsync();
            }

            //If count > 0, true, vice versa
            return (countResult.Count > 0);
        }

        /// <summary>
        /// Reload
        /// </summary>
        /// <returns></returns>
        public async override Task Reload()
        {
            // Show loading
            IsBusy = true;
            // Clearing IsLoaded marks the web page as not loaded before base reload runs.
            IsLoaded = false;
            IsBusy = false;
            await base.Reload();
        }
        #endregion
    }
}
