/*
 * Backs the health timeline screen, which shows the web page at TimelineSource next to the user's
 * profile photo. The constructor stores the services and prepares a fixed no-data item.
 * InitializeAsync clears NoDataFound, loads the photo through IUserService and then calls the base
 * initialization. The web view reports navigations through the commands, and Navigated marks the
 * page loaded and not busy. The ProfilePhoto setter also copies the photo into Settings when no
 * sub-user name is set.
 */
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Xamarin.Forms;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers.Navigation;
using System;
using Jalvoria.Core.Resx;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Plugin.Media.Abstractions;
using Plugin.Media;
using Jalvoria.Core.Models.Users;
using System.Windows.Input;

namespace Jalvoria.Core.ViewModels.Dashboard
{
    using Jalvoria.Core.Services.Users;
    using Jalvoria.Core.Services.HealthRecord;
    using Jalvoria.Core.ViewModels.Trackers;

    public class MyHealthTimelineViewModel : ViewModelBase
    {
        IUserService _userService;
        IHealthRecordService _healthRecordService;


        bool _isInAppLogoVisible;
        bool _isStudyAppLogoVisible;

        public string AppLogo
        {
            get { return _appLogo; }
            set
            {
                _appLogo = value;
                RaisePropertyChanged(() => AppLogo);
            }
        }

        /// <summary>
        /// Reads and writes _timelineUrl directly and raises no change notification.
        /// </summary>
        public string TimelineSource
        {
            get { return _timelineUrl; }
            set
            {
                _timelineUrl = value;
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
            set { _isInAppLogoVisible = value; RaisePropertyChanged(() => IsInAppLogoVisible); }
        }

        public bool IsStudyAppLogoVisible
        {
            get { return _isStudyAppLogoVisible; }
            set { _isStudyAppLogoVisible = value; RaisePropertyChanged(() => IsStudyAppLogoVisible); }
        }

        /// <summary>
        /// Copies the value to Settings.ParentUserProfilePic only when SubUsername equals
        /// string.Empty exactly; a null SubUsername doesn't match.
        /// </summary>
        public string ProfilePhoto
        {
            get { return _profilePhoto; }
            set
            {
                _profilePhoto = value;

                if (Settings.SubUsername == string.Empty)
                {
                    Settings.ParentUserProfilePic = _profilePhoto;
                }
                
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }

        bool _isProfilePicVisible = true;

        NoRecordDataItem _noRecordData;
        public NoRecordDataItem NoRecordData
        {
            get { return _noRecordData; }
            set { _noRecordData = value; RaisePropertyChanged(() => NoRecordData); }
        }

        bool _noDataFound;
        public bool NoDataFound
        {
            get { return _noDataFound; }
            set { _noDataFound = value; RaisePropertyChanged(() => NoDataFound); }
        }

        /// <summary>
        /// Each instance appends a fresh Guid as parameter a, so no two instances request the same
        /// URL string.
        /// </summary>
        public string _timelineUrl = GlobalSetting.WebsiteUrl + "/Mobile/MyHealthTimelineMobile.aspx?a=" + Guid.NewGuid().ToString();

        string _profilePhoto = string.Empty;
        public string _studyLogo = string.Empty;
        public string _appLogo = string.Empty;
        public string _timelineSource = string.Empty;

        public MyHealthTimelineViewModel(IUserService userService, IHealthRecordService healthRecordService)
        {
            _userService = userService;
            _healthRecordService = healthRecordService;
            // ShowButton reads Settings.AddTrackersOption only here, so a later change to that
            // setting doesn't reach this item.
            NoRecordDataItem noRecordDataItem = new NoRecordDataItem
            {
                ButtonCaption = AppResources.ButtonAddTracker,
                PageTitle = AppResources.MyHealthTimelineViewTitle,
                Heading = AppResources.StringNothingYetHere,
                Icon = "\U0000EA31",
                PageType = typeof(TrackerViewModel),
                NavigationParameter = "open-add-tracker",
                IsAddLandingPage = true,
                Description1 = AppResources.NoDataViewStringTimelineDescription1,
                Description2 = string.Empty,
                ShowButton = Settings.AddTrackersOption
            };

            _noRecordData = noRecordDataItem;
        }

        public override async Task InitializeAsync(object navigationData)
        {
            NoDataFound = false;

            // The photo is awaited before the base initialization. A failure is logged inside
            // GetProfilePhoto and doesn't stop initialization.
            await GetProfilePhoto();

            await base.InitializeAsync(navigationData);
        }

        public async Task GetProfilePhoto()
        {
            ProfilePhoto profilePhoto = new ProfilePhoto();

            try
            {
                profilePhoto = await _userService.GetProfilePhoto();
                // A null result leaves ProfilePhoto, and so the copy in Settings, unchanged.
                if (profilePhoto != null)
                {
                    ProfilePhoto = profilePhoto.Url;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("MyHealthTimelineViewModel - GetProfilePhoto", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Each get returns a new Command bound to Navigating.
        /// </summary>
        public ICommand NavigatingCommand
        {
            get { return new Command<WebNavigatingEventArgs>(async p => await Navigating(p)); }
        }
      
        public ICommand NavigatedCommand
        {
            get { return new Command<WebNavigatedEventArgs>(async p => await Navigated(p)); }
        }

        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // TimelineSource starts as a non-empty URL, so IsLoaded is set unless a blank
                // source has been assigned. IsBusy is cleared in either case.
                if (!string.IsNullOrWhiteSpace(TimelineSource))
                {
                    IsLoaded = true;
                }

                IsBusy = false;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("MyHealthTimelineViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }

        async Task Navigating(WebNavigatingEventArgs param)
        {
        }
    }
}
