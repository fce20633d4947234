/*
 * Backs the cycle trend screen, a web page whose address is held in MyCycleTrendSource.
 * Initialization sets only the localized title. When the view's web control reports that a page
 * finished loading through NavigatedCommand, the screen stops showing as busy and is marked
 * loaded.
 */
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Trends
{
    public class MyCycleTrendViewModel : ViewModelBase
    {
        public string _myCycleTrendSource = GlobalSetting.WebsiteUrl + "/Mobile/Trends/MyCycleTrends.aspx";
        private string _viewTitle = string.Empty;

        #region properties

        public string ViewTitle
        {
            get { return _viewTitle; }
            set { _viewTitle = value; RaisePropertyChanged(() => ViewTitle); }
        }

        /// <summary>
        /// Notifies bindings when set, so assigning another address changes the page shown.
        /// </summary>
        public string MyCycleTrendSource
        {
            set { _myCycleTrendSource = value; RaisePropertyChanged(() => MyCycleTrendSource); }
            get { return _myCycleTrendSource; }
        }
        #endregion

        #region commands

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param => await Navigated(param));

        #endregion

        #region methods

        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.MyCycleTrendViewTitle;
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Reacts the same way to every reported navigation; the event arguments are not used.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            IsBusy = false;
            IsLoaded = true;
        }
        #endregion
    }
}
