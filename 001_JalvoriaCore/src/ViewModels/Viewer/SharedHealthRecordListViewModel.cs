/*
 * Lists the records shared with the user in an embedded web page. It reacts to two kinds of
 * navigation from that page. InitializeAsync loads a fixed list address into
 * SharedHealthRecordListSource without reading any link from the navigation data. Navigating opens
 * a record screen for a whole-record link. When the page navigates to the blank page, it builds a
 * NoRecordDataItem, shows the no-data screen and removes the last back-stack entry. Navigated
 * clears the busy state. The inherited IsClicked flag guards both in-app navigations against
 * repeated web events.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Viewer
{
    public class SharedHealthRecordListViewModel : ViewModelBase
    {
        #region Private Members
        private string _viewTitle = string.Empty;
        #endregion

        /// <summary>
        /// Address of the shared-list page. InitializeAsync assigns it to the bound source
        /// unchanged.
        /// </summary>
        public string _sharedHealthRecordListSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedView.aspx";
        public string _sharedHealthRecordListSource = string.Empty;
        public string ViewTitle { get { return _viewTitle; } set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); } }
        public string SharedHealthRecordListSource { get { return _sharedHealthRecordListSource; } set { _sharedHealthRecordListSource = value; RaisePropertyChanged(() => SharedHealthRecordListSource); } }
        public SharedHealthRecordListViewModel() { }

        /// <summary>
        /// A new Command is created per read. Cancel is set before any await, so the web view sees
        /// the cancellation when the async handler yields.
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

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false; IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedHealthRecordListViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Any navigation arriving while IsClicked is true is cancelled and ignored. Unmatched URLs
        /// fall through and load in the list's own web view.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }
                IsBusy = true;
                // Only whole-record links are intercepted here, so note, document and chart links
                // load inside this web view instead of opening their own screens.
                if (param.Url.ToLower().Contains("/Pages/Viewer/View.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedHealthRecordViewModel), param.Url, false);
                    IsClicked = false;
                }
                else if (param.Url.ToLower().Contains("/BlankWebView.aspx".ToLower()))
                {
                    param.Cancel = true;

                    // The item carries the page title, heading, icon glyph and two description
                    // lines that NoDataViewModel receives as navigation data, with its button flag
                    // turned off.
                    NoRecordDataItem noRecord = new NoRecordDataItem();
                    noRecord.PageTitle = AppResources.SharedHealthRecordListViewTitle;
                    noRecord.Heading = AppResources.NoDataViewStringSharedHealthRecordListHeading;
                    noRecord.Icon = "\uEAB7";
                    noRecord.Description1 = AppResources.NoDataViewStringSharedHealthRecordListDescription1;
                    noRecord.Description2 = AppResources.NoDataViewStringSSharedHealthRecordListDescription2;
                    noRecord.ShowButton = false;

                    IsClicked = true;
                    // IsClicked stays true across both awaits, so web events fired in between are
                    // cancelled. The back-stack removal runs only after the no-data screen has
                    // been pushed.
                    await NavigationService.NavigateToAsync<Utility.NoDataViewModel>(noRecord);
                    await NavigationService.RemoveLastFromBackStackAsync();
                    IsClicked = false;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SharedHealthRecordListViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateToAddTracker()
        {
            await NavigationService.RemoveCurrentFromBackStackAsync();
        }
        #region Initialization
        public override async Task InitializeAsync(object navigationData)
        {
            // Unlike the other viewer screens, this one does not touch IsBusy during
            // initialization. The busy flag is raised only by Navigating and lowered by Navigated.
            SharedHealthRecordListSource = _sharedHealthRecordListSourceUrl;
            ViewTitle = AppResources.SharedHealthRecordListViewTitle;
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
