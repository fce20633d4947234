/*
 * Shows a paged list of the user's symptom entries, either general ones or COVID-19 ones, and
 * opens the add and edit screens for them. PreInitializeAsync reads the navigation string to set
 * the modal and COVID-19 state before InitializeAsync loads the first page. Every load goes
 * through LoadListDataAsync, which asks the symptom service for the page after
 * PaginationInfo.PageNumber and then takes the service's pagination back. It replaces the list for
 * page 1 and appends for later pages. When there are no records, it leaves for a no-data page or
 * closes the modal.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.Services.Symptom;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Views.Utility;
using Polly;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class SymptomsListViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Bound list that keeps the loaded rows across pages; it is replaced on page 1 and
        /// appended to for later pages.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _symptoms;

        private bool _isMock = false;

        private ICommand _refreshCommand;

        private ICommand _loadMoreCommand;

        private ISymptomService _symptomsService;

        /// <summary>
        /// Replaced by the service's PaginationInfo after each successful request, so the next
        /// request number and the load-more check both come from the last fetch.
        /// </summary>
        private Pagination _paginationInfo;

        /// <summary>
        /// Passed to the service on each request and to the add and edit screens; only
        /// PreInitializeAsync sets it.
        /// </summary>
        private bool _isCovid19 = false;

        private string _viewTitle = AppResources.SymptomsListViewPageTitle;
        #endregion

        #region Constructors

        public SymptomsListViewModel(ISymptomService symptomsService)
        {                       
            _symptomsService = symptomsService;
            _paginationInfo = new Pagination();
            _symptoms = new ObservableRangeCollection<CustomDataType1>();
            IsLoaded = true;
        }

        #endregion


        #region Public Properties

        public ObservableRangeCollection<CustomDataType1> Symptoms
        {
            get
            {
                return _symptoms;
            }

        }

        public Pagination PaginationInfo
        {
            get { return _paginationInfo; }
            set { _paginationInfo = value; }
        }
       
        public bool IsMock
        {
            get
            {
                return _isMock;
            }
            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }

        public bool IsCovid19
        {
            get
            {
                return _isCovid19;
            }
        }

        public string ViewTitle
        {
            get
            {
                return _viewTitle;
            }
        }

        #endregion

        #region Commands

        public ICommand RefreshCommand
        {
            get
            {
                return _refreshCommand ??
                       new Command(async () => await ExecuteRefreshCommand(), () => CanExecuteRefreshCommand());
            }
        }

        public ICommand LoadMoreCommand
        {
            get
            {
                return _loadMoreCommand ??
                    new Command(async () => await ExecuteLoadMoreCommand(), () => CanExecuteLoadMoreCommand());
            }
        }

		public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomDataType1>(async (item) => await NavigateSymptomEditView(item));
            }
        }

        public ICommand NavigateSymptomAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateSymptomAddView());
            }
        }

        #endregion        

        #region Overrides

        public override async Task PreInitializeAsync(object navigationData)
        {
            // "AddTracker" and "AddCovid19Tracker" mark a modal entry, which changes how an empty
            // result is handled in LoadListDataAsync; any other value, or null, leaves IsModal
            // false.
            if (navigationData != null && navigationData is string)
            {
                IsModal = ((string)navigationData == "AddTracker" || (string)navigationData == "AddCovid19Tracker") ? true : false;

                // The flag and title have to be set here, ahead of InitializeAsync, because
                // LoadListDataAsync sends IsCovid19 with the very first request.
                if ((string)navigationData == "AddCovid19Tracker")
                {
                    _viewTitle = AppResources.Covid19SymptomsListViewPageTitle;
                    _isCovid19 = true;
                }
            }

            await base.PreInitializeAsync(navigationData);
        }

        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            await LoadListDataAsync();

            IsBusy = false;
            await base.InitializeAsync(navigationData);
        }

        public override async Task Reload()
        {
            IsBusy = true;
            // Page 0 makes the next request ask for page 1 (0 + 1), and the page-1 branch then
            // replaces the list instead of appending to it.
            PaginationInfo.PageNumber = 0;

            // The wait runs only when the setting is positive; zero or less reloads at once.
            if (Settings.AfterNewRecordDelay > 0)
                await Task.Delay(Settings.AfterNewRecordDelay);

            await LoadListDataAsync();
            IsBusy = false;

            await base.Reload();
        }

        public async Task ReloadListDataAsync()
        {
            // Starts over with a new pagination object instead of resetting PageNumber on the
            // existing one.
            _paginationInfo = new Pagination();
            IsBusy = true;
            await LoadListDataAsync();

            IsBusy = false;
            IsLoaded = true;          
        }

        #endregion

        #region Methods

        private async Task LoadListDataAsync()
        {
            try
            {
                // Requests the page after the current one. For example, with PageNumber 1 it asks
                // for page 2 of size GlobalSetting.PaginationSize.
                var tempTrackers = await _symptomsService.GetCustomUserSymptoms(string.Empty, IsCovid19, HealthRecordRelatedTo.None, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                _paginationInfo = _symptomsService.PaginationInfo;
                               
                // Assumes the service's PaginationInfo now describes this request. A count of zero
                // leaves the bound list as it was.
                if (PaginationInfo.RecordCount == 0)
                {
                    var noRecordItem = new NoRecordDataItem()
                    {
                        ButtonCaption = AppResources.ButtonAddSymptom,
                        PageTitle = AppResources.SymptomsListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA3F",
                        PageType = typeof(AddSymptomViewModel),
                        Description1 = AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord) ? AppResources.NoDataViewStringSymptomDescription1 : string.Empty,
                        Description2 = AppResources.NoDataViewStringSymptomDescription2
                    };

                    //Check if modal 
                    if (IsModal == false)
                    {
                        // For a non-modal entry, opens the no-data page and then removes the last
                        // back-stack entry.
                        await NavigationService.NavigateToAsync<NoDataViewModel>(noRecordItem);
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else
                        await NavigationService.RemoveModalAsync();

                    // Returning here skips formatting and any change to the bound list.
                    return;
                }

                FormatResults(tempTrackers);

                // Page 1 means a fresh load from Reload, refresh or ReloadListDataAsync, so the
                // old rows are discarded; any later page adds rows after them.
                if (PaginationInfo.PageNumber == 1)
                    _symptoms.ReplaceRange(tempTrackers);
                else
                    _symptoms.AddRange(tempTrackers, NotifyCollectionChangedAction.Add);
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so callers still reach their IsBusy =
                // false after a failed request.
                await EventLogHelper.LogEvent("SymptomsListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Changes each fetched item in place before it reaches the bound list.
        /// </summary>
        private void FormatResults(IEnumerable<CustomDataType1> symptoms)
        {
            foreach (CustomDataType1 symptom in symptoms)
            {
                if (string.IsNullOrWhiteSpace(symptom.ShortDescription))
                    symptom.ShortDescription = AppResources.StringOther;

                // Only items with a real record date get a "date - description" prefix;
                // DateTimeUtility.MinDate counts as no date.
                if (symptom.RecordDate != DateTimeUtility.MinDate)
                {
                    symptom.Description = ($"{DateTimeUtility.GetDisplayDate(symptom.RecordDate)} - {symptom.Description}");
                }

                // A blank status shows as "-" with its icon hidden.
                if (string.IsNullOrWhiteSpace(symptom.StatusValue))
                {
                    symptom.Icon = "\uEA3F";
                    symptom.IsShowIcon = false;
                    symptom.StatusValue = "-";
                }

                symptom.StatusDescription = DateTimeUtility.GetDisplayDate(symptom.StatusDate);

                // Sets the same TrackerId on every item in the list.
                symptom.TrackerId = "2";
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            // Like Reload, but with no delay first.
            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync();

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            // Allows another page only while idle and before the last page. For example,
            // PageNumber 2 of PageCount 3 allows a load, and 3 of 3 does not.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;

            // Uses PageNumber as the last fetch left it, so this appends the next page.
            await LoadListDataAsync();

            IsBusy = false;
        }

        public async Task NavigateSymptomEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;

                    // The edit screen gets the item id together with the COVID-19 flag; a null
                    // item does nothing.
                    var editData = new Tuple<string, bool>(item.Id, IsCovid19);

                    await NavigationService.NavigateToModalAsync<AddSymptomViewModel>(editData);

                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                // IsBusy is cleared here as well, so a failed navigation does not leave the view
                // stuck busy.
                IsBusy = false;
                await EventLogHelper.LogEvent("SymptomsListViewModel - NavigateSymptomEditView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateSymptomAddView()
        {
            try
            {
                IsBusy = true;

                // Passes on the same "AddCovid19Tracker" string that this view model checks for in
                // PreInitializeAsync, or an empty string for general symptoms.
                await NavigationService.NavigateToModalAsync<AddSymptomViewModel>(IsCovid19 ? "AddCovid19Tracker" : string.Empty);

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("SymptomsListViewModel - NavigateSymptomAddView", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
