/*
 * Shows the child tracker categories of one parent category as tappable items with count badges.
 * InitializeAsync reads the parent id and title from the UiDataItem it was navigated with.
 * LoadData then fetches the categories and their counts and turns them into UiDataItems. A culture
 * change reruns LoadData so names are fetched again. UpdateTrackerCounts refreshes only the badges
 * of the items already shown, and tapping an item opens the page type chosen when the list was
 * built.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerSubCategoryMenuViewModel : ViewModelBase
    {
        private List<UiDataItem> _uiDataList;
        private ITrackerService _trackerService;
        private bool _isUserTrackersSelectionChanged;

        /// <summary>
        /// Raises no notification; it is set in InitializeAsync before LoadData reads it.
        /// </summary>
        public string ParentCategoryId
        {
            get => _parentCategoryId;
            set
            {
                _parentCategoryId = value;
            }
        }
       
        public string PageTitle
        {
            get => _pageTitle;
            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }
       
        public List<UiDataItem> UiDataList
        {
            get => _uiDataList;
            set
            {
                _uiDataList = value;
                RaisePropertyChanged(() => UiDataList);
            }
        }
       
        public bool IsUserTrackersSelectionChanged
        {
            get => _isUserTrackersSelectionChanged;
            set
            {
                _isUserTrackersSelectionChanged = value;
                RaisePropertyChanged(() => IsUserTrackersSelectionChanged);
            }
        }
      
        /// <summary>
        /// Stays empty when the page is opened without a UiDataItem, and that empty id is then
        /// passed to the service calls.
        /// </summary>
        public string _parentCategoryId = string.Empty;
        private string _pageTitle = AppResources.TrackerMenuViewStringTitle;

        public TrackerSubCategoryMenuViewModel(ITrackerService trackerService)
        {
            _trackerService = trackerService;
        }

        /// <summary>
        /// The command parameter is the tapped UiDataItem.
        /// </summary>
        public ICommand NavigateToViewCommand => new Command<UiDataItem>(async (UiDataItem uiDataItem) => await NavigateToView(uiDataItem));

        /// <summary>
        /// Ignores taps while a navigation is in progress and ignores a null item. IsClicked is
        /// cleared after the try block, so it resets whether navigation succeeds or its exception
        /// is logged.
        /// </summary>
        private async Task NavigateToView(UiDataItem uiDataItem)
        {
            if (IsClicked)
                return;

            IsClicked = true;

            try
            {
                if (uiDataItem != null)
                {
                    // The item itself is handed to the target page as navigation data, carrying
                    // its Id and Name.
                    await NavigationService.NavigateToAsyncByType(uiDataItem.PageType, uiDataItem);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        /// <summary>
        /// IsBusy is held across both the data load and base initialization.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is UiDataItem)
            {
                ParentCategoryId = ((UiDataItem)navigationData).Id;
                PageTitle = ((UiDataItem)navigationData).Name;
            }

            IsBusy = true;
            await LoadData();
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// This is an async void override; LoadData catches its own exceptions, so none escape
        /// here.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;

            await LoadData();

            IsBusy = false;
        }

        /// <summary>
        /// Categories and counts are fetched for the same parent. On any error it is logged and
        /// UiDataList keeps its previous value.
        /// </summary>
        private async Task LoadData()
        {
            try {
                var trackerCategoryList = await _trackerService.GetTrackerCategories(ParentCategoryId);
                var categoryCounts = await _trackerService.GetTrackerCategoryCounts(ParentCategoryId);
                UiDataList = CreateUiList(trackerCategoryList, categoryCounts);
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("TrackerSubCategoryMenuViewModel - LoadData", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Fetches counts with an empty id and matches them to items by Id. Existing items are
        /// modified and then assigned as a new list, so bindings get a change notification. If
        /// UiDataList is still null, the loop throws and the exception is only logged.
        /// </summary>
        public async Task UpdateTrackerCounts()
        {
            try {
                List<TrackerCategoryCount> allCountsList = await _trackerService.GetTrackerCategoryCounts("");

                List<UiDataItem> UiItemsList = new List<UiDataItem>();

                foreach (var item in UiDataList)
                {
                    TrackerCategoryCount count = allCountsList.Find(c => c.TrackerCategoryId == item.Id);

                    // A category with no count row falls back to a new, empty TrackerCategoryCount
                    // instead of failing.
                    if (count == null)
                    {
                        count = new TrackerCategoryCount();
                    }

                    // The My-trackers category shows only the user's active count; others show
                    // active over total, for example 2 of 10 gives "2/10".
                    if (item.Id == Consts.MyTrackersCategoryId)
                    {
                        item.Badge = count.UserActiveTrackersCount.ToString();
                    }
                    else
                    {
                        item.Badge = count.UserActiveTrackersCount.ToString() + "/" + count.CategoryTrackersCount.ToString();
                    }
                    UiItemsList.Add(item);
                }
                UiDataList = UiItemsList;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("TrackerSubCategoryMenuViewModel - UpdateCounts", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds one item per category, in the order the service returned them.
        /// </summary>
        private List<UiDataItem> CreateUiList(List<TrackerCategory> trackerCategoryList, List<TrackerCategoryCount> counts)
        {
            List<UiDataItem> UiItemsList = new List<UiDataItem>();
            var icons = new JalvoriaIconsFont();
            TrackerCategoryCount count = counts.Find(c => c.TrackerCategoryId == Consts.MyTrackersCategoryId);

            if (count == null)
            {
                count = new TrackerCategoryCount();
            }

            foreach (var trackerCategory in trackerCategoryList)
            {
                // Each category looks up its own count row; a missing row falls back to a new
                // TrackerCategoryCount.
                count = counts.Find(c => c.TrackerCategoryId == trackerCategory.Id);
                if (count == null)
                {
                    count = new TrackerCategoryCount();
                }
                // Badges use the same format as UpdateTrackerCounts. Categories with no
                // subcategories open TrackerListMenuViewModel, others open TrackerMenuViewModel to
                // drill down another level.
                UiItemsList.Add(new UiDataItem()
                {
                    Id = trackerCategory.Id,
                    Name = trackerCategory.Name,
                    Description = trackerCategory.Description,
                    Icon = icons.GetIcon(trackerCategory.Icon),
                    Badge = trackerCategory.Id == Consts.MyTrackersCategoryId ? count.UserActiveTrackersCount.ToString() : count.UserActiveTrackersCount.ToString() + "/" + count.CategoryTrackersCount.ToString(),
                    PageType = count.SubCategoriesCount == 0 ? typeof(TrackerListMenuViewModel) : typeof(TrackerMenuViewModel)
                });
            }
            return UiItemsList;
        }


    }
}
