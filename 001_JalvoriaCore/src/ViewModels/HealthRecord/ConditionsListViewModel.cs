/*
 * Shows the user's health conditions as a paged list from the condition service. LoadListDataAsync
 * asks for the page after PaginationInfo.PageNumber and adopts the service's pagination
 * afterwards. An empty result either moves to a no-data page or, when the page was opened modally
 * with "AddTracker", closes the modal. Opening an item or the add page is guarded by IsClicked
 * against repeated taps. The add page also first requires the Conditions subscription feature to
 * be available.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Condition;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using DateTimeUtility = Jalvoria.Core.Helpers.Utility.DateTimeUtility;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class ConditionsListViewModel : ViewModelBase
    {
        IConditionService _conditionService;
        Pagination _paginationInfo;
        private ObservableRangeCollection<CustomDataType1> _conditions;
        private bool _hasBack;
        ICommand _refreshCommand;
        ICommand _loadMoreCommand;

        public ConditionsListViewModel(IConditionService conditionService)
        {
            _conditionService = conditionService;
            _paginationInfo = new Pagination();
            _conditions = new ObservableRangeCollection<CustomDataType1>();
            IsLoaded = true;
        }

        /// <summary>
        /// The bound list. It is assigned only in the constructor, so the view keeps one instance
        /// while pages replace or extend its contents.
        /// </summary>
        public ObservableRangeCollection<CustomDataType1> Conditions { get { return _conditions; } }
        public Pagination PaginationInfo
        {
            get => _paginationInfo;
            set => _paginationInfo = value;
        }

        public PageHeader CurrentPageHeaderType
        {
            // Always returns the first entry of UIData.PageHeaders.
            get { return UIData.PageHeaders[0]; }
        }

        public ICommand RefreshCommand =>
            _refreshCommand ?? new Command(async () => await ExecuteRefreshCommand(), () => { return CanExecuteRefreshCommand(); });

        public ICommand LoadMoreCommand =>
             _loadMoreCommand ?? new Command(async () => await ExecuteLoadMoreCommand(), () => { return CanExecuteLoadMoreCommand(); });

        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomDataType1>(async (item) => await NavigateConditionEditView(item));
            }
        }

        public ICommand NavigateConditionAddViewCommand
        {
            get
            {
                return new Command(async () => await NavigateConditionAddView());
            }
        }

        /// <summary>
        /// The string "AddTracker" sets IsModal to true and any other string sets it to false.
        /// Non-string data leaves it unchanged. LoadListDataAsync uses this to decide how to handle
        /// an empty list.
        /// </summary>
        public async override Task PreInitializeAsync(object navigationData)
        {
            if (navigationData != null && navigationData is string)
            {
                IsModal = (string)navigationData == "AddTracker";
            }

            await base.PreInitializeAsync(navigationData);
        }

        public async override Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Resetting PageNumber to 0 makes the next fetch ask for page 1 and replace the list. When
        /// Settings.AfterNewRecordDelay is positive, the fetch waits that many milliseconds first.
        /// </summary>
        public async override Task Reload()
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
        /// Starts from a new Pagination object, as the constructor does, instead of resetting
        /// PageNumber. IsLoaded is set after the fetch.
        /// </summary>
        public async Task ReloadListDataAsync()
        {
            _paginationInfo = new Pagination();
            IsBusy = true;

            await LoadListDataAsync();

            IsBusy = false;
            IsLoaded = true;
        }

        private async Task LoadListDataAsync()
        {
            try
            {
                // Requests page PageNumber + 1 with the global page size. For example, PageNumber
                // 1 from the previous load asks for page 2.
                var conditions = await _conditionService.GetCustomUserCondition(string.Empty, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);
                // The service's PageNumber, PageCount and RecordCount now drive the next request
                // and the load-more check.
                _paginationInfo = _conditionService.PaginationInfo;

                // A zero record count means there are no conditions. Description1 is blank when
                // the health record page is not available, and Description2 is always blank.
                if (PaginationInfo.RecordCount == 0)
                {
                    var data = new NoRecordDataItem
                    {
                        ButtonCaption = Resx.AppResources.ButtonAddCondition,
                        PageTitle = Resx.AppResources.ConditionsListViewPageTitle,
                        Heading = Resx.AppResources.StringNothingYetHere,
                        Icon = "\uEA3B",
                        PageType = typeof(AddConditionViewModel),
                        Description1 = AppSettingHelper.IsPageAvailable(PrimaryNavigation.HealthRecord) ? Resx.AppResources.NoDataViewStringConditionDescription1 : string.Empty,
                        Description2 = string.Empty
                    };

                    // Outside a modal, the no-data page is pushed and the last back-stack entry is
                    // removed. Inside a modal, the modal is closed.
                    if (!IsModal)
                    {
                        await NavigationService.NavigateToAsync<Utility.NoDataViewModel>(data);
                        await NavigationService.RemoveLastFromBackStackAsync();
                    }
                    else
                    {
                        await NavigationService.RemoveModalAsync();
                    }
                }
                else
                {
                    FormatResults(conditions);
                    // Page 1 replaces the list, so a refresh does not duplicate rows. Any later
                    // page is appended.
                    if (PaginationInfo.PageNumber == 1)
                    {
                        _conditions.ReplaceRange(conditions);
                    }
                    else
                    {
                        _conditions.AddRange(conditions, NotifyCollectionChangedAction.Add);
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so the list is unchanged and callers still
                // clear IsBusy.
                await EventLogHelper.LogEvent("ConditionsListViewModel >> LoadListDataAsync", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Rewrites each item in place. A RecordDate other than MinDate is put in front of the
        /// description as "&lt;display date&gt; - &lt;description&gt;". A blank StatusValue becomes
        /// "-" with the icon set but hidden. Every item gets its status date as StatusDescription
        /// and tracker id "4".
        /// </summary>
        private void FormatResults(System.Collections.Generic.IEnumerable<CustomDataType1> conditions)
        {
            foreach (var item in conditions)
            {
                if (item.RecordDate != DateTimeUtility.MinDate)
                {
                    item.Description = $"{DateTimeUtility.GetDisplayDate(item.RecordDate)} - {item.Description}";
                }

                if (string.IsNullOrWhiteSpace(item.StatusValue))
                {
                    item.Icon = "\uEA3B";
                    item.StatusValue = "-";
                    item.IsShowIcon = false;
                }

                item.StatusDescription = DateTimeUtility.GetDisplayDate(item.StatusDate);
                item.TrackerId = "4";
            }
        }

        public bool CanExecuteRefreshCommand()
        {
            return !IsBusy;
        }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;

            PaginationInfo.PageNumber = 0;
            await LoadListDataAsync();

            IsBusy = false;
        }

        public bool CanExecuteLoadMoreCommand()
        {
            // Allowed only while not busy and the last fetched page is below PageCount. For
            // example, page 3 of 4 allows another load, but 4 of 4 does not.
            return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount;
        }

        /// <summary>
        /// Leaves PageNumber as it is, so LoadListDataAsync fetches the following page and appends
        /// it.
        /// </summary>
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            await LoadListDataAsync();

            IsBusy = false;
        }

        public async Task NavigateConditionEditView(CustomDataType1 item)
        {
            try
            {
                if (item != null)
                {
                    // Ignores the tap while an earlier open is still in progress. A null item does
                    // nothing at all.
                    if (IsClicked)
                    {
                        return;
                    }
                    IsClicked = true;
                    IsBusy = true;

                    await NavigationService.NavigateToModalAsync<AddConditionViewModel>(item);
                    IsBusy = false;
                    IsClicked = false;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ConditionsListViewModel - NavigateConditionEditView", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateConditionAddView()
        {
            try
            {
                // When the availability check for the Conditions feature returns false, the method
                // returns without opening the add page.
                var isAvailable = await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.Conditions, 1, string.Empty, true);
                if (!isAvailable)
                {
                    return;
                }

                // Ignores the tap while an earlier navigation is still in progress.
                if (IsClicked)
                {
                    return;
                }
                IsBusy = true;
                IsClicked = true;
                await NavigationService.NavigateToModalAsync<AddConditionViewModel>();
                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ConditionsListViewModel - NavigateConditionAddView", e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
