/*
 * Backs the sleep trend screen, which shows the web page at SleepTrendSource. Initialization sets
 * only the localized title. The view's web control loads the page, and its navigated event, passed
 * through NavigatedCommand, ends the busy state and marks the screen loaded.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class SleepTrendViewModel : ViewModelBase
    {
        public string _sleepTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/SleepTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// Setting this raises a change notification, so the bound page source follows the new
        /// address.
        /// </summary>
        public string SleepTrendSource
        {
            set { _sleepTrendSource = value; RaisePropertyChanged(() => SleepTrendSource); }
            get { return _sleepTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.SleepTrendViewTitle;
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// The event arguments are unused; every completed navigation clears IsBusy and sets
        /// IsLoaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
