/*
 * Backs the terms-and-conditions screen. A bool passed as navigation data decides whether the
 * close button shows; any other value leaves it hidden. The web view starts on TAndCSource.
 * Navigating cancels every request whose URL lacks the terms path, so the view stays on that page,
 * and Navigated marks loading as finished.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.About
{
    public class TermsAppViewModel : ViewModelBase
    {
        /// <summary>
        /// False by default; the view reads it through ShowCloseButton.
        /// </summary>
        private bool _showCloseButton;
        public string _tAndCsSource = GlobalSetting.WebsiteUrl + "/Mobile/TandC.aspx";

        public string TAndCSource
        {
            get
            {
                return _tAndCsSource;
            }
            set
            {
                _tAndCsSource = value;
                RaisePropertyChanged(() => TAndCSource);
            }
        }

        public bool ShowCloseButton
        {
            get { return _showCloseButton; }
            set
            {
                _showCloseButton = value;
                RaisePropertyChanged(() => ShowCloseButton);
            }
        }

        public TermsAppViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            // The is test means a null or non-bool value neither throws nor changes the flag.
            if (navigationData is bool)
            {
                ShowCloseButton = (bool)navigationData;
            }
            return base.InitializeAsync(navigationData);
        }

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsLoaded = true;
                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("TermsAppViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // Ordinal, case-sensitive match: /Mobile/TandC.aspx?lang=x is allowed, while
                // /mobile/tandc.aspx or any other page is cancelled. A null Url throws and is
                // logged below without Cancel being set.
                if (param.Url.Contains("/Mobile/TandC.aspx"))
                {
                    param.Cancel = false;
                }
                else
                {
                    param.Cancel = true;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("TermsAppViewModel - Navigating", e.ToString(), EventLogSeverity.Error);
            }
          
        }
    }
}
