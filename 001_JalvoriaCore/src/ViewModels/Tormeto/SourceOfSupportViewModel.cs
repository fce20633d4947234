/*
 * Presents a charity support page in a web view driven by the WebViewUrl binding. Initialisation
 * only defers to the base class. The web view's Navigated event reaches Navigated via
 * NavigatedCommand, which ends the busy state and sets IsLoaded once a page has loaded.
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
    public class SourceOfSupportViewModel : ViewModelBase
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
        /// Address the web view opens first. A later assignment to WebViewUrl raises a change
        /// notification, and the view follows it to the new page.
        /// </summary>
        public string _webViewUrl = "https://www.charity.example/about-pancreatic-cancer/other-areas-of-support/";
        #endregion
        public SourceOfSupportViewModel()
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
        /// Triggered whenever the web view finishes a navigation, including links opened inside the
        /// page. param is not examined, so success and failure both end with IsBusy false and
        /// IsLoaded true.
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
                await EventLogHelper.LogEvent("SourceOfSupportViewModel - Navigated",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
        }





        #endregion

    }
}
