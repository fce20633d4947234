/*
 * Shows a tracker's goals page from the website in a web view. InitializeAsync expects the tracker
 * id as string navigation data and builds the page address from GlobalSetting.WebsiteUrl and that
 * id. It stores the address in TrackerGoalUrl and in the bound TrackerGoalSource, then loads the
 * tracker to use its name as the page title. The Navigated command clears IsBusy and sets IsLoaded
 * when the web view reports a finished navigation.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class TrackerGoalViewModel : ViewModelBase
    {
        private ITrackerService _trackerService;
        /// <summary>
        /// TrackerGoalSource raises PropertyChanged for bindings, while TrackerGoalUrl's setter
        /// raises nothing and only keeps the same address for code.
        /// </summary>
        private string _trackerGoalSource = String.Empty;
        private string _trackerGoalUrl = String.Empty;
        private string _trackerId = String.Empty;
        private string _pageTitle = string.Empty;

        public TrackerGoalViewModel(ITrackerService trackerService)
        {
            _trackerService = trackerService;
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

        public string TrackerGoalSource
        {
            get
            {
                return _trackerGoalSource;
            }
            set
            {
                _trackerGoalSource = value;
                RaisePropertyChanged(() => TrackerGoalSource);
            }
        }

        public string TrackerGoalUrl
        {
            get
            {
                return _trackerGoalUrl;
            }

            set
            {
                _trackerGoalUrl = value;
            }
        }

        public string TrackerId
        {
            get
            {
                return _trackerId;
            }

            set
            {
                _trackerId = value;
                RaisePropertyChanged(() => TrackerId);
            }
        }

        // webview comands
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        // -----------------------------

        public override async Task InitializeAsync(object navigationData)
        {
            // Using "as" gives null for non-string data, and concatenating null adds nothing, so
            // the address then ends with "TrackerId=".
            TrackerId = navigationData as string;
            TrackerGoalUrl = GlobalSetting.WebsiteUrl + "/Mobile/Tracker/TrackerGoals.aspx?TrackerId=" + TrackerId;
            // The source is set before the tracker is fetched, so a bound view can start loading
            // the page without waiting for the service call.
            TrackerGoalSource = TrackerGoalUrl;

            // This call is not wrapped in a try, so an exception here leaves InitializeAsync
            // before the base initialisation runs.
            var tracker = await _trackerService.GetTracker(TrackerId);
            PageTitle = tracker.Name;

            await base.InitializeAsync(navigationData);
        }

        // -----------------------------

        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }

        // navigation completed
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Runs after every completed navigation in the web view, including later ones
                // inside the page, and each time it leaves IsBusy false and IsLoaded true.
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TrackerGoalViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
