/*
 * Backs the quality-of-life trend screen, a web page given by QOLTrendSource. InitializeAsync sets
 * just the localized title. When the view's web control reports a completed navigation through
 * NavigatedCommand, busy is turned off and the screen counts as loaded.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class QOLTrendViewModel : ViewModelBase
    {
        public string _qOLTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/QOLTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// The setter notifies bindings, so changing the address updates the shown page.
        /// </summary>
        public string QOLTrendSource
        {
            set { _qOLTrendSource = value; RaisePropertyChanged(() => QOLTrendSource); }
            get { return _qOLTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.QOLTrendViewTitle;
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Runs on each reported navigation. The arguments are ignored and only IsBusy and IsLoaded
        /// change.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
