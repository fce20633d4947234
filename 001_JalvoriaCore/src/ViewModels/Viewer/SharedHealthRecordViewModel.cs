/*
 * Presents one shared health record inside a web view and sends viewer links tapped in it to
 * dedicated screens. InitializeAsync converts the incoming link into the mobile record page and
 * sets SharedHealthRecordSource, which the view binds as the web source. The navigating and
 * navigated commands forward web view events here. Navigating cancels note, document, chart and
 * whole-record links and pushes the matching view model with the original URL. Navigated marks the
 * page loaded and not busy. IsClicked, inherited from the base class, is held true while a push is
 * awaited so that further taps are cancelled.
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
    public class SharedHealthRecordViewModel : ViewModelBase
    {
        #region Private Members
        private string _viewTitle = string.Empty;
        #endregion

        public string _sharedHealthRecordSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedHealthRecord.aspx";
        public string _sharedHealthRecordSource = string.Empty;
        /// <summary>
        /// Each setter raises PropertyChanged for its property so the page's title and web view
        /// follow the values set during initialization.
        /// </summary>
        public string ViewTitle { get { return _viewTitle; } set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); } }
        public string SharedHealthRecordSource { get { return _sharedHealthRecordSource; } set { _sharedHealthRecordSource = value; RaisePropertyChanged(() => SharedHealthRecordSource); } }
        public SharedHealthRecordViewModel() { }

        /// <summary>
        /// A fresh Command is returned on every read. Because the handler is async, the web view
        /// only sees changes made before its first await.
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
        /// Runs after each completed page load; it drops the busy state raised by Navigating and
        /// sets IsLoaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false; IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedHealthRecordViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While a push started below is still awaited, every further web navigation is
                // cancelled so only one screen opens per tap.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                IsBusy = true;
                if (param.Url.ToLower().Contains("/Pages/Viewer/ViewNotes.aspx?ViewId=".ToLower()))
                {
                    // Here IsClicked is set before Cancel, the reverse of the other viewers. Both
                    // happen before the await, so the web view still sees the cancellation.
                    IsClicked = true;
                    param.Cancel = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedNoteViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/Pages/Viewer/ViewDocuments.aspx?ViewId=".ToLower()))
                {
                    IsClicked = true;
                    param.Cancel = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedDocumentViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/Pages/Viewer/ViewCharts.aspx?ViewId=".ToLower()))
                {
                    IsClicked = true;
                    param.Cancel = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedChartViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/Pages/Viewer/View.aspx?ViewId=".ToLower()))
                {
                    IsClicked = true;
                    param.Cancel = true;
                    // A whole-record link inside a record opens another record screen on top of
                    // this one; URLs matching no pattern load in this web view.
                    await NavigationService.NavigateToAsyncByType(typeof(SharedHealthRecordViewModel), param.Url, false);
                    IsClicked = false;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedHealthRecordViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveCurrentFromBackStackAsync();
        }
        #region Initialization
        public override async Task InitializeAsync(object navigationData)
        {
            // Initialization leaves IsBusy alone; the flag comes only from Navigating and is
            // cleared by Navigated.
            if (navigationData is string)
            {
                string linkString = navigationData as string;
                // For example, a link ending in "/Pages/Viewer/View.aspx?ViewId=7" ends in
                // "/Mobile/Viewer/SharedHealthRecord.aspx?ViewId=7" afterwards. The match
                // ignores case, and non-string data leaves the source empty.
                SharedHealthRecordSource = Regex.Replace(linkString, Regex.Escape("/Pages/Viewer/View.aspx?ViewId="), "/Mobile/Viewer/SharedHealthRecord.aspx?ViewId=", RegexOptions.IgnoreCase);
            }
            // The title is set whether or not a link was supplied, and only then does base
            // initialization run with the same navigation data.
            ViewTitle = AppResources.SharedHealthRecordViewTitle;
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
