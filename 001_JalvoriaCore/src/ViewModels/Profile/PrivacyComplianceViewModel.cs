/*
 * Shows the server's privacy and compliance page and routes its settings links to native screens.
 * InitializeAsync sets PrivacyComplianceSource to the base address. Navigating checks each
 * requested link against a fixed list of page paths in order; for the first match it cancels the
 * web load, marks the screen loaded and opens the matching view model. IsClicked cancels any other
 * link until that navigation completes. The consent-update link is instead mapped back onto this
 * same page with a success flag, and Navigated clears the busy state after each load.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{

    public class PrivacyComplianceViewModel : ViewModelBase
    {
        private IUserService _userService;
        /// <summary>
        /// Assignable delegate for running script in the page. This class only declares it.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Backing field for IsSaved. Nothing in this class changes its value.
        /// </summary>
        public string _isSaved = string.Empty;
		public string _privacyComplianceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/PrivacyCompliance.aspx";
		public string _privacyComplianceSource = string.Empty;
		public string _profileId = string.Empty;
		private string _viewTitle = AppResources.PrivacyComplianceViewTitle;

		public PrivacyComplianceViewModel(IUserService userService)
        {
            _userService = userService;
        }

		public string ViewTitle
		{
			get => _viewTitle;
			set
			{
				_viewTitle = value;
				RaisePropertyChanged(() => ViewTitle);
			}
		}

		public string IsSaved
        {
            get => _isSaved;
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string PrivacyComplianceSource
		{
			get => _privacyComplianceSource;
			set
			{
				_privacyComplianceSource = value;
				RaisePropertyChanged(() => PrivacyComplianceSource);
			}
		}

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) =>
        {
            await Navigated(param);
        });

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // This early return blocks repeated taps while a native navigation is in progress.
                if (IsClicked) { param.Cancel = true; return; }
				IsBusy = true;
                // Lets any link that matches none of the branches below load normally in the web
                // view.
                param.Cancel = false;

				var navigatedUrl = param.Url;
                // These are case-sensitive substring tests on the full address, except the final
                // branch, which lowercases both sides.
                if (navigatedUrl.Contains("/Pages/TermsAndConditions.aspx"))
                {
                    param.Cancel = true;
                    // IsLoaded is set here because this web load is cancelled.
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.About.TermsAppViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.Contains("/Pages/PrivacyPolicy.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(Jalvoria.Core.ViewModels.About.PrivacyPolicyAppViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.Contains("/Pages/ManageDeleteAccount.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(DeleteMyAccountViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.Contains("/Pages/ManageMyProfile.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(EditProfileViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.Contains("/Pages/ManagePrivacySettings.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(PrivacySettingViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.Contains("/Pages/ManageEmailSettings.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(EmailSettingViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.Contains("/Pages/ManagePassword.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(EditPasswordViewModel), null);
                    IsClicked = false;
                }
				else if (navigatedUrl.Contains("/Pages/ManageMyData.aspx"))
				{
					param.Cancel = true;
					IsLoaded = true;
					IsClicked = true;
					// The data link opens MyDataViewModel, which in turn sends its download links
					// to the device.
					await NavigationService.NavigateToAsyncByType(typeof(MyDataViewModel), null);
					IsClicked = false;
				}
                else if (navigatedUrl.Contains("/Pages/ManageDataConsents.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    // The data-consents link opens a new instance of this same view model on top
                    // of the current one, starting again from the base address.
                    await NavigationService.NavigateToAsyncByType(typeof(PrivacyComplianceViewModel), null);
                    IsClicked = false;
                }
                else if (navigatedUrl.ToLower().Contains("/Pages/ManagePrivacy.aspx?UpdateConsentSuccessMsg=yes".ToLower()))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    PrivacyComplianceSource = _privacyComplianceUrl + "?UpdateConsentSuccessMsg=yes";
                    // Setting the source starts the new load without an awaited navigation, so
                    // IsClicked is cleared straight away.
                    IsClicked = false;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("PrivacyComplianceViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Runs after every completed page load, including the success-flag reload, clearing the
        /// busy flag and marking the screen loaded.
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
                await EventLogHelper.LogEvent("PrivacyComplianceViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task NavigateToView()
        {
        }

        /// <summary>
        /// Every visit starts from the base address, without the success flag.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            PrivacyComplianceSource = _privacyComplianceUrl;
            await base.InitializeAsync(navigationData);
        }
	}
}
