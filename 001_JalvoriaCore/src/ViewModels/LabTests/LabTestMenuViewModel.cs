/*
 * Lists lab test categories as a menu and sends the user on to LabTestListMenuViewModel, either
 * with the tapped category or with a search string. LoadData runs on initialization and again on
 * each culture change; it fetches the categories from the lab test service and turns each one into
 * a UiDataItem. Both navigation paths pass their argument as navigation data, and the list page
 * tells the two apart by type.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.LabTests
{
    public class LabTestMenuViewModel : ViewModelBase
    {
        #region Properties

        private List<UiDataItem> _labTestMenu;
        private string _keyword = string.Empty;
        private ILabTestService _labTestService;

        /// <summary>
        /// Lab Test Menu List
        /// </summary>
        public List<UiDataItem> LabTestMenu
        {
            get { return _labTestMenu; }
            set
            {
                _labTestMenu = value;
                RaisePropertyChanged(() => LabTestMenu);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="labTestService"></param>
        public LabTestMenuViewModel(ILabTestService labTestService)
        {
            _labTestService = labTestService;
        }

        /// <summary>
        /// Component Initializer
        /// </summary>
        /// <returns></returns>
        public async override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            // Categories are loaded before base initialization. LoadData logs its own errors, so
            // IsBusy is always cleared afterwards.
            await LoadData();

            // Perform base component loading
            await base.InitializeAsync(navigationData);

            IsBusy = false;
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Navigate to specific view
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                // A new Command is built each time the property is read. The tapped item arrives
                // as the command parameter.
                return new Command<UiDataItem>(async (category) => await NavigateToView(category));
            }
        }

        /// <summary>
        /// Search Command
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                // The search text is passed in as the command parameter.
                return new Command<string>(async (keywords) => await SearchTrackers(keywords));
            }
        }

        /// <summary>
        /// Reload the page based on the culture info
        /// </summary>
        /// <param name="culture"></param>
        protected async override void OnCultureChanged(CultureInfo culture)
        {
            // Show loading
            IsBusy = true;

            // Rebuilds LabTestMenu from a fresh category fetch.
            await LoadData();

            // Hide loading
            IsBusy = false;
        }

        /// <summary>
        /// Navigate To View
        /// </summary>
        /// <returns></returns>
        private async Task NavigateToView(UiDataItem listItem)
        {
            try
            {
                // Check if user clicked
                if (IsClicked) { return; }
                // IsClicked blocks a second tap while navigation is in progress. It is reset after
                // the try block, so a failed navigation does not leave the menu locked.
                IsClicked = true;

                // A null item navigates nowhere, and the flag is still reset.
                if (listItem != null)
                {
                    // Go to new page
                    await NavigationService.NavigateToAsync<LabTestListMenuViewModel>(listItem);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LabTestMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Load data from server, db or cache
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                // Assigning the property raises a change notification for the bound list. If the
                // fetch throws, LabTestMenu keeps its previous value, which is null before the
                // first successful load.
                LabTestMenu = CreateMenu(await _labTestService.GetLabTestCategory());
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LabTestMenuViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Create Lab Test menu
        /// </summary>
        /// <param name="labTestCategoryList"></param>
        /// <returns></returns>
        private List<UiDataItem> CreateMenu(List<LabTestCategory> labTestCategoryList)
        {
            List<UiDataItem> labTestMenu = new List<UiDataItem>();

            // A null category list throws here, and LoadData catches and logs it.
            foreach (var item in labTestCategoryList)
            {
                // Category rows carry only an id, a name and a fixed icon glyph. Selected and
                // ShowIcon are left at their defaults.
                labTestMenu.Add(new UiDataItem { Id = item.Id, Name = item.Name, Icon = "\uE958" });
            }

            return labTestMenu;
        }

        /// <summary>
        /// Search Trackers
        /// </summary>
        /// <returns></returns>
        private async Task SearchTrackers(string keywords)
        {
            try
            {
                // Blank or whitespace-only text causes no navigation.
                if (!string.IsNullOrWhiteSpace(keywords))
                {
                    await NavigationService.NavigateToAsync<LabTestListMenuViewModel>(keywords);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LabTestMenuViewModel - SearchTrackers", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
