/*
 * Loads the user's tracker tiles from the tracker service, converts each into a display tile and
 * shows them with keyword and category filtering. LoadData rebuilds FullTrackersList, the
 * unfiltered source. SearchTrackers then derives TrackersList from it using Keywords and Filters,
 * and ApplyFilters and the search command rerun that step without reloading. When the user has no
 * trackers, the page is replaced by a no-data page, or by the add-tracker menu if it was opened
 * with "open-add-tracker". On initialisation it also broadcasts push-notification tags unless they
 * are already registered.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Fonts;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers.Ui.Trackers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Devices;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerViewModel : ViewModelBase
    {
        /// <summary>
        /// Public backing fields; writing them directly bypasses the property setters and their
        /// change notices.
        /// </summary>
        public List<UiTrackerTile> _trackersList = new List<UiTrackerTile>();
        public List<UiTrackerTile> _fullTrackersList = new List<UiTrackerTile>();
        private ITrackerService _trackerService;
        private IDeviceService _deviceService;
        /// <summary>
        /// Category filter items chosen on the filter page; an empty list means no category
        /// filtering.
        /// </summary>
        private List<UiDataItem> _filters = new List<UiDataItem>();
        public string _keywords;
        public bool _noResultFound;
        /// <summary>
        /// Set by InitializeAsync from the "open-add-tracker" argument and read by LoadData, which
        /// clears it after opening the add-tracker menu.
        /// </summary>
        public bool _isAutoOpenAdd;

        public TrackerViewModel(
            ITrackerService trackerService,
            IDeviceService deviceService)
        {
            _trackerService = trackerService;
            _deviceService = deviceService;
        }

        public List<UiDataItem> Filters
        {
            get { return _filters; }
            set { _filters = value; }
        }

        public List<UiTrackerTile> TrackersList
        {
            get { return _trackersList; }
            set
            {
                _trackersList = value;
                RaisePropertyChanged(() => TrackersList);
            }
        }

        /// <summary>
        /// Holds every converted tile and raises no change notice; the view receives tiles through
        /// TrackersList.
        /// </summary>
        public List<UiTrackerTile> FullTrackersList
        {
            get { return _fullTrackersList; }
            set
            {
                _fullTrackersList = value;
            }
        }

        public string Keywords
        {
            get { return _keywords; }
            set
            {
                _keywords = value;
                RaisePropertyChanged(() => Keywords);
            }
        }

        /// <summary>
        /// Stored in Settings rather than a field, so the layout choice is shared by every instance
        /// of this view model.
        /// </summary>
        public bool CompactView
        {
            get { return Settings.IsTrackerCompactView; }
            set
            {
                Settings.IsTrackerCompactView = value;
                RaisePropertyChanged(() => CompactView);
            }
        }

        public bool ShowTrackersSearch
        {
            get { return !Settings.HideTrackersSearch; }
        }

        public bool NoResultFound
        {
            get { return _noResultFound; }
            set
            {
                _noResultFound = value;
                RaisePropertyChanged(() => NoResultFound);
            }
        }

        public bool CanAddTrackers
        {
            get { return Settings.AddTrackersOption; }
        }

        public ICommand SearchCommand
        {
            get { return new Command(() => SearchTrackers()); }
        }

        public ICommand NavigateAddTrackerCommand
        {
            get { return new Command(async () => await NavigateAddTrackerView()); }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is string && (string)navigationData == "open-add-tracker")
            {
                _isAutoOpenAdd = true;
            }

            // Each tag is lowercased with spaces turned into underscores, so a parent username
            // "Main User" becomes "main_user". The platform enum name, client id, app id and app
            // name get the same treatment, with fixed prefixes for the last three.
            if (!Settings.CloudMessagingTagsRegistered)
            {
                var globalSetting = new GlobalSetting();
                var tags = new string[] {
                    "all",
                    "userloggedin",
                    Settings.ParentUsername.ToLower().Replace(" ", "_"),
                    ((AppPlatformTypes)globalSetting.ClientRuntimePlatform).ToString().ToLower().Replace(" ", "_"),
                    "clientid_" + globalSetting.ClientId.ToLower().Replace(" ", "_"),
                    "appid_" + globalSetting.AppId.ToLower().Replace(" ", "_"),
                    "appname_" + globalSetting.AppName.ToLower().Replace(" ", "_")
                };

                // Sent through MessagingCenter under the notification hub message key, with this
                // view model as sender and the tag array as argument.
                MessagingCenter.Send<TrackerViewModel, string[]>(this, Consts.NotificationHubMessage, tags);
            }

            await base.InitializeAsync(navigationData);
        }

        public async Task LoadData()
        {
            IsBusy = true;

            try
            {
                // The list is replaced rather than cleared, so TrackersList can still reference
                // the old list and show old tiles until it is reassigned below or in
                // SearchTrackers.
                FullTrackersList = new List<UiTrackerTile>();

                List<Models.Trackers.TrackerTile> trackers = await _trackerService.GetUserTrackerTiles();

                if (trackers.Count > 0)
                {
                    foreach (var tile in trackers)
                    {
                        FullTrackersList.Add(ConvertToUiTile(tile));
                    }

                    CompactView = Settings.IsTrackerCompactView;

                    // The unfiltered list is shown first; SearchTrackers then narrows it with any
                    // current keywords and filters.
                    TrackersList = FullTrackersList;
                }
                else
                {
                    var noRecordNavParams = new NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonAddTracker,
                        PageTitle = AppResources.TrackerViewStringTitle,
                        Heading = AppResources.StringNothingYetHere,
                        Icon = "\uEA57",
                        PageType = typeof(TrackerMenuViewModel),
                        ReturnPageType = typeof(TrackerViewModel),
                        Description1 = AppResources.NoDataViewStringTrackerDescription1,
                        Description2 = string.Empty,
                        ShowButton = Settings.AddTrackersOption,
                    };

                    // With the auto-open flag, the add-tracker menu is pushed in place of the
                    // no-data page.
                    if (_isAutoOpenAdd)
                    {
                        await NavigateAddTrackerView();
                        _isAutoOpenAdd = false;
                        IsBusy = false;
                        return;
                    }

                    // Both early returns clear IsBusy themselves because they skip the reset at
                    // the end of the method.
                    await NavigationService.NavigateToAsync<NoDataViewModel>(noRecordNavParams);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    IsBusy = false;
                    return;
                }

                SearchTrackers();
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and IsLoaded is left unchanged; IsBusy is still
                // reset below.
                await EventLogHelper.LogEvent("TrackerViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        }

        public void ClearFilters()
        {
            Filters = new List<UiDataItem>();
        }

        public override async Task Reload()
        {
            await LoadData();
            await base.Reload();
        }
        private UiTrackerTile ConvertToUiTile(Models.Trackers.TrackerTile tile)
        {
            UiTrackerTile uiTile = new UiTrackerTile();

            try
            {
                // maxTrendValue starts at 0 and minTrendValue at a large sentinel. After the loop,
                // a min still equal to the sentinel marks an empty trend.
                float maxTrendValue = 0;
                float minTrendValue = 10000000000;

                uiTile.Id = tile.Id;
                uiTile.Name = tile.Name;
                uiTile.Result = tile.Result + " ";

                if (!string.IsNullOrWhiteSpace(tile.Icon))
                {
                    uiTile.Icon = new JalvoriaIconsFont().GetIcon(tile.Icon);
                }

                uiTile.DeviceLogo = tile.DeviceLogo;
                uiTile.Reading = tile.Reading;
                uiTile.Reading1 = tile.Reading1;
                uiTile.Reading2 = tile.Reading2;
                uiTile.ReadingUnit1 = tile.ReadingUnit1;
                uiTile.ReadingUnit2 = tile.ReadingUnit2;
                uiTile.HasData = tile.LastUpdatedByUser != null;
                uiTile.ThemeColor = Xamarin.Forms.Color.FromHex(tile.ThemeColour);
                // ChartColor copies the RAG colour here and may be swapped for grey below, before
                // the trend entries take their colour from it.
                uiTile.RagColor = GetRagColor(tile.Rag, tile.TileType);
                uiTile.ChartColor = uiTile.RagColor;
                uiTile.UpdatedDate = DateTimeUtility.GetDisplayDateTime(tile.StartDate, tile.LastUpdatedByUser);
                uiTile.Period = tile.Period;
                uiTile.ShowReading = true;
                uiTile.ShowCircle = tile.TileType == TrackerTileType.CircledResult;
                uiTile.ShowSquare = tile.TileType == TrackerTileType.SquaredResult;
                uiTile.RelatedCategories = tile.RelatedCategories;
                uiTile.InsightId = tile.InsightsId;
                uiTile.ShowInsightsOption = !string.IsNullOrWhiteSpace(tile.InsightsId) && Settings.BurgerMenuItemInsights;
                uiTile.IsDevice = !string.IsNullOrWhiteSpace(tile.DeviceLogo);

                // Draft tiles show a progress bar instead of a reading. DraftProgress is divided
                // by 100 and rounded to two places, and a zero or negative value leaves
                // CompletionProgress at its default.
                if (tile.TileType == TrackerTileType.Draft)
                {
                    uiTile.ShowProgressbar = true;
                    uiTile.ShowReading = false;

                    if (tile.DraftProgress > 0)
                    {
                        uiTile.CompletionProgress = Math.Round(tile.DraftProgress / 100, 2);
                    }
                }

                // A tick tile with ShowTick false shows the no-data tick and a text result. A
                // trend-line tile turns the chart on, though the tick rule further down can turn
                // it off again.
                if (!tile.ShowTick && tile.TileType == TrackerTileType.Tick)
                {
                    uiTile.ShowTickNoData = true;
                    uiTile.ShowTextResult = true;
                }
                else if (tile.TileType == TrackerTileType.TrendLine)
                {
                    uiTile.ShowChart = true;
                }

                // With no progress bar and neither Reading1 nor Reading filled, the tile shows the
                // no-data text in grey. Reading1 and its unit become a single space rather than
                // empty.
                if (!uiTile.ShowProgressbar && string.IsNullOrWhiteSpace(uiTile.Reading1) && string.IsNullOrWhiteSpace(uiTile.Reading))
                {
                    uiTile.Result = AppResources.StringNoData;
                    uiTile.ShowTextResult = true;
                    uiTile.RagColor = (Color)Application.Current.Resources["BaseSemiLightTextColor"];
                    uiTile.ChartColor = (Color)Application.Current.Resources["LightGreyColor"];
                    uiTile.Reading1 = " ";
                    uiTile.ReadingUnit1 = " ";
                }

                // Each trend point becomes a chart entry coloured by ChartColor through its hex
                // form, while the loop tracks the highest and lowest values.
                foreach (var item in tile.Trend)
                {
                    uiTile.Trend.Add(new Microcharts.ChartEntry(item) { Color = SkiaSharp.SKColor.Parse(uiTile.ChartColor.ToHex()) });

                    if (item > maxTrendValue)
                    {
                        maxTrendValue = item;
                    }

                    if (item < minTrendValue)
                    {
                        minTrendValue = item;
                    }
                }

                // Entries are added in the order received and then reversed, so the chart draws
                // them in the opposite order.
                uiTile.Trend.Reverse();
                uiTile.MaxTrendValue = maxTrendValue;
                uiTile.MinTrendValue = minTrendValue;

                // When the max is positive and the min was set, MinTrendValue becomes the midpoint
                // of the two: for points 4, 10 and 6 it is (10 + 4) / 2 = 7. With no points, or
                // with all points zero or below, it is 0.
                if (uiTile.MaxTrendValue > 0 && uiTile.MinTrendValue < 10000000000)
                {
                    uiTile.MinTrendValue = (uiTile.MaxTrendValue + uiTile.MinTrendValue) / 2;
                }
                else
                {
                    uiTile.MinTrendValue = 0;
                }

                if (uiTile.HasData && !uiTile.ShowSquare && !uiTile.ShowCircle)
                {
                    uiTile.ShowTextResult = true;
                }

                // For a tile the user has updated, a tick type or an empty trend shows the tick
                // and hides the chart, overriding the trend-line setting above.
                if (tile.LastUpdatedByUser != null)
                {
                    if (tile.TileType == TrackerTileType.Tick || uiTile.Trend.Count == 0)
                    {
                        uiTile.ShowTick = true;
                        uiTile.ShowChart = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to App Center and the partly filled tile is still returned,
                // so one bad tile does not stop the list from loading.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }

            return uiTile;
        }

        /// <summary>
        /// NoRag maps to Rag0 for every tile type, through either the early return or the switch,
        /// and unlisted values fall to Rag4. Each key is looked up in the application resources and
        /// cast to Color.
        /// </summary>
        private Xamarin.Forms.Color GetRagColor(RagOption rag, TrackerTileType tileType)
        {
            if (rag == RagOption.NoRag && tileType != TrackerTileType.CircledResult && tileType != TrackerTileType.SquaredResult)
            {
                return (Color)Application.Current.Resources["Rag0"];
            }

            switch (rag)
            {
                case RagOption.NoRag:
                    return (Color)Application.Current.Resources["Rag0"];
                case RagOption.Rag1:
                    return (Color)Application.Current.Resources["Rag1"];
                case RagOption.Rag2:
                    return (Color)Application.Current.Resources["Rag2"];
                case RagOption.Rag3:
                    return (Color)Application.Current.Resources["Rag3"];
                case RagOption.Rag4:
                default:
                    return (Color)Application.Current.Resources["Rag4"];
            }
        }

        public void ApplyFilters(List<UiDataItem> filters)
        {
            Filters = filters;

            SearchTrackers();
        }

        private void SearchTrackers()
        {
            List<UiTrackerTile> keyFilteredList = null;
            List<UiTrackerTile> filteredList = null;

            // The keyword match is a case-insensitive substring test on the trimmed text, so "
            // Sleep " finds "Sleep quality". Null keywords keep every tile, and whitespace-only
            // keywords trim to an empty string that matches every name.
            if (Keywords != null)
            {
                keyFilteredList = FullTrackersList.FindAll(
                     delegate (UiTrackerTile x)
                     {
                         return x.Name.ToLower().Contains(Keywords.Trim().ToLower());
                     }
                );
            }
            else
            {
                // Without a keyword, the result is the same list instance as FullTrackersList, not
                // a copy.
                keyFilteredList = FullTrackersList;
            }

            if (Filters.Count > 0)
            {
                filteredList = new List<UiTrackerTile>();

                for (int i = 0; i < keyFilteredList.Count; i++)
                {
                    if (IsShowTracker(keyFilteredList[i]))
                    {
                        filteredList.Add(keyFilteredList[i]);
                    }
                }
            }
            else
            {
                filteredList = keyFilteredList;
            }

            // The empty-result flag is raised only when trackers exist but the keyword or category
            // filters excluded all of them.
            NoResultFound = filteredList.Count == 0 && FullTrackersList.Count > 0;

            TrackersList = filteredList;
        }

        /// <summary>
        /// A tile passes when some selected filter with a non-blank Id has that Id among the tile's
        /// related categories. If Filters is non-empty but nothing is selected, every tile is
        /// hidden.
        /// </summary>
        private bool IsShowTracker(UiTrackerTile tile)
        {
            bool isShow = Filters.Count == 0;

            foreach (UiDataItem filter in Filters)
            {
                if (!string.IsNullOrWhiteSpace(filter.Id) && tile.RelatedCategories.Contains(filter.Id) && filter.Selected)
                {
                    isShow = true;
                    break;
                }
            }

            return isShow;
        }

        private async Task NavigateAddTrackerView()
        {
            try
            {
                // IsClicked blocks a second add-tracker push while one is in progress.
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;
                await NavigationService.NavigateToAsync<TrackerMenuViewModel>();
                IsClicked = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerViewModel - NavigateAddTrackerView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public async Task NavigateTrackerFillerView()
        {
            try
            {
                // Guards with IsBusy instead of IsClicked, and passes the current Filters list to
                // the modal filter page.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                await NavigationService.NavigateToModalAsync<TrackerFilterViewModel>(Filters);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerViewModel - NavigateTrackerFillerView", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
