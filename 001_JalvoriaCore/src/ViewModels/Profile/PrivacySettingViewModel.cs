/*
 * Backs a page whose embedded web view shows a remote privacy settings page. InitializeAsync puts
 * a fixed address into PrivacySettingSource, and the change notification lets a bound web view
 * load it. The web view's navigation events reach the two command properties. The navigating
 * handler lets every navigation proceed, and the navigated handler clears the busy state and marks
 * the page loaded. Failures in either handler are written to the event log rather than thrown.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;



namespace Jalvoria.Core.ViewModels.Profile
{
    public class PrivacySettingViewModel : ViewModelBase
    {
        readonly IUserService _userService;
        /// <summary>
        /// Takes a script string and yields a string result asynchronously; it is public, so it is
        /// assigned from outside.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _isSaved = string.Empty;
        /// <summary>
        /// Copied into PrivacySettingSource only during InitializeAsync, so changing it later does
        /// not reach the view.
        /// </summary>
        public string _privacySettingUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/ManagePrivacySettings.aspx";
        public string _privacySettingSource = string.Empty;
        public string _profileId = string.Empty;

        private string _viewTitle = AppResources.PrivacySettingViewTitle;

        public PrivacySettingViewModel(IUserService userService)
        {
            _userService = userService;
        }


        #region Properties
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

        public string PrivacySettingSource
        {
            get { return _privacySettingSource; }
            set
            {
                _privacySettingSource = value;
                RaisePropertyChanged(() => PrivacySettingSource);
            }
        }

        public ICommand NavigatingCommand
        {
            get
            {
                // Each read builds a new Command. Navigating reaches its assignment before any
                // await, so Cancel is set before Execute returns.
                return new Command<WebNavigatingEventArgs>(async param =>
                    await Navigating(param)
                );
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async param =>
                    await Navigated(param)
                );
            }
        }
        #endregion

        #region Commands

        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {


                // Lets every address through, including links that lead away from the privacy
                // page.
                param.Cancel = false;

            }
            catch (Exception ex)
            {
                // Logged rather than rethrown, because the command's delegate has no caller to
                // receive the exception.
                await EventLogHelper.LogEvent("PrivacySettingViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Runs after every completed navigation, so later page loads inside the web view
                // repeat it.
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("PrivacySettingViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }

        async Task NavigateToView()
        {
            await NavigationService.RemoveLastFromBackStackAsync();
            await NavigationService.NavigateToAsync<SwitchProfileViewModel>();
            await NavigationService.RemoveLastFromBackStackAsync();
        }
        #endregion

        public override async Task InitializeAsync(object navigationData)
        {

            // Set before the base initialization runs, so the view has its source by the time that
            // call finishes.
            PrivacySettingSource = _privacySettingUrl; 

            await base.InitializeAsync(navigationData);
        }

    }
}
