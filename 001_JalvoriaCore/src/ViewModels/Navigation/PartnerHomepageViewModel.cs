/*
 * Backs a partner homepage that shows the user's profile photo, partner page settings fetched from
 * the app setting service, and a fixed list of three activity shortcuts. InitializeAsync loads the
 * page settings, then the photo, then runs the base initialization, while Reload refreshes only
 * the photo. IsBusy is set in the constructor and cleared once settings loading ends, whether or
 * not it succeeds. Each navigation method returns early while the base IsClicked flag is set,
 * holds the flag during its work and clears it in a finally block.
 */
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Models.Settings;
using Jalvoria.Core.Services.AppSettings;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Jalvoria.Core.Resx;

namespace Jalvoria.Core.ViewModels.Navigation
{
    /// <summary>
    /// Receives its user and setting services through the constructor. Failures from those services
    /// are logged rather than rethrown.
    /// </summary>
    public class PartnerHomepageViewModel : ViewModelBase
    {
        IUserService _userService;
        IAppSettingService _appSettingService;
        
        private PartnerHomepage _pageSettings;
        private string _profilePhoto = string.Empty;
        public string _studyLogo = string.Empty;
        public string _appLogo = string.Empty;
        private bool _isProfilePicVisible;
        private bool _isInAppLogoVisible;
        private bool _isStudyAppLogoVisible;

        /// <summary>
        /// The activities list is filled once in the constructor and is not changed by the loading
        /// methods.
        /// </summary>
        private List<UiDataItem> _myActivities;
        public List<UiDataItem> MyActivities
        {
            get { return _myActivities; }
            set
            {
                _myActivities = value;
                RaisePropertyChanged(() => MyActivities);
            }
        }


        public string AppLogo
        {
            get { return _appLogo; }
            set
            {
                _appLogo = value;
                RaisePropertyChanged(() => AppLogo);
            }
        }

        public PartnerHomepage PageSettings
        {
            get { return _pageSettings; }
            set
            {
                _pageSettings = value;
                RaisePropertyChanged(() => PageSettings);
            }
        }

        /// <summary>
        /// Besides notifying the view, the setter copies the URL to Settings.ParentUserProfilePic
        /// when no sub-user is active, so the stored parent picture follows the main account only.
        /// </summary>
        public string ProfilePhoto
        {
            get { return _profilePhoto; }
            set
            {
                _profilePhoto = value;
                // The comparison is against string.Empty exactly, so a null SubUsername does not
                // count as the main profile.
                if (Settings.SubUsername == string.Empty) // if we're not using a child profile
                {
                    Settings.ParentUserProfilePic = _profilePhoto;
                }
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }

        public string StudyLogo
        {
            get { return _studyLogo; }
            set
            {
                _studyLogo = value;                
                RaisePropertyChanged(() => StudyLogo);
            }
        }

        public bool IsProfilePicVisible
        {
            get { return _isProfilePicVisible; }
            set
            {
                _isProfilePicVisible = value;
                RaisePropertyChanged(() => IsProfilePicVisible);
            }
        }

        public bool IsInAppLogoVisible
        {
            get { return _isInAppLogoVisible; }
            set
            {
                _isInAppLogoVisible = value;
                RaisePropertyChanged(() => IsInAppLogoVisible);
            }
        }

        public bool IsStudyAppLogoVisible
        {
            get { return _isStudyAppLogoVisible; }
            set
            {
                _isStudyAppLogoVisible = value;
                RaisePropertyChanged(() => IsStudyAppLogoVisible);
            }
        }

        /// <summary>
        /// Opens the banner URL from PageSettings in the link view. Each read of the property
        /// creates a new Command.
        /// </summary>
        public ICommand MoreNavigationCommand
        {
            get
            {
                return new Command(async () => await MoreNavigation());
            }
        }

        public ICommand CustomLinksNavigationCommand
        {
            get
            {
                return new Command<CustomLink>(async (item) => await CustomLinksNavigation(item));
            }
        }

        public ICommand MyActivitiesNavigationCommand
        {
            get
            {
                return new Command<UiDataItem>(async (item) => await MyActivitiesNavigation(item));
            }
        }

        /// <summary>
        /// Each shortcut stores the view model type that MyActivitiesNavigation later matches on,
        /// and each icon is a literal glyph string.
        /// </summary>
        public PartnerHomepageViewModel(IUserService userService, IAppSettingService appSettingService)
        {
            _userService = userService;
            _appSettingService = appSettingService;
            _myActivities = new List<UiDataItem>();
            // Keeps the page in its busy state until LoadPageSettings finishes.
            IsBusy = true;

           _myActivities.Add(new UiDataItem() { Name = AppResources.NavigationStringAppointments, Icon= "\uEA21", PageType = typeof(AppointmentsListViewModel) });
           _myActivities.Add(new UiDataItem() { Name = AppResources.LabelMyFeed, Icon = "\uEA31", PageType = typeof(TodayFeedViewModel) });
            _myActivities.Add(new UiDataItem() { Name = AppResources.NavigationStringJournal, Icon = "\uEA9E", PageType = typeof(JournalListViewModel) });


        }

        /// <summary>
        /// Settings load before the photo, and both finish before the base initialization runs.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            await LoadPageSettings();
            await GetProfilePhoto();
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// On success the returned Url is assigned to ProfilePhoto. On failure the error is logged
        /// and the previous photo stays.
        /// </summary>
        public async Task GetProfilePhoto()
        {
            ProfilePhoto photo = new ProfilePhoto();
            try
            {
                photo = await _userService.GetProfilePhoto();
                ProfilePhoto = photo.Url;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("PartnerHomepageViewViewModel - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);
            }
           
        }

        /// <summary>
        /// Replaces PageSettings with the service result. If the call throws, the old value
        /// remains, which is null until a load succeeds.
        /// </summary>
        public async Task LoadPageSettings()
        {
            try
            {
                PageSettings = await _appSettingService.GetPartnerHomepage();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("PartnerHomepageViewViewModel - GetSubscriptionPlan", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // Runs whether or not loading succeeded, so a failed load does not leave the busy
                // indicator on.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Refreshes the profile photo, but not the page settings, before the base reload.
        /// </summary>
        public override async Task Reload()
        {
            await GetProfilePhoto();
            await base.Reload();
        }

        private async Task MoreNavigation()
        {
            if (IsClicked)
            {
                return;
            }
            try
            {
                IsClicked = true;
                // If page settings never loaded, PageSettings is null here, and the resulting
                // exception is caught and logged.
                await NavigationService.NavigateToAsync<CustomLinksViewModel>(PageSettings.BannerUrl, false);
            }
            catch (Exception ex)
            {

                await EventLogHelper.LogEvent("PartnerHomepageViewViewModel - CustomLinksNavigation", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }

        }

        private async Task CustomLinksNavigation(CustomLink item)
        {
            if (IsClicked)
            {
                return;
            }
            try
            {
                IsClicked = true;
                // Opens the tapped link's Url in the link view, with false as the second argument
                // as in MoreNavigation.
                await NavigationService.NavigateToAsync<CustomLinksViewModel>(item.Url, false);
            }
            catch (Exception ex)
            {

                await EventLogHelper.LogEvent("PartnerHomepageViewViewModel - CustomLinksNavigation", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }


        /// <summary>
        /// Chooses the navigation by the shortcut's stored page type. A type other than the three
        /// listed does nothing.
        /// </summary>
        private async Task MyActivitiesNavigation(UiDataItem item)
        {
            if (IsClicked)
            {
                return;
            }
            try
            {
                IsClicked = true;
                if (item.PageType == typeof(AppointmentsListViewModel))
                {
                    // Appointments and journal are reached through a chain of pushes: first the
                    // health record home with true as its argument, then the manage page, then the
                    // list. The list therefore opens on top of those two pages.
                    await NavigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await NavigationService.NavigateToAsync<AppointmentsListViewModel>();
                }
                else if (item.PageType == typeof(JournalListViewModel))
                {
                    await NavigationService.NavigateToAsync<HealthRecordHomeViewModel>(true);
                    await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                    await NavigationService.NavigateToAsync<JournalListViewModel>();
                }
                else if (item.PageType == typeof(TodayFeedViewModel))
                {
                    // The feed is opened directly with a single call.
                    await NavigationService.NavigateToAsync<TodayFeedViewModel>(true);

                }
            }
            catch (Exception ex)
            {

                await EventLogHelper.LogEvent("PartnerHomepageViewViewModel - MyActivitiesNavigation", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }
    }
}
