/*
 * Backs the activity trend screen, which shows a web page whose address sits in
 * ActivityTrendSource. InitializeAsync only sets the localized title, and the page itself is
 * loaded by the view's web control. When that control reports a finished navigation through
 * NavigatedCommand, the busy flag is cleared and the screen is marked loaded.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Resx;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class ActivityTrendViewModel : ViewModelBase
    {
        public string _activityTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/ActivityTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// Raises a change notification on set, so assigning a new address updates the bound
        /// source.
        /// </summary>
        public string ActivityTrendSource
        {
            set { _activityTrendSource = value; RaisePropertyChanged(() => ActivityTrendSource); }
            get { return _activityTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.ActivityTrendViewTitle;            
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// The event arguments are not read; only the two flags change, on every reported
        /// navigation.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
