/*
 * Backs a profile screen for one account picked from a list: the primary account, a sub account,
 * or an account the user contributes to. InitializeAsync takes the picked UIDataCategory, sets one
 * of two mode flags and fills the display fields, and the three commands then act on that entry.
 * Switching rewrites the shared Settings (sub username, user type, permissions, token expiry),
 * rebuilds UI data and navigates to a new page. Deleting asks for confirmation, calls the user
 * service and moves to the switch profile screen. The command methods and loaders catch their
 * exceptions and log them through EventLogHelper instead of rethrowing.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Helpers;
using System.Threading.Tasks;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Views.Navigation;
using Jalvoria.Core.ViewModels.Navigation;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.ViewModels.Dashboard;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class ProfileViewModel : ViewModelBase
    {
        /// <summary>
        /// Used to delete sub accounts, update contributor records and fetch the profile photo.
        /// </summary>
        private IUserService _userService;
        private string _profilePhoto = string.Empty;
        private string _displayName = string.Empty;
        private string _accountTypeMessage = string.Empty;
        /// <summary>
        /// Only assigned in contributor mode, from SubAccountListItem.Contributing. In sub account
        /// mode it stays null, so SwitchContributing does nothing and DeleteSubUserAccount skips
        /// its contributor branch.
        /// </summary>
        private ContributorUser _contributorUserInfo;
        private bool _isRemoveable;
        /// <summary>
        /// Entry received as navigation data. It is set once in InitializeAsync and read by every
        /// command and loader.
        /// </summary>
        private UIDataCategory _subAccountListItem;
        private string _switchAccountButtonText = string.Empty;
        private string _switchAccountMessage = string.Empty;
        /// <summary>
        /// SwitchSubUserAccount and SwitchContributingAccount act as mode flags: InitializeAsync
        /// sets exactly one of them when it gets a UIDataCategory, and neither is ever reset here.
        /// </summary>
        private bool _switchSubUserAccount;
        private bool _switchContributingAccount;

        /// <summary>
        /// Each bindable property below stores the value and then raises PropertyChanged on every
        /// assignment, even when the value has not changed.
        /// </summary>
        public string SwitchAccountMessage
        {
            get { return _switchAccountMessage; }
            set
            {
                _switchAccountMessage = value;
                RaisePropertyChanged(() => SwitchAccountMessage);
            }
        }
        public string SwitchAccountButtonText
        {
            get { return _switchAccountButtonText; }
            set
            {
                _switchAccountButtonText = value;
                RaisePropertyChanged(() => SwitchAccountButtonText);
            }
        }

        public bool SwitchSubUserAccount
        {
            get { return _switchSubUserAccount; }
            set
            {
                _switchSubUserAccount = value;
                RaisePropertyChanged(() => SwitchSubUserAccount);
            }
        }

        public bool SwitchContributingAccount
        {
            get { return _switchContributingAccount; }
            set
            {
                _switchContributingAccount = value;
                RaisePropertyChanged(() => SwitchContributingAccount);
            }
        }

        public UIDataCategory SubAccountListItem
        {
            get { return _subAccountListItem; }
            set
            {
                _subAccountListItem = value;
                RaisePropertyChanged(() => SubAccountListItem);
            }
        }
        public bool IsRemoveable
        {
            get { return _isRemoveable; }
            set
            {
                _isRemoveable = value;
                RaisePropertyChanged(() => IsRemoveable);
            }
        }

        public string AccountTypeMessage
        {
            get { return _accountTypeMessage; }
            set
            {
                _accountTypeMessage = value;
                RaisePropertyChanged(() => AccountTypeMessage);
            }
        }

        public string ProfilePhoto
        {
            get { return _profilePhoto; }
            set
            {
                _profilePhoto = value;
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }

        public ContributorUser ContributorUserInfo
        {
            get { return _contributorUserInfo; }
            set
            {
                _contributorUserInfo = value;
                RaisePropertyChanged(() => ContributorUserInfo);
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

        public ProfileViewModel(IUserService userService)
        {
            _userService = userService;
        }

        /// <summary>
        /// Each read of these expression-bodied properties builds a new Command. No canExecute is
        /// passed, so the commands are always enabled.
        /// </summary>
        public ICommand DeleteSubUserAccountCommand => new Command(async () => await DeleteSubUserAccount());

        public ICommand SwitchUserCommand => new Command(async () => await SwitchUser());

        public ICommand SwitchContributingCommand => new Command(async () => await SwitchContributing());

        private async Task SwitchContributing()
        {
            try
            {
                // Without contributor info the command returns silently and leaves IsBusy
                // untouched.
                if (ContributorUserInfo != null)
                {
                    IsBusy = true;
                    // Compares the contributor's owner with the signed-in parent. If they match,
                    // the app returns to the primary account and SubUsername is cleared. Otherwise
                    // the app acts as the owner, stored as SubUsername with type Contributor.
                    if (ContributorUserInfo.OwnerUsername == Settings.ParentUsername)
                    {
                        Settings.SubUsername = string.Empty;
                        DisplayName = Settings.ParentUsername;
                        Settings.UserType = LoggedInUserType.Primary;
                    }
                    else
                    {
                        Settings.SubUsername = ContributorUserInfo.OwnerUsername;
                        DisplayName = Settings.SubUsername;
                        Settings.UserType = LoggedInUserType.Contributor;
                    }

                    // Both switch paths reset the website token expiry to DateTimeUtility.MinDate
                    // before anything else reads Settings.
                    Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                    Settings.IsContributorProfile = true;
                    // GetProfilePhoto sets IsBusy to false when it returns, so IsBusy is already
                    // false for the remaining steps of this switch.
                    ProfilePhoto = await GetProfilePhoto();

                    //Set Contributing User Permission
                    Settings.ContributingPermissionMyHealth = ContributorUserInfo.Permissions.MyHealthPermission;
                    // All eight contributor permissions are copied into Settings so the rest of
                    // the app can read them without holding ContributorUserInfo.
                    Settings.ContributingPermissionHealthRecord = ContributorUserInfo.Permissions.HealthRecordPermission;
                    Settings.ContributingPermissionTrackers = ContributorUserInfo.Permissions.TrackerPermission;
                    Settings.ContributingPermissionCharts = ContributorUserInfo.Permissions.ChartPermission;
                    Settings.ContributingPermissionProfile = ContributorUserInfo.Permissions.ProfilePermission;
                    Settings.ContributingPermissionInbox = ContributorUserInfo.Permissions.InboxPermission;
                    Settings.ContributingPermissionCommunities = ContributorUserInfo.Permissions.CommunitiesPermission;
                    Settings.ContributingPermissionConditionInsights = ContributorUserInfo.Permissions.ConditionInsightsPermission;

                    // Runs only once Settings hold the new user type and permissions.
                    UIDataDefinition.InitializeUIData();

                    // If MainPage is not a RootView, root is null and the next line throws. An
                    // InvalidCastException is also thrown if the master page's BindingContext is
                    // not a MainMenuViewModel. Either exception lands in the catch below, which
                    // clears IsBusy and logs it.
                    RootView root = Application.Current.MainPage as RootView;
                    var vm = (MainMenuViewModel)root.Master.BindingContext;

                    // Refreshes the main menu's data and photo so the side menu reflects the
                    // account just switched to.
                    await vm.LoadDataAsync();
                    await vm.GetProfilePhoto();

                    await vm.SetUserTypeForWebViews(Settings.ParentUserId, LoggedInUserType.Contributor);

                    await NavigationService.NavigateToAsyncByType(typeof(HomeMenuViewModel), true);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                // Clears IsBusy so a failure part-way through a switch does not leave the busy
                // indicator on.
                IsBusy = false;
                await EventLogHelper.LogEvent("ProfileViewModel - SwitchContributing", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task SwitchUser()
        {
            try
            {
                if (SubAccountListItem != null)
                {
                    IsBusy = true;
                    // Same rule as in SwitchContributing, keyed on the list entry's Name. For
                    // example, picking the parent's own entry clears SubUsername and sets Primary.
                    // Any other name becomes SubUsername with type SubAccount.
                    if (SubAccountListItem.Name == Settings.ParentUsername)
                    {
                        Settings.SubUsername = string.Empty;
                        DisplayName = Settings.ParentUsername;
                        Settings.UserType = LoggedInUserType.Primary;
                    }
                    else
                    {
                        Settings.SubUsername = SubAccountListItem.Name;
                        DisplayName = Settings.SubUsername;
                        Settings.UserType = LoggedInUserType.SubAccount;
                    }

                    // Marks the session as not a contributor profile, the opposite of
                    // SwitchContributing.
                    Settings.IsContributorProfile = false;

                    var user = new User();
                    Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                    user.ProfilePic = SubAccountListItem.BackgroundImage;
                    user.Username = DisplayName;
                    user.Id = SubAccountListItem.GUID;

                    //Set Sub Account Permission
                    Settings.SubAccountPermissionAddSubAccount = false;
                    // Unlike SwitchContributing, this path does not refresh the main menu or fetch
                    // a photo before navigating to the timeline.
                    UIDataDefinition.InitializeUIData();

                    await NavigationService.NavigateToAsyncByType(typeof(MyHealthTimelineViewModel), true);
                    IsBusy = false;
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("ProfileViewModel - SwitchUser", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task DeleteSubUserAccount()
        {
            try
            {
                // The sub account mode is checked first. A declined confirmation returns without
                // navigating. When neither mode matches, nothing is deleted but the navigation
                // below still runs.
                if (SubAccountListItem != null && SwitchSubUserAccount)
                {
                    var result = await DialogService.ConfirmAsync(AppResources.StringRemoveSubAccountConfirmDescription,
                                                            AppResources.StringRemoveSubAccountConfirmTitle,
                                                            AppResources.StringYes,
                                                            AppResources.StringNo);
                    if (result)
                    {
                        await _userService.DeleteSubAccount(SubAccountListItem.GUID);
                    }
                    else
                    {
                        return;
                    }
                }
                else if (ContributorUserInfo != null && SwitchContributingAccount)
                {
                    // Uses the same sub account confirmation strings as the branch above.
                    var result = await DialogService.ConfirmAsync(AppResources.StringRemoveSubAccountConfirmDescription,
                                                            AppResources.StringRemoveSubAccountConfirmTitle,
                                                            AppResources.StringYes,
                                                            AppResources.StringNo);
                    if (result)
                    {
                        // A contributor is not removed through a delete call. Instead the record
                        // is flagged Deleted and sent back through UpdateContributor.
                        ContributorUserInfo.Deleted = true;
                        await _userService.UpdateContributor(ContributorUserInfo);
                    }
                    else
                    {
                        return;
                    }
                }

                // Runs after a confirmed removal. The switch profile page is pushed before the
                // last back-stack entry is removed, so the removal acts on the stack as it is
                // after the push.
                await NavigationService.NavigateToAsyncByType(typeof(SwitchProfileViewModel), false);
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            catch (Exception e)
            {
                // Unlike the switch methods, this catch does not touch IsBusy, because this method
                // never sets it.
                await EventLogHelper.LogEvent("ProfileViewModel - DeleteSubUserAccount", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// IsBusy is raised for the whole load, including the base call. Navigation data of any
        /// other type sets no mode flag and no display fields, but the base initialization still
        /// runs.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            if (navigationData is UIDataCategory)
            {
                SubAccountListItem = (UIDataCategory)navigationData;
                // Sub accounts and the primary account share the sub account mode. Any other entry
                // is treated as a contributing account, and its Contributing object becomes
                // ContributorUserInfo.
                if (SubAccountListItem.IsSubAccount || SubAccountListItem.IsMainUserAccount)
                {
                    SwitchSubUserAccount = true;
                    await LoadData();
                }
                else
                {
                    SwitchContributingAccount = true;
                    ContributorUserInfo = SubAccountListItem.Contributing;
                    await LoadContributorUserData();
                }
            }

            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        private async Task LoadData()
        {
            try
            {
                ProfilePhoto = SubAccountListItem.BackgroundImage;
                DisplayName = SubAccountListItem.Name;

                // The primary account is shown as not removable and gets the "back to primary"
                // texts. A sub account is removable and gets the manage texts.
                if (SubAccountListItem.IsMainUserAccount)
                {
                    AccountTypeMessage = AppResources.ProfileViewStringParentUserDescription;
                    IsRemoveable = false;
                    SwitchAccountButtonText = AppResources.ButtonManagePrimaryAccount;
                    SwitchAccountMessage = AppResources.StringSwitchProfileBackToPrimaryMessage;
                }
                else
                {
                    AccountTypeMessage = AppResources.ProfileViewStringSubUserDescription;
                    IsRemoveable = true;
                    SwitchAccountButtonText = AppResources.ButtonManageSubAccount;
                    SwitchAccountMessage = AppResources.StringSwitchProfileMessage;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ProfileViewModel - LoadData", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task LoadContributorUserData()
        {
            try
            {
                // Contributor mode always shows the entry as removable. SwitchAccountButtonText
                // and SwitchAccountMessage are not set here, so on a fresh instance they keep
                // their initial empty strings.
                ProfilePhoto = SubAccountListItem.BackgroundImage;
                DisplayName = SubAccountListItem.Name;
                AccountTypeMessage = AppResources.SwitchProfileViewAccountType;
                IsRemoveable = true;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ProfileViewModel - LoadContributorUserData", e.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Returns the photo URL, or an empty string when the service returns null or throws. The
        /// error is logged, so callers never see an exception from the service call.
        /// </summary>
        private async Task<string> GetProfilePhoto()
        {
            IsBusy = true;
            var picUrl = string.Empty;

            try
            {
                var profilePhoto = await _userService.GetProfilePhoto();

                if (profilePhoto != null)
                {
                    picUrl = profilePhoto.Url;
                }
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("ProfileViewModel - GetProfilePhoto", e.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
            return picUrl;
        }
    }
}
