/*
 * Hosts the delete-account web page in a WebView and decides what happens as that page navigates.
 * InitializeAsync sets DeleteAccountSource to the fixed page address. The view raises
 * NavigatingCommand and NavigatedCommand while the page loads. Navigating cancels chosen links so
 * a native screen opens instead: the confirmation page leads to TokenLoginViewModel with a logout
 * flag, and the privacy page leads to PrivacyComplianceViewModel. EvalJS runs the page's submit
 * script through the EvaluateJavascript delegate the view supplies, and moves on to profile
 * switching when the reply holds "success". IsClicked, IsBusy and IsLoaded come from ViewModelBase
 * and are shared by these handlers.
 */
using Acr.UserDialogs;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class DeleteMyAccountViewModel : ViewModelBase
    {
        #region " DEFINE "

        private IUserService _userService;

        /// <summary>
        /// Set by the view. EvalJS calls it without a null check, so it must be assigned before
        /// that command runs.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Holds the raw string returned by the submit script, not a true/false flag.
        /// </summary>
        public string _isSaved = string.Empty;
        public string _deleteAccountUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/ManageDeleteAccount.aspx";
        public string _deleteAccountSource = string.Empty;
        public string _profileId = string.Empty;
        private string _viewTitle = AppResources.DeleteMyAccountViewTitle;

        #endregion

        #region " CONSTRUCTOR "

        public DeleteMyAccountViewModel(IUserService userService)
        {
            _userService = userService;
        }

        #endregion

        #region " PROPERTY "        

        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string DeleteAccountSource
        {
            get { return _deleteAccountSource; }
            set
            {
                _deleteAccountSource = value;
                RaisePropertyChanged(() => DeleteAccountSource);
            }
        }

        #endregion

        #region " COMMAND "

        /// <summary>
        /// Expression-bodied, so each read of this property builds a new Command that wraps
        /// Navigating.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async param =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param =>
        {
            await Navigated(param);
        });

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // IsClicked stays true while a native navigation started below is awaited, so
                // every page navigation in that time is cancelled and one tap cannot open two
                // screens.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Matches a substring anywhere in the URL, so the host and any query string do not
                // matter. The confirmation page is never shown; TokenLoginViewModel opens with
                // Consts.Logout instead.
                if (param.Url.Contains("/Membership/UserAccountDeleteConfirmation.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsync<TokenLoginViewModel>(Consts.Logout, true);
                    IsClicked = false;
                }
                else if (param.Url.Contains("/Pages/ManagePrivacy.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(PrivacyComplianceViewModel), true);
                    IsClicked = false;
                }

                // Links that match neither path load normally, and Navigated clears IsBusy again
                // once the page finishes.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"EmailSettingViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"EmailSettingViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }

        /// <summary>
        /// Runs submitWebViewForm() inside the page. The reply is stored in IsSaved before it is
        /// checked, so the binding sees it even when it is not a success.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            var result = await EvaluateJavascript("submitWebViewForm();");

            IsSaved = result;

            // Case-sensitive substring test. A reply such as "success" or "save-success" moves on;
            // any other reply keeps this page open.
            if (result.Contains("success"))
            {
                await NavigateToView();
            }
        });

        private async Task NavigateToView()
        {
            // The two back-stack removals bracket the push of SwitchProfileViewModel. Each removal
            // acts on whatever entry is last at that moment, so these three awaits must stay in
            // this order.
            await NavigationService.RemoveLastFromBackStackAsync();
            await NavigationService.NavigateToAsync<SwitchProfileViewModel>();
            await NavigationService.RemoveLastFromBackStackAsync();
        }

        #endregion

        #region " METHOD "
        public override async Task InitializeAsync(object navigationData)
        {
            // The WebView source is set before the base InitializeAsync runs.
            DeleteAccountSource = _deleteAccountUrl;
            await base.InitializeAsync(navigationData);
        }

        #endregion
    }
}
