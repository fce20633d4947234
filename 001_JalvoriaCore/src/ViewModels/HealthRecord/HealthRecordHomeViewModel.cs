/*
 * Drives the health record home screen, which shows a fixed three-entry menu built in the
 * constructor. NavigateToView opens an entry as a modal or a pushed page according to its IsModal
 * flag, with IsClicked guarding against overlapping taps. SwitcBackToMainUser rewrites the stored
 * account Settings, requests a website token and then points CookiesLoadingSource at a blank page.
 * When NavigatedCommand fires, Navigated moves on to the timeline page. The Settings values are
 * shared state and are saved first so a failure can restore them.
 */
using Jalvoria.Core.Constants;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using UXDivers.Grial;
using Xamarin.Forms;
using Jalvoria.Core.Helpers.Utility;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.Views.Dashboard;
using Jalvoria.Core.Views.HealthRecord;
using Xamanimation;
using Jalvoria.Core.ViewModels.CircleOfCare;
using Jalvoria.Core.ViewModels.Trackers;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class HealthRecordHomeViewModel : ViewModelBase
    {
        private List<CustomMenuItem> _moreMenu;
        /// <summary>
        /// The address is computed once per instance, and the new GUID in its query string makes
        /// each instance's address different. It is only copied into CookiesLoadingSource by
        /// SwitcBackToMainUser.
        /// </summary>
        private string _cookiesLoadingUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();
        private string _cookiesLoadingSource = string.Empty;

        public HealthRecordHomeViewModel()
        {
            FillMoreMenu();
        }       

        public string CookiesLoadingSource
        {
            get { return _cookiesLoadingSource; }
            set
            {
                _cookiesLoadingSource = value;
                RaisePropertyChanged(() => CookiesLoadingSource);
            }
        }

        public List<CustomMenuItem> MoreMenu
        {
            get { return _moreMenu; }
            set
            {
                _moreMenu = value;
                RaisePropertyChanged(() => MoreMenu);
            }
        }

        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            }
        }
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            }
        }

        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<CustomMenuItem>(async (item) => await NavigateToView(item));
            }
        }        

        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }      

        /// <summary>
        /// Entry 2 opens HealthRecordDetailViewModel as a modal with Consts.IsDefaultView as its
        /// parameter. The other two entries push pages and leave Parameter at its default.
        /// </summary>
        private void FillMoreMenu()
        {
            IsBusy = true;
            List<CustomMenuItem> moreMenu = new List<CustomMenuItem>();
            moreMenu.Add(new CustomMenuItem { Index = 1, Name = AppResources.HeathRecordHomeViewSubHeading1, PageType = typeof(ManageHealthRecordViewModel), IsModal = false, Image = "hr_build.png", Description = AppResources.HeathRecordHomeViewSubHeading1Description, IsLastItem = false });
            moreMenu.Add(new CustomMenuItem { Index = 2, Name = AppResources.HeathRecordHomeViewSubHeading2, PageType = typeof(HealthRecordDetailViewModel), IsModal = true, Image = "hr_view.png", Description = AppResources.HeathRecordHomeViewSubHeading2Description, IsLastItem = false, Parameter = Consts.IsDefaultView });
            moreMenu.Add(new CustomMenuItem { Index = 3, Name = AppResources.HeathRecordHomeViewSubHeading3, PageType = typeof(HealthRecordSharingViewModel), IsModal = false, Image = "hr_share.png", Description = AppResources.HeathRecordHomeViewSubHeading3Description, IsLastItem = true});

            // Flags whichever entry ends the list as the last one, so the flag follows any change
            // to the entries. With the current three entries, this sets the flag again on the
            // third item, which already has it.
            if (moreMenu.Count > 0)
            {
                moreMenu[moreMenu.Count - 1].IsLastItem = true;
            }

            MoreMenu = moreMenu;
            IsBusy = false;
        }


        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                IsBusy = true;                

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordHomeViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        /// <summary>
        /// Every load reported through NavigatedCommand pushes MyHealthTimelineViewModel, passing
        /// true as the second argument. Failures are only logged.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                await NavigationService.NavigateToAsyncByType(typeof(MyHealthTimelineViewModel), true);
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("HealthRecordHomeViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        

        /// <summary>
        /// There is no 500 ms pause when there is no previous page or when the previous page is a
        /// TrackerViewModel; any other previous page gets the pause. The current page is then
        /// removed from the back stack.
        /// </summary>
        private async Task NavigateToListing()
        {
            IsBusy = true;
            var previousPage = NavigationService.PreviousPageViewModel;
            if (previousPage != null)
            {
                if (!(previousPage is TrackerViewModel))
                {
                    await Task.Delay(500);
                }
            }
            await NavigationService.RemoveCurrentFromBackStackAsync();
            IsBusy = false;
        }

        /// <summary>
        /// IsClicked rejects a second call while one navigation is being awaited, and it is cleared
        /// only after the navigation call returns. A modal entry goes through NavigateToModalByType
        /// and any other through NavigateToAsyncByType. Both calls pass the item's PageType and
        /// Parameter.
        /// </summary>
        public async Task NavigateToView(CustomMenuItem item)
        {
            IsBusy = true;
            if (IsClicked)
            {
                return;
            }
            IsClicked = true;
            if (item.IsModal)
            {
                await NavigationService.NavigateToModalByType(item.PageType, item.Parameter);
            }
            else
            {                
                await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter);
            }
            IsClicked = false;
            IsBusy = false;
        }

        
        /// <summary>
        /// Saves six settings before making any change, so the catch can restore all of them and
        /// rebuild UI data. If the user declines the dialog, nothing is changed. On confirmation,
        /// the sub-account fields are cleared, UserType becomes Primary and the token expiry is set
        /// to DateTimeUtility.MinDate. UI data is then reinitialised, IsUserSwitched is set and a
        /// website token is requested. CookiesLoadingSource is assigned only after that request
        /// returns.
        /// </summary>
        private async Task SwitcBackToMainUser()
        {
            var previousSubUsername = Settings.SubUsername;
            var previousUserType = Settings.UserType;
            var previousIsContributorProfile = Settings.IsContributorProfile;
            var previousTokenExpiry = Settings.WebsiteAuthTokenExpiry;
            var previousAddSubAccount = Settings.SubAccountPermissionAddSubAccount;
            var previousIsUserSwitched = Settings.IsUserSwitched;
            try
            {
                IsBusy = true;

                if(await DialogService.ConfirmAsync(AppResources.StringSwitchToMainAccountDescription, AppResources.StringSwitchToMainAccountTitle, AppResources.StringYes, AppResources.StringNo))
                {
                    Settings.SubUsername = string.Empty;
                    var mainUserName = Settings.ParentUsername;
                    Settings.UserType = LoggedInUserType.Primary;
                    Settings.IsContributorProfile = false;
                    Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                    Settings.SubAccountPermissionAddSubAccount = false;
                    UIDataDefinition.InitializeUIData();
                    
                    Settings.IsUserSwitched = true;
                    await Settings.GetWebsiteAccessToken();

                    CookiesLoadingSource = _cookiesLoadingUrl;
                }
                IsBusy = false;
            }            
            catch (Exception ex)
            {
                Settings.SubUsername = previousSubUsername;
                Settings.UserType = previousUserType;
                Settings.IsContributorProfile = previousIsContributorProfile;
                Settings.WebsiteAuthTokenExpiry = previousTokenExpiry;
                Settings.SubAccountPermissionAddSubAccount = previousAddSubAccount;
                Settings.IsUserSwitched = previousIsUserSwitched;
                UIDataDefinition.InitializeUIData();
                IsBusy = false;
                await EventLogHelper.LogEvent("HealthRecordHomeViewModel - SwitcBackToMainUser", ex.ToString(), EventLogSeverity.Error);
            }
        }
    }
}
