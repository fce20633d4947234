/*
 * Builds the top-level tracker menu: a My Trackers tile, an optional apps-and-devices tile, then
 * one tile per tracker category, each with a badge of active and total tracker counts. LoadData
 * fetches the categories and their counts and passes them to CreateUiList, while
 * UpdateTrackerCounts later refreshes only the badges on the existing tiles. Tapping a tile runs
 * NavigateToView, which opens the tile's PageType either normally or as a modal. A non-blank
 * search string opens TrackerListMenuViewModel with the keywords as navigation data.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Devices;
using Jalvoria.Core.ViewModels.Users;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerMenuViewModel : ViewModelBase
    {
        private List<UiDataItem> _uiDataList;
        private ITrackerService _trackerService;
        /// <summary>
        /// Set to true by TrackerListMenuViewModel after a tracker or device is toggled. Nothing in
        /// this class reads or clears it.
        /// </summary>
        private bool _isUserTrackersSelectionChanged;

        public List<UiDataItem> UiDataList
        {
            get
            {
                return _uiDataList;
            }

            set
            {
                _uiDataList = value;
                RaisePropertyChanged(() => UiDataList);
            }
        }

        public bool IsUserTrackersSelectionChanged
        {
            get
            {
                return _isUserTrackersSelectionChanged;
            }

            set
            {
                _isUserTrackersSelectionChanged = value;
                RaisePropertyChanged(() => IsUserTrackersSelectionChanged);
            }
        }

        public TrackerMenuViewModel(ITrackerService trackerService)
        {
            _trackerService = trackerService;
        }

        /// <summary>
        /// A new Command is built on each get. The IsClicked guard in NavigateToView is what blocks
        /// repeated taps.
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<UiDataItem>(async (uiDataItem) => await NavigateToView(uiDataItem));
            }
        }

        public ICommand SearchCommand
        {
            get
            {
                return new Command<string>(async (keywords) => await SearchTrackers(keywords));
            }
        }

        private async Task NavigateToView(UiDataItem uiDataItem)
        {
            // IsClicked blocks a second navigation while one is in progress. It is reset after the
            // try/catch, so an exception cannot leave taps disabled.
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;

            try
            {
                if (uiDataItem != null)
                {
                    // Non-modal tiles pass the whole item as navigation data, which
                    // TrackerListMenuViewModel reads for its category Id and page title.
                    if (uiDataItem.IsModal == false)
                    {
                        await NavigationService.NavigateToAsyncByType(uiDataItem.PageType, uiDataItem, uiDataItem.IsLanding);
                    }
                    else
                    {
                        // The upgrade page receives the tile's Parameter, which CreateUiList sets
                        // to SubscriptionFeature.Devices, instead of the item. Every other modal
                        // page receives the item itself.
                        if (uiDataItem.PageType == typeof(SubscriptionUpgradeViewModel))
                        {
                            await NavigationService.NavigateToModalByType(uiDataItem.PageType, uiDataItem.Parameter);
                        }
                        else
                        {
                            await NavigationService.NavigateToModalByType(uiDataItem.PageType, uiDataItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        private async Task SearchTrackers(string keywords)
        {
            try
            {
                // A blank or whitespace search does nothing. Otherwise the string becomes
                // navigation data, which TrackerListMenuViewModel treats as search keywords.
                if (!string.IsNullOrWhiteSpace(keywords))
                {
                    await NavigationService.NavigateToAsync<TrackerListMenuViewModel>(keywords);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            await LoadData();
            await base.InitializeAsync(navigationData);
        }

        protected override async void OnCultureChanged(System.Globalization.CultureInfo culture)
        {
            await LoadData();
        }

        private async Task LoadData()
        {
            try
            {
                IsBusy = true;
                // Both calls pass an empty string. CreateUiList matches the counts to the
                // categories by Id.
                List<TrackerCategory> trackerCategoryList = await _trackerService.GetTrackerCategories(string.Empty);
                List<TrackerCategoryCount> counts = await _trackerService.GetTrackerCategoryCounts(string.Empty);

                UiDataList = await CreateUiList(trackerCategoryList, counts);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerMenuViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
                // IsBusy is cleared on both paths, so a failed load does not leave the page busy.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Recomputes the badges in place on the existing items, then assigns a new list so the
        /// UiDataList setter raises a change. A missing count falls back to a new
        /// TrackerCategoryCount. Example: 2 active trackers out of 7 in a category gives 2/7, My
        /// Trackers shows just 2, and the devices tile keeps its badge unchanged.
        /// </summary>
        public async Task UpdateTrackerCounts()
        {
            try
            {
                List<TrackerCategoryCount> counts = await _trackerService.GetTrackerCategoryCounts(string.Empty);

                List<UiDataItem> uiDataList = new List<UiDataItem>();
                JalvoriaIconsFont iconFont = new JalvoriaIconsFont();
                foreach (UiDataItem item in UiDataList)
                {
                    TrackerCategoryCount count = counts.Find(c => c.TrackerCategoryId == item.Id);

                    if (count == null)
                    {
                        count = new TrackerCategoryCount();
                    }

                    if (item.Id == Consts.MyTrackersCategoryId)
                    {
                        item.Badge = count.UserActiveTrackersCount.ToString();
                    }
                    else if (item.Id != Consts.DevicesCategoryId)
                    {
                        item.Badge = count.UserActiveTrackersCount.ToString() + "/" + count.CategoryTrackersCount.ToString();
                    }
                    uiDataList.Add(item);
                }

                UiDataList = uiDataList;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerMenuViewModel - UpdateCounts", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Adds tiles in a fixed order: My Trackers first, then the optional devices tile, then the
        /// categories in the order the service returns them.
        /// </summary>
        private async Task<List<UiDataItem>> CreateUiList(List<TrackerCategory> trackerCategoryList, List<TrackerCategoryCount> counts)
        {
            List<UiDataItem> result = new List<UiDataItem>();
            JalvoriaIconsFont iconFont = new JalvoriaIconsFont();

            // Counts are looked up by category Id. A missing entry is replaced with a new
            // TrackerCategoryCount, so the badge code never reads null.
            TrackerCategoryCount myTrackerCategoryCount = counts.Find(c => c.TrackerCategoryId == Consts.MyTrackersCategoryId);

            if (myTrackerCategoryCount == null)
            {
                myTrackerCategoryCount = new TrackerCategoryCount();
            }

            //My Trackers Category With Trackers Count
            result.Add(new UiDataItem
            {
                Id = Consts.MyTrackersCategoryId,
                Name = AppResources.StringMyTrackers,
                Description = AppResources.StringMyTrackersDescription,
                Icon = iconFont.GetIcon("pow-icon-tick-in-circle"),
                Badge = myTrackerCategoryCount.UserActiveTrackersCount.ToString(),
                PageType = typeof(TrackerListMenuViewModel),
                BackgroundColor = (Color)Application.Current.Resources["ComplementLightColor"]
            });

            //Check if devices are supported and included in menu.
            if (Settings.AddDevicesOption && string.IsNullOrWhiteSpace(Settings.SubUsername))
            {
                // The devices tile appears only when AddDevicesOption is on, SubUsername is blank,
                // and the app is not running on an iOS tablet.
                if (!(Device.RuntimePlatform == Device.iOS && Device.Idiom == TargetIdiom.Tablet))
                {
                    //Device Category With Trackers Count
                    TrackerCategoryCount devicesCategoryCount = counts.Find(c => c.TrackerCategoryId == Consts.DevicesCategoryId);

                    if (devicesCategoryCount == null)
                    {
                        devicesCategoryCount = new TrackerCategoryCount();
                    }

                    Type devicePage = typeof(DeviceViewModel);
                    // Checked without an alert. Without Devices access, the tile opens
                    // SubscriptionUpgradeViewModel instead of DeviceViewModel.
                    bool hasDeviceAccess = await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.Devices, 1, string.Empty, showAlert: false);
                    if (!hasDeviceAccess)
                    {
                        devicePage = typeof(SubscriptionUpgradeViewModel);
                    }

                    result.Add(new UiDataItem
                    {
                        Id = Consts.DevicesCategoryId,
                        Name = AppResources.StringAppsAndDevices,
                        Description = AppResources.StringAppsAndDevicesDescription,
                        Icon = "\uEAEB",
                        Parameter = SubscriptionFeature.Devices,
                        IsModal = true,
                        Badge = string.Empty,
                        PageType = devicePage,
                        BackgroundColor = (Color)Application.Current.Resources["AccentLightColor"]
                    });
                }
            }

            //Tracker Categories
            foreach (TrackerCategory trackerCategory in trackerCategoryList)
            {
                TrackerCategoryCount subCount = counts.Find(c => c.TrackerCategoryId == trackerCategory.Id);

                if (subCount == null)
                {
                    subCount = new TrackerCategoryCount();
                }

                // A category with SubCategoriesCount 0 opens TrackerListMenuViewModel directly;
                // any other category opens TrackerSubCategoryMenuViewModel first.
                result.Add(new UiDataItem
                {
                    Id = trackerCategory.Id,
                    Name = trackerCategory.Name,
                    Description = trackerCategory.Description,
                    Icon = iconFont.GetIcon(trackerCategory.Icon),
                    Badge = subCount.UserActiveTrackersCount.ToString() + "/" + subCount.CategoryTrackersCount.ToString(),
                    PageType = subCount.SubCategoriesCount == 0 ? typeof(TrackerListMenuViewModel) : typeof(TrackerSubCategoryMenuViewModel)
                });
            }

            return result;
        }

        /// <summary>
        /// Create Tracker Tiles to Be Used in Grial Tile View for Search Results
        /// </summary>
        private ObservableRangeCollection<UIDataCategory> CreateSearchResultList(List<Tracker> trackerList)
        {
            // categoryId counts every tracker, including skipped ones, so each tile's Id is its
            // tracker's position in the input list. paletteId cycles from 0 to
            // ColorsPalette.Length - 1 and wraps; with a length of 3 it runs 0, 1, 2, 0.
            int categoryId = 0;
            int paletteId = 0;
            ObservableRangeCollection<UIDataCategory> uiList = new ObservableRangeCollection<UIDataCategory>();
            JalvoriaIconsFont iconsFont = new JalvoriaIconsFont();
            foreach (Tracker tracker in trackerList)
            {
                // Only trackers that are not enabled become tiles, so every tile has Active false
                // and Badge 0.
                if (!tracker.Enabled)
                {
                    uiList.Add(new UIDataCategory
                    {
                        Id = categoryId,
                        Name = tracker.Name,
                        BackgroundImage = UIData.DashboardImagesList[6],
                        Icon = iconsFont.GetIcon(tracker.Icon),
                        Badge = 0,
                        Active = tracker.Enabled,
                        GUID = tracker.Id
                    });
                }

                categoryId++;
                if (paletteId == UIDataDefinition.ColorsPalette.Length - 1)
                {
                    paletteId = 0;
                }
                else
                {
                    paletteId++;
                }
            }
            return uiList;
        }
    }
}
