/*
 * Drives the chart screen for one tracker. InitializeAsync reads the tracker id from the
 * navigation data and builds the chart page address, choosing the query parameter by that id. It
 * then loads the tracker to set the page title and finally hands the address to the bound web
 * view. When the web view reports that it has finished navigating, NavigatedCommand clears IsBusy
 * and sets IsLoaded.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Navigation;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerChartViewModel : ViewModelBase
    {
        private readonly ITrackerService _trackerService;

        private string _trackerChartSource = string.Empty;
        private string _trackerChartUrl = string.Empty;

        private string _trackerId = string.Empty;

        private string _pageTitle = string.Empty;

        public TrackerChartViewModel(ITrackerService trackerService)
        {
            _trackerService = trackerService;
        }

        public string PageTitle

        {
            get { return _pageTitle; }

            set
            {
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        public string TrackerChartSource

        {
            get { return _trackerChartSource; }

            set
            {
                _trackerChartSource = value;
                RaisePropertyChanged(() => TrackerChartSource);
            }
        }
        /// <summary>
        /// Raises no change notification, so the view never sees this value directly; it reaches
        /// the view only when InitializeAsync copies it into TrackerChartSource.
        /// </summary>
        public string TrackerChartUrl

        {
            get { return _trackerChartUrl; }

            set { _trackerChartUrl = value; }
        }
        public string TrackerId
        {
            get { return _trackerId; }
            set
            {
                _trackerId = value;
                RaisePropertyChanged(() => TrackerId);
            }
        }

        /// <summary>
        /// Each read builds a new Command wrapping Navigating, so the view gets a fresh instance
        /// every time it binds.
        /// </summary>
        public ICommand NavigatingCommand
        {
            get { return new Command<WebNavigatingEventArgs> (async param => await Navigating(param)); }
        }

        public ICommand NavigatedCommand
        {
            get { return new Command<WebNavigatedEventArgs>(async param => await Navigated(param)); }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Arguments from the today screen carry the id in Id; any other data is taken as the
            // id string, and a non-string value gives a null id through the as cast.
            if (navigationData is TodayNavigationArgs temp)
            {
                TrackerId = temp.Id;
            }
            else
            {
                TrackerId = navigationData as string;
            }

            // Ids "1" to "5" and the listed GUID use the CategoryId parameter, and every other id
            // uses ChartId. For example, "3" ends the address with CategoryId=3. A null id also
            // falls through to ChartId, with an empty value, because string concatenation treats
            // null as empty.
            if (TrackerId == "1")
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?CategoryId=" + TrackerId;
            }
            else if (TrackerId == "2" || TrackerId == "b7ae49ac-dd5a-4f67-8d53-95e28531b73c")
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?CategoryId=" + TrackerId;
            }
            else if (TrackerId == "3")
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?CategoryId=" + TrackerId;
            }
            else if (TrackerId == "4")
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?CategoryId=" + TrackerId;
            }
            else if (TrackerId == "5")
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?CategoryId=" + TrackerId;
            }
            else if (TrackerId == "9826cd89-c5a4-4212-a18d-d5aae3b7c99b")
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?ChartId=" + TrackerId;
            }
            else
            {
                TrackerChartUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerChart.aspx?ChartId=" + TrackerId;
            }
  
            // Awaited before the title and source are set, so neither changes until the tracker
            // lookup completes.
            var tracker = await _trackerService.GetTracker(TrackerId);
            PageTitle = tracker.Name;
            TrackerChartSource = TrackerChartUrl;

            await base.InitializeAsync(navigationData);
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            // do nothing
        }

        /// <summary>
        /// Runs after the web view finishes loading the chart page and ends the busy state. Any
        /// exception is logged instead of being rethrown.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerChartViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
