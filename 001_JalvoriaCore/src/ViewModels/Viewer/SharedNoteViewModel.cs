/*
 * Shows a shared note in an embedded web page and opens links to other shared items in their own
 * native screens. InitializeAsync rewrites the incoming note URL to its mobile page and publishes
 * it through SharedNoteSource for the web view to load. Navigating checks every URL the page
 * requests. Links to notes, documents, charts or records are cancelled in the web view and pushed
 * as new screens with the URL as their navigation data; any other URL loads in place. Navigated
 * clears the busy state once a page finishes, and IsClicked is shared across these steps.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Viewer
{
    public class SharedNoteViewModel : ViewModelBase
    {
        #region Properties

        public string ViewTitle
        {
            get => _viewTitle;
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string _sharedNoteSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedNote.aspx";
        public string _sharedNoteSource = string.Empty;
        private string _viewTitle = string.Empty;

        public string SharedNoteSource
        {
            get => _sharedNoteSource;
            set
            {
                _sharedNoteSource = value;
                RaisePropertyChanged(() => SharedNoteSource);
            }
        }
        #endregion
        #region Methods

        /// <summary>
        /// Each read of these properties builds a new Command, which forwards the web view's event
        /// arguments to the matching handler.
        /// </summary>
        public ICommand NavigatingCommand =>
            new Command<WebNavigatingEventArgs>(async (param) => { await Navigating(param); });

        public ICommand NavigatedCommand =>
            new Command<WebNavigatedEventArgs>(async (param) => { await Navigated(param); });

        /// <summary>
        /// Runs after a page finishes loading, so it ends the busy state that InitializeAsync or
        /// Navigating started.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent(nameof(SharedNoteViewModel) + " - " + nameof(Navigated),
                    e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While a screen push is in progress, any further request from the page is
                // cancelled, so a second tap cannot start a second push.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                IsBusy = true;
                // Both the URL and the pattern are lowercased, so the match ignores case. The four
                // patterns differ right after "/Viewer/", so at most one branch applies to a URL.
                if (param.Url.ToLower().Contains("/Pages/Viewer/ViewNotes.aspx?ViewId=".ToLower()))
                {
                    // Setting Cancel before the await stops the web view from loading the link
                    // itself while the new screen opens.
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
                // An unmatched URL also reaches this line and clears the busy state right away,
                // even though its page is still loading in place.
                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent(nameof(SharedNoteViewModel) + " - " + nameof(Navigating),
                    e.ToString(), EventLogSeverity.Error);
            }
        }


        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveCurrentFromBackStackAsync();
        }
        #endregion
        #region Overrides

        /// <summary>
        /// For example, ".../Pages/Viewer/ViewNotes.aspx?ViewId=7" becomes
        /// ".../Mobile/Viewer/SharedNote.aspx?ViewId=7". The match ignores case, and
        /// navigation data that is not a string leaves the source empty.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            if (navigationData is string source)
            {
                SharedNoteSource = Regex.Replace(source, Regex.Escape("/Pages/Viewer/ViewNotes.aspx?ViewId="), "/Mobile/Viewer/SharedNote.aspx?ViewId=", RegexOptions.IgnoreCase);
            }
            ViewTitle = AppResources.SharedNoteViewTitle;
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        #endregion
    }
}
