/*
 * Drives the sign-in screen: it holds the username and password fields with their not-empty rules,
 * signs the user in through LoginHelper and reports failures as errors on the username field.
 * InitializeAsync reacts to the navigation data. The logout marker clears local reminders and logs
 * out; a registration error is shown with the clashing username or email filled in. After a
 * successful sign-in it points the loader web view at a fresh URL and sends a set of notification
 * hub tags through MessagingCenter. SignInAsync returns early while IsClicked is set, and clears
 * IsBusy and IsClicked in its finally block.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Services.AppSettings;
using Jalvoria.Core.Services.Identity;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalvoria.Core.ViewModels.Users
{
    public class LoginViewModel : ViewModelBase
    {
        private ValidatableObject<string> _userName;
        private ValidatableObject<string> _password;
        private bool _isMock;
        private bool _isValid;
        private bool _isLogin;
        private bool _autoLogin;
        private bool _isUserRegistrationError;
        private IIdentityService _identityService;
        private IUserService _userService;
        private IAppSettingService _appSettingService;
        private string _userRegistrationErrorMessage = string.Empty;
        /// <summary>
        /// Base address of the loader page; InitializeAsync and a successful sign-in append a query
        /// string and a token to it.
        /// </summary>
        private string _loaderPageUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
        private string _loaderPageSource = string.Empty;
        private string _appName = string.Empty;

        public LoginViewModel(
            IIdentityService identityService, IUserService userService)
        {
            _identityService = identityService;
            _userService = userService;
            _userName = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            _autoLogin = false;
            // The mock setting is copied and the validation rules are attached before any field
            // can be validated.
            InvalidateMock();
            AddValidations();
            /*Retrieve the app name from global settings, if it is not available, retrieve it from the app consts*/
            if (!string.IsNullOrEmpty(Settings.GlobalSettingsAppName))
            {
                AppName = Settings.GlobalSettingsAppName;
            }
            else
            {
                GlobalSetting _globalSetting = new GlobalSetting();
                AppName = _globalSetting.AppName;
            }
        }

        public string AppName
        {
            get { return _appName; }
            set
            {
                _appName = value;
                RaisePropertyChanged(() => AppName);
            }
        }

        /// <summary>
        /// Read-only; LoaderPageSource is the value that changes.
        /// </summary>
        public string LoaderPageUrl
        {
            get { return _loaderPageUrl; }
        }
        public string LoaderPageSource
        {
            get { return _loaderPageSource; }
            set
            {
                _loaderPageSource = value;
                RaisePropertyChanged(() => LoaderPageSource);
            }
        }
        /// <summary>
        /// Set false in the constructor; its setter raises no change notification.
        /// </summary>
        public bool AutoLogin
        {
            get { return _autoLogin; }
            set
            {
                _autoLogin = value;
            }
        }
        public bool IsUserRegistrationError
        {
            get { return _isUserRegistrationError; }
            set
            {
                _isUserRegistrationError = value;
                RaisePropertyChanged(() => IsUserRegistrationError);
            }
        }
        public string UserRegistrationErrorMessage
        {
            get { return _userRegistrationErrorMessage; }
            set
            {
                _userRegistrationErrorMessage = value;
                RaisePropertyChanged(() => UserRegistrationErrorMessage);
            }
        }
        public ValidatableObject<string> UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged(() => UserName);
            }
        }

        public ValidatableObject<string> Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }
        public bool IsMock
        {
            get
            {
                return _isMock;
            }
            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }
        public bool IsValid
        {
            get
            {
                return _isValid;
            }
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public bool IsLogin
        {
            get
            {
                return _isLogin;
            }
            set
            {
                _isLogin = value;
                RaisePropertyChanged(() => IsLogin);
            }
        }

        public ICommand NavigateToSignUpViewCommand => new Command(async () => await NavigateSignUp());
        public ICommand NavigateForgottenPasswordCommand => new Command(async () => await NavigateForgottenPassword());
        public ICommand SignInCommand => new Command(async () => await SignInAsync());
        public ICommand SignInDuringRegistrationCommand => new Command(async () => await SignInAsync(true));
        public ICommand ValidateUserNameCommand => new Command(() => ValidateUserName());

        public ICommand ValidatePasswordCommand => new Command(() => ValidatePassword());
        public object GoogleAnalyticsHelper { get; private set; }

        public override async Task InitializeAsync(object navigationData)
        {
            // The logout marker string clears the local reminders and the session before the page
            // shows.
            if (navigationData is string && (string)navigationData == Consts.Logout)
            {
                await LocalReminder.DeleteAll();/*Delete all the local reminders on logout*/
                LoginHelper.Logout();
            }
            /*Read the username and password from the user registration error if UserRegistrationError instance is passed as navigation data*/
            if (navigationData is UserRegistrationError)
            {
                UserRegistrationError _userRegError = (UserRegistrationError)navigationData;
                IsUserRegistrationError = true;
                // Only the username-taken and email-taken codes set a message and fill in a field;
                // any other code sets the error flag and leaves the message unchanged.
                if (_userRegError.Error.ErrorCode == (int)ErrorCode.UsernameAlreadyExist)
                {
                    UserRegistrationErrorMessage = AppResources.ErrorUsernameAlreadyRegistered;
                    // Fills the username field with the username that registration rejected.
                    UserName.Value = _userRegError.Username;
                }
                else if (_userRegError.Error.ErrorCode == (int)ErrorCode.EmailAlreadyExist)
                {
                    UserRegistrationErrorMessage = AppResources.ErrorEmailAlreadyRegistered;
                    UserName.Value = _userRegError.Email;
                }
            }
            // A new Guid on each call makes every URL distinct; dc=true appears only in this form,
            // not in the URL set after sign-in.
            LoaderPageSource = _loaderPageUrl + "?dc=true&token=" + Guid.NewGuid().ToString();
        }

        public async Task SignInAsync(bool isSignInDuringRegistration = false)
        {
            try
            {/*Do not execute the login function if it is executing*/
                // Returns at once when IsClicked is already set; the finally block below still
                // runs for this call.
                if (IsClicked)
                {
                    return;
                }
                Jalvoria.Core.Helpers.GoogleAnalyticsHelper _googelAnalyticsHelper = new Jalvoria.Core.Helpers.GoogleAnalyticsHelper();
                IsBusy = true;
                IsClicked = true;
                // Set true first so an earlier failure no longer shows; it is set false again on
                // any failure.
                IsValid = true;
                bool isValid = Validate();
                // The null-conditional keeps a null username null instead of throwing.
                var username = _userName.Value?.Trim();
                if (isValid)
                {
                    // Both values are trimmed before sending; the third and fourth arguments are
                    // fixed as an empty string and false.
                    bool signInResponse = await LoginHelper.SignIn(username, _password.Value.Trim(), string.Empty, false, isSignInDuringRegistration);
                    if (signInResponse)
                    {
                        LoaderPageSource = _loaderPageUrl + "?token=" + Guid.NewGuid().ToString();

                        //Send notification hub tags
                        GlobalSetting _globalSetting = new GlobalSetting();
                        // Each tag is lower-cased with spaces turned into underscores. Example:
                        // the username "Team Lead" becomes "team_lead" and a client id "AB 1"
                        // becomes "clientid_ab_1". The platform tag is the enum member name of
                        // ClientRuntimePlatform.
                        string[] tags =
                        {
                            "all",
                            "userloggedin",
                            username.ToLower().Replace(" ", "_"),
                            ((AppPlatformTypes)_globalSetting.ClientRuntimePlatform).ToString().ToLower().Replace(" ", "_"),
                            "clientid_" + _globalSetting.ClientId.ToLower().Replace(" ", "_"),
                            "appid_" + _globalSetting.AppId.ToLower().Replace(" ", "_"),
                            "appname_" + _globalSetting.AppName.ToLower().Replace(" ", "_")
                        };
                        // Published with this view model as sender and
                        // Consts.NotificationHubMessage as the message name; subscribers receive
                        // the tag array.
                        MessagingCenter.Send(this, Consts.NotificationHubMessage, tags);
                    }
                    else
                    {
                        IsValid = false;
                        // LoginErrorCode is read after the failed call. Locked-out and
                        // unknown-user codes get their own messages, and every other code gets the
                        // combined username-and-password message.
                        if (LoginHelper.LoginErrorCode == ErrorCode.UserLockedOut)
                        {
                            _userName.AddCustomError(AppResources.ErrorAccountLockedOut);
                        }
                        else if (LoginHelper.LoginErrorCode == ErrorCode.UsernameNotFound)
                        {
                            _userName.AddCustomError(AppResources.ErrorInvalidUserName);
                        }
                        else
                        {
                            _userName.AddCustomError(AppResources.ErrorInvalidUnserNameAndPassword);
                        }
                    }
                }
                else
                {
                    IsValid = false;
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown; the finally block still clears both
                // flags.
                await EventLogHelper.LogEvent("LoginViewModel", exception.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// Signs out through the identity service and turns off the fake-location setting.
        /// </summary>
        private void Logout()
        {
            _identityService.Logout();
            Settings.UseFakeLocation = false;
        }

        private async Task NavigateForgottenPassword()
        {
            IsBusy = true;
            // The value true is passed as navigation data to the target view model.
            await NavigationService.NavigateToAsync<PasswordRecoveryViewModel>(true);
            IsBusy = false;
        }
        private async Task NavigateSignUp()
        {
            IsBusy = true;
            await NavigationService.NavigateToAsync<SignUpViewModel>(true);
            IsBusy = false;
        }

        /// <summary>
        /// Both checks run before the results are combined, so each field shows its own errors even
        /// when the first check fails.
        /// </summary>
        private bool Validate()
        {
            bool isValidUser = ValidateUserName();
            bool isValidPassword = ValidatePassword();
            return isValidUser && isValidPassword;
        }

        private bool ValidateUserName()
        {
            return _userName.Validate();
        }

        private bool ValidatePassword()
        {
            return _password.Validate();
        }

        /// <summary>
        /// Each field gets one rule that rejects null or empty values with its own message.
        /// </summary>
        private void AddValidations()
        {
            _userName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppResources.ErrorUserNameOrEmailRequired });
            _password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppResources.ErrorPasswordRequired });
        }
        /// <summary>
        /// Copies Settings.UseMocks into IsMock, which raises a change notification.
        /// </summary>
        public void InvalidateMock()
        {
            IsMock = Settings.UseMocks;
        }
    }
}
