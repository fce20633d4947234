/*
 * Backs the side menu. LoadDataAsync takes the category, item and grouped lists from
 * UIDataDefinition and composes DisplayName from the profile in Settings, while GetProfilePhoto
 * fetches the photo through the injected IUserService. Selecting an item runs
 * NavigateToViewCommand, which opens the item's page type and, in two cases, passes a navigation
 * string that HomeMenuViewModel.InitializeAsync acts on. Failures in loading, photo retrieval and
 * navigation are logged through EventLogHelper rather than thrown. HomeMenuViewModel calls
 * LoadDataAsync and GetProfilePhoto on this instance after it resets the profile settings.
 */
namespace Jalvoria.Core.ViewModels.Navigation
{
    using Helpers;
    using Resx;
    using Services;
    using Services.Users;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Forms;
    using ViewModels.Utility;
    using Jalvoria.Core.Models.Generic;
    using Jalvoria.Core.ViewModels.Base;
    using Jalvoria.Core.Models.Users;

    public class MainMenuViewModel : ViewModelBase
    {
        private string _profilePhoto = string.Empty;
        private string _displayName = string.Empty;
        private string _userType = string.Empty;
        /// <summary>
        /// The fixed base address. SetUserTypeForWebViews appends a new query to it, so it never
        /// carries an earlier query, while _loaderPageUrl holds the current one.
        /// </summary>
        private string _defaultLoaderPageUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
        private string _loaderPageUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";

        private readonly IUserService _userService;

        private List<UIDataCategory> _samplesCategories;
        private List<UIDataGroup> _samplesGroupedByCategory;
        private List<UIDataItem> _allUIData;
        private List<UIDataGroup> _profileGroupedByCategory;

        public string LoaderPageUrl
        {
            get { return _loaderPageUrl; }
            set
            {
                _loaderPageUrl = value;
                RaisePropertyChanged(() => LoaderPageUrl);
            }
        }

        public string ProfilePhoto
        {
            get { return _profilePhoto; }
            set
            {
                _profilePhoto = value;
                // The photo is also saved as the parent's picture only while no sub-user is
                // selected, so viewing a sub-profile never overwrites the owner's stored photo.
                if (Settings.SubUsername == string.Empty)
                {
                    Settings.ParentUserProfilePic = _profilePhoto;
                }
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                RaisePropertyChanged(() => DisplayName);
            }
        }

        public string UserType
        {
            get { return _userType; }
            set
            {
                _userType = value;
                RaisePropertyChanged(() => UserType);
            }
        }

        public List<UIDataCategory> UIDataCategories
        {
            get { return _samplesCategories; }
            set
            {
                _samplesCategories = value;
                RaisePropertyChanged(() => UIDataCategories);
            }
        }

        public List<UIDataItem> AllUIData
        {
            get { return _allUIData; }
            set
            {
                _allUIData = value;
                RaisePropertyChanged(() => AllUIData);
            }
        }

        public List<UIDataGroup> UIDataGroupedByCategory
        {
            get { return _samplesGroupedByCategory; }
            set
            {
                _samplesGroupedByCategory = value;
                RaisePropertyChanged(() => UIDataGroupedByCategory);
            }
        }

        public List<UIDataGroup> ProfileGroupedByCategory
        {
            get { return _profileGroupedByCategory; }
            set
            {
                _profileGroupedByCategory = value;
                RaisePropertyChanged(() => ProfileGroupedByCategory);
            }
        }

        public MainMenuViewModel(IUserService userService)
        {           
            _userService = userService;
        }

        public override async Task InitializeAsync(object navigationData)
        {
            // Menu data is loaded before the base initialization runs.
            await LoadDataAsync();
            await base.InitializeAsync(navigationData);
        }

        public ICommand NavigateToViewCommand => new Command<UIDataItem>(async UIDataGroupedByCategory =>
        {
            await NavigateToView(UIDataGroupedByCategory);
        });

        private async Task NavigateToView(UIDataItem sample)
        {
            try
            {
                // A null item, or one without a PageType, is ignored without any navigation or log
                // entry.
                if (sample != null && sample.PageType != null)
                {
                    Type pageType = sample.PageType;
                    string navigationData = string.Empty;

                    // Navigation data that is not a string is treated as empty, which leads to the
                    // plain navigation at the end.
                    if (sample.navigationData is string)
                    {
                        navigationData = (string)sample.navigationData;
                    }

                    // The reminder-reset item forwards its string so the target view model can
                    // prompt for the reset; returning here skips the generic call below.
                    if (navigationData == "ResetReminders")
                    {
                        await NavigationService.NavigateToAsyncByType(pageType, navigationData, true);
                        return;
                    }

                    // The account item is matched by its localized name and sends InitializeMenu,
                    // the string HomeMenuViewModel.InitializeAsync uses to clear sub-profile
                    // settings. Because the match uses resource text, it follows the current
                    // culture.
                    if (sample.Name == AppResources.NavigationStringYourAccount)
                    {
                        await NavigationService.NavigateToAsyncByType(pageType, "InitializeMenu", true);
                        return;
                    }

                    await NavigationService.NavigateToAsyncByType(pageType, true);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MainMenuViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Declared async void because it overrides a void method; exceptions inside LoadDataAsync
        /// are already caught and logged there.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            await LoadDataAsync();
        }

        public async Task LoadDataAsync()
        {
            try
            {
                // Each assignment goes through its property setter and raises its own change
                // notification.
                UIDataCategories = UIDataDefinition.UIDataCategoryList;
                AllUIData = UIDataDefinition.AllUIData;
                UIDataGroupedByCategory = UIDataDefinition.UIDataGroupedByCategory;
                ProfileGroupedByCategory = UIDataDefinition.ProfileGroupedByCategory;

                // There are three cases. A sub-user that is not a contributor gets the sub-user
                // description, and a contributor sub-user gets the contribute label. With no
                // sub-user, the parent name gets the owner label. Example: SubUsername "sub1" with
                // IsContributorProfile true yields "sub1 (" + SwitchProfileViewTabContribute +
                // ")".
                if (Settings.SubUsername != string.Empty && !Settings.IsContributorProfile)
                {
                    DisplayName = Settings.SubUsername + " (" + AppResources.ProfileViewStringSubUserDescription + ")";
                }
                else if (Settings.SubUsername != string.Empty && Settings.IsContributorProfile)
                {
                    DisplayName = Settings.SubUsername + " (" + AppResources.SwitchProfileViewTabContribute + ")";
                }
                else
                {
                    DisplayName = Settings.ParentUsername + " (" + AppResources.StringOwner + ")";
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MainMenuViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public async Task GetProfilePhoto()
        {
            ProfilePhoto profilePhoto = new ProfilePhoto();
            try
            {
                // If the service call throws, the exception is logged and ProfilePhoto keeps its
                // previous value.
                profilePhoto = await _userService.GetProfilePhoto();
                ProfilePhoto = profilePhoto.Url;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MainMenuViewModel - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public async Task SetUserTypeForWebViews(string userId, LoggedInUserType loggedInUserType)
        {
            var templateGuid = Guid.NewGuid().ToString();
            var actualString = new StringBuilder();
            var actualGuid = new StringBuilder();

            for (var c = 0; c < userId.Length; c++)
            {
                if (c % 2 == 0)
                {
                    actualString.Append(userId.ToCharArray()[c]);
                    actualGuid.Append(templateGuid.ToCharArray()[c]);
                }
                else
                {
                    actualString.Append(templateGuid.ToCharArray()[c]);
                    actualGuid.Append(userId.ToCharArray()[c]);
                }
            }

            // Each assignment appends a fresh random GUID as the r query value, so the URL differs
            // every time and the setter notifies bound views of a new address. After a 500 ms
            // pause, a second GUID changes it once more.
            LoaderPageUrl = _defaultLoaderPageUrl + "?r=" + templateGuid;
            await Task.Delay(500);
            templateGuid = Guid.NewGuid().ToString();
            LoaderPageUrl = _defaultLoaderPageUrl + "?r=" + templateGuid;
        }
    }
}
