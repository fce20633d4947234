/*
 * Shows the charity's information page in a web view bound to WebViewUrl. The page relies on base
 * initialisation only. When the web view raises Navigated, NavigatedCommand hands it to Navigated,
 * which turns off IsBusy and marks the page as loaded.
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
    public class FaqsViewModel : ViewModelBase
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
        /// Starting address used by the binding. Assigning WebViewUrl later raises PropertyChanged,
        /// so the web view moves to the new address.
        /// </summary>
        public string _webViewUrl = "https://www.charity.example/about-pancreatic-cancer/";
        #endregion


        public FaqsViewModel()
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
        /// Fires for each finished navigation, whether it succeeded or failed, because param is
        /// never checked. Every load, including in-page links, resets IsBusy to false and IsLoaded
        /// to true.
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
                await EventLogHelper.LogEvent("FaqsViewModel - Navigated",
                                              ex.ToString(),
                                              EventLogSeverity.Error);
            }
        }





        #endregion
    }
}
