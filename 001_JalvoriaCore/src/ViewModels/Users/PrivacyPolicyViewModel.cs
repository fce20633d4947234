/*
 * Shows the privacy policy in a web view and keeps that view on the policy page. The source URL is
 * built from GlobalSetting.WebsiteUrl. NavigatingCommand cancels any navigation whose URL lacks
 * the policy path, and NavigatedCommand clears the busy state once a page has loaded.
 * InitializeAsync accepts a bool that decides whether a close button is shown.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class PrivacyPolicyViewModel : ViewModelBase
    {
        #region Declarations

        #region Services
        #endregion Services

        #region Fields

        #region Private

        private bool _showCloseButton;

        #endregion Private

        #region Public

        /// <summary>
        /// Bound as the web view's source. Its value starts from the field initialiser below.
        /// </summary>
        public string PrivacyPolicySource
        {
            get => _privacyPolicysSource;
            set
            {
                _privacyPolicysSource = value;
                RaisePropertyChanged(() => PrivacyPolicySource);
            }
        }

        public bool ShowCloseButton
        {
            get => _showCloseButton;
            set
            {
                _showCloseButton = value;
                RaisePropertyChanged(() => ShowCloseButton);
            }
        }

        #endregion Public
        #endregion Fields

        #endregion Declarations

        #region Constructors

        public PrivacyPolicyViewModel()
        {
        }

        public override Task InitializeAsync(object navigationData)
        {
            if (navigationData != null)
            {
                // Only a bool changes ShowCloseButton. Any other type is ignored, and the button
                // keeps its default of false.
                if (navigationData is bool)
                {
                    this.ShowCloseButton = (bool)navigationData;
                }     
            }

            return base.InitializeAsync(navigationData);
        }

        #endregion Constructors

        #region Properties
        /// <summary>
        /// Built once per instance by joining the site URL with the policy page path and its query
        /// string.
        /// </summary>
        public string _privacyPolicysSource = GlobalSetting.WebsiteUrl + "/Mobile/PrivacyPolicy.aspx?ConsentRequestOnAppSignUp=yes";
        #endregion Properties

        #region Commands
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        #endregion Commands

        #region Async List

        /// <summary>
        /// Marks loading as finished. Errors here and in Navigating are logged and not rethrown.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                this.IsBusy = false;
                this.IsLoaded = true;
            }
            catch(Exception e)
            {
                await EventLogHelper.LogEvent("PrivacyPolicyViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }           
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // Contains is an ordinal, case-sensitive match anywhere in the URL. The policy
                // page and its own reloads pass, while links to other pages are cancelled. A null
                // Url throws, and the exception is logged with Cancel left unchanged.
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
                await EventLogHelper.LogEvent("PrivacyPolicyViewModel - Navigating", e.ToString(), EventLogSeverity.Error);
            }
        }

        #endregion Async List
    }
}
