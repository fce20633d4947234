/*
 * Backs the terms-of-use modal opened from the consent screens. The view starts its web view on
 * TAndCSource the first time it appears (IsLoaded false) and shows the busy state until the page
 * has loaded. Navigating keeps the web view on the terms page and cancels every other address.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class TermsOfUseViewModel : ViewModelBase
    {
        #region Fields

        private string _tAndCSource = GlobalSetting.WebsiteUrl + "/Mobile/TandC.aspx";

        #endregion

        #region Properties

        public string TAndCSource
        {
            get => _tAndCSource;
            set
            {
                _tAndCSource = value;
                RaisePropertyChanged(() => TAndCSource);
            }
        }

        #endregion

        #region Commands

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        #endregion

        #region Methods

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("TermsOfUseViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                param.Cancel = !param.Url.Contains("/Mobile/TandC.aspx");
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("TermsOfUseViewModel - Navigating", e.ToString(), EventLogSeverity.Error);
            }
        }

        #endregion
    }
}
