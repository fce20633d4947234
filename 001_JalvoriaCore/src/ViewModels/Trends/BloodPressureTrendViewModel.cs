/*
 * Backs the blood pressure trend screen, which displays a web page given by
 * BloodPressureTrendSource. Initialization only sets the localized title. The view's web control
 * loads the page, and its navigated event, routed through NavigatedCommand, turns off the busy
 * state and sets IsLoaded.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class BloodPressureTrendViewModel : ViewModelBase
    {
        public string _bloodPressureTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/BloodPressureTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// Setting this notifies the view, so a different address replaces the page shown.
        /// </summary>
        public string BloodPressureTrendSource
        {
            set { _bloodPressureTrendSource = value; RaisePropertyChanged(() => BloodPressureTrendSource); }
            get { return _bloodPressureTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.BloodPressureTrendViewTitle;
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Runs for every completed navigation reported by the web view. The arguments are ignored
        /// and only the busy and loaded flags are set.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
