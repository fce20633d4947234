/*
 * Signs a user in and sets up the app session: an e-mail is first turned into a username, the
 * identity service authorises it, and on success the token, client details and account status are
 * written to Settings. After that, a pending consent page is shown or the main navigation starts.
 * On failure it logs the outcome and either returns to the login page or records a LoginErrorCode
 * for the caller to read. The services live in static fields that each public method resolves
 * again from ViewModelLocator, so no setup call is needed first. Logout and switching back from a
 * sub-account only change identity and Settings state.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Token;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Services.AppSettings;
using Jalvoria.Core.Services.Identity;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Users;
using System;
using System.Threading.Tasks;

namespace Jalvoria.Core
{
    public static class LoginHelper
    {
        /// <summary>
        /// These fields are shared by all methods; SyncUserAccountStatus uses _userService without
        /// resolving it, so it relies on SignIn having resolved it first.
        /// </summary>
        private static IUserService _userService;
        private static IIdentityService _identityService;
        private static IAppSettingService _appSettingService;
        private static Services.INavigationService _navigationService;

        /// <summary>
        /// SignIn assigns this only for the mapped failure codes and never resets it on success or
        /// on other codes, so a caller may see the value left by an earlier attempt.
        /// </summary>
        private static ErrorCode _loginErrorCode;

        /// <summary>
        /// True once SignIn has stored a non-blank ParentUsername; it does not look at the token.
        /// </summary>
        public static bool IsUserLoggedIn
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Settings.ParentUsername);
            }
        }

        public static ErrorCode LoginErrorCode { get => _loginErrorCode; set => _loginErrorCode = value; }

        /// <summary>
        /// Asks the user service for the username tied to a token; any failure is logged and an
        /// empty string is returned instead of an exception.
        /// </summary>
        public static async Task<string> GetStudyUserName(string userToken)
        {
            string userName = string.Empty;
            _userService = ViewModelLocator.Resolve<IUserService>();
            try
            {
                var userNameResult = await _userService.GetUsernameByToken(userToken);
                userName = userNameResult.Username;
            }
            catch (Exception ex)
            {

                await EventLogHelper.LogEvent("LoginHelper - GetStudyUserName()", ex.ToString(), EventLogSeverity.Error);
            }

            return userName;
        }

        /// <summary>
        /// Returns true only when authorisation succeeded. On failure, autoLogin decides between
        /// going back to the login page and setting LoginErrorCode, and isSignInDuringRegistration
        /// skips the app-registration consent check.
        /// </summary>
        public static async Task<bool> SignIn(string userName, string password, string studyId, bool autoLogin, bool isSignInDuringRegistration = false)
        {
            bool isAuthenticated = false;
            try
            {
                _userService = ViewModelLocator.Resolve<IUserService>();
                _identityService = ViewModelLocator.Resolve<IIdentityService>();
                _appSettingService = ViewModelLocator.Resolve<IAppSettingService>();
                _navigationService = ViewModelLocator.Resolve<Services.INavigationService>();

                GoogleAnalyticsHelper gaHelper = new GoogleAnalyticsHelper();
                bool isConsentRequired = false;
                UserToken token = null;
                // Exceptions from the e-mail lookup or from Authorise are swallowed here, leaving
                // isAuthenticated false, so control falls to the failure branch.
                try
                {
                    if (userName.Contains("@"))
                    {
                        var usernameResult = await _userService.GetUsernameByEmail(userName);
                        if (!string.IsNullOrWhiteSpace(usernameResult.Username))
                        {
                            userName = usernameResult.Username;
                        }
                    }
                    // Runs before Authorise, so user settings are reset even when the sign-in then
                    // fails.
                    Settings.ResetAllUserSettings();
                    token = await _identityService.Authorise(userName, password);
                    // Success is judged from HasError, not from the returned token.
                    if (!_identityService.HasError)
                    {
                        isAuthenticated = true;
                    }
                }
                catch (Exception)
                {

                }

                if (isAuthenticated)
                {
                    gaHelper.EventCategory = "Example-Event-Login";
                    gaHelper.EventAction = "Example-Event-Login Successfully";
                    gaHelper.EventLabel = "Example-Event-LoginSuccess";
                    gaHelper.EventLongValue = 3;
                    gaHelper.LogData();

                    // Client values are copied only when present, and the iOS and Android pairs
                    // only when both the id and the key are non-blank.
                    if (!string.IsNullOrWhiteSpace(token.AppId))
                    {
                        Settings.GlobalSettingsAppId = token.AppId;
                        Settings.GlobalSettingsAppName = token.AppName;
                    }
                    if (!string.IsNullOrWhiteSpace(token.IosClientId) && !string.IsNullOrWhiteSpace(token.IosClientApiKey))
                    {
                        Settings.GlobalSettingsIOSClientId = token.IosClientId;
                        Settings.GlobalSettingsIOSClientSecret = token.IosClientApiKey;
                    }
                    if (!string.IsNullOrWhiteSpace(token.AndroidClientId) && !string.IsNullOrWhiteSpace(token.AndroidClientApiKey))
                    {
                        Settings.GlobalSettingsAndroidClientId = token.AndroidClientId;
                        Settings.GlobalSettingsAndroidClientSecret = token.AndroidClientApiKey;
                    }
                    // ParentUsername holds the resolved username, not the typed e-mail, and from
                    // here on IsUserLoggedIn reports true.
                    Settings.ParentUsername = userName;
                    Settings.ParentUserId = token.userId;
                    Settings.UserType = LoggedInUserType.Primary;
                    Settings.SubUsername = string.Empty;
                    Settings.StudyId = studyId;
                    _identityService.SetTokenAsSettings(token);

                    await _identityService.GetWebsiteAccessToken();
                    await Settings.GetAccessToken();
                    await Settings.GetWebsiteAccessToken();

                    // This writes the consent flags that the checks below read, so it has to run
                    // before them.
                    await SyncUserAccountStatus(userName);

                    // Only the study app asks for consents, and at most one kind here: app
                    // consents are checked only when Jalvoria consent is already done.
                    if (!Settings.IsJalvoriaConsentDone && GlobalSetting.Instance.AppIdentifier == AppIdentifiers.StudyApp)
                    {
                        var consents = await _userService.GetJalvoriaConsents();
                        if (consents.Count > 0)
                        {
                            isConsentRequired = true;
                            await _navigationService.NavigateToAsync<JalvoriaConsentViewModel>(consents);
                        }
                    }
                    else if (!Settings.IsAppConsentDone && GlobalSetting.Instance.AppIdentifier == AppIdentifiers.StudyApp)
                    {
                        var consents = await _userService.GetAppConsents();
                        if (consents.Count > 0)
                        {
                            isConsentRequired = true;
                            await _navigationService.NavigateToAsync<AppConsentViewModel>(consents);
                        }
                    }

                    // Outside registration, a user not yet registered for this app who still lacks
                    // app consent and has no consent page open yet is sent to the app consent page;
                    // an empty consent list shows nothing.
                    if (!isSignInDuringRegistration && !isConsentRequired)
                    {
                        var userRegisterForAppResult = await _userService.CheckUserRegisteredForApp(userName);
                        if (!userRegisterForAppResult.Result && !Settings.IsAppConsentDone)
                        {
                            var consents = await _userService.GetAppConsents();
                            if (consents.Count > 0)
                            {
                                isConsentRequired = true;
                                await _navigationService.NavigateToAsync<AppConsentViewModel>(consents);
                            }
                        }
                    }

                    // The main navigation starts only when no consent page was opened; otherwise
                    // that page takes over the flow.
                    if (!isConsentRequired)
                    {
                        await _userService.SyncLoginWithUserAppPlatform(new UserAppPlatform());
                        await _navigationService.InitializeAsync();
                    }

                    // Reminders are reset on a background thread, but the await keeps SignIn from
                    // returning until ResetAll finishes; the flag is cleared before the reset
                    // starts.
                    await Task.Run(async () =>
                    {
                        GlobalSetting.IsNotificationsResettingRequired = false;
                        await LocalReminder.ResetAll();
                    });
                }
                else
                {
                    gaHelper.EventCategory = "Example-Event-Login";
                    gaHelper.EventAction = "Example-Event-Login Failed";
                    gaHelper.EventLabel = "Example-Event-LoginFailure";
                    gaHelper.EventLongValue = 3;
                    gaHelper.LogData();
                    // A failed automatic sign-in returns to the login page without setting
                    // LoginErrorCode.
                    if (autoLogin)
                    {
                        await _navigationService.NavigateToAsync<LoginViewModel>();
                    }
                    else
                    {
                        // Code 115 marks the account as registered but unverified and opens
                        // verification with the typed credentials. Codes 114, 112, 122, 123 and
                        // 124 set the matching LoginErrorCode, and any other code changes nothing.
                        if (_identityService.Error.ErrorCode == (int)ErrorCode.UserNotApproved)
                        {
                            Settings.RegistrationCompleted = true;
                            Settings.UserVerified = false;
                            Settings.OnBoardingDone = false;
                            var userRegistrationData = new UserRegistrationData();
                            userRegistrationData.UserInfo = new User { Username = userName, Password = password, Email = string.Empty };
                            userRegistrationData.IsFromLoginScreen = true;
                            await _navigationService.NavigateToAsync<VerificationViewModel>(userRegistrationData);
                        }
                        else if (_identityService.Error.ErrorCode == (int)ErrorCode.UserLockedOut)
                        {
                            LoginErrorCode = ErrorCode.UserLockedOut;
                        }
                        else if (_identityService.Error.ErrorCode == (int)ErrorCode.UsernameNotFound)
                        {
                            LoginErrorCode = ErrorCode.UsernameNotFound;
                        }
                        else if (_identityService.Error.ErrorCode == (int)ErrorCode.InvalidStudyID)
                        {
                            LoginErrorCode = ErrorCode.InvalidStudyID;
                        }
                        else if (_identityService.Error.ErrorCode == (int)ErrorCode.StudyUsersLimitReached)
                        {
                            LoginErrorCode = ErrorCode.StudyUsersLimitReached;
                        }
                        else if (_identityService.Error.ErrorCode == 124)
                        {
                            LoginErrorCode = ErrorCode.ParticipationEnded;
                        }
                    }
                }

                return isAuthenticated;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LoginHelper - SignIn()", ex.ToString(), EventLogSeverity.Error);
                // An exception thrown after authorisation still returns true, since
                // isAuthenticated was already set by then.
                return isAuthenticated;
            }
        }

        /// <summary>
        /// Copies the server account status into Settings, then loads the app settings, the init
        /// settings and the UI data, in that order.
        /// </summary>
        private static async Task SyncUserAccountStatus(string userName)
        {
            var accountStatus = await _userService.GetAccountStatus(userName);
            Settings.RegistrationCompleted = accountStatus.IsRegistered;
            Settings.UserVerified = accountStatus.IsAccountApproved;
            Settings.OnBoardingDone = accountStatus.IsOnBoardingCompleted;
            Settings.IsAppConsentDone = accountStatus.IsAppConsentDone;
            Settings.OnBoardingRemainingSteps = accountStatus.OnBoardingRemainingSteps;
            Settings.IsJalvoriaConsentDone = accountStatus.IsJalvoriaConsentDone;

            await AppSettingHelper.SetAppSettings();

            await AppSettingHelper.SetAppInitSettings();

            UIDataDefinition.InitializeUIData();
        }

        /// <summary>
        /// Resolves the identity service afresh, logs out through it and turns off the fake
        /// location setting.
        /// </summary>
        public static void Logout()
        {
            _identityService = ViewModelLocator.Resolve<IIdentityService>();
            _identityService.Logout();
            Settings.UseFakeLocation = false;
        }

        /// <summary>
        /// Drops the sub-account state so the primary user is active again, then requests the
        /// website access token; failures are logged rather than thrown.
        /// </summary>
        public static async Task SwitcBackToMainUser()
        {
            try
            {
                Settings.SubUsername = string.Empty;
                Settings.UserType = LoggedInUserType.Primary;
                Settings.IsContributorProfile = false;
                Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                Settings.SubAccountPermissionAddSubAccount = false;
                // UI data is rebuilt only after the user type is set back to Primary and the
                // contributor and sub-account flags are cleared.
                UIDataDefinition.InitializeUIData();
                Settings.IsUserSwitched = true;
                await Settings.GetWebsiteAccessToken();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("LoginHelper - SwitcBackToMainUser", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
