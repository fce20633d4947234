/*
 * Backs the powered-by screen, which loads WebViewUrl in a web view. When the view reports a
 * finished navigation, Navigated clears IsBusy and sets IsLoaded, and logs any exception to the
 * event log.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.About
{
    public class PoweredByViewModel : ViewModelBase
    {
        public string _webViewUrl = GlobalSetting.CorporateWebsiteUrl + "/powered-by-jalvoria/ ";

        public string WebViewUrl
        {
            get
            {
                return _webViewUrl;
            }
            set
            {
                _webViewUrl = value;
                RaisePropertyChanged(() => WebViewUrl);
            }
        }

        public PoweredByViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }


        /// <summary>
        /// Built anew on each read. No navigating handler is offered, so links inside the page are
        /// not filtered here.
        /// </summary>
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));


        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("FaqsViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
