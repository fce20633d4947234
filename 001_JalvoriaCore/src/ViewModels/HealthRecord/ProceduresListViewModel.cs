/*
 * Loads procedures from IProcedureService one page at a time into a bindable collection that the
 * view can refresh, extend, and open for adding or editing. InitializeAsync and Reload pass string
 * navigation data through as an update flag. Only the exact value "true" makes a successful,
 * non-empty load broadcast OnProcedureUpdated to the app, while the refresh and load-more commands
 * always pass "false". Every load replaces the shared Pagination with the service's, which decides
 * whether results replace or extend the list and whether more pages remain. An empty result sends
 * the user to a no-data page instead.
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
    using Services.Procedure;
    using Services.RequestProvider;
    using Utility;
    using Base;
    using Xamarin.Forms;

    public class ProceduresListViewModel : ViewModelBase
    {
        #region Private Variable
        /// <summary>
        /// Holds every loaded page; replacing or appending keeps the same instance bound to the
        /// view.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _procedures;
        private bool _isMock;
        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;
        private readonly IProcedureService _procedureService;
        /// <summary>
        /// After each load, this is the pagination object exposed by the service, so it describes
        /// the last response.
        /// </summary>
        private Pagination _paginationInfo;
        #endregion

        #region Constructor

        public ProceduresListViewModel(IProcedureService procedureService)
        {
            _procedureService = procedureService;
            _paginationInfo = new Pagination();
            _procedures = new ObservableRangeCollection<CustomDataType1>();
        }
        #endregion
        #region Public Properties

        /// <summary>
        /// Read-only, so bindings keep the collection made in the constructor.
        /// </summary>
        public ObservableRangeCollection<CustomDataType1> Procedures
        {
            get { return _procedures; }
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
                // CanExecute is tied to IsBusy, so a refresh cannot overlap another load or
                // navigation.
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
                // CanExecute also requires remaining pages; see CanExecuteLoadMoreCommand.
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
                // The tapped item is the command parameter and goes to the edit navigation.
                return new Command<CustomDataType1>(async (CustomDataType1 item) => await NavigateProcedureEditView(item));
            }
        }

        public ICommand NavigateProcedureAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateProcedureAddView());
            }
        }
        #endregion

        #region Methods
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            // Non-string navigation data, including null, leaves the flag empty, which never
            // triggers the update message.
            var updateReminders = string.Empty;

            if (navigationData is string)
            {
                updateReminders = (string)navigationData;
            }

            await LoadListDataAsync(updateReminders);

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }
        /// <summary>
        /// Handles the flag the same way as InitializeAsync, but first resets to page 1 and waits
        /// the configured delay. It finishes with the parameterless base Reload.
        /// </summary>
        public override async Task Reload(object navigationData)
        {
            IsBusy = true;

            // Zero makes the load request page 1 and replace the list.
            PaginationInfo.PageNumber = 0;


            var updateReminders = string.Empty;

            if (navigationData is string)
            {
                updateReminders = (string)navigationData;
            }

            // The delay is in milliseconds and is skipped when the setting is zero or negative.
            if (Settings.AfterNewRecordDelay > 0)
            {
                await Task.Delay(Settings.AfterNewRecordDelay);
            }

            await LoadListDataAsync(updateReminders);

            IsBusy = false;

            await base.Reload();
        }
        private async Task LoadListDataAsync(string updateReminders)
        {
            try
            {
                // Requests page PageNumber + 1 with the global page size; for example, PageNumber
                // 0 asks for page 1.
                IEnumerable<CustomDataType1> procedures = await _procedureService.GetCustomUserProcedures(string.Empty, PaginationInfo.PageNumber + 1,
                     GlobalSetting.PaginationSize);
                // Adopts the service's pagination for the checks below and for later load-more
                // decisions.
                _paginationInfo = _procedureService.PaginationInfo;
                // With no records, the no-data page is shown with an empty second description and
                // an add-procedure button. The last back-stack entry is then removed, and the list
                // and update message are skipped.
                if (PaginationInfo.RecordCount == 0)
                {
                    var noRecord = new NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonAddProcedure,
                        PageTitle = AppResources.ProceduresListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA35",
                        PageType = typeof(AddProcedureViewModel),
                        Description1 = AppResources.NoDataViewStringProcedureDescription1,
                        Description2 = string.Empty
                    };

                    await NavigationService.NavigateToAsync<NoDataViewModel>(noRecord);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    return;
                }

                // Formats the items in place before they reach the view.
                FormatResults(procedures);

                // Page 1 replaces the list and any later page is appended.
                if (PaginationInfo.PageNumber == 1)
                {
                    _procedures.ReplaceRange(procedures);
                }
                else
                {
                    _procedures.AddRange(procedures, NotifyCollectionChangedAction.Add);
                }
                // The comparison is exact and case-sensitive, so "True" or "false" skip it. The
                // message is sent with the current App as sender, and that App is then
                // unsubscribed from it, so later sends of OnProcedureUpdated no longer reach it.
                if (updateReminders == "true")
                {
                    MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "OnProcedureUpdated");
                    MessagingCenter.Unsubscribe<App>(Xamarin.Forms.Application.Current as App, "OnProcedureUpdated");
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and not rethrown; no update message is sent and callers
                // still clear IsBusy.
                await EventLogHelper.LogEvent("ProceduresListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// A blank ShortDescription takes the Description, which is then cleared. For example, ""
        /// and "Biopsy" become "Biopsy" and "".
        /// </summary>
        private void FormatResults(IEnumerable<CustomDataType1> procedures)
        {
            foreach (var procedure in procedures)
            {
                if (string.IsNullOrWhiteSpace(procedure.ShortDescription))
                {
                    procedure.ShortDescription = procedure.Description;
                    procedure.Description = string.Empty;
                }
                // With a StatusDate, the status block shows month-year, day and weekday and hides
                // the circle; without one, it shows "-" with the fixed icon and IsShowIcon false.
                if (procedure.StatusDate != DateTimeUtility.MinDate)
                {
                    procedure.IsShowCircle = false;
                    procedure.StatusName = DateTimeUtility.GetFormattedMonthYear(procedure.StatusDate);
                    procedure.StatusValue = DateTimeUtility.GetFormattedDay(procedure.StatusDate);
                    procedure.StatusDescription = DateTimeUtility.GetFormattedWeekday(procedure.StatusDate);
                }
                else
                {
                    procedure.Icon = "\uEA35";
                    procedure.StatusValue = "-";
                    procedure.IsShowIcon = false;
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
            // Refresh is blocked while IsBusy is set.
            return !IsBusy;
        }

        /// <summary>
        /// Execute Refresh Command
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;

            // Passing "false" means a refresh never sends the update message.
            await LoadListDataAsync("false");

            IsBusy = false;
        }

        /// <summary>
        /// Can Execute Load More Command
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteLoadMoreCommand()
        {
            // Loading is allowed while PageNumber is below PageCount; with PageCount 2, it is
            // refused once page 2 is loaded.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Execute Load More Command
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;

            // No reset, so the next page is requested and appended, and "false" suppresses the
            // message.
            await LoadListDataAsync("false");

            IsBusy = false;
        }

       
        public async Task NavigateProcedureEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;

                    // A non-null item opens the add/edit page modally with that item as navigation
                    // data.
                    await NavigationService.NavigateToModalAsync<AddProcedureViewModel>(item);
                    IsBusy = false;

                }
            }
            catch (System.Exception e)
            {
                // Clears IsBusy so a failed navigation does not leave the commands disabled.
                IsBusy = false;
                await EventLogHelper.LogEvent("ProceduresListViewModel - NavigateProcedureEditView", e.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Opens the same modal page without data, which is how adding differs from editing.
        /// </summary>
        private async Task NavigateProcedureAddView()
        {
            try
            {
                IsBusy = true;

                await NavigationService.NavigateToModalAsync<AddProcedureViewModel>();

                IsBusy = false;

            }
            catch (System.Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("ProceduresListViewModel - NavigateProcedureAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
