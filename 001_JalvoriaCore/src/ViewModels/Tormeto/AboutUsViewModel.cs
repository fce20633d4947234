/*
 * Opens the charity's about page in a web view whose address comes from WebViewUrl. Initialisation
 * adds nothing beyond the base class. The web view's Navigated event, routed through
 * NavigatedCommand, clears IsBusy and sets IsLoaded once a page finishes loading.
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
    public class AboutUsViewModel : ViewModelBase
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
        /// Default address that the binding reads. Setting the property instead raises a change, so
        /// the web view loads the new address.
        /// </summary>
        public string _webViewUrl = "https://www.charity.example/about/";
        #endregion
        public AboutUsViewModel()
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
        /// Runs after every completed navigation in the web view, including links followed inside
        /// it. The event arguments are not inspected, so a failed load also ends the busy state.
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
                await EventLogHelper.LogEvent("AboutUsViewModel - Navigated",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
        }





        #endregion

    }
}
