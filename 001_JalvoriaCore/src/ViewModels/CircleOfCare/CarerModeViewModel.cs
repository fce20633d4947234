/*
 * Shows the carer-mode screen for a logged-in sub-account and lets the user either continue or
 * switch back to the main account. On initialisation it loads the profile photo through
 * IUserService. A confirmed switch rewrites the shared static Settings to the primary account,
 * requests a website token, then assigns CookiesLoadingSource. When a web view bound to that
 * source finishes loading, NavigatedCommand redirects to the configured home page. IsModal, set in
 * PreInitializeAsync, decides whether that redirect first removes the current modal.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Ui;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{
    public class CarerModeViewModel : ViewModelBase
    {
        #region Declarations
        private IUserService _userService;
        #endregion
        #region Properties

        public string ProfilePhoto
        {
            get
            {
                return _profilePhoto;
            }
            set
            {
                _profilePhoto = value;
                // Only while no sub-account is active (SubUsername empty) is the photo also copied
                // to Settings.ParentUserProfilePic, so a photo loaded in carer mode does not
                // overwrite the stored parent picture.
                if (Helpers.Settings.SubUsername == string.Empty)
                    Helpers.Settings.ParentUserProfilePic = _profilePhoto;
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }
        private string _profilePhoto = string.Empty;

        /// <summary>
        /// Evaluated once when the instance is created, formatting the sub-account name at that
        /// moment plus StringApostrophe into StringCarerModeMessage1; later changes to
        /// Settings.SubUsername do not update it.
        /// </summary>
        private string _loggedInMessage1 = string.Format(AppResources.StringCarerModeMessage1, Settings.SubUsername + AppResources.StringApostrophe);

        private string _loggedInMessage2 = AppResources.StringCarerModeMessage2;

        /// <summary>
        /// A new Guid is appended at field initialisation, so each instance gets a distinct query
        /// value; this URL is assigned to CookiesLoadingSource only after a confirmed switch back
        /// to the main account.
        /// </summary>
        private string _cookiesLoadingUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();
        private string _cookiesLoadingSource = string.Empty;
        /// <summary>
        /// Snapshot of Settings.SubUsername at construction; the SubAccountUsername setter changes
        /// only this field, never Settings.
        /// </summary>
        private string _subAccountUsername = Settings.SubUsername;

        #endregion

        #region Constructor
        public CarerModeViewModel(IUserService userService)
        {

            _userService = userService;

        }

        #endregion

        #region Command Handlers
        public string SubAccountUsername
        {
            get
            {
                return _subAccountUsername;
            }
            set
            {
                _subAccountUsername = value;
                RaisePropertyChanged(() => SubAccountUsername);
            }
        }
        public string CookiesLoadingSource
        {
            get { return _cookiesLoadingSource; }
            set
            {
                _cookiesLoadingSource = value;
                RaisePropertyChanged(() => CookiesLoadingSource);
            }
        }

        public string LoggedInMessage1
        {
            get
            {
                return _loggedInMessage1;
            }
            set
            {
                _loggedInMessage1 = value;
                RaisePropertyChanged(() => LoggedInMessage1);
            }
        }
        public string LoggedInMessage2
        {
            get
            {
                return _loggedInMessage2;
            }
            set
            {
                _loggedInMessage2 = value;
                RaisePropertyChanged(() => LoggedInMessage2);
            }
        }

        /// <summary>
        /// Web view events: Navigating clears IsClicked, and Navigated performs the redirect after
        /// a switch.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        public ICommand ExitCarerModeCommand => new Command(async (item) => await SwitcBackToMainUser());
        public ICommand ContinueCarerModeCommand => new Command(async (item) => await ContinueCarerMode());

        /// <summary>
        /// Closes the current modal without changing any account settings.
        /// </summary>
        private async Task ContinueCarerMode()
        {
            var navigationService = ViewModelLocator.Resolve<INavigationService>();
            await navigationService.RemoveModalAsync();
        }
        #endregion

        public override async Task PreInitializeAsync(object navigationData)
        {
            IsModal = false;
            // Only the string "IsSubAccountCarerModeReminderPage" makes IsModal true; null, other
            // strings and non-string data leave it false.
            if (navigationData != null && navigationData is string)
            {
                IsModal = (string)navigationData == "IsSubAccountCarerModeReminderPage";
            }
            await base.PreInitializeAsync(navigationData);
        }
        public override async Task InitializeAsync(object navigationData)
        {

            // The photo is requested before base initialisation; GetProfilePhoto logs its own
            // failures, so initialisation continues.
            await GetProfilePhoto();
            await base.InitializeAsync(navigationData);
        }

        public async Task GetProfilePhoto()
        {
            ProfilePhoto photoViewModel = new ProfilePhoto();
            try
            {

                photoViewModel = await _userService.GetProfilePhoto();
                // A null result leaves ProfilePhoto unchanged; exceptions are logged and not
                // rethrown.
                if (photoViewModel != null)
                {
                    ProfilePhoto = photoViewModel.Url;
                }


            }

            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CarerModeViewModel - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);

            }
        }

        #region Private Methods
        /// <summary>
        ///    Navigating event for HTMLWebview
        /// </summary>
        /// <param name="param">Event argument</param>
        /// <returns>Task</returns>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                IsBusy = true;
                IsBusy = false;

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CarerModeViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

            // Reset after every navigation start, even after an exception is logged, so
            // NavigateToView accepts the next tap.
            IsClicked = false;
        }

        /// <summary>
        ///     Webview Navigated event for webview
        /// </summary>
        /// <param name="param"> event arg</param>
        /// <returns>Task</returns>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Settings.FooterMenuHomePage is cast to PrimaryNavigation to look up the page
                // chosen as home; a null page type falls back to TodayFeedViewModel.
                var navigationPageType = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);
                var navigationService = ViewModelLocator.Resolve<INavigationService>();
                if (navigationPageType != null)
                {
                    AppSettingHelper.SetFooterNavigationSelection(navigationPageType);
                    // Home pages configured as modal are pushed modally; otherwise, if this page
                    // was opened as the reminder modal, that modal is removed before the normal
                    // navigation.
                    if (AppSettingHelper.GetNavigationPageState(navigationPageType) == PrimaryNavigationOpenState.Modal)
                    {
                        

                        await navigationService.NavigateToModalByType(navigationPageType, true);
                    }
                    else
                    {
                        if (IsModal)
                        {
                            await navigationService.RemoveModalAsync();
                        }
                        await navigationService.NavigateToAsyncByType(navigationPageType, true);
                    }

                }
                else
                {
                    await navigationService.NavigateToAsync<TodayFeedViewModel>(true);
                }
                IsBusy = false;
                IsLoaded = true;
            }

            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CarerModeViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public async Task NavigateToView(CustomMenuItem item)
        {
            IsBusy = true;
            // Re-entry guard: a second tap while IsClicked is set returns immediately.
            if (IsClicked)
            {
                return;
            }
            IsClicked = true;

            // A string parameter is treated as a command: only Consts.SwitchBackToMainAccount does
            // anything, and any other string skips navigation. Null or non-string parameters
            // navigate to item.PageType, modally when item.IsModal is true.
            if (item.Parameter != null && item.Parameter is string)
            {
                var address = item.Parameter.ToString();
                if (address == Consts.SwitchBackToMainAccount)
                {
                    await SwitcBackToMainUser();
                }

            }
            else
            {
                if (item.IsModal)
                {
                    await NavigationService.NavigateToModalByType(item.PageType, item.Parameter);
                }
                else
                {
                    await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter);
                }
            }
            IsClicked = false;
            IsBusy = false;
        }


        private async Task SwitcBackToMainUser()
        {
            // The six settings changed below are captured first, so the catch block can restore
            // all of them if any later step throws, including GetWebsiteAccessToken.
            var previousSubUsername = Settings.SubUsername;
            var previousUserType = Settings.UserType;
            var previousIsContributorProfile = Settings.IsContributorProfile;
            var previousTokenExpiry = Settings.WebsiteAuthTokenExpiry;
            var previousAddSubAccount = Settings.SubAccountPermissionAddSubAccount;
            var previousIsUserSwitched = Settings.IsUserSwitched;
            try
            {
                var password = string.Empty;
                IsBusy = true;
                bool res = await DialogService.ConfirmAsync(AppResources.StringSwitchToMainAccountDescription, AppResources.StringSwitchToMainAccountTitle, AppResources.StringYes, AppResources.StringNo);
                // Declining the confirmation leaves every setting unchanged.
                if (res)
                {
                    // Clearing SubUsername and setting UserType to Primary moves the session back
                    // to the parent account. UI data is reinitialised from these settings before
                    // the token is requested, and the token expiry is reset to MinDate first.
                    Settings.SubUsername = string.Empty;
                    var username = Settings.ParentUsername; // user name for primary account
                    Settings.UserType = LoggedInUserType.Primary;
                    Settings.IsContributorProfile = false;
                    Settings.WebsiteAuthTokenExpiry = Helpers.Utility.DateTimeUtility.MinDate;
                    Settings.SubAccountPermissionAddSubAccount = false;
                    UIDataDefinition.InitializeUIData();

                    Settings.IsUserSwitched = true;
                    await Settings.GetWebsiteAccessToken();
                    // Set only after the token call returns. When a web view bound to
                    // CookiesLoadingSource finishes loading this URL, NavigatedCommand runs
                    // Navigated, which performs the home-page redirect.
                    CookiesLoadingSource = _cookiesLoadingUrl;
                }

                IsBusy = false;
            }

            catch (Exception ex)
            {
                Settings.SubUsername = previousSubUsername;
                Settings.UserType = previousUserType;
                Settings.IsContributorProfile = previousIsContributorProfile;
                Settings.WebsiteAuthTokenExpiry = previousTokenExpiry;
                Settings.SubAccountPermissionAddSubAccount = previousAddSubAccount;
                Settings.IsUserSwitched = previousIsUserSwitched;
                // Rebuilt after the restore so UI data matches the restored account rather than
                // the partly switched one.
                UIDataDefinition.InitializeUIData();
                IsBusy = false;
                await EventLogHelper.LogEvent("CarerModeViewModel - SwitcBackToMainUser", ex.ToString(), EventLogSeverity.Error);
            }
        }

        #endregion
    }
}
