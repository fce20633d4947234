/*
 * Shows the per-app consent items for the user to accept, either during sign-up or after login,
 * and records the choices. InitializeAsync picks the flow from the type of the navigation data,
 * stores the source list and fills AppConsentList through LoadData and CreateAppConsentList. A
 * culture change rebuilds the list from that same stored source. NavigateToNextCommand runs
 * NavigateToNext, which stops until every required item is ticked and then turns each item into a
 * UserAppConsent. On login, or in the study app, the consents are saved at once and navigation
 * restarts; on sign-up they travel in the registration data to the verification step.
 */
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalvoria.Core.ViewModels.Users
{
    public class AppConsentViewModel : ViewModelBase
    {
        private IUserService _userService;
        private ObservableRangeCollection<AppConsent> _appConsentList;
        private bool _isConsentOnLogin;
        /// <summary>
        /// Starts true so no validation error shows before the first attempt; CreateAppConsentList
        /// and NavigateToNext overwrite it.
        /// </summary>
        private bool _isConsentValid = true;
        private UserRegistrationData _userRegInfo;
        /// <summary>
        /// Kept so OnCultureChanged can rebuild the list in the login flow, where InitializeAsync
        /// does not set UserRegInfo.
        /// </summary>
        private List<AppConsent> _loginConsentList;
        private string _appName = string.Empty;
        /// <summary>
        /// Prefix put before the title of each required item, built from the resource text when the
        /// instance is created.
        /// </summary>
        private string _requiredText = "(" + AppResources.StringRequired + ") ";

        public ObservableRangeCollection<AppConsent> AppConsentList
        {
            get { return _appConsentList; }
            set
            {
                _appConsentList = value;
                RaisePropertyChanged(() => AppConsentList);
            }
        }

        /// <summary>
        /// Chooses the branch NavigateToNext takes: true saves the consents at once, false passes
        /// them on with the sign-up data. Its setter raises no change notification.
        /// </summary>
        public bool IsConsentOnLogin
        {
            get { return _isConsentOnLogin; }
            set { _isConsentOnLogin = value; }
        }
        public bool IsConsentValid
        {
            get { return _isConsentValid; }
            set
            {
                _isConsentValid = value;
                RaisePropertyChanged(() => IsConsentValid);
            }
        }

        public UserRegistrationData UserRegInfo
        {
            get { return _userRegInfo; }
            set { _userRegInfo = value; }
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

        public AppConsentViewModel(IUserService userService)
        {
            _userService = userService;
        }
        /// <summary>
        /// A new Command is created each time this property is read; each one runs NavigateToNext.
        /// </summary>
        public ICommand NavigateToNextCommand => new Command(async () => await NavigateToNext());

        /// <summary>
        /// IsBusy is set around the loading; navigation data of any other type leaves
        /// AppConsentList as it was.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;/*If the navigation data is of the type UserRegistrationData then the consents are loaded on sign up*/
            if (navigationData is UserRegistrationData)
            {
                IsConsentOnLogin = false;
                UserRegInfo = (UserRegistrationData)navigationData;
                await LoadData(UserRegInfo.AppConsentList);
            }
            /*If the navigation data is of the type List<AppConsent> then the consents are loaded on login*/
            if (navigationData is List<AppConsent>)
            {
                IsConsentOnLogin = true;
                var consentList = (List<AppConsent>)navigationData;
                _loginConsentList = consentList;
                await LoadData(consentList);
            }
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
            // Reset after LoadData, which sets it false whenever a required item exists, so the
            // page opens without an error shown.
            IsConsentValid = true;
            IsBusy = false;
            await base.InitializeAsync(navigationData);

        }
        /// <summary>
        /// Reloads from the stored source list so the titles are rebuilt after a language switch;
        /// CreateAppConsentList carries the ticked state over by Id, so the user's choices survive.
        /// Being async void, it is not awaited by its caller.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            await LoadData(UserRegInfo != null ? UserRegInfo.AppConsentList : _loginConsentList);
            IsBusy = false;
        }

        /// <summary>
        /// IsBusy is cleared even when navigation throws, because any exception is caught and
        /// discarded.
        /// </summary>
        private async Task NavigateToLoginView()
        {
            IsBusy = true;
            try
            {
                await NavigationService.NavigateToAsync<LoginViewModel>();
            }
            catch (Exception)
            {
            }
            IsBusy = false;
        }
        private async Task NavigateToNext()
        {
            try
            {
                // Stores the result so the view can show the error; on failure it returns before
                // IsBusy is set, so nothing needs clearing.
                IsConsentValid = ValidateConsent();
                if (!IsConsentValid)
                {
                    return;
                }
                IsBusy = true;
                var userConsentList = new List<UserAppConsent>();
                foreach (var consent in AppConsentList)
                {
                    UserAppConsent userConsent = new UserAppConsent();
                    userConsent.AppConsentId = consent.Id;
                    // Each record is stamped with the local device time at the moment of
                    // submission.
                    userConsent.RecordDate = DateTime.Now;
                    userConsent.ConsentTitle = consent.Title;
                    userConsent.ConsentDescription = consent.Description;
                    userConsent.ConsentValue = consent.ConsentValue;
                    userConsentList.Add(userConsent);
                }
                // In the study app this branch is taken even in the sign-up flow.
                if (IsConsentOnLogin || GlobalSetting.Instance.AppIdentifier == AppIdentifiers.StudyApp)/*Store the consent on login and navigate to the next screen which is based on the login based on the user role*/
                {
                    await _userService.SaveUserAppConsent(userConsentList);
                    // Set only after the save returns; if SaveUserAppConsent throws, the flag is
                    // not changed and the catch logs the exception.
                    Settings.IsAppConsentDone = true;
                    await _userService.SyncLoginWithUserAppPlatform(new UserAppPlatform());
                    // Restarts navigation instead of pushing a specific page.
                    await NavigationService.InitializeAsync();
                }
                else/*On sign up, navigate to the next step of the sign up process and on completion, store the consents with the other user details*/
                {
                    // The consents are not saved here; they are only attached to the registration
                    // data passed to the verification step.
                    UserRegInfo.UserConsents = userConsentList;
                    await NavigationService.NavigateToAsync<VerificationViewModel>(UserRegInfo);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AppConsentViewModel - NavigateToNext", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Returns false at the first required item left unticked; optional items never fail it and
        /// an empty list passes. Example: items {required, ticked} and {required, unticked} give
        /// false.
        /// </summary>
        private bool ValidateConsent()
        {
            bool isValid = true;
            foreach (var appConsent in AppConsentList)
            {
                if (appConsent.IsRequired && !appConsent.ConsentValue)
                {
                    isValid = false;
                    break;
                }
            }
            return isValid;
        }
        /// <summary>
        /// A null list leaves the current AppConsentList in place and is only logged; exceptions
        /// thrown while building are logged and not rethrown.
        /// </summary>
        private async Task LoadData(List<AppConsent> appConsentList)
        {
            try
            {
                if (appConsentList != null)
                {
                    AppConsentList = CreateAppConsentList(appConsentList);
                }
                else
                {
                    await EventLogHelper.LogEvent("AppConsentViewModel - LoadData", "------ GetAppConsent is returning null ------", EventLogSeverity.Error);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("AppConsentViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Builds new copies instead of editing the source items, so reloading the same source
        /// never stacks the required prefix.
        /// </summary>
        private ObservableRangeCollection<AppConsent> CreateAppConsentList(List<AppConsent> appConsentList)
        {
            ObservableRangeCollection<AppConsent> tempList = new ObservableRangeCollection<AppConsent>();
            bool isConsentValid = false;
            foreach (AppConsent appConsent in appConsentList)
            {
                string title = appConsent.IsRequired ? _requiredText + appConsent.Title : appConsent.Title;
                // Looks up the item with the same Id in the list shown now; on first load
                // AppConsentList is null, so every item starts unticked.
                var previous = AppConsentList?.FirstOrDefault(c => c.Id == appConsent.Id);
                // Only an exactly empty string hides the title or description, so a null
                // description still counts as visible. A required title is never empty, because it
                // carries the prefix.
                tempList.Add(new AppConsent
                {
                    Id = appConsent.Id,
                    Title = title,
                    ConsentValue = previous != null && previous.ConsentValue,
                    Description = appConsent.Description,
                    SortOrder = appConsent.SortOrder,
                    AppId = appConsent.AppId,
                    IsRequired = appConsent.IsRequired,
                    IsTitleVisible = title == string.Empty ? false : true,
                    ConsentUrl = appConsent.ConsentUrl,
                    IsDescriptionVisible = appConsent.Description == string.Empty ? false : true
                });
                if (appConsent.IsRequired)
                {
                    isConsentValid = true;
                }
            }
            // Sets IsConsentValid false when any item is required and true otherwise. Example:
            // three optional items give true; one required item among them gives false.
            if (isConsentValid)
            {
                IsConsentValid = false;
            }
            else
            {
                IsConsentValid = true;
            }
            return tempList;
        }
    }
}
