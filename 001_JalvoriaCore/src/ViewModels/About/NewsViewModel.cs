/*
 * Backs the news screen, which shows a fixed news page in a web view bound to NewsSource. The view
 * raises NavigatingCommand and NavigatedCommand. Navigated marks the page loaded and no longer
 * busy, and logs any failure.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.About
{
    public class NewsViewModel : ViewModelBase
    {


        public string _newsSource = GlobalSetting.WebsiteUrl + "/app/news/";

        public string NewsSource
        {
            get
            {
                return _newsSource;
            }
            set
            {
                _newsSource = value;
                RaisePropertyChanged(() => NewsSource);
            }
        }

        public NewsViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }


        /// <summary>
        /// Expression-bodied, so every read builds a new Command. Navigating takes no action, so no
        /// navigation is cancelled here.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Runs after each completed page load, including links followed inside the page,
                // so the flags always end in the loaded state.
                IsLoaded = true;
                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("NewsViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
        }
    }
}
