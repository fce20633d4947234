/*
 * Lets the user pick which tracker categories to show and whether the tracker page uses a compact
 * or wide layout, then pushes those choices to the TrackerViewModel found on the navigation back
 * stack. InitializeAsync keeps a non-empty filter list passed as navigation data. Otherwise
 * LoadData fetches the user's active categories and turns each into a selected item. ApplyFilters
 * closes the modal first, then sets the layout from the view item with Id "1" and hands over
 * Filters. FilterChanged and ViewChanged share the IsProcessing flag so that calls arriving while
 * one of them is updating items are ignored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerFilterViewModel : ViewModelBase
    {
        private List<UiDataItem> _filters;
        /// <summary>
        /// Holds exactly two entries: Id "1" for compact and Id "2" for wide.
        /// </summary>
        private List<UiDataItem> _views;
        private ITrackerService _trackerService;
        /// <summary>
        /// Set by FilterChanged and ViewChanged while they change Selected flags, so any call made
        /// in the meantime returns without doing anything.
        /// </summary>
        private bool _isProcessing;

        public TrackerFilterViewModel(ITrackerService trackerService)
        {
            _filters = new List<UiDataItem>();
            _views = new List<UiDataItem>();

            // Seeded from the saved setting so that exactly one of the two starts selected:
            // compact when IsTrackerCompactView is true, wide otherwise.
            _views.Add(new UiDataItem { Id = "1", Name = AppResources.StringCompactView, Selected = Settings.IsTrackerCompactView });
            _views.Add(new UiDataItem { Id = "2", Name = AppResources.StringWideView, Selected = !Settings.IsTrackerCompactView });

            _trackerService = trackerService;
        }

        public List<UiDataItem> Filters
        {
            get
            {
                return _filters;
            }
            set
            {
                _filters = value;
                RaisePropertyChanged(() => Filters);
            }
        }

        public List<UiDataItem> Views
        {
            get
            {
                return _views;
            }
            set
            {
                _views = value;
                RaisePropertyChanged(() => Views);
            }
        }

        public bool IsProcessing
        {
            get
            {
                return _isProcessing;
            }

            set
            {
                _isProcessing = value;
            }
        }

        /// <summary>
        /// Each read builds a new Command, and both commands close the modal.
        /// </summary>
        public ICommand ApplyCommand => new Command(async () => await ApplyFilters());
        public ICommand CancelCommand => new Command(async () => await Cancel());

        //---------------------------------------------------------------

        public override async Task InitializeAsync(object navigationData)
        {
            // Only a non-empty List<UiDataItem> replaces Filters. Null, any other type or an empty
            // list leaves the list empty, so LoadData fetches categories.
            if (navigationData != null && navigationData is List<UiDataItem> && ((List<UiDataItem>)navigationData).Count > 0)
            {
                Filters = (List<UiDataItem>)navigationData;
            }

            await LoadData();

            await base.InitializeAsync(navigationData);
        }

        private async Task LoadData()
        {
            try
            {
                // Filters that came in through navigation data are kept with their current
                // selections instead of being fetched again.
                if (Filters.Count > 0)
                {
                    return;
                }

                IsBusy = true;

                Filters = CreateUiList(await _trackerService.GetUserActiveTrackerCategories());

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // On failure the busy flag is cleared and the error is logged, and Filters stays
                // empty.
                IsBusy = false;
                await EventLogHelper.LogEvent("TrackerFilterViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private List<UiDataItem> CreateUiList(List<TrackerCategory> trackerCategoryList)
        {
            List<UiDataItem> uiList = new List<UiDataItem>();

            var icons = new Helpers.Fonts.JalvoriaIconsFont();

            // Every category starts selected. The category whose Id equals
            // Consts.DevicesCategoryId is labelled with the apps-and-devices string instead of its
            // own name.
            foreach (var category in trackerCategoryList)
            {
                //add category data
                uiList.Add(new UiDataItem
                {
                    Id = category.Id,
                    Name = category.Id == Consts.DevicesCategoryId ? AppResources.NavigationStringAppsAndDevices : category.Name,
                    Selected = true,
                });
            }

            return uiList;
        }

        private async Task ApplyFilters()
        {
            try
            {
                // The modal is closed before anything is applied, so an exception from closing
                // skips both the layout and the filter update.
                await Cancel();

                TrackerViewModel trackerViewModel = (TrackerViewModel)NavigationService.FindViewModelFromBackStack<TrackerViewModel>();
                if (trackerViewModel != null)
                {
                    //apply view
                    foreach (var view in Views)
                    {
                        // Only item "1" is read: compact selected gives CompactView true, and wide
                        // selected gives false. The customised flag is set whenever a tracker view
                        // model is found, even if the layout did not change.
                        if (view.Id == "1")
                        {
                            //Updating user settings and display of the tracker page
                            trackerViewModel.CompactView = view.Selected;

                            Settings.UserCustomisedTrackerView = true;
                        }
                    }

                    // Passes the same item objects whose Selected flags the user toggled on this
                    // page.
                    trackerViewModel.ApplyFilters(Filters);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerFilterViewModel - ApplyFilters", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Cancel()
        {
            await NavigationService.RemoveModalAsync();
        }

        //---------------------------------------------------------------

        public void FilterChanged(string id, bool state)
        {
            if (IsProcessing)
            {
                return;
            }

            IsProcessing = true;

            // Only the "all" id triggers a bulk change, in which every other item takes the same
            // state. For example, unchecking "all" with three categories deselects all three. Any
            // other id leaves the list as it is.
            if (id == "all")
            {
                foreach (var filter in Filters)
                {
                    if (id != filter.Id)
                    {
                        filter.Selected = state;
                    }
                }
            }

            IsProcessing = false;
        }

        public void ViewChanged(string id, bool state)
        {
            if (IsProcessing)
            {
                return;
            }

            IsProcessing = true;

            // The clicked view takes the given state and every other view takes the opposite. For
            // example, ViewChanged("2", true) selects wide and deselects compact, which keeps the
            // pair mutually exclusive.
            foreach (var view in Views)
            {
                if (id == view.Id)
                {
                    view.Selected = state;
                }
                else
                {
                    view.Selected = !state;
                }
            }

            IsProcessing = false;
        }
    }
}
