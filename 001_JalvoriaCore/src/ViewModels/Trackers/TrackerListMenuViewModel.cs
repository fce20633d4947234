/*
 * Shows a paged, searchable list of trackers and devices and toggles the user's selection of each
 * one. InitializeAsync takes either a category item or a search string, fills CategoryId or
 * Keywords to match, and calls LoadData. LoadData asks the tracker service for the next page and
 * turns the results into UiDataItem rows through CreateMenu. Refresh, culture change and load-more
 * all go through LoadData, and PaginationInfo decides whether new rows replace or extend
 * TrackersList. ProcessTrackerSelection flips one row, sends the change to the device or tracker
 * service, and flags view models found on the navigation back stack.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Devices;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.Services.RequestProvider;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Devices;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    /// <summary>
    /// IsBusy is set around every load, so CanExecuteRefreshCommand and CanExecuteLoadMoreCommand
    /// refuse requests while a load is running.
    /// </summary>
    public class TrackerListMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// A single bound instance that LoadData edits in place with ReplaceRange or AddRange.
        /// Because TrackersList is never reassigned on a load, its setter's change notification is
        /// not raised then.
        /// </summary>
        private ObservableRangeCollection<UiDataItem> _trackersList;
        private ITrackerService _trackerService;
        private IDeviceService _deviceService;
        /// <summary>
        /// CategoryId and Keywords are both passed to GetTrackerByCategory on every load.
        /// InitializeAsync sets only one of them, depending on the type of the navigation data.
        /// </summary>
        private string _categoryId;
        private string _pageTitle = string.Empty;
        private string _keywords;
        private string _googleFitSelectedId;
        /// <summary>
        /// Set at the end of each successful LoadData. It is true only when the list is empty and
        /// the service also reported zero records.
        /// </summary>
        private bool _noResultFound;
        private ICommand _refreshCommand;
        private ICommand _loadMoreCommand;
        /// <summary>
        /// After each fetch, LoadData replaces this reference with the service's PaginationInfo, so
        /// PageNumber and PageCount describe the page just loaded.
        /// </summary>
        private Pagination _paginationInfo;
        public Pagination PaginationInfo { get { return _paginationInfo; } set { _paginationInfo = value; } }

        public ObservableRangeCollection<UiDataItem> TrackersList
        {
            get
            {
                return _trackersList;
            }

            set
            {
                _trackersList = value;
                RaisePropertyChanged(() => TrackersList);
            }
        }

        public string CategoryId
        {
            get
            {
                return _categoryId;
            }

            set
            {
                _categoryId = value;
                RaisePropertyChanged(() => CategoryId);
            }
        }

        public string Keywords
        {
            get
            {
                return _keywords;
            }

            set
            {
                _keywords = value;
                RaisePropertyChanged(() => Keywords);
            }
        }

        public string GoogleFitSelectedId
        {
            get
            {
                return _googleFitSelectedId;
            }

            set
            {
                _googleFitSelectedId = value;
                RaisePropertyChanged(() => GoogleFitSelectedId);
            }
        }

        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }

            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        public bool NoResultFound
        {
            get
            {
                return _noResultFound;
            }

            set
            {
                _noResultFound = value;
                RaisePropertyChanged(() => NoResultFound);
            }
        }

        public TrackerListMenuViewModel(ITrackerService trackerService, IDeviceService deviceService)
        {
            _trackerService = trackerService;
            _deviceService = deviceService;
            // Both objects are created here so that LoadData and the command checks can read
            // PageNumber and add rows before any data arrives.
            _paginationInfo = new Pagination();
            _trackersList = new ObservableRangeCollection<UiDataItem>();
        }

        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            // A UiDataItem comes from a category tile and a string comes from a search. Any other
            // navigation data, including null, loads nothing and leaves the list empty.
            if (navigationData != null && navigationData is UiDataItem)
            {
                UiDataItem uiData = (UiDataItem)navigationData;
                CategoryId = uiData.Id;
                // Removes the localized title word from the item name, in both its own case and
                // lower case, then appends it once in lower case, so the title ends with the word
                // exactly once. For example, if the resource were Trackers, Sleep Trackers would
                // become Sleep and then Sleep trackers.
                PageTitle = uiData.Name.Replace(" " + AppResources.TrackerListMenuViewStringTitle, string.Empty)
                    .Replace(" " + AppResources.TrackerListMenuViewStringTitle.ToLower(), string.Empty) + " " + AppResources.TrackerListMenuViewStringTitle.ToLower();

                await LoadData();
            }
            else if (navigationData != null && navigationData is string)
            {
                Keywords = (string)navigationData;
                PageTitle = AppResources.StringSearchResults;
                await LoadData();
            }

            // Base initialization runs after the first page has loaded, and IsBusy stays true
            // across both steps.
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// Each command runs only when its CanExecute method returns true, so a refresh cannot
        /// start while a load is in progress.
        /// </summary>
        public ICommand RefreshCommand => _refreshCommand ?? new Command(async () => await ExecuteRefreshCommand(), () => CanExecuteRefreshCommand());
        public ICommand LoadMoreCommand => _loadMoreCommand ?? new Command(async () => await ExecuteLoadMoreCommand(), () => CanExecuteLoadMoreCommand());
        public bool CanExecuteRefreshCommand() { return !IsBusy; }

        public async Task ExecuteRefreshCommand()
        {
            IsBusy = true;
            // Resetting the page to 0 makes LoadData request page 1 (PageNumber + 1). When the
            // service then reports page 1, LoadData replaces the rows instead of appending to
            // them.
            PaginationInfo.PageNumber = 0;
            await LoadData();
            IsBusy = false;
        }

        /// <summary>
        /// Example: PageNumber 2 with PageCount 5 allows another load. At PageNumber 5 every page
        /// has been fetched, so the command is disabled.
        /// </summary>
        public bool CanExecuteLoadMoreCommand() { return !IsBusy && PaginationInfo.PageNumber < PaginationInfo.PageCount; }
        public async Task ExecuteLoadMoreCommand()
        {
            IsBusy = true;
            // The page is not reset here. LoadData requests PageNumber + 1 and appends the new
            // rows to the end of the list.
            await LoadData();
            IsBusy = false;
        }

        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            // Starts over at page 1, so every row is replaced after a culture change.
            PaginationInfo.PageNumber = 0;
            await LoadData();
            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {
                // Requests page PageNumber + 1, with GlobalSetting.PaginationSize items per page,
                // filtered by Keywords and CategoryId. With PageNumber 0 this is page 1.
                List<Tracker> trackerList = await _trackerService.GetTrackerByCategory(Keywords, CategoryId, PaginationInfo.PageNumber + 1, GlobalSetting.PaginationSize);

                // A null result leaves the rows, the pagination state and NoResultFound as they
                // were.
                if (trackerList == null)
                {
                    return;
                }

                // Pagination state is read from the service after the call, so the
                // replace-or-append check below and CanExecuteLoadMoreCommand both see the page
                // just fetched.
                _paginationInfo = _trackerService.PaginationInfo;

                ObservableRangeCollection<UiDataItem> items = CreateMenu(trackerList);
                // Page 1 replaces all rows, which covers the first load, a refresh and a culture
                // change. Any later page is appended.
                if (PaginationInfo.PageNumber == 1)
                {
                    _trackersList.ReplaceRange(items);
                }
                else
                {
                    _trackersList.AddRange(items, NotifyCollectionChangedAction.Add);
                }

                // Checks RecordCount as well as the row count because CreateMenu can drop rows
                // depending on the platform. A page whose rows were all dropped still has a
                // nonzero RecordCount.
                NoResultFound = _trackersList.Count == 0 && _paginationInfo.RecordCount == 0;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so every caller still goes on to clear
                // IsBusy.
                await EventLogHelper.LogEvent("TrackerListMenuViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Maps each tracker to one row. Device rows show DeviceLogo as an image and get ItemType
        /// Device, other rows show a font icon, and Selected mirrors tracker.Enabled.
        /// </summary>
        private ObservableRangeCollection<UiDataItem> CreateMenu(List<Tracker> trackerList)
        {
            ObservableRangeCollection<UiDataItem> uiList = new ObservableRangeCollection<UiDataItem>();

            JalvoriaIconsFont iconsFont = new JalvoriaIconsFont();
            foreach (Tracker tracker in trackerList)
            {
                uiList.Add(new UiDataItem
                {
                    Id = tracker.Id,
                    Name = tracker.Name,
                    Icon = iconsFont.GetIcon(tracker.Icon),
                    ShowIcon = !tracker.IsDevice,
                    Image = tracker.DeviceLogo,
                    ShowImage = tracker.IsDevice,
                    Selected = tracker.Enabled,
                    ItemType = tracker.IsDevice ? UiDataItemType.Device : UiDataItemType.Tracker
                });
            }

            if (Device.RuntimePlatform != Device.iOS) //Disable Apple Health Connection for Platforms Other than IOS
            {
                // Removes only the first match that is not Selected, so a row the user already has
                // turned on stays visible and can still be turned off.
                UiDataItem selectedItem = uiList.FirstOrDefault(dataItem => dataItem.Id == "DEDF6074-95EF-4C5F-B23E-BA6819439992" && dataItem.Selected == false);
                uiList.Remove(selectedItem);
            }

            if (Device.RuntimePlatform != Device.Android) //Disable Google Fit Connection for Platforms Other than ANDROID
            {
                // Applies the same rule to a second fixed Id, on every platform except Android.
                UiDataItem selectedItem = uiList.FirstOrDefault(dataItem => dataItem.Id == "AB5FC525-8078-4FDD-BE96-058FFCEA9A3F" && dataItem.Selected == false);
                uiList.Remove(selectedItem);
            }

            return uiList;
        }

        /// <summary>
        /// Toggles one row and applies its new state: device rows go through the device service and
        /// tracker rows through UpdateTrackerStatus. Every early return and the catch block put
        /// Selected back to its earlier value, so the row keeps showing the stored state.
        /// </summary>
        public async Task ProcessTrackerSelection(UiDataItem selectedItem, bool saveDeviceChanges = false)
        {
            // Captured before the toggle so the catch block can undo it. It is null only when
            // selectedItem is null, and in that case nothing is restored.
            bool? previousSelected = selectedItem?.Selected;
            try
            {
                selectedItem.Selected = !selectedItem.Selected;
                if (selectedItem.ItemType == UiDataItemType.Device)
                {
                    if (selectedItem.Selected)
                    {
                        // Turning a device on needs the Devices subscription feature. The helper
                        // may show an alert (showAlert: true), and a refusal reverts the toggle.
                        if (await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.Devices, 1, string.Empty, showAlert: true) == false)
                        {
                            selectedItem.Selected = false;
                            return;
                        }
                    }

                    // The stored connection record is fetched before branching because both the
                    // connect path and the disconnect path copy its sync dates.
                    DeviceConnected dc = await _deviceService.GetDeviceConnected(selectedItem.Id);
                    if (selectedItem.Selected)
                    {
                        // This is the same fixed Id that CreateMenu keeps only on iOS. The device
                        // is added only after IHealthKitData grants permission.
                        if (selectedItem.Id == "DEDF6074-95EF-4C5F-B23E-BA6819439992")
                        {
                            IHealthKitData service = DependencyService.Get<IHealthKitData>();
                            if (await service.GetHealthPermissionAsync())
                            {
                                await _deviceService.AddDevice(selectedItem.Id);
                                // An existing connection record, one with a non-blank Id, is
                                // marked Connected again with a fresh UTC ConnectedDate and a
                                // DisconnectedDate reset to the year-1900 value. Every per-metric
                                // synced date is carried over.
                                if (!string.IsNullOrWhiteSpace(dc.Id))
                                {
                                    await _deviceService.SaveDeviceConnected(new DeviceConnected
                                    {
                                        Id = dc.Id,
                                        ConnectedDate = DateTime.UtcNow,
                                        DeviceProviderId = dc.DeviceProviderId,
                                        DisconnectedDate = new DateTime(1900, 1, 1),
                                        Status = DeviceConnectedStatus.Connected,
                                        BloodGlucoseSyncedDate = dc.BloodGlucoseSyncedDate,
                                        BloodOxygenSyncedDate = dc.BloodOxygenSyncedDate,
                                        BloodPressureSyncedDate = dc.BloodPressureSyncedDate,
                                        BMISyncedDate = dc.BMISyncedDate,
                                        BodyTempratureSyncedDate = dc.BodyTempratureSyncedDate,
                                        CaloriesSyncedDate = dc.CaloriesSyncedDate,
                                        HeartRateSyncedDate = dc.HeartRateSyncedDate,
                                        HeightSyncedDate = dc.HeightSyncedDate,
                                        SleepSyncedDate = dc.SleepSyncedDate,
                                        StepSyncedDate = dc.StepSyncedDate,
                                        WaterSyncedDate = dc.WaterSyncedDate,
                                        WeightSyncedDate = dc.WeightSyncedDate
                                    });
                                }
                            }
                            else
                            {
                                // Permission was refused, so the toggle is reverted and nothing is
                                // saved.
                                selectedItem.Selected = false;
                                return;
                            }
                        }
                        else
                        {
                            await _deviceService.AddDevice(selectedItem.Id);
                        }
                    }
                    else
                    {
                        // Disconnecting keeps the original ConnectedDate and the sync dates and
                        // stamps DisconnectedDate with the current UTC time. The device is then
                        // deleted whether or not a record existed.
                        if (!string.IsNullOrWhiteSpace(dc.Id))
                        {
                            await _deviceService.SaveDeviceConnected(new DeviceConnected
                            {
                                Id = dc.Id,
                                ConnectedDate = dc.ConnectedDate,
                                DeviceProviderId = dc.DeviceProviderId,
                                DisconnectedDate = DateTime.UtcNow,
                                Status = DeviceConnectedStatus.Disconnected,
                                BloodGlucoseSyncedDate = dc.BloodGlucoseSyncedDate,
                                BloodOxygenSyncedDate = dc.BloodOxygenSyncedDate,
                                BloodPressureSyncedDate = dc.BloodPressureSyncedDate,
                                BMISyncedDate = dc.BMISyncedDate,
                                BodyTempratureSyncedDate = dc.BodyTempratureSyncedDate,
                                CaloriesSyncedDate = dc.CaloriesSyncedDate,
                                HeartRateSyncedDate = dc.HeartRateSyncedDate,
                                HeightSyncedDate = dc.HeightSyncedDate,
                                SleepSyncedDate = dc.SleepSyncedDate,
                                StepSyncedDate = dc.StepSyncedDate,
                                WaterSyncedDate = dc.WaterSyncedDate,
                                WeightSyncedDate = dc.WeightSyncedDate
                            });
                        }
                        await _deviceService.DeleteDevice(selectedItem.Id);
                    }
                }
                else
                {
                    if (selectedItem.Selected)
                    {
                        // Applies the Trackers subscription check, with the same revert-on-refusal
                        // rule as for devices.
                        if (await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.Trackers, 1, string.Empty, showAlert: true) == false)
                        {
                            selectedItem.Selected = false;
                            return;
                        }
                    }

                    // A row without an Id skips the status update, and also skips the back-stack
                    // flags below.
                    if (!string.IsNullOrEmpty(selectedItem.Id))
                    {
                        TrackerStatus trackerStatus = new TrackerStatus();
                        trackerStatus.trackerId = selectedItem.Id;
                        trackerStatus.isActive = selectedItem.Selected;

                        await _trackerService.UpdateTrackerStatus(trackerStatus);
                    }
                }

                //Flag Changes for Tracker View
                if (!string.IsNullOrEmpty(selectedItem.Id))
                {
                    // Each lookup returns null when that page is not on the back stack, and only
                    // the view models that are found get flagged. The tracker view is marked not
                    // loaded and its filters are cleared; the menu views get
                    // IsUserTrackersSelectionChanged.
                    TrackerViewModel trackerViewModel = NavigationService.FindViewModelFromBackStack<TrackerViewModel>() as TrackerViewModel;
                    TrackerMenuViewModel trackerMenuViewModel = NavigationService.FindViewModelFromBackStack<TrackerMenuViewModel>() as TrackerMenuViewModel;
                    TrackerSubCategoryMenuViewModel trackerSubCategoryViewModel = NavigationService.FindViewModelFromBackStack<TrackerSubCategoryMenuViewModel>() as TrackerSubCategoryMenuViewModel;
                    NoDataViewModel noDataViewModel = NavigationService.FindViewModelFromBackStack<NoDataViewModel>() as NoDataViewModel;

                    if (trackerViewModel != null)
                    {
                        trackerViewModel.IsLoaded = false;
                        trackerViewModel.ClearFilters();
                    }

                    if (trackerMenuViewModel != null)
                    {
                        trackerMenuViewModel.IsUserTrackersSelectionChanged = true;
                    }

                    if (trackerSubCategoryViewModel != null)
                    {
                        trackerSubCategoryViewModel.IsUserTrackersSelectionChanged = true;
                    }

                    if (noDataViewModel != null)
                    {
                        noDataViewModel.IsRedirectToReturnPage = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Restores the row to its state before the toggle. Service calls that already
                // completed are not rolled back.
                if (previousSelected.HasValue)
                {
                    selectedItem.Selected = previousSelected.Value;
                }
                await EventLogHelper.LogEvent("TrackerListMenuViewModel - ProcessTrackerSelection", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
