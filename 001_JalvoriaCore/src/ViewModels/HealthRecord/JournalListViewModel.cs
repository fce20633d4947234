/*
 * Loads a paged list of journal entries from IJournalService into an observable collection, stamps
 * each entry with a formatted date-time, and sends the user to a no-data page when the service
 * reports zero records. InitializeAsync, Reload, RefreshCommand and LoadMoreCommand all go through
 * LoadListDataAsync. It fetches the page after PaginationInfo.PageNumber and then adopts the
 * service's PaginationInfo, so setting PageNumber to 0 first gives page 1 and a full replace, and
 * otherwise the next page is appended. The edit path, the add path and the no-data item all reach
 * tracker view models with a CustomDataType1 that carries the same fixed TrackerId string.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;

using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Journal;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Utility;

using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{

    public class JournalListViewModel : ViewModelBase
    {

        /// <summary>
        /// Holds pages 1 through the last one fetched: page 1 replaces the contents and later pages
        /// are appended.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _Journals;

        private bool _isMock;

        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;

        private IJournalService _JournalService;
        /// <summary>
        /// Paging state, replaced after every fetch by the service's PaginationInfo.
        /// </summary>
        private Pagination _paginationInfo;

        public JournalListViewModel(IJournalService JournalService)
        {
            _JournalService = JournalService;
            _paginationInfo = new Pagination();
            _Journals = new ObservableRangeCollection<CustomDataType1>();
        }

        public ObservableRangeCollection<CustomDataType1> Journals
        {
            get { return _Journals; }
        }

        public Pagination PaginationInfo
        {
            get { return _paginationInfo; }
            set
            {
                _paginationInfo = value;


            }
        }

        public bool IsMock
        {
            get => _isMock;
            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }

        public ICommand RefreshCommand
        {
            get
            {
                return _refreshCommand ??
                    new Command(async () => await ExecuteRefreshCommand(), () => { return CanExecuteRefreshCommand(); });
            }
        }

        public ICommand LoadMoreCommand
        {
            get
            {
                return _loadMoreCommand ??
                    new Command(async () => await ExecuteLoadMoreCommand(), () => { return CanExecuteLoadMoreCommand(); });
            }
        }


        /// <summary>
        /// The tapped entry arrives as the command parameter, and NavigateJournalEditView ignores a
        /// null one.
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomDataType1>(async (item) => await NavigateJournalEditView(item));
            }
        }

        public ICommand NavigateJournalAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateJournalAddView());
            }
        }

        /// <summary>
        /// PageNumber is not reset here, so the first fetch starts from whatever PageNumber the
        /// constructor's new Pagination holds.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await LoadListDataAsync();
            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Unlike InitializeAsync, this forces page 1 so the list is replaced. A positive
        /// AfterNewRecordDelay adds a wait of that many milliseconds before the fetch.
        /// </summary>
        public override async Task Reload()
        {
            IsBusy = true;
            PaginationInfo.PageNumber = 0;

            if (Settings.AfterNewRecordDelay > 0)
            {
                await Task.Delay(Settings.AfterNewRecordDelay);
            }

            await LoadListDataAsync();
            IsBusy = false;

            await base.Reload();
        }

        private async Task LoadListDataAsync()
        {
            try
            {
                // Fetches the page after the current one with an empty first argument and
                // JournalImportance.None. For example, PageNumber 0 requests page 1.
                var results = await _JournalService.GetCustomJournalList(string.Empty, JournalImportance.None, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                // Because the service's paging state is adopted, the PageNumber test below uses
                // the page the service reports.
                _paginationInfo = _JournalService.PaginationInfo;
                if (PaginationInfo.RecordCount == 0)
                {
                    // The no-data item's NavigationParameter is a new item that carries only the
                    // journal TrackerId, which is the same argument NavigateJournalAddView passes
                    // to TrackerEntryViewModel.
                    var journalDataType = new CustomDataType1();
                    journalDataType.TrackerId = "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4";
                    // Description2 is filled only when AppSettingHelper reports the HealthRecord
                    // page as available, and is empty otherwise.
                    var NoRecordDataItem = new NoRecordDataItem()
                    {
                        ButtonCaption = AppResources.ButtonAddJournal,
                        PageTitle = AppResources.JournalsListViewPageTitle,
                        Icon = "\uEA9E",
                        PageType = typeof(TrackerEntryViewModel),
                        NavigationParameter = journalDataType,
                        Description1 = AppResources.StringNothingYetHere,
                        Description2 = AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord) ? AppResources.NoDataViewStringJournalDescription1 : string.Empty,
                        Heading = AppResources.NoDataViewStringJournalHeading
                    };
                    // Navigates to the no-data page, drops the last back-stack entry and returns
                    // without touching the collection.
                    await NavigationService.NavigateToAsync<NoDataViewModel>(NoRecordDataItem);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }
                this.FormatResults(results);

                // Page 1 replaces the collection, and later pages are appended with one Add
                // notification.
                if (PaginationInfo.PageNumber == 1)
                {
                    _Journals.ReplaceRange(results);
                }
                else
                {
                    _Journals.AddRange(results, NotifyCollectionChangedAction.Add);
                }
            }
            catch (Exception e)
            {
                // Exceptions from the fetch, navigation or formatting are logged here and not
                // rethrown to the caller.
                await EventLogHelper.LogEvent("JournalsListViewModel >> LoadListDataAsync", e.ToString(), EventLogSeverity.Error); // Log event

            }
        }

        /// <summary>
        /// Every entry gets IsShowCircle set to true and a ShortDescription built from StatusDate
        /// as a date with time.
        /// </summary>
        void FormatResults(IEnumerable<CustomDataType1> Journals)
        {
            foreach (CustomDataType1 Journal in Journals)
            {
                Journal.IsShowCircle = true;
                Journal.ShortDescription = DateTimeUtility.GetDisplayDateTime(Journal.StatusDate);
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;
            // Zero makes the next fetch request page 1 and replace the list.
            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync();
            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            // Allowed only while idle and while PageNumber is below PageCount. For example,
            // PageNumber 1 of 4 permits loading page 2.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// PageNumber is left as it is, so the following page is fetched and appended.
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync();
            IsBusy = false;
        }

        /// <summary>
        /// Sets the journal TrackerId on the tapped entry before opening the tracker history modal
        /// with it. IsBusy is cleared on both the success and the catch path.
        /// </summary>
        public async Task NavigateJournalEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;
                    item.TrackerId = "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4";
                    await NavigationService.NavigateToModalAsync<TrackerHistoryViewModel>(item);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("JournalsListViewModel - NavigateJournalEditView", e.ToString(), EventLogSeverity.Error); // Log event
            }
        }

        /// <summary>
        /// Opens the tracker entry page with a fresh item whose only field set here is the journal
        /// TrackerId.
        /// </summary>
        async Task NavigateJournalAddView()
        {
            try
            {
                IsBusy = true;
                var customDataType = new CustomDataType1();
                customDataType.TrackerId = "4bc17d9b-c8e5-4e61-8b24-e6420163c1e4";
                await NavigationService.NavigateToModalAsync<TrackerEntryViewModel>(customDataType);
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("JournalsListViewModel - NavigateJournalAddView", e.ToString(), EventLogSeverity.Error); // Log event
            }
        }
    }
}
