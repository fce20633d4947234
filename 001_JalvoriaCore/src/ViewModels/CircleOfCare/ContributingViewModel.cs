/*
 * Backs a screen that lists the accounts the signed-in user can switch to, split into their own
 * sub-accounts and accounts shared with them as a contributor. LoadDataAsync fetches switch
 * profiles from the user service, and CreateSubAccountList turns each one into a coloured tile in
 * one of two bound lists. Commands delete an entry, answer an invite or switch to another profile.
 * A switch rewrites the stored Settings identity, requests a website token and sets
 * CookiesLoadingSource to a new URL; the Navigated command then opens the configured home page.
 * IsBusy and IsClicked are shared by all handlers and guard against overlapping taps.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Helpers.Utility;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Views.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{
    /// <summary>
    /// View model for the sub-account and contributor list. Both lists are rebuilt from the service
    /// after every change instead of being edited in place.
    /// </summary>
    public class ContributingViewModel : ViewModelBase
    {
        /// <summary>
        /// The _sub accounts list.
        /// </summary>
        private List<UIDataCategory> _subAccountsList;
        /// <summary>
        /// Tiles for profiles shared with this user, including invitations still awaiting a
        /// response; filled alongside _subAccountsList from one service result.
        /// </summary>
        private List<UIDataCategory> _contributingList;

        /// <summary>
        /// The _user service.
        /// </summary>
        private IUserService _userService;

        /// <summary>
        /// The is contributing list empty.
        /// </summary>
        private bool _isContributingListEmpty;

        /// <summary>
        /// The sub user list height.
        /// </summary>
        private int _subUserListViewHeight = 220;

        /// <summary>
        /// Starts empty; it only gets a value when a profile switch succeeds, and then holds a
        /// fresh blank-page URL.
        /// </summary>
        private string _cookiesLoadingSource = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContributingViewModel"/> class.
        /// </summary>
        /// <param name="userService">
        /// The user service.
        /// </param>
        public ContributingViewModel(IUserService userService)
        {
            // Every load, delete and status change in this class goes through this service
            // instance.
            _userService = userService;
        }

        /// <summary>
        /// Tiles for SwitchProfile entries that carry a User. The list is only replaced, never
        /// changed in place, because only the setter raises a change notification.
        /// </summary>
        public List<UIDataCategory> SubAccountsList
        {
            get
            {
                return _subAccountsList;
            }

            set
            {
                _subAccountsList = value;
                RaisePropertyChanged(() => SubAccountsList);
            }
        }

        /// <summary>
        /// Gets or sets the contributing list.
        /// </summary>
        public List<UIDataCategory> ContributingList
        {
            get
            {
                return _contributingList;
            }

            set
            {
                _contributingList = value;
                RaisePropertyChanged(() => ContributingList);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is contributing list empty.
        /// </summary>
        public bool IsContributingListEmpty
        {
            get
            {
                return this._isContributingListEmpty;
            }

            set
            {
                this._isContributingListEmpty = value;
                this.RaisePropertyChanged(() => this.IsContributingListEmpty);
            }
        }

        /// <summary>
        /// Gets or sets the cookies loading source.
        /// </summary>
        public string CookiesLoadingSource
        {
            get
            {
                return this._cookiesLoadingSource;
            }

            set
            {
                this._cookiesLoadingSource = value;
                this.RaisePropertyChanged(() => this.CookiesLoadingSource);
            }
        }

        /// <summary>
        /// Gets or sets the sub user list view height.
        /// </summary>
        public int SubUserListViewHeight
        {
            get
            {
                return this._subUserListViewHeight;
            }

            set
            {
                this._subUserListViewHeight = value;
                this.RaisePropertyChanged(() => this.SubUserListViewHeight);
            }
        }

        /// <summary>
        /// Each command property is expression-bodied, so every read creates a new Command; the
        /// option menus read SwitchUserCommand and the others at the moment they build their items.
        /// </summary>
        public ICommand NavigateToAddSubAccountCommand => new Command(async () => await NavigateToAddSubAccount());

        public ICommand DeleteSubUserAccountCommand => new Command<UIDataCategory>(async (userInfo) => await DeleteSubUserAccount(userInfo));

        public ICommand DeleteContributingAccountCommand => new Command<ContributorUser>(async (contributorUser) => await DeleteContributingAccount(contributorUser));

        public ICommand AcceptInviteCommand => new Command<ContributorUser>(async (contributorUser) => await AcceptInvite(contributorUser));

        public ICommand DeclineInviteCommand => new Command<ContributorUser>(async (contributorUser) => await DeclineInvite(contributorUser));

        public ICommand SwitchUserCommand => new Command<UIDataCategory>(async (userInfo) => await SwitchUser(userInfo));

        public ICommand SwitchContributingCommand => new Command<ContributorUser>(async (contributorUser) => await SwitchContributing(contributorUser));

        public ICommand ShowSubAccountOptionsMenuCommand => new Command<UIDataCategory>(async (uIDataCategoryItem) => await ShowSubAccountOptionsMenu(uIDataCategoryItem));

        public ICommand ShowOtherUsersOptionsMenuCommand => new Command<ContributorUser>(async (uIDataCategoryItem) => await ShowOtherUsersOptionsMenu(uIDataCategoryItem));

        /// <summary>
        /// Receives web view navigation-start events; Navigating only toggles busy state and clears
        /// IsClicked.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));

        /// <summary>
        /// Receives web view navigation-finished events; Navigated uses them to leave this screen
        /// for the configured home page.
        /// </summary>
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));

        /// <summary>
        /// The initialize async.
        /// </summary>
        /// <param name="navigationData">
        /// The navigation data.
        /// </param>
        /// <returns>
        /// The <see cref="Task" />.
        /// </returns>
        public override async Task InitializeAsync(object navigationData)
        {
            // Loads no data itself; LoadDataAsync is public and also runs on culture change and
            // after each delete or invite answer.
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// The on culture changed.
        /// </summary>
        /// <param name="culture">
        /// The culture.
        /// </param>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            // Reloading rebuilds the tiles, so relationship descriptions and resource-based
            // colours are produced again after the culture changes.
            IsBusy = true;
            await LoadDataAsync();
            IsBusy = false;
        }

        /// <summary>
        /// The navigate to add sub account.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task NavigateToAddSubAccount()
        {
            try
            {
                // Ignores a second tap while one navigation is in progress; the finally block
                // clears the flag on every path, including early returns.
                if (IsClicked)
                {
                    return;
                }

                IsClicked = true;
                IsBusy = true;
                IsLoaded = true;
                // When the subscription check for sub-accounts returns false, the method returns
                // before navigating, and the finally block still resets IsBusy and IsClicked.
                if (!await SubscriptionHelper.CheckFeatureAvailability(SubscriptionFeature.SubAccounts, 1, string.Empty, true))
                {
                    return;
                }

                // Opens the add-sub-account page modally. This list is not refreshed here, only by
                // a later LoadDataAsync call.
                await NavigationService.NavigateToModalAsync<AddSubAccountViewModel>();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - NavigateToAddContributor", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        /// <summary>
        /// The delete sub user account.
        /// </summary>
        /// <param name="userInfo">
        /// The user info.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task DeleteSubUserAccount(UIDataCategory userInfo)
        {
            try
            {
                IsBusy = true;
                // Nothing is deleted unless the user confirms. After the delete, the whole list is
                // reloaded rather than the tile being removed locally.
                if (await DialogService.ConfirmAsync(AppResources.StringRemoveSubAccountConfirmDescription, AppResources.StringRemoveSubAccountConfirmTitle, AppResources.StringYes, AppResources.StringNo))
                {
                    // The tile's GUID was copied from User.Id in GetData, so that is the key sent
                    // for deletion; a null userInfo throws here and ends in the catch block.
                    await _userService.DeleteSubAccount(userInfo.GUID);
                    await LoadDataAsync();
                }

                // Cleared on both paths: here after a normal run, and in the catch block after a
                // failure.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - DeleteSubUserAccount", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// The delete contributing account.
        /// </summary>
        /// <param name="contributorUser">
        /// The contributor user.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task DeleteContributingAccount(ContributorUser contributorUser)
        {
            IsBusy = true;
            try
            {
                // Reuses the sub-account removal texts for the confirmation; the contributor link
                // is removed by a status update, not by a delete call.
                if (await DialogService.ConfirmAsync(AppResources.StringRemoveSubAccountConfirmDescription, AppResources.StringRemoveSubAccountConfirmTitle, AppResources.StringYes, AppResources.StringNo))
                {
                    // The Deleted flag is set on the passed object itself before the service call,
                    // and the list reload that follows replaces the tiles from fresh data.
                    contributorUser.Deleted = true;
                    await _userService.UpdateContributorStatus(contributorUser);
                    await LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - DeleteContributingAccount", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        }

        /// <summary>
        /// The accept invite.
        /// </summary>
        /// <param name="contributorUser">
        /// The contributor user.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task AcceptInvite(ContributorUser contributorUser)
        {
            try
            {
                IsBusy = true;
                // The null check comes after the confirmation, so a null contributor still shows
                // the dialog and then does nothing.
                if (await DialogService.ConfirmAsync(AppResources.StringAcceptInviteConfirmDescription, AppResources.StringAcceptInviteConfirmTitle, AppResources.StringYes, AppResources.StringNo) && contributorUser != null)
                {
                    // Accepting sets InvitationStatus on the passed object and sends it through
                    // UpdateContributorStatus, the same call used for deletion.
                    contributorUser.InvitationStatus = ContributorInvitationType.Accepted;
                    await _userService.UpdateContributorStatus(contributorUser);
                    await LoadDataAsync();
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - AcceptInvite", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// The decline invite.
        /// </summary>
        /// <param name="contributorUser">
        /// The contributor user.
        /// </param>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        private async Task DeclineInvite(ContributorUser contributorUser)
        {
            try
            {
                IsBusy = true;
                if (await DialogService.ConfirmAsync(AppResources.StringDeclineInviteConfirmDescription, AppResources.StringDeclineInviteConfirmTitle, AppResources.StringYes, AppResources.StringNo) && contributorUser != null)
                {
                    contributorUser.InvitationStatus = ContributorInvitationType.Declined;
                    // Declining goes through UpdateContributor, while accepting and deleting use
                    // UpdateContributorStatus.
                    await _userService.UpdateContributor(contributorUser);
                    await LoadDataAsync();
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - DeclineInvite", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task SwitchContributing(ContributorUser contributorUser)
        {
            // Snapshot of the five identity settings written below, so the catch block can put
            // them back if any later step throws.
            var previousSubUsername = Settings.SubUsername;
            var previousUserType = Settings.UserType;
            var previousTokenExpiry = Settings.WebsiteAuthTokenExpiry;
            var previousIsContributorProfile = Settings.IsContributorProfile;
            var previousIsUserSwitched = Settings.IsUserSwitched;
            try
            {
                IsBusy = true;
                if (await DialogService.ConfirmAsync(AppResources.StringSwitchToContributeDescription, AppResources.StringSwitchToContributeTitle, AppResources.StringYes, AppResources.StringNo) && contributorUser != null && contributorUser != null)
                {
                    // Choosing an entry owned by the parent username means returning to the main
                    // account: SubUsername is cleared and the type becomes Primary. Otherwise the
                    // owner becomes the SubUsername with type Contributor.
                    if (contributorUser.OwnerUsername == Settings.ParentUsername)
                    {
                        Settings.SubUsername = string.Empty;
                        Settings.UserType = LoggedInUserType.Primary;
                    }
                    else
                    {
                        Settings.SubUsername = contributorUser.OwnerUsername;
                        Settings.UserType = LoggedInUserType.Contributor;
                    }

                    // The expiry reset and the switch flags are written before the token request,
                    // so the new identity settings are already stored when GetWebsiteAccessToken
                    // runs.
                    Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                    Settings.IsContributorProfile = true;
                    Settings.IsUserSwitched = true;
                    await Helpers.Settings.GetWebsiteAccessToken();
                    // A new GUID in the query string means each switch produces a URL different
                    // from the previous one, so the bound property always changes and raises its
                    // notification.
                    CookiesLoadingSource = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();
                    // The contributor's eight permission flags are copied into Settings. A null
                    // Permissions object throws here, and the catch block restores the snapshot.
                    Settings.ContributingPermissionMyHealth = contributorUser.Permissions.MyHealthPermission;
                    Settings.ContributingPermissionHealthRecord = contributorUser.Permissions.HealthRecordPermission;
                    Settings.ContributingPermissionTrackers = contributorUser.Permissions.TrackerPermission;
                    Settings.ContributingPermissionCharts = contributorUser.Permissions.ChartPermission;
                    Settings.ContributingPermissionProfile = contributorUser.Permissions.ProfilePermission;
                    Settings.ContributingPermissionInbox = contributorUser.Permissions.InboxPermission;
                    Settings.ContributingPermissionCommunities = contributorUser.Permissions.CommunitiesPermission;
                    Settings.ContributingPermissionConditionInsights = contributorUser.Permissions.ConditionInsightsPermission;
                    // Runs last, once every identity and permission setting for the new profile
                    // has been written.
                    UIDataDefinition.InitializeUIData();
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                Settings.SubUsername = previousSubUsername;
                Settings.UserType = previousUserType;
                Settings.WebsiteAuthTokenExpiry = previousTokenExpiry;
                Settings.IsContributorProfile = previousIsContributorProfile;
                Settings.IsUserSwitched = previousIsUserSwitched;
                IsBusy = false;
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - SwitchContributing", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Returns the photo URL, or an empty string when the service returns null or throws;
        /// failures are logged and never rethrown.
        /// </summary>
        private async Task<string> GetProfilePhoto()
        {
            IsBusy = true;
            string url = string.Empty;
            try
            {
                var photos = await _userService.GetProfilePhoto();
                if (photos != null)
                {
                    url = photos.Url;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
            return url;
        }

        private async Task SwitchUser(UIDataCategory userInfo)
        {
            try
            {
                // Tiles marked disabled by GetData, because their subscription is restricted, show
                // an upgrade alert instead of switching. This check reads userInfo before the null
                // test below.
                if (userInfo.IsDisabled)
                {
                    await SubscriptionHelper.ShowUpgradeAlert(AppResources.FeatureSubAccountsAccessUpgrade);
                    return;
                }

                IsBusy = true;
                string name = string.Empty;
                if (await DialogService.ConfirmAsync(AppResources.StringSwitchToSubAccountDescription, AppResources.StringSwitchToSubAccountTitle, AppResources.StringYes, AppResources.StringNo) && userInfo != null)
                {
                    IsBusy = true;
                    // Name holds User.Username from GetData. A tile whose name equals
                    // ParentUsername switches back to the primary account; any other name becomes
                    // the active sub-account.
                    if (userInfo.Name == Settings.ParentUsername)
                    {
                        Settings.SubUsername = string.Empty;
                        name = Settings.ParentUsername;
                        Settings.UserType = LoggedInUserType.Primary;
                    }
                    else
                    {
                        Settings.SubUsername = userInfo.Name;
                        name = Settings.SubUsername;
                        Settings.UserType = LoggedInUserType.SubAccount;
                    }

                    // Unlike SwitchContributing, this path clears the contributor flag and the
                    // add-sub-account permission, and has no snapshot to restore if a later step
                    // throws.
                    Settings.IsContributorProfile = false;
                    Settings.WebsiteAuthTokenExpiry = DateTimeUtility.MinDate;
                    Settings.SubAccountPermissionAddSubAccount = false;
                    Settings.IsUserSwitched = true;
                    await Helpers.Settings.GetWebsiteAccessToken();
                    CookiesLoadingSource = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();
                    UIDataDefinition.InitializeUIData();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - SwitchUser", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The load data async.
        /// </summary>
        /// <returns>
        /// The <see cref="Task"/>.
        /// </returns>
        public async Task LoadDataAsync()
        {
            IsBusy = true;

            try
            {
                // Both a null result and an empty list publish two empty lists and mark the
                // contributing list empty. If the call throws, the previous lists stay as they
                // were.
                List<SwitchProfile> subAccountsList = await _userService.GetSwitchProfileAccount();
                if (subAccountsList != null)
                {
                    if (subAccountsList.Count > 0)
                    {
                        await CreateSubAccountList(subAccountsList);
                    }
                    else
                    {
                        SubAccountsList = new List<UIDataCategory>();
                        ContributingList = new List<UIDataCategory>();
                        IsContributingListEmpty = true;
                    }
                }
                else
                {
                    SubAccountsList = new List<UIDataCategory>();
                    ContributingList = new List<UIDataCategory>();
                    IsContributingListEmpty = true;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - LoadData", ex.ToString(), EventLogSeverity.Error);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Builds both lists in one pass. subAccountCounter numbers every input entry, so the Ids
        /// in each list come from one shared sequence and can have gaps. creatingAccountCounter
        /// cycles through the colour palette: with four colours it gives 0,1,2,3,0,1 for six
        /// entries.
        /// </summary>
        private async Task CreateSubAccountList(List<SwitchProfile> subUserAccountsList)
        {
            IsBusy = true;
            int subAccountCounter = 0;
            int creatingAccountCounter = 0;
            List<UIDataCategory> subAccountsList = new List<UIDataCategory>();
            List<UIDataCategory> contributingList = new List<UIDataCategory>();
            try
            {
                subAccountCounter = 0;
                foreach (SwitchProfile switchProfile in subUserAccountsList)
                {
                    // An entry that carries a User becomes a sub-account tile even if Contributing
                    // is also set. An entry with neither still uses up an Id and a palette colour.
                    if (switchProfile.User != null)
                    {
                        User subUserItem = switchProfile.User;
                        subAccountsList.Add(GetData(subUserItem, subAccountCounter, creatingAccountCounter));
                    }
                    else if (switchProfile.Contributing != null)
                    {
                        ContributorUser contribUserItem = switchProfile.Contributing;
                        contributingList.Add(GetContributorData(contribUserItem, subAccountCounter, creatingAccountCounter));
                    }

                    subAccountCounter++;
                    if (creatingAccountCounter == UIDataDefinition.ColorsPalette.Length - 1)
                    {
                        creatingAccountCounter = 0;
                    }
                    else
                    {
                        creatingAccountCounter++;
                    }
                }
            }
            catch (Exception ex)
            {
                // After an exception, the tiles built before the failure are still published
                // below, so the screen shows a partial list rather than the old one.
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - CreateSubAccountList", ex.ToString(), EventLogSeverity.Error);
            }

            SubAccountsList = subAccountsList;
            ContributingList = contributingList;
            // The empty flag follows only the contributing list; an empty sub-account list does
            // not change it.
            if (contributingList.Count <= 0)
            {
                IsContributingListEmpty = true;
            }
            else
            {
                IsContributingListEmpty = false;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Builds a contributor tile from the owner's name and picture, with GUID set to the
        /// contributor record Id. Its IsBusy toggling runs inside the caller's loop and leaves
        /// IsBusy false on return.
        /// </summary>
        private UIDataCategory GetContributorData(ContributorUser contUser, int counter, int colorsIndex)
        {
            IsBusy = true;
            UIDataCategory dataItem = new UIDataCategory();
            dataItem.Id = counter;
            dataItem.Name = contUser.OwnerUsername;
            dataItem.BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[colorsIndex]);
            dataItem.BackgroundImage = contUser.OwnerProfilePic;
            dataItem.Icon = "\uE7FD";
            dataItem.Badge = 0;
            dataItem.GUID = contUser.Id;
            dataItem.IsMainUserAccount = false;
            dataItem.IsContributing = true;
            dataItem.IsSubAccount = false;
            // A pending invitation clears all three role flags, sets the awaiting flag instead and
            // takes its colours from application resources. A missing or non-Color resource
            // throws, and CreateSubAccountList catches it, ending the loop early.
            if (contUser.InvitationStatus == ContributorInvitationType.AwaitingResponse)
            {
                dataItem.IsContributingAwaitingAcceptance = true;
                dataItem.IsMainUserAccount = false;
                dataItem.IsContributing = false;
                dataItem.IsSubAccount = false;
                dataItem.TileBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundLight"];
                dataItem.TileButtonsBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundDark"];
                dataItem.IsShared = false;
            }

            // Keeps the source ContributorUser on the tile, the type that the invite, delete and
            // contributor menu commands take.
            dataItem.Contributing = contUser;
            IsBusy = false;
            return dataItem;
        }

        /// <summary>
        /// Builds a sub-account tile from a User, with the relationship shown as its description
        /// and GUID set to User.Id, the value DeleteSubUserAccount sends.
        /// </summary>
        private UIDataCategory GetData(User user, int counter, int colorsIndex)
        {
            IsBusy = true;
            UIDataCategory dataItem = new UIDataCategory();
            dataItem.Id = counter;
            dataItem.Name = user.Username;
            dataItem.BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[colorsIndex]);
            dataItem.BackgroundImage = user.ProfilePic;
            dataItem.Icon = "\uE7FD";
            dataItem.Badge = 0;
            dataItem.GUID = user.Id;
            // A missing relationship and an unmapped one both give "Other". These descriptions are
            // fixed English literals, not AppResources strings.
            if (user.RelationshipWithCarer.HasValue)
            {
                dataItem.Description = GetRelationsDescription(user.RelationshipWithCarer.Value);
            }
            else
            {
                dataItem.Description = "Other";
            }

            dataItem.IsMainUserAccount = false;
            dataItem.IsContributing = false;
            dataItem.IsSubAccount = true;
            // A subscription-restricted user gets a half-opacity tile with disabled colours, and
            // IsDisabled set so that SwitchUser shows the upgrade alert instead of switching.
            if (user.SubscriptionRestricted)
            {
                dataItem.TileBackgroundColor = (Color)Application.Current.Resources["DisabledButtonColor"];
                dataItem.TileButtonsBackgroundColor = (Color)Application.Current.Resources["ButtonBackgroundDisabledColor"];
                dataItem.Opacity = 0.5;
                dataItem.IsDisabled = true;
                dataItem.IsShared = false;
            }

            IsBusy = false;
            return dataItem;
        }

        /// <summary>
        /// Maps each listed relationship to a fixed English label; any value not listed falls to
        /// the default "Other".
        /// </summary>
        public string GetRelationsDescription(UserRelationship relationship)
        {
            switch (relationship)
            {
                case UserRelationship.Son:
                    return "Son";
                case UserRelationship.Daughter:
                    return "Daughter";
                case UserRelationship.Child:
                    return "Child";
                case UserRelationship.Parent:
                    return "Parent";
                case UserRelationship.Guardian:
                    return "Guardian";
                case UserRelationship.Spouse:
                    return "Spouse";
                case UserRelationship.DomesticPartner:
                    return "Domestic Partner";
                case UserRelationship.Relative:
                    return "Relative";
                case UserRelationship.Self:
                    return "Self";
                default:
                    return "Other";
            }
        }

        /// <summary>
        /// The navigating.
        /// </summary>
        /// <param name="param">
        /// The param.
        /// </param>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            // Only flips IsBusy on and off, then clears IsClicked after the try block, so the
            // double-tap guard is released when a page load starts.
            try
            {
                IsBusy = true;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        /// <summary>
        /// The navigated.
        /// </summary>
        /// <param name="param">
        /// The param.
        /// </param>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
                // The stored footer home page setting is cast to PrimaryNavigation and resolved to
                // a page type. When no type is found, the Today feed opens instead.
                var footerHomePage = (PrimaryNavigation)Settings.FooterMenuHomePage;
                Type viewnavigation = AppSettingHelper.GetNavigationPage(footerHomePage);
                INavigationService navService = ViewModelLocator.Resolve<INavigationService>();
                if (viewnavigation != null)
                {
                    AppSettingHelper.SetFooterNavigationSelection(viewnavigation);
                    // The page's open state decides whether it is pushed modally or as a normal
                    // navigation.
                    if (AppSettingHelper.GetNavigationPageState(viewnavigation) == PrimaryNavigationOpenState.Modal)
                    {
                        await navService.NavigateToModalByType(viewnavigation, true);
                    }
                    else
                    {
                        await navService.NavigateToAsyncByType(viewnavigation, true);
                    }
                }
                else
                {
                    await navService.NavigateToAsync<TodayFeedViewModel>(true);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(ContributingViewModel) + " - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Shows a popup with switch, delete and cancel items, each carrying the same tile.
        /// IsClicked blocks repeat taps only until PushAsync returns, not while the popup stays
        /// open.
        /// </summary>
        private async Task ShowSubAccountOptionsMenu(UIDataCategory parameter)
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;
            ActionSheetView dialog = new ActionSheetView();
            Navigation.ActionSheetViewModel dialogViewModel = new Navigation.ActionSheetViewModel();
            List<CustomMenuItem> menu = new List<CustomMenuItem>();
            menu.Add(new CustomMenuItem(AppResources.StringSwitchAccount, "\uEB09", SwitchUserCommand, parameter));
            menu.Add(new CustomMenuItem(AppResources.ButtonDelete, "\uEA75", DeleteSubUserAccountCommand, parameter));
            // The cancel item carries no command or parameter, only flag arguments for
            // CustomMenuItem.
            menu.Add(new CustomMenuItem(AppResources.ButtonCancel, "\uEA0C", (Type)null, true, false, false, null, true));
            await dialogViewModel.InitializeAsync(new CustomMenu(AppResources.NavigationStringMore, menu));
            dialog.BindingContext = dialogViewModel;
            await PopupNavigation.Instance.PushAsync(dialog);
            IsClicked = false;
        }

        /// <summary>
        /// Same popup as the sub-account menu, but it takes a ContributorUser and wires the
        /// contributor switch and delete commands, which expect that type.
        /// </summary>
        private async Task ShowOtherUsersOptionsMenu(ContributorUser parameter)
        {
            if (IsClicked)
            {
                return;
            }

            IsClicked = true;
            ActionSheetView dialog = new ActionSheetView();
            Navigation.ActionSheetViewModel dialogViewModel = new Navigation.ActionSheetViewModel();
            List<CustomMenuItem> menu = new List<CustomMenuItem>();
            menu.Add(new CustomMenuItem(AppResources.StringSwitchAccount, "\uEB09", SwitchContributingCommand, parameter));
            menu.Add(new CustomMenuItem(AppResources.ButtonDelete, "\uEA75", DeleteContributingAccountCommand, parameter));
            menu.Add(new CustomMenuItem(AppResources.ButtonCancel, "\uEA0C", (Type)null, true, false, false, null, true));
            await dialogViewModel.InitializeAsync(new CustomMenu(AppResources.NavigationStringMore, menu));
            dialog.BindingContext = dialogViewModel;
            await PopupNavigation.Instance.PushAsync(dialog);
            IsClicked = false;
        }
    }
}
