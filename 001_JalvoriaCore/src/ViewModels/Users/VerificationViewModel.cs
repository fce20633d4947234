/*
 * Finishes sign-up for a new user on the screen where they enter the e-mailed code.
 * InitializeAsync takes the UserRegistrationData passed in by navigation, chooses the prompt text
 * and sends the registration to the user service straight away, so the account exists before any
 * code is typed. VerifyCode checks the entered code locally and then with the service. On success
 * it marks the user verified and signs in through a LoginViewModel built on the spot from the
 * stored credentials. If the e-mail or username is already taken, the user goes to the login
 * screen with those details, and resending the code reuses the same username.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Identity;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class VerificationViewModel : ViewModelBase
    {
        /// <summary>
        /// Entry field for the code. Its only local rule, added by AddValidations, rejects null or
        /// empty text, and VerifyCode adds a server-side message to it when the service reports an
        /// invalid code.
        /// </summary>
        private ValidatableObject<string> _verificationCode;
        private IUserService _userService;
        private bool _isValid;
        private string _mainText;
        private UserRegistrationData _userRegInfo;

        /// <summary>
        /// Message attached to the code field when the service answers with the
        /// InvalidVerificationCode error code.
        /// </summary>
        private string _invalidVerificationCode = AppResources.ErrorInvalidVerificationCode;

        private bool _isButtonEnabled = true;
        private string _appName = string.Empty;

        #region properties
        public string AppName
        {
            get { return _appName; }
            set { _appName = value; RaisePropertyChanged(() => AppName); }
        }

        public bool IsButtonEnabled
        {
            get { return _isButtonEnabled; }
            set { _isButtonEnabled = value; RaisePropertyChanged(() => IsButtonEnabled); }
        }

        public string MainText
        {
            set { _mainText = value; RaisePropertyChanged(() => MainText); }
            get { return _mainText; }
        }

        /// <summary>
        /// Set to true at the start of each verify or register attempt. It becomes false when the
        /// local check fails, or when registration returns an error code other than the handled
        /// ones.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; RaisePropertyChanged(() => IsValid); }
        }

        public ValidatableObject<string> VerificationCode
        {
            get { return _verificationCode; }
            set { _verificationCode = value; RaisePropertyChanged(() => VerificationCode); }
        }

        /// <summary>
        /// Holds the navigation data for the whole screen, and the verify and resend actions read
        /// the username and password from it. The setter raises no change notification.
        /// </summary>
        public UserRegistrationData UserRegInfo
        {
            get { return _userRegInfo; }
            set { _userRegInfo = value; }
        }
        #endregion

        public VerificationViewModel(IUserService userService)
        {
            _userService = userService;
            _verificationCode = new ValidatableObject<string>();
            AddValidations();
            // A non-empty app name from settings is used first; a null or empty stored value falls
            // back to the AppName of a new GlobalSetting.
            if (!string.IsNullOrEmpty(Settings.GlobalSettingsAppName))
            {
                AppName = Settings.GlobalSettingsAppName;
            }
            else
            {
                var temp = new GlobalSetting();
                AppName = temp.AppName;
            }
        }

        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            // Any other kind of navigation data skips the text setup and registration, which
            // leaves UserRegInfo null.
            if (navigationData is UserRegistrationData)
            {
                UserRegInfo = (UserRegistrationData)navigationData;

                // Coming from the login screen, the message does not include the e-mail. Otherwise
                // UserInfo.Email is formatted into the message's placeholder.
                if (UserRegInfo.IsFromLoginScreen)
                {
                    MainText = AppResources.VerificationViewStringTokenMsg2;
                }
                else
                {
                    MainText = string.Format(AppResources.VerificationViewStringTokenMsg, UserRegInfo.UserInfo.Email);
                }

                // Registration runs here, on arrival, so the code the user later enters belongs to
                // the account this call creates.
                await RegisterUser(UserRegInfo);
            }

            await base.InitializeAsync(navigationData);
        }

        #region commands
        /// <summary>
        /// Each read of these properties builds a new Command instance.
        /// </summary>
        public ICommand VerifyCodeCommand => new Command(async () => await VerifyCode());
        public ICommand ResendVerificationCodeCommand => new Command(async () => await ResendVerificationCode());
        public ICommand NavigateToRegisterCommand => new Command(async () => await NavigateToSignUpView());
        public ICommand ValidateVerificationCodeCommand => new Command(() => ValidateVerificationCode());
        #endregion

        #region methods
        private async System.Threading.Tasks.Task NavigateToSignUpView()
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<SignUpViewModel>(true);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        private async System.Threading.Tasks.Task ResendVerificationCode()
        {
            //prevent for double clicking
            if (IsClicked)
                return;

            IsBusy = true;
            IsClicked = true;

            // IsClicked is cleared in finally, so after a failed resend the user can try again.
            // Any exception is logged and the user sees a generic alert.
            try
            {
                await _userService.ResendVerificationCode(UserRegInfo.UserInfo.Username);
                await DialogService.ShowAlertAsync(AppResources.AlertVerificationCodeEmailMsg, AppResources.LabelConfirmation, AppResources.LabelOk);
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("VerificationViewModel", ex.ToString(), EventLogSeverity.Error);
                await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        private async System.Threading.Tasks.Task VerifyCode()
        {
            IsBusy = true;
            IsValid = true;

            // Only a null or empty code fails here; any other text is sent to the service for the
            // real check.
            if (Validate())
            {
                try
                {
                    await _userService.VerifyCode(UserRegInfo.UserInfo.Username, VerificationCode.Value);
                    
                    // Error codes other than InvalidVerificationCode leave the field without a
                    // message.
                    if (_userService.HasError)
                    {
                        if (_userService.Error.ErrorCode == (int)ErrorCode.InvalidVerificationCode)
                        {
                            _verificationCode.AddCustomError(_invalidVerificationCode);
                        }
                    }
                    else
                    {
                        //save verify code 
                        Settings.UserVerified = true;
                        //continue with login
                        var loginModel = new LoginViewModel(ViewModelLocator.Resolve<IIdentityService>(), _userService);
                        // The LoginViewModel is created directly, not navigated to. It gets
                        // AutoLogin and the username and password from the registration data.
                        loginModel.AutoLogin = true;
                        loginModel.UserName.Value = UserRegInfo.UserInfo.Username;
                        loginModel.Password.Value = UserRegInfo.UserInfo.Password;

                        // The sign-in-during-registration command runs only if it reports it can
                        // execute with a null parameter.
                        if (loginModel.SignInDuringRegistrationCommand.CanExecute(null))
                            loginModel.SignInDuringRegistrationCommand?.Execute(null);
                    }
                }
                catch (Exception ex)
                {
                    await EventLogHelper.LogEvent("VerificationViewModel", ex.ToString(), EventLogSeverity.Error);
                    await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);
                }
            }
            else
                IsValid = false;

            // Reached on every path, including a caught exception, so the busy flag is cleared at
            // the end.
            IsBusy = false;
        }

        /// <summary>
        /// Copies country, gender, birth date, username, password, e-mail and app consents into a
        /// new User and sends it to the service. The outcome is read afterwards from HasError and
        /// Error, not from a return value.
        /// </summary>
        private async System.Threading.Tasks.Task RegisterUser(UserRegistrationData userRegData)
        {
            IsBusy = true;
            IsValid = true;

            try
            {
                var item = new User();
                item.CountryId = userRegData.UserInfo.CountryId;
                item.Gender = userRegData.UserInfo.Gender;
                item.Birthdate = userRegData.UserInfo.Birthdate;
                item.Username = userRegData.UserInfo.Username;
                item.Password = userRegData.UserInfo.Password;
                item.Email = userRegData.UserInfo.Email;
                item.UserAppConsents = userRegData.UserConsents;
                                
                await _userService.RegisterUser(item);

                if (_userService.HasError)
                {                    
                    var model = new UserRegistrationError();
                    model.Error = _userService.Error;

                    #region If Email or Username exists in the repository
                    // When the e-mail or username is taken, the conflicting value and the service
                    // error go on a UserRegistrationError, and the user is sent to the login
                    // screen with it.
                    if (_userService.Error.ErrorCode == (int)ErrorCode.EmailAlreadyExist)
                    {
                        model.Email = userRegData.UserInfo.Email;                        
                        await NavigateToLoginView(model);                        
                    }
                    else if (_userService.Error.ErrorCode == (int)ErrorCode.UsernameAlreadyExist)
                    {
                        model.Username = userRegData.UserInfo.Username; 
                        await NavigateToLoginView(model);
                    }
                    else if (_userService.Error.ErrorCode == (int)ErrorCode.InvalidAppSettingsExist
                        || _userService.Error.ErrorCode == (int)ErrorCode.ServerFallToConnectAppinDB)
                    {
                        // For these two error codes nothing is done, and IsValid stays true.
                        ;
                    }
                    else
                        IsValid = false;
                    #endregion
                }
                else
                {
                    #region If registration all good
                    //save registration data
                    Settings.RegistrationCompleted = true;
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // An unexpected failure is logged under this view model's name and the user sees a
                // generic alert. IsBusy is still reset below.
                await EventLogHelper.LogEvent("VerificationViewModel", ex.ToString(), EventLogSeverity.Error);
                await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Passes the registration error as navigation data so the login screen receives the taken
        /// e-mail or username.
        /// </summary>
        private async System.Threading.Tasks.Task NavigateToLoginView(UserRegistrationError userError)
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<LoginViewModel>(userError);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        /// <summary>
        /// Both Validate and the ValidateVerificationCode command return the result of the code
        /// field's own rule check.
        /// </summary>
        private bool Validate()
        {
            return ValidateVerificationCode();
        }

        private bool ValidateVerificationCode()
        {
            return _verificationCode.Validate();
        }

        private void AddValidations()
        {
            _verificationCode.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppResources.ErrorVerificationCodeRequired });
        }
        #endregion
    }
}
