/*
 * Loads observations from IObservationService one page at a time into a bindable collection that
 * the view can refresh, extend, and open for adding or editing. Initialization starts from a fresh
 * Pagination. Reload and the refresh command reset PageNumber to zero, while the load-more command
 * asks for the page after the current one. Every call to LoadListDataAsync replaces the shared
 * Pagination with the service's own. That state then decides whether results replace or extend the
 * list and whether more pages remain. When the service reports no records, the user is sent to a
 * shared no-data page instead, and each caller brackets the load with IsBusy, which also gates the
 * commands' CanExecute.
 */
namespace Jalvoria.Core.ViewModels.HealthRecord
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Linq.Expressions;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Helpers;
    using Helpers.Utility;
    using Models.Generic;
    using Resx;
    using Services.Observation;
    using Services.RequestProvider;
    using Utility;
    using Base;
    using Xamarin.Forms;

    public class ObservationsListViewModel : ViewModelBase
    {
        #region Private Variable
        /// <summary>
        /// Holds every loaded page. It is replaced wholesale for page 1 and appended to for later
        /// pages, so the instance bound to the view stays the same.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _observations;
        private bool _isMock;
        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;
        private readonly IObservationService _observationService;
        /// <summary>
        /// Starts as a new Pagination, but after each load it is the object the service exposes.
        /// PageNumber, PageCount and RecordCount therefore describe the last response.
        /// </summary>
        private Pagination _paginationInfo;
        #endregion

        #region Constructor

        public ObservationsListViewModel(IObservationService observationService)
        {
            _observationService = observationService;
            _paginationInfo = new Pagination();
            _observations = new ObservableRangeCollection<CustomDataType1>();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Read-only, so bindings always hold the collection made in the constructor; its contents
        /// change only through ReplaceRange and AddRange.
        /// </summary>
        public ObservableRangeCollection<CustomDataType1> Observations
        {
            get { return _observations; }           
        }

        public Pagination PaginationInfo
        {
            get { return _paginationInfo; }
            set { _paginationInfo = value; }
        }

        public bool IsMock
        {
            get { return _isMock; }
            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }
        #endregion

        #region Command

        /// <summary>
        /// Refresh Command
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                // CanExecute is tied to IsBusy, so a refresh cannot start while a load or
                // navigation is in progress.
                return _refreshCommand ?? new Command(async () => await ExecuteRefreshCommand(),
                           () => { return CanExecuteRefreshCommand(); });
            }
        }


        /// <summary>
        /// Load More Command
        /// </summary>
        public ICommand LoadMoreCommand
        {
            get
            {
                // CanExecute combines IsBusy with the remaining-pages check in
                // CanExecuteLoadMoreCommand.
                return _loadMoreCommand ?? new Command(async () => await ExecuteLoadMoreCommand(),
                           () => { return CanExecuteLoadMoreCommand(); });
            }
        }
        /// <summary>
        /// Navigation Command
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                // The tapped item arrives as the command parameter and is forwarded to the edit
                // navigation.
                return new Command<CustomDataType1>(async (CustomDataType1 item) => await NavigateObservationEditView(item));
            }
        }

        public ICommand NavigateObservationAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateObservationAddView());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Loads the page after the current PageNumber before the base initialization runs.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            //Fetch data

            await LoadListDataAsync();

            // Cleared even when the load failed, because LoadListDataAsync logs and swallows its
            // exceptions.
            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }
        public override async Task Reload()
        {
            IsBusy = true;

            // Zero makes the next load request page 1 and then replace the list instead of
            // appending.
            PaginationInfo.PageNumber = 0;

            // Waits the configured delay, in milliseconds, before refetching; it is skipped when
            // the setting is zero or negative.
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
                // Asks for the page after the current one, using the global page size; for
                // example, PageNumber 2 requests page 3.
                IEnumerable<CustomDataType1> observations = await _observationService.GetCustomUserObservations(string.Empty, PaginationInfo.PageNumber + 1,
                     GlobalSetting.PaginationSize);
                // Adopts the service's pagination, so the checks below and
                // CanExecuteLoadMoreCommand use the page just returned.
                _paginationInfo = _observationService.PaginationInfo;

                // No records at all leads to the no-data page described by this item, whose button
                // targets AddObservationViewModel.
                if (PaginationInfo.RecordCount == 0)
                {
                    var noRecord = new NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonAddObservation,
                        PageTitle = AppResources.ObservationsListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA33",
                        PageType = typeof(AddObservationViewModel),
                        Description1 = AppResources.NoDataViewStringObservationDescription1,
                        Description2 = AppResources.NoDataViewStringObservationDescription2
                    };

                    await NavigationService.NavigateToAsync<NoDataViewModel>(noRecord);
                    // The last back-stack entry is removed after navigating. The return skips
                    // formatting and leaves the collection unchanged.
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }


                // Items are changed in place before being added, so the view receives them already
                // formatted.
                FormatResults(observations);

                // Page 1, whether a first load or after a reset, replaces the list; any later page
                // is appended, so page 3 follows the items of pages 1 and 2.
                if (PaginationInfo.PageNumber == 1)
                {
                    _observations.ReplaceRange(observations);
                }
                else
                {
                    _observations.AddRange(observations, NotifyCollectionChangedAction.Add);
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and not rethrown, so callers continue and clear IsBusy while
                // the list keeps its previous contents.
                await EventLogHelper.LogEvent("ObservationsListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// MinDate on either date is treated as having no date.
        /// </summary>
        private void FormatResults(IEnumerable<CustomDataType1> observations)
        {
            foreach (var observation in observations)
            {
                // With a RecordDate, Description becomes the display date, " - ", and the Ended
                // text; without one, it is the Ongoing text.
                if (observation.RecordDate != DateTimeUtility.MinDate)
                {
                    observation.Description = DateTimeUtility.GetDisplayDate(observation.RecordDate) + " - " + AppResources.StringEnded;
                }
                else
                {
                    observation.Description = AppResources.StringOngoing;
                }
                // With a StatusDate, the status block shows month-year, day and weekday and hides
                // the circle. Without one, it shows "-" with the fixed icon and IsShowIcon false.
                if (observation.StatusDate != DateTimeUtility.MinDate)
                {
                    observation.IsShowCircle = false;
                    observation.StatusName = DateTimeUtility.GetFormattedMonthYear(observation.StatusDate);
                    observation.StatusValue = DateTimeUtility.GetFormattedDay(observation.StatusDate);
                    observation.StatusDescription = DateTimeUtility.GetFormattedWeekday(observation.StatusDate);
                }
                else
                {
                    observation.Icon = "\uEA33";
                    observation.StatusValue = "-";
                    observation.IsShowIcon = false;
                }
            }
        }
        #endregion

        #region Command Methods

        /// <summary>
        /// Can Execute Refresh Command
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteRefreshCommand()
        {
            // Refresh is blocked whenever a load or navigation has set IsBusy.
            return !IsBusy;
        }

        /// <summary>
        /// Execute Refresh Command
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            // Resetting to zero makes the load request page 1 and replace the list.
            PaginationInfo.PageNumber = 0;

            await LoadListDataAsync();

            IsBusy = false;
        }

        /// <summary>
        /// Can Execute Load More Command
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteLoadMoreCommand()
        {
            // More pages remain while PageNumber is below PageCount. With PageCount 3, loading is
            // allowed after page 2 and refused after page 3.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Execute Load More Command
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteLoadMoreCommand()
        {
            // PageNumber is not reset here, so the load requests the next page and appends it.
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;
        }

        /// <summary>
        /// A null item is ignored; otherwise the add/edit page opens modally with the item as
        /// navigation data.
        /// </summary>
        public async Task NavigateObservationEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;

                    await NavigationService.NavigateToModalAsync<AddObservationViewModel>(item);
                    IsBusy = false;

                }
            }
            catch (System.Exception e)
            {
                await EventLogHelper.LogEvent("ObservationsListViewModel - NavigateObservationEditView", e.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Opens the same modal page but passes no data, which is what separates adding from
        /// editing.
        /// </summary>
        private async Task NavigateObservationAddView()
        {
            try
            {
                IsBusy = true;

                await NavigationService.NavigateToModalAsync<AddObservationViewModel>();

                IsBusy = false;

            }
            catch (System.Exception e)
            {
                await EventLogHelper.LogEvent("ObservationsListViewModel - NavigateObservationAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
