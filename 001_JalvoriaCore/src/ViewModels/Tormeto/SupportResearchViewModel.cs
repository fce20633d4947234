/*
 * Loads the charity's page on supporting its work into a web view bound to WebViewUrl. Only the
 * base class acts during initialisation. NavigatedCommand forwards the web view's Navigated event
 * to Navigated, which drops IsBusy and sets IsLoaded when loading completes.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Tormeto
{
    public class SupportResearchViewModel : ViewModelBase
    {
        #region PRoperties

        public string WebViewUrl
        {
            get => _webViewUrl;
            set
            {
                _webViewUrl = value;
                RaisePropertyChanged(() => WebViewUrl);
            }
        }
        /// <summary>
        /// Default address that the view binds to. Setting WebViewUrl raises PropertyChanged, so
        /// the web view reloads at the new address.
        /// </summary>
        public string _webViewUrl = "https://www.charity.example/support-us/";
        #endregion
        public SupportResearchViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }


        #region Commands


        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(
         async (WebNavigatedEventArgs param) => await Navigated(param));

        /// <summary>
        /// Handles every completed navigation, including links the user follows within the page.
        /// Because param is never read, a failed load ends the busy state just as a successful one
        /// does.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SupportResearchViewModel - Navigated",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
        }





        #endregion

    }
}
