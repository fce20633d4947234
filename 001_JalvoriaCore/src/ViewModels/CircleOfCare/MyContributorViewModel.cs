/*
 * Backs the screen that lists the current user's contributors and lets the user add them, edit
 * their permissions or remove them. LoadDataAsync fetches contributor records from IUserService.
 * Through CreateContributorsList and GetContributorData, it turns each record into a
 * UIDataCategory tile with a rotating palette color, then publishes the tiles through
 * ContributorsList. ShowOptionsMenu builds a tile's options popup, whose edit and delete items are
 * bound to this view model's commands. Reloading also runs from the OnCultureChanged override and
 * whenever an "OnContributorUpdated" message is sent from the App.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Navigation;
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
    public class MyContributorViewModel : ViewModelBase
    {
        private List<UIDataCategory> _contributorsList;
        private IUserService _userService;

        /// <summary>
        /// Starts at 220; this class never changes it, so any other height comes from a binding or
        /// outside code.
        /// </summary>
        private int _myContributorListViewHeight = 220;

        public MyContributorViewModel(IUserService userService)
        {
            _userService = userService;

            // The subscriber is Application.Current, so this removes the subscription any earlier
            // instance registered under this key. Only the most recently constructed view model
            // reloads when the message arrives.
            MessagingCenter.Unsubscribe<App>(Application.Current, "OnContributorUpdated");
            MessagingCenter.Subscribe<App>(Application.Current, "OnContributorUpdated", async (sender) =>
            {
                await LoadDataAsync();
            });
        }

        #region Properties
        public List<UIDataCategory> ContributorsList
        {
            get { return _contributorsList; }
            set
            {
                _contributorsList = value;
                RaisePropertyChanged(() => ContributorsList);
            }
        }

        public int MyContributorListViewHeight
        {
            get { return _myContributorListViewHeight; }
            set
            {
                _myContributorListViewHeight = value;
                RaisePropertyChanged(() => MyContributorListViewHeight);
            }
        }
        #endregion Properties

        #region Commands
        /// <summary>
        /// Each getter builds a new Command, so reading a property twice gives two distinct command
        /// objects.
        /// </summary>
        public ICommand NavigateToAddContributorCommand => new Command(async () => await NavigateToAddContributor());
        /// <summary>
        /// The parameter is cast to string; the options menu passes the tile's GUID here.
        /// </summary>
        public ICommand DeleteContributorAccountCommand => new Command<object>(async (contributorUserId) => await DeleteContributorAccount((string)contributorUserId));
        /// <summary>
        /// The parameter is cast to UIDataCategory; the options menu passes the whole tile here.
        /// </summary>
        public ICommand EditContributorAccountCommand => new Command<object>(async (uIDataCategoryItem) => await EditiContributorAccount((UIDataCategory)uIDataCategoryItem));
        public ICommand ShowOptionsMenuCommand => new Command<UIDataCategory>(async (uIDataCategoryItem) => await ShowOptionsMenu(uIDataCategoryItem));
        #endregion Commands

        #region Methods
        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Declared async void because it overrides a void method. LoadDataAsync also sets and
        /// clears IsBusy itself, and it catches its own exceptions.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            await LoadDataAsync();
            IsBusy = false;
        }

        /// <summary>
        /// Sets IsLoaded, then waits for the add-contributor modal navigation to complete before
        /// clearing IsBusy.
        /// </summary>
        private async Task NavigateToAddContributor()
        {
            try
            {
                IsBusy = true;
                IsLoaded = true;
                await NavigationService.NavigateToModalAsync<AddContributorViewModel>();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - NavigateToAddContributor", ex.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Nothing is deleted unless the user confirms the dialog. On confirmation, the contributor
        /// is deleted by id and the list is reloaded so the removed tile disappears. IsBusy is
        /// cleared after the try block, so it resets even when the service call throws.
        /// </summary>
        private async Task DeleteContributorAccount(string contributorUserId)
        {
            IsBusy = true;

            try
            {
                if (await DialogService.ConfirmAsync(AppResources.StringRemoveContributorConfirmDescription, AppResources.StringRemoveContributorConfirmTitle, AppResources.StringYes, AppResources.StringNo))
                {
                    await _userService.DeleteContributor(contributorUserId);
                    await LoadDataAsync();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - DeleteContributingAccount", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Rebuilds a ContributorUser from the tile and passes it to the edit modal as navigation
        /// data. Id comes from the tile's GUID; every other field and each permission flag is
        /// copied from the Contributing record. Permissions must be non-null after construction, or
        /// the first permission copy throws and is logged.
        /// </summary>
        private async Task EditiContributorAccount(UIDataCategory uIDataCategoryItem)
        {

            try
            {
                IsBusy = true;

                ContributorUser contributorUser = new ContributorUser();
                contributorUser.Id = uIDataCategoryItem.GUID;
                contributorUser.OwnerUserId = uIDataCategoryItem.Contributing.OwnerUserId;
                contributorUser.ContributingUserId = uIDataCategoryItem.Contributing.ContributingUserId;
                contributorUser.OwnerUsername = uIDataCategoryItem.Contributing.OwnerUsername;
                contributorUser.ContributingUsername = uIDataCategoryItem.Contributing.ContributingUsername;
                contributorUser.OwnerProfilePic = uIDataCategoryItem.Contributing.OwnerProfilePic;
                contributorUser.ContributingProfilePic = uIDataCategoryItem.Contributing.ContributingProfilePic;
                contributorUser.LatestActivityMessage = uIDataCategoryItem.Contributing.LatestActivityMessage;
                contributorUser.ShowDisplayName = uIDataCategoryItem.Contributing.ShowDisplayName;
                contributorUser.Email = uIDataCategoryItem.Contributing.Email;
                contributorUser.Deleted = uIDataCategoryItem.Contributing.Deleted;
                contributorUser.InvitationStatus = uIDataCategoryItem.Contributing.InvitationStatus;
                contributorUser.CreationDate = uIDataCategoryItem.Contributing.CreationDate;
                contributorUser.LastUpdated = uIDataCategoryItem.Contributing.LastUpdated;
                contributorUser.Description = uIDataCategoryItem.Contributing.Description;
                contributorUser.Permissions.MyHealthPermission = uIDataCategoryItem.Contributing.Permissions.MyHealthPermission;
                contributorUser.Permissions.HealthRecordPermission = uIDataCategoryItem.Contributing.Permissions.HealthRecordPermission;
                contributorUser.Permissions.TrackerPermission = uIDataCategoryItem.Contributing.Permissions.TrackerPermission;
                contributorUser.Permissions.ChartPermission = uIDataCategoryItem.Contributing.Permissions.ChartPermission;
                contributorUser.Permissions.ProfilePermission = uIDataCategoryItem.Contributing.Permissions.ProfilePermission;
                contributorUser.Permissions.InboxPermission = uIDataCategoryItem.Contributing.Permissions.InboxPermission;
                contributorUser.Permissions.CommunitiesPermission = uIDataCategoryItem.Contributing.Permissions.CommunitiesPermission;
                contributorUser.Permissions.ConditionInsightsPermission = uIDataCategoryItem.Contributing.Permissions.ConditionInsightsPermission;

                await NavigationService.NavigateToModalAsync<EditContributorViewModel>(contributorUser);

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - AcceptInvite", ex.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Returns the profile photo URL. It returns an empty string when the service returns null
        /// or throws.
        /// </summary>
        private async Task<string> GetProfilePhoto()
        {
            IsBusy = true;
            string ProfilePhotourl = string.Empty;
            try
            {
                Models.Users.ProfilePhoto profilePhoto = await _userService.GetProfilePhoto();

                if (profilePhoto != null)
                {
                    ProfilePhotourl = profilePhoto.Url;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - GetProfilePhoto", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;

            return ProfilePhotourl;
        }
        /// <summary>
        /// A null or empty service result sets an empty list rather than null. If the call throws,
        /// ContributorsList keeps its previous value and IsLoaded is not set.
        /// </summary>
        public async Task LoadDataAsync()
        {
            IsBusy = true;
            try
            {
                var contributorUserList = await _userService.GetContributorsAccount();

                if (contributorUserList != null && contributorUserList.Count > 0)
                {
                    await CreateContributorsList(contributorUserList);
                }
                else
                {
                    ContributorsList = new List<UIDataCategory>();
                }
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - LoadData", ex.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
        }
        /// <summary>
        /// counter gives each tile a sequential Id starting at 0, and colorsIndex cycles through
        /// UIDataDefinition.ColorsPalette. With a three-color palette, five contributors get color
        /// indices 0, 1, 2, 0, 1 and Ids 0 to 4.
        /// </summary>
        private async Task CreateContributorsList(List<ContributorUser> contributorUserList)
        {
            IsBusy = true;
            int counter = 0;
            int colorsIndex = 0;
            List<UIDataCategory> myContributorsList = new List<UIDataCategory>();
            
            try
            {
                //Add all contributing users
                counter = 0;
                foreach (var contUser in contributorUserList)
                {
                    myContributorsList.Add(GetContributorData(contUser, counter, colorsIndex));
                    counter++;

                    // Wraps to 0 after the last palette entry so the index never passes the array
                    // end.
                    if (colorsIndex == UIDataDefinition.ColorsPalette.Length - 1)
                    {
                        colorsIndex = 0;
                    }
                    else
                    {
                        colorsIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - CreateSubAccountList", ex.ToString(), EventLogSeverity.Error);
            }
            // Assigned after the try block, so if one conversion throws, the tiles built before it
            // are still published.
            ContributorsList = myContributorsList;
            IsBusy = false;
        }
        /// <summary>
        /// Builds one tile, with a fixed placeholder as Name when the username is null or
        /// whitespace. Every tile starts with all role flags false. A contributor whose invitation
        /// is still AwaitingResponse is marked IsContributingAwaitingAcceptance and given the
        /// awaiting-action colors from the application resources. Both resource keys must exist and
        /// hold Color values, or the lookup or the cast throws.
        /// </summary>
        private UIDataCategory GetContributorData(ContributorUser contUser, int counter, int colorsIndex)
        {
            IsBusy = true;

            UIDataCategory item = new UIDataCategory();
            item.Id = counter;
            item.Name = !string.IsNullOrWhiteSpace(contUser.ContributingUsername) ? contUser.ContributingUsername : "error_conti";

            item.BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[colorsIndex]);
            item.BackgroundImage = contUser.ContributingProfilePic;

            item.Icon = "\uE7FD";
            item.Badge = 0;
            item.GUID = contUser.Id;
            item.IsMainUserAccount = false;
            item.IsContributing = false;
            item.IsSubAccount = false;

            if (contUser.InvitationStatus == ContributorInvitationType.AwaitingResponse)
            {
                item.IsContributingAwaitingAcceptance = true;
                item.IsMainUserAccount = false;
                item.IsContributing = false;
                item.IsSubAccount = false;

                item.TileBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundLight"];
                item.TileButtonsBackgroundColor = (Color)Application.Current.Resources["AwaitingActionBackgroundDark"];
            }

            // The original ContributorUser stays on the tile so EditiContributorAccount can copy
            // its fields back out.
            item.Contributing = contUser;

            IsBusy = false;

            return item;
        }

        /// <summary>
        /// IsClicked is reset after the try block whatever happens inside it.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {

            try
            {
                IsBusy = true;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            IsClicked = false;
        }
        /// <summary>
        /// Marks the page as loaded and no longer busy.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyContributorViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// IsClicked guards against double taps. A second call while the first is still pushing the
        /// sheet returns immediately.
        /// </summary>
        private async Task ShowOptionsMenu(UIDataCategory parameter)
        {
            if (IsClicked)
            {
                return;
            }
            IsClicked = true;
            
            ActionSheetView dialog = new ActionSheetView();
            ActionSheetViewModel dialogViewModel = new ActionSheetViewModel();

            List<CustomMenuItem> items = new List<CustomMenuItem>();
            // The edit item receives the whole tile and the delete item only its GUID, matching
            // the casts in EditContributorAccountCommand and DeleteContributorAccountCommand.
            items.Add(new CustomMenuItem(AppResources.StringManagePermissions, "\uEA17", EditContributorAccountCommand, parameter));
            items.Add(new CustomMenuItem(AppResources.ButtonDelete, "\uEA75", DeleteContributorAccountCommand, parameter.GUID));
            items.Add(new CustomMenuItem(AppResources.ButtonCancel, "\uEA0C", (Type)null, true, false, false, null, true));

            // The dialog view model gets its menu before it becomes the popup's binding context,
            // so the items are in place when the popup appears.
            await dialogViewModel.InitializeAsync(new CustomMenu(AppResources.NavigationStringMore, items));

            dialog.BindingContext = dialogViewModel;

            await PopupNavigation.Instance.PushAsync(dialog);

            IsClicked = false;
        }
        #endregion Methods
    }
}
