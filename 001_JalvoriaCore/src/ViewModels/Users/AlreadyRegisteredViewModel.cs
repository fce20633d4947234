/*
 * Tells a user their account already exists and offers two ways on: signing in or recovering a
 * password. The constructor settles the app name shown on the screen, and each command pushes its
 * screen behind a shared IsClicked guard.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class AlreadyRegisteredViewModel : ViewModelBase
    {
        #region a'tor
        public AlreadyRegisteredViewModel()
        {
            // The name stored in Settings takes priority. A new GlobalSetting supplies the name
            // only when the stored one is null or empty.
            if(!string.IsNullOrEmpty(Settings.GlobalSettingsAppName))
            {
                AppName = Settings.GlobalSettingsAppName;
            }
            else
            {
                var globalSetting = new GlobalSetting();
                AppName = globalSetting.AppName;
            }            
        }
        private string _appName = string.Empty;
        public string AppName
        {
            get => _appName;
            set
            {
                _appName = value;
                RaisePropertyChanged(() => AppName);
            }
        }
        #endregion

        #region Methods
        public ICommand NavigateForgottenPasswordCommand => new Command(async () => await NavigateForgottenPassword());

        public ICommand NavigateToLoginCommand => new Command(async () => await NavigateToLoginView());

        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }

        private async Task NavigateToLoginView()
        {
            try
            {
                // Ignores repeat taps while a push is running. The finally block clears the flag
                // even when navigation throws, and the empty catch means a failure leaves the user
                // on this screen.
                if (IsClicked) return;
                IsClicked = true;
                await NavigationService.NavigateToAsync<LoginViewModel>(true);
            }
            catch (Exception) { }
            finally { IsClicked = false; }
        }

        /// <summary>
        /// Follows the same guard and reset pattern as NavigateToLoginView, but opens password
        /// recovery instead.
        /// </summary>
        private async Task NavigateForgottenPassword()
        {
            try
            {
                if (IsClicked) return;
                IsClicked = true;
                await NavigationService.NavigateToAsync<PasswordRecoveryViewModel>(true);
            }
            catch (Exception) { }
            finally { IsClicked = false; }
        }
        #endregion
    }
}
