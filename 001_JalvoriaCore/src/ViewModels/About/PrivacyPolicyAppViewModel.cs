/*
 * Backs the privacy-policy screen: a web view starts on PrivacyPolicySource and reports through
 * NavigatingCommand and NavigatedCommand. Navigating keeps the view on policy pages by cancelling
 * any request whose URL lacks the policy path. Navigated marks the page loaded once it finishes.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.About
{
    public class PrivacyPolicyAppViewModel : ViewModelBase
    {
        public string _privacyPolicysSource = GlobalSetting.WebsiteUrl + "/Mobile/PrivacyPolicy.aspx";

        public string PrivacyPolicySource
        {
            get
            {
                return _privacyPolicysSource;
            }
            set
            {
                _privacyPolicysSource = value;
                RaisePropertyChanged(() => PrivacyPolicySource);
            }
        }

        public PrivacyPolicyAppViewModel()
        {

        }

        public override Task InitializeAsync(object navigationData)
        {            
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
                await EventLogHelper.LogEvent("PrivacyPolicyAppViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // String.Contains is ordinal and case-sensitive here. A URL with
                // /mobile/privacypolicy.aspx in lower case is cancelled, while a path with
                // /Mobile/PrivacyPolicy.aspx on any host is allowed. A query string after the path
                // makes no difference.
                if (param.Url.Contains("/Mobile/PrivacyPolicy.aspx"))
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
                // A null Url throws inside the try and is caught here, leaving Cancel at the value
                // it already had.
                await EventLogHelper.LogEvent("PrivacyPolicyAppViewModel - Navigating", e.ToString(), EventLogSeverity.Error);
            }
           
        }
    }
}
