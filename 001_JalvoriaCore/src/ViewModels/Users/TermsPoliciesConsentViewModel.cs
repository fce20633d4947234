/*
 * Backs the consents modal of the sign-up form: three switches (terms of use, privacy policy,
 * personal information) that open set to the form's "accepted all" value passed as navigation
 * data. Accept all turns them all on; both it and Cancel close the modal and hand back to the
 * sign-up form (Reload) whether all three are now accepted.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    /// <summary>
    /// Keeps the three consents only in this view model; the result leaves through
    /// SignUpViewModel.Reload and nothing is saved here.
    /// </summary>
    public class TermsPoliciesConsentViewModel : ViewModelBase
    {
        #region Fields

        private string _appName = string.Empty;
        private bool _termsAndConditions;
        private bool _privacyPolicy;
        private bool _personalInfo;

        #endregion

        #region Constructors

        /// <summary>
        /// A null or empty saved app name falls back to the AppName of a new GlobalSetting.
        /// </summary>
        public TermsPoliciesConsentViewModel()
        {
            if (!string.IsNullOrEmpty(Settings.GlobalSettingsAppName))
            {
                AppName = Settings.GlobalSettingsAppName;
            }
            else
            {
                AppName = new GlobalSetting().AppName;
            }
        }

        #endregion

        #region Properties

        public string AppName
        {
            get => _appName;
            set
            {
                _appName = value;
                RaisePropertyChanged(() => AppName);
            }
        }

        /// <summary>
        /// Each of the three switch setters raises its own change notification so the bound switch
        /// updates when AcceptAll or InitializeAsync sets it in code.
        /// </summary>
        public bool TermsAndConditions
        {
            get => _termsAndConditions;
            set
            {
                _termsAndConditions = value;
                RaisePropertyChanged(() => TermsAndConditions);
            }
        }

        public bool PrivacyPolicy
        {
            get => _privacyPolicy;
            set
            {
                _privacyPolicy = value;
                RaisePropertyChanged(() => PrivacyPolicy);
            }
        }

        public bool PersonalInfo
        {
            get => _personalInfo;
            set
            {
                _personalInfo = value;
                RaisePropertyChanged(() => PersonalInfo);
            }
        }

        #endregion

        #region Commands

        public ICommand AcceptAllCommand => new Command(async () => await AcceptAll());

        public ICommand CancelCommand => new Command(async () => await Close());

        #endregion

        #region Methods

        public override Task InitializeAsync(object navigationData)
        {
            // Only a bool sets the switches, all three to the same value: true opens them all on;
            // any other data leaves them at their false defaults.
            if (navigationData is bool)
            {
                TermsAndConditions = PrivacyPolicy = PersonalInfo = (bool)navigationData;
            }

            return base.InitializeAsync(navigationData);
        }

        private async Task AcceptAll()
        {
            // The switches are set before Close so Reload receives true.
            TermsAndConditions = PrivacyPolicy = PersonalInfo = true;
            await Close();
        }

        private async Task Close()
        {
            // Shared by Accept all and Cancel, so one guard stops a second close while the first
            // is awaiting.
            if (IsClicked)
            {
                return;
            }

            try
            {
                IsClicked = true;
                // The modal is removed first so CurrentPageViewModel is the page under it; if that
                // is not the sign-up form, nothing is handed back.
                await NavigationService.RemoveModalAsync();

                var signUpViewModel = NavigationService.CurrentPageViewModel as SignUpViewModel;
                if (signUpViewModel != null)
                {
                    // All three must be on: terms and privacy on with personal info off hands back
                    // false.
                    await signUpViewModel.Reload(TermsAndConditions && PrivacyPolicy && PersonalInfo);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("TermsPoliciesConsentViewModel - Close", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Cleared in finally so the buttons work again after a failed close.
                IsClicked = false;
            }
        }

        #endregion
    }
}
