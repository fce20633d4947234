/*
 * Displays one shared document in a web view and redirects viewer links tapped inside it to native
 * screens. InitializeAsync takes the link that opened the screen, points it at the mobile document
 * page and assigns it to SharedDocumentSource for the web view to load. The web view raises its
 * navigating and navigated events through the two commands. Navigating cancels any note, document,
 * chart or whole-record link and pushes the matching view model with the URL as navigation data.
 * Navigated ends the busy state. The inherited IsClicked flag is the state shared between these
 * steps and keeps overlapping taps from opening several screens.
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
    public class SharedDocumentViewModel : ViewModelBase
    {
        #region Private Members
        private string _viewTitle = string.Empty;
        #endregion

        public string _sharedDocumentSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedDocument.aspx";
        public string _sharedDocumentSource = string.Empty;
        /// <summary>
        /// The setters notify bindings. Assigning SharedDocumentSource is what makes the web view
        /// load the document page.
        /// </summary>
        public string ViewTitle { get { return _viewTitle; } set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); } }
        public string SharedDocumentSource { get { return _sharedDocumentSource; } set { _sharedDocumentSource = value; RaisePropertyChanged(() => SharedDocumentSource); } }
        public SharedDocumentViewModel() { }
        /// <summary>
        /// The getter returns a fresh Command each time. Because the handler is async, only work
        /// done before its first await is seen by the web view, which is why Cancel is set first in
        /// every branch.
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
        /// Fired after the web view completes a load; it ends the busy state and sets IsLoaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false; IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedDocumentViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // A tap that arrives while a screen opened from here is still being pushed is
                // cancelled outright and changes nothing else.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                IsBusy = true;
                // Matching is by case-insensitive substring anywhere in the URL. The four patterns
                // do not overlap: "View.aspx?ViewId=" never occurs inside "ViewNotes.aspx?ViewId="
                // and the others, so branch order does not change the result.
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
                    // A document link inside a document opens a further document screen on top of
                    // this one, passing the tapped URL through unchanged.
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
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedDocumentViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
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
                // For example, "/Pages/Viewer/ViewDocuments.aspx?ViewId=9" becomes
                // "/Mobile/Viewer/SharedDocument.aspx?ViewId=9" with the rest of the link kept.
                // The match ignores case, and non-string data leaves the source empty.
                SharedDocumentSource = Regex.Replace(linkString, Regex.Escape("/Pages/Viewer/ViewDocuments.aspx?ViewId="), "/Mobile/Viewer/SharedDocument.aspx?ViewId=", RegexOptions.IgnoreCase);
            }
            ViewTitle = AppResources.SharedDocumentViewTitle;
            await base.InitializeAsync(navigationData);
            // The busy flag set at the start of initialization is reset here; Navigated resets it
            // again once the page has loaded.
            IsBusy = false;
        }
        #endregion
    }
}
