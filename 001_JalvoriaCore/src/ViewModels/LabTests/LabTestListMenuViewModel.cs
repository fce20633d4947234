/*
 * Shows a paged list of lab tests, either those in one category or those matching a search string,
 * and lets the user switch each test on or off. InitializeAsync reads the navigation data into
 * CategoryId or Keywords, then LoadData fetches the next page through the lab test service and
 * copies the service's PaginationInfo back; page 1 replaces the list and later pages are appended.
 * LoadMoreCommand calls LoadData again with the same filters; a culture change reloads from page 1.
 * ProcessLabTestSelection flips a row's Selected flag, checks the subscription when a test is
 * turned on, sends the new status, and then flags the LabTestViewModel and NoDataViewModel found
 * on the back stack.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.LabTests;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.LabTests;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.LabTests
{
    public class LabTestListMenuViewModel : ViewModelBase
    {
        #region Properties

        private ObservableRangeCollection<UiDataItem> _labTestList;
        private ICommand _loadMoreCommand;
        /// <summary>
        /// Both filters start as empty strings rather than null, so a request that uses only one
        /// filter passes an empty string for the other.
        /// </summary>
        private string _categoryId = string.Empty;
        private string _keywords = string.Empty;
        /// <summary>
        /// Paging state. The page requested is always PageNumber plus one, and LoadData replaces
        /// this object with the service's PaginationInfo after each non-null fetch.
        /// </summary>
        private Pagination _paginationInfo;
        private ILabTestService _labTestService;
        private string _pageTitle;
        private bool _noResultFound;

        public Pagination PaginationInfo { get { return _paginationInfo; } set { _paginationInfo = value; } }

        public ObservableRangeCollection<UiDataItem> LabTestList
        {
            get { return _labTestList; }
            set
            {
                _labTestList = value;
                RaisePropertyChanged(() => LabTestList);
            }
        }

        /// <summary>
        /// Category Id
        /// </summary>
        public string CategoryId
        {
            get { return _categoryId; }
            set
            {
                _categoryId = value;
                RaisePropertyChanged(() => CategoryId);
            }
        }

        /// <summary>
        /// Page Title
        /// </summary>
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        /// <summary>
        /// No Result Found
        /// </summary>
        public bool NoResultFound
        {
            get { return _noResultFound; }
            set
            {
                _noResultFound = value;
                RaisePropertyChanged(() => NoResultFound);
            }
        }

        /// <summary>
        /// Keywords
        /// </summary>
        public string Keywords
        {
            get { return _keywords; }
            set
            {
                _keywords = value;
                RaisePropertyChanged(() => Keywords);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="labTestService"></param>
        public LabTestListMenuViewModel(ILabTestService labTestService)
        {
            _labTestService = labTestService;
            // Object Initialization
            _paginationInfo = new Pagination();
            _labTestList = new ObservableRangeCollection<UiDataItem>();
        }

        /// <summary>
        /// Component Initializer
        /// </summary>
        /// <param name="navigationData"></param>
        /// <returns></returns>
        public async override Task InitializeAsync(object navigationData)
        {
            // Show loading
            IsBusy = true;

            // A UiDataItem means a category was picked from the menu, and a string means a search.
            // The is checks are already false for null. Any other value leaves both filters empty
            // and PageTitle unset.
            if (navigationData != null && navigationData is UiDataItem)
            {
                UiDataItem category = (UiDataItem)navigationData;
                CategoryId = category.Id;
                PageTitle = category.Name;
            }
            else if (navigationData != null && navigationData is string)
            {
                PageTitle = AppResources.StringSearchResults;
                Keywords = (string)navigationData;
            }

            // The first page is fetched before base initialization runs. LoadData catches and logs
            // its own failures, so execution always reaches the line that clears IsBusy.
            await LoadData();

            // Perform base component loading
            await base.InitializeAsync(navigationData);

            // Hide loading
            IsBusy = false;
        }

        /// <summary>
        /// Load More Data
        /// </summary>
        public ICommand LoadMoreCommand
        {
            get
            {
                return _loadMoreCommand ?? new Command(
                    async () => await ExecuteLoadMoreCommand(),
                    () => { return CanExecuteLoadMoreCommand(); });
            }
        }

        /// <summary>
        /// Can Execute Load More Data
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteLoadMoreCommand()
        {
            // Example: after page 2 of 5 has loaded, 2 < 5, so the command can run. Once
            // PageNumber reaches PageCount, it is disabled. It is also disabled while IsBusy is
            // set, so two pages are never requested at once.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Execute Load More Data
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadData();
            IsBusy = false;
        }

        /// <summary>
        /// Reload the page based on the culture info
        /// </summary>
        /// <param name="culture"></param>
        protected async override void OnCultureChanged(CultureInfo culture)
        {
            // Show loading
            IsBusy = true;

            // Requests page 1 again with the unchanged filters, so the whole list is replaced in
            // the new language.
            PaginationInfo.PageNumber = 0;
            await LoadData();

            // Hide loading
            IsBusy = false;
        }

        /// <summary>
        /// Load data from server, db or cache
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                // Pages hold 20 items. Keywords and CategoryId are both passed every time, and
                // whichever filter was not set is an empty string.
                List<LabTest> labTestList = await _labTestService.GetLabTestsByCategory(Keywords, CategoryId, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                // A null result leaves the list, the pagination and NoResultFound exactly as they
                // were.
                if (labTestList == null) { return; }

                // Read after the awaited call so that it describes this fetch. It is assigned to
                // the field, so no change notification is raised.
                _paginationInfo = _labTestService.PaginationInfo;

                ObservableRangeCollection<UiDataItem> mLabTestList = CreateMenu(labTestList);
                // Page 1 replaces the whole list, for example on the first load. Any later page is
                // appended, so the list grows as the user scrolls.
                if (PaginationInfo.PageNumber == 1)
                { _labTestList.ReplaceRange(mLabTestList); }
                else
                { _labTestList.AddRange(mLabTestList, NotifyCollectionChangedAction.Add); }

                // True only when the list is empty and the server also reports zero records.
                NoResultFound = _labTestList.Count == 0 && _paginationInfo.RecordCount == 0;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LabTestListMenuViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Create Lab Test list menu
        /// </summary>
        /// <param name="labTestList"></param>
        /// <returns></returns>
        private ObservableRangeCollection<UiDataItem> CreateMenu(List<LabTest> labTestList)
        {
            ObservableRangeCollection<UiDataItem> menu = new ObservableRangeCollection<UiDataItem>();

            foreach (var item in labTestList)
            {
                // Selected mirrors EnabledByUser, so each row shows whether the user already
                // follows that test. Every row gets the same icon glyph.
                menu.Add(new UiDataItem { Id = item.Id, Name = item.Name, Icon = "\uEA9F", Selected = item.EnabledByUser, ShowIcon = true });
            }

            return menu;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Select and unselect lab test
        /// </summary>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        public async Task ProcessLabTestSelection(UiDataItem selectedItem)
        {
            //Unselect if user action is unselect, and vice-versa
            selectedItem.Selected = !selectedItem.Selected;
            // The flag is flipped before this check. Only turning a test on needs the subscription
            // check, which asks for one unit of the lab test results feature. If that check fails,
            // the flag is set back to false and nothing is sent.
            if (selectedItem.Selected)
            {
                //Check subscription
                if (!await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.LabTestResults, 1, string.Empty, true))
                {
                    selectedItem.Selected = false;
                    return;
                }
            }

            try
            {
                // The service is resolved from the locator here rather than taken from the
                // injected field.
                ILabTestService labTestService = ViewModelLocator.Resolve<ILabTestService>();
                LabTestStatus data = new LabTestStatus();
                data.labTestId = selectedItem.Id;
                // active carries the new state: true starts following the test and false stops.
                data.active = selectedItem.Selected;

                //Update lab test status
                await labTestService.UpdateLabTestStatus(data);

                //Flag lab test view to reload
                LabTestViewModel labTestViewModel = NavigationService.FindViewModelFromBackStack<LabTestViewModel>() as LabTestViewModel;
                // Clears IsLoaded on a LabTestViewModel still in the back stack, so that page no
                // longer counts as loaded after the change.
                if (labTestViewModel != null) { labTestViewModel.IsLoaded = false; }

                //Flag no data view to redirect after click
                if (selectedItem.Selected)
                {
                    NoDataViewModel noDataViewModel = NavigationService.FindViewModelFromBackStack<NoDataViewModel>() as NoDataViewModel;
                    // Runs only when a test was switched on. A NoDataViewModel in the back stack
                    // is told to redirect to its return page.
                    if (noDataViewModel != null) { noDataViewModel.IsRedirectToReturnPage = true; }
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and not rethrown, and Selected keeps its new value.
                await EventLogHelper.LogEvent("LabTestListMenuViewModel - LabTestMenuList_ItemSelected", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
