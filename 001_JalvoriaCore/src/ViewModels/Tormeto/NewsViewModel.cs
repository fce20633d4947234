/*
 * Displays the charity's news page inside a web view whose source is WebViewUrl. Nothing is loaded
 * in InitializeAsync apart from the base call. Once the web view reports Navigated through
 * NavigatedCommand, the busy indicator is cleared and IsLoaded becomes true.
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
    public class NewsViewModel : ViewModelBase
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
        /// Initial address for the binding. Changing WebViewUrl notifies the view, which then
        /// navigates to the new value.
        /// </summary>
        public string _webViewUrl = "https://www.charity.example/news/";
        #endregion
        public NewsViewModel()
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
        /// Called after each navigation the web view completes, including any link the user
        /// follows. The result in param is ignored, so a page that fails to load still clears
        /// IsBusy and sets IsLoaded.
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
                    await EventLogHelper.LogEvent("NewsViewModel - Navigated",
                                                  ex.ToString(),
                                                  EventLogSeverity.Error);
                }
        }





        #endregion

    }
}
