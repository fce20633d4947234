/*
 * Drives a two-stage password reset screen. In the first stage the user enters a username or
 * email, and SendVerificationCodeAsync asks IUserService to send a recovery code. On success,
 * IsStep1 and IsStep2 flip to show the second stage with a masked address taken from the service
 * reply. In the second stage, ChangePasswordAsync checks the code, new password and confirmation,
 * submits a ChangePasswordRequest and, if it succeeds, shows an alert and returns to login. Each
 * field is a ValidatableObject whose rules are added once in the constructor. Service failures are
 * reported as custom errors on those same fields.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Models.Generic;

namespace Jalvoria.Core.ViewModels.Users
{
    public class PasswordRecoveryViewModel : ViewModelBase
    {
        #region Declarations

        #region Services

        /// <summary>
        /// After each call, the result is checked through the service's HasError flag and Error
        /// object.
        /// </summary>
        private IUserService _userService;

        #endregion Services

        #region Fields

        #region Private

        /// <summary>
        /// Each input is wrapped so its rules and error messages travel with its value. The view
        /// binds to these objects directly.
        /// </summary>
        private ValidatableObject<string> _usernameOrEmail;
        private ValidatableObject<string> _passwordRecoveryCode;
        private ValidatableObject<string> _password;
        private ValidatableObject<string> _confirmPassword;

        /// <summary>
        /// Set in pairs everywhere in this class, so exactly one stage is active at a time.
        /// </summary>
        private bool _isStep1;
        private bool _isStep2;

        private string _step2MainText;

        private bool _isMock;
        /// <summary>
        /// Reset to true at the start of each submit and set to false when the service reports an
        /// error.
        /// </summary>
        private bool _isValid;
        private bool _isLogin;

        private string _appName = string.Empty;

        #endregion Private

        #region Public

        public string AppName
        {
            get => _appName;
            set
            {
                _appName = value;
                RaisePropertyChanged(() => AppName);
            }
        }
        public ValidatableObject<string> UsernameOrEmail
        {
            get
            {
                return _usernameOrEmail;
            }
            set
            {
                _usernameOrEmail = value;
                RaisePropertyChanged(() => UsernameOrEmail);
            }
        }

        public ValidatableObject<string> PasswordRecoveryCode
        {
            get
            {
                return _passwordRecoveryCode;
            }
            set
            {
                _passwordRecoveryCode = value;
                RaisePropertyChanged(() => PasswordRecoveryCode);
            }
        }

        public ValidatableObject<string> Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public ValidatableObject<string> ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }
            set
            {
                _confirmPassword = value;
                RaisePropertyChanged(() => ConfirmPassword);
            }
        }

        public bool IsStep1
        {
            get => _isStep1;
            set
            {
                _isStep1 = value;
                RaisePropertyChanged(() => IsStep1);
            }
        }

        public bool IsStep2
        {
            get => _isStep2;
            set
            {
                _isStep2 = value;
                RaisePropertyChanged(() => IsStep2);
            }
        }

        public string Step2MainText
        {
            get => _step2MainText;
            set
            {
                _step2MainText = value;
                RaisePropertyChanged(() => Step2MainText);
            }
        }

        public bool IsMock
        {
            get => _isMock;
            set
            {
                _isMock = value;
                RaisePropertyChanged(() => IsMock);
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        public bool IsLogin
        {
            get => _isLogin;
            set
            {
                _isLogin = value;
                RaisePropertyChanged(() => IsLogin);
            }
        }

        #endregion Public

        #endregion Fields

        #endregion Declarations

        #region Constructors

        /// <summary>
        /// The field objects are created before AddValidations attaches rules to them. Backing
        /// fields are assigned directly here, so no change notifications fire during construction.
        /// </summary>
        public PasswordRecoveryViewModel(IUserService userService)
        {
            _userService = userService;

            _usernameOrEmail = new ValidatableObject<string>();
            _passwordRecoveryCode = new ValidatableObject<string>();
            _password = new ValidatableObject<string>();
            _confirmPassword = new ValidatableObject<string>();

            _isStep1 = true;
            _isStep2 = false;

            InvalidateMock();
            AddValidations();

            // A non-empty app name from Settings wins; otherwise the default from a new
            // GlobalSetting is used.
            if (!string.IsNullOrEmpty(Settings.GlobalSettingsAppName))
            {
                this.AppName = Settings.GlobalSettingsAppName;
            }

            else
            {
                GlobalSetting global = new GlobalSetting();

                this.AppName = global.AppName; 
            }
        }

        #endregion Constructors

        #region Properties
       
        #endregion Properties

        #region Commands

        /// <summary>
        /// Only forwards to the base class; this screen takes nothing from navigationData.
        /// </summary>
        public override Task InitializeAsync(object navigationData)
        {
            return base.InitializeAsync(navigationData);
        }

        #region Navigate

        /// <summary>
        /// Each read builds a new Command. Because the async lambda is awaited inside the command,
        /// Execute returns before the work finishes.
        /// </summary>
        public ICommand NavigateToSignUpViewCommand => new Command(async () => await NavigateSignUp());

        public ICommand NavigateToLoginViewCommand => new Command(async () => await NavigateToLoginView());

        public ICommand NavigateToStep1Command => new Command(() => NavigateToStep1());

        #endregion Navigate

        #region Send

        public ICommand SendCommand => new Command(async () => await SendVerificationCodeAsync());

        #endregion Send

        #region Change Password

        public ICommand ChangePasswordCommand => new Command(async () => await ChangePasswordAsync());

        #endregion Change Password

        #region Validate

        /// <summary>
        /// These let the view validate a single field on its own, for example when focus leaves it,
        /// using the same checks the submit methods run.
        /// </summary>
        public ICommand ValidateUsernameOrEmailCommand => new Command(() => ValidateUsernameOrEmail());

        public ICommand ValidatePasswordRecoveryCodeCommand => new Command(() => ValidatePasswordRecoveryCode());

        public ICommand ValidatePasswordCommand => new Command(() => ValidatePassword());

        public ICommand ValidateConfirmPasswordCommand => new Command(() => ValidateConfirmPassword());

        #endregion Validate
        #endregion Commands

        #region Async Tasks

        /// <summary>
        /// IsBusy stays true for the whole method, including when validation fails and no request
        /// is sent.
        /// </summary>
        private async Task SendVerificationCodeAsync()
        {
            IsBusy = true;

            this.IsValid = true;

            if (ValidateUsernameOrEmail())
            {
                // The value is trimmed before sending, and it is known to be non-empty because its
                // presence rule passed just above.
                SuccessStatus successStatus = await _userService.SendForgottenPasswordVerificationCode(this._usernameOrEmail.Value.Trim());

                if (!_userService.HasError)
                {
                    this.IsStep1 = false;
                    this.IsStep2 = true;
                    // The reply's Success.Message is passed through HideEmailAddress to form the
                    // masked address shown in the step 2 text.
                    this.Step2MainText = string.Format(AppResources.PasswordRecoveryViewStringStep2MainText, GenericHelper.HideEmailAddress(successStatus.Success.Message));
                }
                else
                {
                    // Whatever the error code, any service error is shown on the input field as an
                    // invalid username.
                    this.IsValid = false;
                    this._usernameOrEmail.AddCustomError(AppResources.ErrorInvalidUserName);
                }
            }

            IsBusy = false;
        }

        private async Task ChangePasswordAsync()
        {
            IsBusy = true;

            this.IsValid = true;

            // No request is built unless the code, password and confirmation all pass, including
            // the match check inside Validate.
            if (Validate())
            {
                // The username comes from the step 1 field, which still holds its value during
                // step 2; only NavigateToStep1 clears it.
                ChangePasswordRequest changePasswordRequest = new ChangePasswordRequest();
                changePasswordRequest.Username = this.UsernameOrEmail.Value.Trim();
                changePasswordRequest.Password = this.Password.Value.Trim();
                changePasswordRequest.RecoveryCode = this.PasswordRecoveryCode.Value.Trim();

                await _userService.ChangePassword(changePasswordRequest);

                if (!_userService.HasError)
                {
                    // The alert is awaited, so navigation to login happens only after the user
                    // dismisses it.
                    await Application.Current.MainPage.DisplayAlert(AppResources.StringSuccess, AppResources.AlertPasswordChanged, AppResources.ButtonLogin);

                    await NavigateToLoginView();
                }
                else
                {
                    this.IsValid = false;

                    // Error codes map to fields as follows. UserNotFound and ChangePasswordFailed
                    // are shown on the password field, and an invalid recovery code on the code
                    // field. Any other code sets IsValid to false but adds no field message.
                    if (_userService.Error.ErrorCode == (int)ErrorCode.UserNotFound)
                    {
                        this._password.AddCustomError(AppResources.ErrorInvalidUserName);
                    }
                    else if (_userService.Error.ErrorCode == (int)ErrorCode.InvalidPassworRecoveryCode)
                    {
                        this._passwordRecoveryCode.AddCustomError(AppResources.ErrorInvalidPasswordRecoveryCode);
                    }
                    else if (_userService.Error.ErrorCode == (int)ErrorCode.ChangePasswordFailed)
                    {
                        this._password.AddCustomError(AppResources.ErrorChangePasswordFailed);
                    }
                }
            }

            IsBusy = false;
        }

        private async Task NavigateToLoginView()
        {
            IsBusy = true;

            await base.NavigationService.NavigateToAsync<LoginViewModel>(true);

            IsBusy = false;
        }

        /// <summary>
        /// Empties all four inputs so a fresh attempt starts blank, then shows stage 1 again.
        /// </summary>
        private void NavigateToStep1()
        {
            this.UsernameOrEmail.Value = string.Empty;
            this.PasswordRecoveryCode.Value = string.Empty;
            this.Password.Value = string.Empty;
            this.ConfirmPassword.Value = string.Empty;

            this.IsStep1 = true;
            this.IsStep2 = false;
        }

        private async Task NavigateSignUp()
        {
            IsBusy = true;

            await base.NavigationService.NavigateToAsync<SignUpViewModel>(true);

            IsBusy = false;
        }
        #endregion Async Tasks

        #region Methods

        /// <summary>
        /// All three validations run into locals first, so every field shows its own errors in one
        /// pass instead of stopping at the first failure. The match check runs only when both
        /// passwords passed their own rules. If they then differ, the password field gets the
        /// mismatch error and the method returns false. The comparison uses the untrimmed values,
        /// while ChangePasswordAsync trims the password before sending it.
        /// </summary>
        private bool Validate()
        {
            bool isValidPasswordRecoveryCode = ValidatePasswordRecoveryCode();
            bool isValidPassword = ValidatePassword();
            bool isValidConfirmPassword = ValidateConfirmPassword();

            if (isValidPassword && isValidConfirmPassword)
            {
                if (_password.Value != _confirmPassword.Value)
                {
                    isValidPassword = false;

                    _password.AddCustomError(AppResources.ErrorPasswordConfirmPasswordMatch);
                }
            }

            return (isValidPasswordRecoveryCode && isValidPassword && isValidConfirmPassword);
        }

        /// <summary>
        /// Returns the outcome of the field's own rule list. The same method serves both the
        /// per-field command and the submit paths.
        /// </summary>
        private bool ValidateUsernameOrEmail()
        {
            return _usernameOrEmail.Validate();
        }

        private bool ValidatePasswordRecoveryCode()
        {
            return _passwordRecoveryCode.Validate();
        }

        private bool ValidatePassword()
        {
            return _password.Validate();
        }

        private bool ValidateConfirmPassword()
        {
            return _confirmPassword.Validate();
        }

        /// <summary>
        /// The confirmation only checks presence here; its match with the password is checked in
        /// Validate. The password carries both a presence rule and IsPasswordValidRule. The
        /// username and the code each need only to be non-empty.
        /// </summary>
        private void AddValidations()
        {
            _usernameOrEmail.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = AppResources.ErrorUserNameOrEmailRequired
            });

            _passwordRecoveryCode.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = AppResources.ErrorPasswordRecoveryCodeRequired
            });

            _password.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = AppResources.ErrorPasswordRequired
            });

            _password.Validations.Add(new IsPasswordValidRule<string>
            {
                ValidationMessage = AppResources.ErrorPassword
            });

            _confirmPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = AppResources.ErrorConfirmPasswordRequired
            });
        }

        /// <summary>
        /// Copies Settings.UseMocks into IsMock. The constructor calls it once, and because it is
        /// public it can be run again to pick up a later change.
        /// </summary>
        public void InvalidateMock()
        {
            this.IsMock = Settings.UseMocks;
        }       
        #endregion Methods
    }
}
