/*
 * Shows the platform-wide consent items, records the user's answers and then hands over to
 * app-specific consents when any exist. InitializeAsync accepts a List<AppConsent>, builds the
 * displayed AppConsentList with required titles prefixed, and sets the app name. NavigateToNext
 * checks that every required item is ticked, saves all items as UserAppConsent records, marks this
 * consent as done and then fetches the app consents. A non-empty result moves to
 * AppConsentViewModel with that list; an empty one syncs the login and restarts navigation.
 */
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalvoria.Core.ViewModels.Users
{
    public class JalvoriaConsentViewModel : ViewModelBase
    {
        private IUserService _userService;
        private ObservableRangeCollection<AppConsent> _appConsentList;
        private string _appName = string.Empty;
        /// <summary>
        /// Built from the resource text when the instance is created.
        /// </summary>
        private string _requiredText = "(" + AppResources.StringRequired + ") ";
        /// <summary>
        /// Starts true; CreateAppConsentList clears it when a required item is present, and
        /// InitializeAsync then sets it back to true.
        /// </summary>
        private bool _isConsentValid = true;

        public ObservableRangeCollection<AppConsent> AppConsentList
        {
            get { return _appConsentList; }
            set
            {
                _appConsentList = value;
                RaisePropertyChanged(() => AppConsentList);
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

        public bool IsConsentValid
        {
            get { return _isConsentValid; }
            set
            {
                _isConsentValid = value;
                RaisePropertyChanged(() => IsConsentValid);
            }
        }

        public JalvoriaConsentViewModel(IUserService userService)
        {
            _userService = userService;
        }
        public ICommand NavigateToNextCommand => new Command(async () => await NavigateToNext());

        /// <summary>
        /// Navigation data of any other type skips loading, so AppConsentList keeps its previous
        /// value.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is List<AppConsent>)
            {
                var consentList = (List<AppConsent>)navigationData;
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
            // Overrides the false set by CreateAppConsentList so no error shows before the first
            // submit.
            IsConsentValid = true;
            await base.InitializeAsync(navigationData);
        }

        private async Task NavigateToNext()
        {
            try
            {
                // On failure it returns before IsBusy is set, so nothing needs clearing.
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
                    userConsent.RecordDate = DateTime.Now;
                    userConsent.ConsentTitle = consent.Title;
                    userConsent.ConsentDescription = consent.Description;
                    userConsent.ConsentValue = consent.ConsentValue;
                    userConsentList.Add(userConsent);
                }
                await _userService.SaveUserAppConsent(userConsentList);
                // Set only after the save completes without throwing.
                Settings.IsJalvoriaConsentDone = true;
                // Fetched after saving; its count decides whether a second consent screen follows.
                var appConsentList = await _userService.GetAppConsents();
                if (appConsentList.Count > 0)
                {
                    // The list is passed as navigation data; AppConsentViewModel handles it as its
                    // login flow when it is a List<AppConsent>.
                    await NavigationService.NavigateToAsync<AppConsentViewModel>(appConsentList);
                }
                else
                {
                    await _userService.SyncLoginWithUserAppPlatform(new UserAppPlatform());
                    await NavigationService.InitializeAsync();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("JalvoriaConsentViewModel - NavigateToNext", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Returns false at the first required item that is not ticked; an empty list passes.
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
        /// A null list keeps the current AppConsentList and is only logged; exceptions thrown while
        /// building are logged and not rethrown.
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
                    await EventLogHelper.LogEvent("JalvoriaConsentViewModel - LoadData", "------ GetAppConsent is returning null ------", EventLogSeverity.Error);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("JalvoriaConsentViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Copies each item for display but writes the prefixed title back into the source item, so
        /// the caller's list also holds the prefixed title afterwards. ConsentValue is not copied,
        /// so each copy keeps its default.
        /// </summary>
        private ObservableRangeCollection<AppConsent> CreateAppConsentList(List<AppConsent> appConsentList)
        {
            ObservableRangeCollection<AppConsent> tempList = new ObservableRangeCollection<AppConsent>();
            foreach (AppConsent appConsent in appConsentList)
            {
                appConsent.Title = appConsent.IsRequired ? _requiredText + appConsent.Title : appConsent.Title;
                tempList.Add(new AppConsent
                {
                    Id = appConsent.Id,
                    Title = appConsent.Title,
                    Description = appConsent.Description,
                    SortOrder = appConsent.SortOrder,
                    AppId = appConsent.AppId,
                    IsRequired = appConsent.IsRequired,
                    IsTitleVisible = appConsent.Title == string.Empty ? false : true,
                    IsJalvoriaConsent = appConsent.IsJalvoriaConsent,
                    ConsentUrl = appConsent.ConsentUrl,
                    IsDescriptionVisible = appConsent.Description == string.Empty ? false : true
                });
                // Only the first required item changes IsConsentValid, from true to false. Nothing
                // here sets it back to true, so a list with no required items leaves the previous
                // value.
                if (IsConsentValid && appConsent.IsRequired)
                {
                    IsConsentValid = false;
                }
            }
            return tempList;
        }
    }
}
