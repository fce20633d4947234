/*
 * Shows one shared chart in an embedded web page and turns taps on viewer links inside it into
 * in-app screens. InitializeAsync receives the tapped link as a string. It rewrites the link's
 * path to the mobile chart page and publishes it through SharedChartSource, which the web view
 * loads. The web view's events reach the view model through the two commands. Navigating
 * intercepts note, document, chart and whole-record links, cancels the web load and opens the
 * matching screen with the original URL. Navigated ends the busy state, and the inherited
 * IsClicked flag blocks web navigations while an in-app navigation is running.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Viewer
{
    public class SharedChartViewModel : ViewModelBase
    {
        #region Private Members
        private string _viewTitle = string.Empty;
        #endregion

        public string _sharedChartSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedChart.aspx";
        public string _sharedChartSource = string.Empty;
        /// <summary>
        /// Both setters raise PropertyChanged, so the bound title and web source update on the page
        /// when InitializeAsync assigns them.
        /// </summary>
        public string ViewTitle { get { return _viewTitle; } set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); } }
        public string SharedChartSource { get { return _sharedChartSource; } set { _sharedChartSource = value; RaisePropertyChanged(() => SharedChartSource); } }
        public SharedChartViewModel() { }
        /// <summary>
        /// A new Command is built on every read. Its async lambda returns to the web view at the
        /// first await, so param.Cancel must be set before any await for the cancellation to take
        /// effect.
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async param =>
                {
                    await Navigating(param);
                });
            }
        }
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async param =>
                {
                    await Navigated(param);
                });
            }
        }

        /// <summary>
        /// Runs once a page finishes loading in the web view. It clears the busy flag raised by
        /// InitializeAsync or Navigating and marks the screen loaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false; IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedChartViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While an in-app navigation started here is still being awaited, every further
                // web navigation is cancelled, so a double tap opens only one screen.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                IsBusy = true;
                // Both sides are lowercased, so links match regardless of case. A URL matching
                // none of the four patterns is not cancelled and loads inside the web view.
                if (param.Url.ToLower().Contains("/Pages/Viewer/ViewNotes.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedNoteViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/Pages/Viewer/ViewDocuments.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedDocumentViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/Pages/Viewer/ViewCharts.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    // A chart link tapped inside a chart opens a new chart screen rather than
                    // reloading this one. The link is passed on to that screen's InitializeAsync.
                    await NavigationService.NavigateToAsyncByType(typeof(SharedChartViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/Pages/Viewer/View.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedHealthRecordViewModel), param.Url, false);
                    IsClicked = false;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedChartViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveCurrentFromBackStackAsync();
        }
        #region Initialization
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            if (navigationData is string)
            {
                string linkString = navigationData as string;
                // For example, a link ending in /Pages/Viewer/ViewCharts.aspx?ViewId=42 becomes
                // one ending in /Mobile/Viewer/SharedChart.aspx?ViewId=42. The match ignores
                // case, and navigation data that is not a string leaves
                // SharedChartSource empty.
                SharedChartSource = Regex.Replace(linkString, Regex.Escape("/Pages/Viewer/ViewCharts.aspx?ViewId="), "/Mobile/Viewer/SharedChart.aspx?ViewId=", RegexOptions.IgnoreCase);
            }
            ViewTitle = AppResources.SharedChartViewTitle;
            await base.InitializeAsync(navigationData);
            // The busy flag is cleared here as well as in Navigated, so it drops when
            // initialization ends even if the page has not finished loading.
            IsBusy = false;
        }
        #endregion
    }
}
