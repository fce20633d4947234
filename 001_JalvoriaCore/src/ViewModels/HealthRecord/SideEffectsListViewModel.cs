/*
 * Loads side effects from ISideEffectService one page at a time into a bindable collection, with
 * refresh, load-more, add and edit commands. Before initialization, string navigation data sets
 * IsModal, which later decides how an empty result is handled. On a normal page an empty result
 * leads to a no-data page, while a modal one is simply closed. Every load replaces the shared
 * Pagination with the service's, which decides whether results replace or extend the list and
 * whether more pages remain. ReloadListDataAsync restarts from a brand-new Pagination and marks
 * the model as loaded.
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
    using Services.SideEffect;
    using Services.RequestProvider;
    using Utility;
    using Base;
    using Xamarin.Forms;

    public class SideEffectsListViewModel : ViewModelBase
    {
        #region Private Variable
        /// <summary>
        /// Holds every loaded page; replacing or appending keeps the same instance bound to the
        /// view.
        /// </summary>
        private ObservableRangeCollection<CustomDataType1> _sideEffects;
        private bool _isMock;
        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;
        private readonly ISideEffectService _sideEffectsService;
        /// <summary>
        /// After each load, this is the service's pagination object, so it describes the last
        /// response.
        /// </summary>
        private Pagination _paginationInfo;  
        #endregion

        #region Constructor

        public SideEffectsListViewModel(ISideEffectService sideEffectsService)
        {
            _sideEffectsService = sideEffectsService;
            _paginationInfo = new Pagination();
            _sideEffects = new ObservableRangeCollection<CustomDataType1>();
            // Marked loaded from construction; ReloadListDataAsync sets the flag again after each
            // fetch.
            IsLoaded = true;
        }
        #endregion
        #region Public Properties

        public ObservableRangeCollection<CustomDataType1> SideEffects
        {
            get { return _sideEffects; }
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
                // CanExecute also needs remaining pages; see CanExecuteLoadMoreCommand.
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
                return new Command<CustomDataType1>(async (CustomDataType1 item) => await NavigateSideEffectEditView(item));
            }
        }

        public ICommand NavigateSideEffectAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateSideEffectAddView());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Runs before InitializeAsync, so IsModal is already known when the first load finds no
        /// records. Only "AddTracker" gives true and any other string gives false, while non-string
        /// data leaves IsModal unchanged.
        /// </summary>
        public override async Task PreInitializeAsync(object navigationData)
        {
            if (navigationData != null
            && navigationData is string)
            {
                IsModal = (string)navigationData == "AddTracker";
            }
            await base.PreInitializeAsync(navigationData);
        }
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;          

            //Fetch data

            await LoadListDataAsync();

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }
        /// <summary>
        /// Resets to page 1, waits the configured delay in milliseconds when it is positive, then
        /// reloads.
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
        /// <summary>
        /// Replaces the paging state with a new Pagination object rather than zeroing PageNumber on
        /// the current one. The load then requests the page after that object's PageNumber.
        /// </summary>
        public async Task ReloadListDataAsync()
        {
            _paginationInfo = new Pagination();
            IsBusy = true;

            //Fetch data

            await LoadListDataAsync();

            IsBusy = false;

            IsLoaded = true;
    }
        private async Task LoadListDataAsync()
        {
            try
            {
                // Requests page PageNumber + 1 with the global page size; for example, PageNumber
                // 1 asks for page 2.
                IEnumerable<CustomDataType1> sideEffects = await _sideEffectsService.GetCustomUserSideEffects(string.Empty, PaginationInfo.PageNumber + 1,
                     GlobalSetting.PaginationSize);
                // Adopts the service's pagination for the checks below and for later load-more
                // decisions.
                _paginationInfo = _sideEffectsService.PaginationInfo;
                if (PaginationInfo.RecordCount == 0)
                {
                    // The first description appears only when the HealthRecord page is available
                    // and is empty otherwise.
                    var noRecord = new NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonAddSideEffect,
                        PageTitle = AppResources.SideEffectsListViewPageTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA3C",
                        PageType = typeof(AddSideEffectViewModel),
                        Description1 = AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord)  ? AppResources.NoDataViewStringSideEffectDescription1 : string.Empty,
                        Description2 = AppResources.NoDataViewStringSideEffectDescription2
                    };

                    // A non-modal list goes to the no-data page and removes the last back-stack
                    // entry. A modal list is closed with RemoveModalAsync without showing that
                    // page.
                    if(!IsModal)
                    {
                        await NavigationService.NavigateToAsync<NoDataViewModel>(noRecord);
                        await NavigationService.RemoveLastFromBackStackAsync();
                        return;
                    }

                    await NavigationService.RemoveModalAsync();
                    return;
                }


                // Formats the items in place before they reach the view.
                FormatResults(sideEffects);

                // Page 1 replaces the list and any later page is appended.
                if (PaginationInfo.PageNumber == 1)
                {
                    _sideEffects.ReplaceRange(sideEffects);
                }
                else
                {
                    _sideEffects.AddRange(sideEffects, NotifyCollectionChangedAction.Add);
                }
            }
            catch (System.Exception ex)
            {
                // The error is logged and not rethrown, so callers still clear IsBusy and the list
                // keeps its contents.
                await EventLogHelper.LogEvent("SideEffectsListViewModel >> LoadListDataAsync", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private void FormatResults(IEnumerable<CustomDataType1> sideEffects)
        {
            foreach (var sideEffect in sideEffects)
            {
                // A blank ShortDescription falls back to the Other text.
                if (string.IsNullOrWhiteSpace(sideEffect.ShortDescription))
                {
                    sideEffect.ShortDescription = AppResources.StringOther;
                }
                // With a RecordDate, the display date and " - " are prefixed to the existing
                // Description; otherwise Description is left as it came.
                if (sideEffect.RecordDate != DateTimeUtility.MinDate)
                {
                    sideEffect.Description = DateTimeUtility.GetDisplayDate(sideEffect.RecordDate) + " - " + sideEffect.Description;
                }
                // A blank StatusValue becomes "-" with the fixed icon and IsShowIcon false.
                if (string.IsNullOrWhiteSpace(sideEffect.StatusValue))
                {
                    sideEffect.Icon = "\uEA3C";
                    sideEffect.IsShowIcon = false;
                    sideEffect.StatusValue = "-";
                }
                // Set for every item, whether or not StatusDate is MinDate, unlike the conditional
                // fields above.
                sideEffect.StatusDescription = DateTimeUtility.GetDisplayDate(sideEffect.StatusDate);
                // Every item gets the same TrackerId.
                sideEffect.TrackerId = "3";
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

            // Zero makes the load request page 1 and replace the list.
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
            // Loading is allowed while PageNumber is below PageCount; with PageCount 4, it stops
            // once page 4 is loaded.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Execute Load More Command
        /// </summary>
        /// <returns></returns>
        public async Task ExecuteLoadMoreCommand()
        {
            // No reset, so the next page is requested and appended.
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;
        }

        public async Task NavigateSideEffectEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    IsBusy = true;

                    // A non-null item opens the add/edit page modally with that item as navigation
                    // data.
                    await NavigationService.NavigateToModalAsync<AddSideEffectViewModel>(item);
                    IsBusy = false;

                }
            }
            catch (System.Exception e)
            {
                // Clears IsBusy so a failed navigation does not leave the commands disabled.
                IsBusy = false;
                await EventLogHelper.LogEvent("SideEffectsListViewModel - NavigateSideEffectEditView", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the same modal page without data, which is how adding differs from editing.
        /// </summary>
        private async Task NavigateSideEffectAddView()
        {
            try
            {
                IsBusy = true;

                await NavigationService.NavigateToModalAsync<AddSideEffectViewModel>();

                IsBusy = false;

            }
            catch (System.Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("SideEffectsListViewModel - NavigateSideEffectAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
