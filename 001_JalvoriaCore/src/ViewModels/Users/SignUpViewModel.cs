/*
 * Drives the sign-up form: it holds the email, password and consent fields as validatable values,
 * validates all three together, and on register asks the user service whether the email is already
 * known. A known email either puts an error on the email field or opens the already-registered
 * view, depending on whether that account is registered for this app. A new email gets a generated
 * username that the server reserves, and a filled-in User is passed to the verification view. The
 * navigation helpers share the IsBusy flag, and the consent value goes to the terms modal as
 * navigation data and is written back through Reload.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Validations;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Base;
using System.Windows.Input;

namespace Jalvoria.Core.ViewModels.Users
{
    public class SignUpViewModel : ViewModelBase
    {
        #region Private Fields

        private User _user { get; set; }
        private ValidatableObject<string> _password;
        private ValidatableObject<string> _email;
        private ValidatableObject<bool> _consentsAcceptedAll;
        private IUserService _userService;
        private bool _isValid;
        private string _userCountryId = string.Empty;
        /// <summary>
        /// Cached copy of the localized duplicate-email message, captured once at construction;
        /// LoadData reads it again when the culture changes.
        /// </summary>
        private string _emailAlreadyExists = AppResources.ErrorEmailAlreadyExists;
        /// <summary>
        /// Built once per instance, so each view model gets its own random GUID token in the query
        /// string; the getter never rebuilds it.
        /// </summary>
        private string _loaderPageUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?dc=true&token=" + Guid.NewGuid().ToString();
        private string _appName = string.Empty;

        #endregion

        #region Constructors

        public SignUpViewModel(IUserService userService)
        {
            _userService = userService;

            _password = new ValidatableObject<string>();
            _email = new ValidatableObject<string>();
            _consentsAcceptedAll = new ValidatableObject<bool>();

            //Get the acutal country it is from 
            var currentCountry = System.Globalization.RegionInfo.CurrentRegion.DisplayName;
            // The region's localized display name is the lookup key, so the id depends on
            // LocalData having an entry under that name for the device's region and display
            // language.
            UserCountryId = LocalData.GetCountryIdByName(currentCountry);

            // Rules must be attached before any Validate call, because Validate on each field
            // checks only what is in its Validations list.
            AddValidations();
            //get the app name from settings
            if (!string.IsNullOrEmpty(Settings.GlobalSettingsAppName))
                AppName = Settings.GlobalSettingsAppName;
            else
            {
                // Used when the stored setting is null or empty: a new GlobalSetting instance
                // supplies the name instead.
                GlobalSetting gs = new GlobalSetting();
                AppName = gs.AppName;
            }
            
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Overall form state for the view; RegisterUser sets it true at the start of each attempt
        /// and false when validation fails or the email belongs to an account not registered for
        /// this app.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                _isValid = value;
                RaisePropertyChanged(() => IsValid);
            }
        }

        /// <summary>
        /// Current Application Name
        /// </summary>
        public string AppName
        {
            get {return _appName;}
            set
            {
                _appName = value;
                RaisePropertyChanged(() => AppName);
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
        public ValidatableObject<string> Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        public ValidatableObject<bool> ConsentsAcceptedAll
        {
            get
            {
                return _consentsAcceptedAll;
            }
            set
            {
                _consentsAcceptedAll = value;
                RaisePropertyChanged(() => ConsentsAcceptedAll);
            }
        }

        public string UserCountryId
        {
            get {return _userCountryId;}
            set {_userCountryId = value;}
        }

        public string LoaderPageUrl
        {
            get {return _loaderPageUrl;}
        }
        #endregion

        #region Overrides
        public async override Task InitializeAsync(object navigationData)
        {
            
        }
        #endregion

        #region Commands

        /// <summary>
        /// Each read of these properties builds a new Command, so a binding keeps whichever
        /// instance it read; the commands hold no state of their own.
        /// </summary>
        public ICommand RegisterCommand => new Command(async () => await RegisterUser());
        public ICommand ValidatePasswordCommand => new Command(() => _password.Validate());
        public ICommand ValidateEmailCommand => new Command(() => _email.Validate());
        public ICommand ValidateAcceptedAllCommand => new Command(() => _consentsAcceptedAll.Validate());
        public ICommand NavigateToTermsCommand => new Command(async () => await NavigateToTerms());
        public ICommand NavigateToLoginViewCommand => new Command(async () => await NavigateToLoginView());

        #endregion

        #region Methods
        /// <summary>
        /// Pattern shared by the navigation helpers: IsBusy is raised for the call, any exception
        /// from the navigation service is discarded, and IsBusy is cleared afterward either way.
        /// </summary>
        private async Task NavigateToLoginView()
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<LoginViewModel>(true);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        private async Task NavigateToVerificationView(UserRegistrationData userInfo)
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<VerificationViewModel>(userInfo, true);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }
         
        private async Task NavigateToTerms()
        {
            IsBusy = true;
            try
            {
                // Passes the current consent bool as navigation data to the modal.
                await NavigationService.NavigateToModalAsync<TermsPoliciesConsentViewModel>(ConsentsAcceptedAll.Value);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        public async Task NavigateToAlreadyRegisteredView()
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<AlreadyRegisteredViewModel>(true);
            }
            catch (Exception)
            {

            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task NavigateToAppConsentView(UserRegistrationData userInfo)
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<AppConsentViewModel>(userInfo, true);
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }

        /// <summary>
        /// Registration of the User
        /// </summary>
        /// <returns></returns>
        private async Task RegisterUser()
        {
            // IsValid starts true on every attempt so an earlier failure does not stay shown; the
            // branches below set it false where needed.
            IsBusy = true;
            IsValid = true;
            try
            {
                if (Validate())
                {
                    //validate if the email is used
                    var checkEmail = await _userService.EmailExists(Email.Value);
                    // Failure of the existence check is reported through the service's HasError
                    // flag rather than the returned value; when it is set, only the generic alert
                    // is shown.
                    if (!_userService.HasError)
                    {
                        //Email already exist
                        if (checkEmail.Result)
                        {
                            // The email exists; this second check chooses between an
                            // already-exists error on the email field (not registered for this
                            // app) and navigating to the already-registered view.
                            var checkEmailAlreadyRegistered = await _userService.CheckUserRegisteredForApp(Email.Value);
                            if (!checkEmailAlreadyRegistered.Result)
                            {
                                // Adds the cached, localized message to the email field's errors.
                                _email.AddCustomError(_emailAlreadyExists);
                                IsValid = false;
                            }
                            else
                                await NavigateToAlreadyRegisteredView();
                        }
                        else
                        {
                            //email not exist
                            var username = await GetUsername(Email.Value.Trim());
                            // By this point GetUsername has already reserved the username on the
                            // server; if that check failed it threw, and the catch below handled
                            // it.
                            var registrationInfo = new UserRegistrationData();
                            registrationInfo.UserInfo = new User
                            {
                                Username = username,
                                Password = Password.Value.Trim(),
                                Email = Email.Value.Trim(),
                                CountryId = UserCountryId,
                                Gender = "M", 
                                Birthdate = DateTimeUtility.MinDate
                            };
                            // Marks the data as coming from sign-up rather than the login screen
                            // for the verification view.
                            registrationInfo.IsFromLoginScreen = false;

                            await NavigateToVerificationView(registrationInfo); //navigate to Verification screen
                        }
                    }
                    else
                        await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);

                }
                else IsValid = false;
            }
            catch (Exception ex)
            {
                // Any exception, including the one GetUsername throws when the username check
                // fails, is logged and shown as the generic alert; IsBusy is cleared after this
                // block.
                await EventLogHelper.LogEvent("SignupViewModel", ex.ToString(), EventLogSeverity.Error);
                await DialogService.ShowAlertAsync(AppResources.ErrorGeneric, AppResources.LabelOops, AppResources.LabelOk);
            }

            IsBusy = false;
        }

        public async override Task Reload(object param)
        {
            // param must be a boxed bool, or the cast throws InvalidCastException; Task.FromResult
            // completes at once, so the await adds no delay.
            ConsentsAcceptedAll.Value = await Task.FromResult((bool)param);
        }

        protected override void OnCultureChanged(CultureInfo culture)
        {
            // A culture change only refreshes the cached duplicate-email message.
            LoadData();
        }
        private void LoadData()
        {
            _emailAlreadyExists = AppResources.ErrorEmailAlreadyExists;
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
        }
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

        }
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);
        }

        private bool Validate()
        {
            // All three validations run before the results are combined, so every invalid field
            // gets its errors at once; a single && expression would stop at the first failure.
            var isEmailValid = _email.Validate();
            var isPasswordValid = _password.Validate();
            var isConsentsAcceptedAllValid = _consentsAcceptedAll.Validate();

            return isEmailValid && isPasswordValid && isConsentsAcceptedAllValid;
        }

        private void AddValidations()
        {
            // Messages are read from AppResources once here, in the culture active at
            // construction.
            _email.Validations.Add(new IsEmailValidRule<string> { ValidationMessage = AppResources.ErrorEmail });
            _password.Validations.Add(new IsPasswordValidRule<string> { ValidationMessage = AppResources.ErrorPassword });
            _consentsAcceptedAll.Validations.Add(new IsSelectedRule<bool> { ValidationMessage = AppResources.ErrorAcceptAllTermsAndPolicies });
        }


        /// <summary>
        /// Takes the part of the email before the first "@", lowercases it and passes it through
        /// GenericHelper.CleanInput, then asks the service to check and reserve it, appending a
        /// number from GetRandomNumber(1, 9) each time the name is taken. For example, a local part
        /// of Jane.Doe becomes "jane.doe" before cleaning; if taken it may grow to "jane.doe4",
        /// then "jane.doe47", until the service reports it free.
        /// </summary>
        private async Task<string> GetUsername(string email)
        {
            // Without an "@" there is no local part, and an empty string is returned without
            // contacting the service.
            if (!email.Contains("@")) return string.Empty;

            string username = email.Split('@')[0].Trim().ToLower();
            username = GenericHelper.CleanInput(username);

            var isValid = false;
            while (!isValid)
            {
                var valid = await _userService.CheckAndReserveUsername(username, email);
                if (!_userService.HasError)
                {
                    // A true Result means the name is already taken, so the loop runs again with a
                    // longer name.
                    if (valid.Result) // User exist
                    {
                        isValid = false;
                    }
                    else // User do not exist
                    {
                        isValid = true;
                    }
                }
                else
                    throw new InvalidOperationException("Username could not be checked.");

                // Each retry appends another number instead of replacing the last one, so the name
                // grows by one number per collision.
                if (!isValid)
                    // Add random number
                    username += GenericHelper.GetRandomNumber(1, 9).ToString();
            }

            return username;
        }
        #endregion
    }
}
