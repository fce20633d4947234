/*
 * Drives a profile-switching screen that combines a native list of switchable accounts with two
 * embedded web pages, one for managing contributors and one for records shared with the user.
 * InitializeAsync picks the starting tab, points both web views at their pages and calls
 * LoadDataAsync; a culture change runs LoadDataAsync again. LoadDataAsync fills the static UI
 * data, profile photo and display name, then turns the service's account entries into list items
 * through CreateSubAccountList, GetData and GetContributorData. Navigating inspects each web-view
 * URL: record links are cancelled and opened as a native page, and blank-page marker URLs swap a
 * web view for an empty-state item. Each command property builds a new Command every time it is
 * read.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.ViewModels.Viewer;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class SwitchProfileViewModel : ViewModelBase
    {
        /// <summary>
        /// Public field copied into ContributorSource by InitializeAsync. Assigning the field
        /// directly raises no change notification, so bound views only see it through the property.
        /// </summary>
        public string _contributorUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/Contributor.aspx?PageName=ManageContributor&call_navigating";
        /// <summary>
        /// Public field copied into SharedHealthRecordListSource by InitializeAsync.
        /// </summary>
        public string _sharedHealthRecordListSourceUrl = GlobalSetting.WebsiteUrl + "/Mobile/Viewer/SharedView.aspx?PageName=SharedView&call_navigating";
        private string _profilePhoto = string.Empty;
        private string _displayName = string.Empty;
        private string _viewTitle = AppResources.NavigationStringCareCircle;
        private List<UIDataCategory> _samplesCategories;
        private List<UIDataCategory> _subAccountsList;
        private List<ContributorUser> _contributingList;
        private List<UIDataGroup> _samplesGroupedByCategory;
        private List<UIDataItem> _allUIData;
        private IUserService _userService;
        /// <summary>
        /// Public backing field of SharedHealthRecordListSource. Writing it directly skips
        /// RaisePropertyChanged.
        /// </summary>
        public string _sharedHealthRecordListSource = string.Empty;
        private string _contributorSource = string.Empty;
        /// <summary>
        /// Stays 0 unless InitializeAsync receives a non-zero int as navigation data.
        /// </summary>
        private int _currentTabIndex;
        /// <summary>
        /// Empty-state items that replace a list or web view when it has nothing to show.
        /// LoadDataAsync fills the sub-account item, and Navigating fills the contributor and
        /// shared-with-me items.
        /// </summary>
        private NoRecordDataItem _subAccountNoDataItem;
        private NoRecordDataItem _contributorNoDataItem;
        private NoRecordDataItem _sharedWithMeNoDataItem;
        private bool _showSubAccountList;
        private bool _showContributingList;
        private bool _showSubAccountNoDataItem;
        private bool _showContributingNoDataItem;
        private bool _showContributorNoDataItem;
        private bool _showSharedWithMeNoDataItem;
        /// <summary>
        /// Both web views start visible. Navigating turns each one off only when its blank-page
        /// marker URL is seen.
        /// </summary>
        private bool _showContributors = true;
        private bool _showSharedWithMe = true;

        /// <summary>
        /// Navigating always sets this to the opposite of ShowContributors, so the tab shows either
        /// the web view or the empty state. Like every setter here, it raises the change event even
        /// when the value is unchanged.
        /// </summary>
        public bool ShowContributorNoDataItem
        {
            get => _showContributorNoDataItem;
            set
            {
                _showContributorNoDataItem = value;
                RaisePropertyChanged(() => ShowContributorNoDataItem);
            }
        }
        /// <summary>
        /// Set by Navigating together with ShowSharedWithMe, always to the opposite value.
        /// </summary>
        public bool ShowSharedWithMeNoDataItem
        {
            get => _showSharedWithMeNoDataItem;
            set
            {
                _showSharedWithMeNoDataItem = value;
                RaisePropertyChanged(() => ShowSharedWithMeNoDataItem);
            }
        }
        public bool ShowContributors
        {
            get => _showContributors;
            set
            {
                _showContributors = value;
                RaisePropertyChanged(() => ShowContributors);
            }
        }
        public bool ShowSharedWithMe
        {
            get => _showSharedWithMe;
            set
            {
                _showSharedWithMe = value;
                RaisePropertyChanged(() => ShowSharedWithMe);
            }
        }

        /// <summary>
        /// Bound source of the shared-records web view, set once per InitializeAsync from
        /// _sharedHealthRecordListSourceUrl.
        /// </summary>
        public string SharedHealthRecordListSource
        {
            get => _sharedHealthRecordListSource;
            set
            {
                _sharedHealthRecordListSource = value;
                RaisePropertyChanged(() => SharedHealthRecordListSource);
            }
        }

        public string ViewTitle
        {
            get => _viewTitle;
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        /// <summary>
        /// Bound source of the contributor web view, set once per InitializeAsync from
        /// _contributorUrl.
        /// </summary>
        public string ContributorSource
        {
            get => _contributorSource;
            set
            {
                _contributorSource = value;
                RaisePropertyChanged(() => ContributorSource);
            }
        }

        /// <summary>
        /// LoadDataAsync sets this to true only when the service returns at least one account
        /// entry.
        /// </summary>
        public bool ShowSubAccountList
        {
            get => _showSubAccountList;
            set
            {
                _showSubAccountList = value;
                RaisePropertyChanged(() => ShowSubAccountList);
            }
        }

        public int CurrentTabIndex
        {
            get => _currentTabIndex;
            set
            {
                _currentTabIndex = value;
                RaisePropertyChanged(() => CurrentTabIndex);
            }
        }
        public bool ShowContributingList
        {
            get => _showContributingList;
            set
            {
                _showContributingList = value;
                RaisePropertyChanged(() => ShowContributingList);
            }
        }
        /// <summary>
        /// Reset to false at the start of every LoadDataAsync, then set to true only when the
        /// account list is empty.
        /// </summary>
        public bool ShowSubAccountNoDataItem
        {
            get => _showSubAccountNoDataItem;
            set
            {
                _showSubAccountNoDataItem = value;
                RaisePropertyChanged(() => ShowSubAccountNoDataItem);
            }
        }
        public bool ShowContributingNoDataItem
        {
            get => _showContributingNoDataItem;
            set
            {
                _showContributingNoDataItem = value;
                RaisePropertyChanged(() => ShowContributingNoDataItem);
            }
        }
        public NoRecordDataItem SubAccountNoDataItem
        {
            get => _subAccountNoDataItem;
            set
            {
                _subAccountNoDataItem = value;
                RaisePropertyChanged(() => SubAccountNoDataItem);
            }
        }
        public NoRecordDataItem ContributorNoDataItem
        {
            get => _contributorNoDataItem;
            set
            {
                _contributorNoDataItem = value;
                RaisePropertyChanged(() => ContributorNoDataItem);
            }
        }
        public NoRecordDataItem SharedWithMeNoDataItem
        {
            get => _sharedWithMeNoDataItem;
            set
            {
                _sharedWithMeNoDataItem = value;
                RaisePropertyChanged(() => SharedWithMeNoDataItem);
            }
        }
        public string ProfilePhoto
        {
            get => _profilePhoto;
            set
            {
                _profilePhoto = value;
                RaisePropertyChanged(() => ProfilePhoto);
            }
        }
        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                RaisePropertyChanged(() => DisplayName);
            }
        }

        /// <summary>
        /// Populated from UIDataDefinition in LoadDataAsync, so it is re-read after each culture
        /// change.
        /// </summary>
        public List<UIDataCategory> UIDataCategories
        {
            get
            {
                return _samplesCategories;
            }
            set
            {
                _samplesCategories = value;
                RaisePropertyChanged(() => UIDataCategories);
            }
        }
        /// <summary>
        /// Built by CreateSubAccountList. LoadDataAsync assigns it only when the service returns
        /// entries, so an empty result leaves the earlier value in place.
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
        public List<ContributorUser> ContributingList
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

        public List<UIDataItem> AllUIData
        {
            get
            {
                return _allUIData;
            }
            set
            {
                _allUIData = value;
                RaisePropertyChanged(() => AllUIData);
            }
        }

        public List<UIDataGroup> UIDataGroupedByCategory
        {
            get
            {
                return _samplesGroupedByCategory;
            }
            set
            {
                _samplesGroupedByCategory = value;
                RaisePropertyChanged(() => UIDataGroupedByCategory);
            }
        }

        /// <summary>
        /// The service supplies both the account entries and the profile photo that LoadDataAsync
        /// loads.
        /// </summary>
        public SwitchProfileViewModel(IUserService userService)
        {
            _userService = userService;
        }

        /// <summary>
        /// Passes the web view's Navigating event arguments to Navigating. Navigating sets Cancel
        /// before its first await, and an async lambda runs synchronously up to that point, so the
        /// web view sees the cancellation when the event returns.
        /// </summary>
        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) =>
                {
                    await Navigating(param);
                });
            }
        }

        /// <summary>
        /// Passes the web view's Navigated event to Navigated, which clears IsBusy once a page has
        /// finished loading.
        /// </summary>
        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) =>
                {
                    await Navigated(param);
                });
            }
        }

        public ICommand NavigateToAddContributorCommand
        {
            get
            {
                return new Command(async () =>
                await NavigateToAddContributor());
            }
        }
        public ICommand NavigateToAddSubAccountCommand
        {
            get
            {
                return new Command(async () =>
                await NavigateToAddSubAccount());
            }
        }
        /// <summary>
        /// Despite its name, the lambda parameter is the tapped UIDataItem, and it hides the
        /// property of the same name inside the lambda.
        /// </summary>
        public ICommand NavigateToViewCommand
        {
            get
            {
                return new Command<UIDataItem>(async (UIDataGroupedByCategory) =>
                await NavigateToView(UIDataGroupedByCategory));
            }
        }
        public ICommand NavigateToProfileViewSubAccountCommand
        {
            get
            {
                // The parameter is the tapped account entry built by CreateSubAccountList. Its
                // flags decide the target page in NavigateToProfileViewSubAccount.
                return new Command<UIDataCategory>(async (UIDataGroupedByCategory) =>
                await NavigateToProfileViewSubAccount(UIDataGroupedByCategory));
            }
        }
        public ICommand NavigateToProfileViewContributingCommand
        {
            get
            {
                return new Command<ContributorUser>(async (UIDataGroupedByCategory) =>
                await NavigateToProfileViewContributing(UIDataGroupedByCategory));
            }
        }

        /// <summary>
        /// Marks the view busy and loaded, then opens the add-contributor page. IsBusy is cleared
        /// after the navigation task completes. Exceptions are only logged.
        /// </summary>
        private async Task NavigateToAddContributor()
        {

            try
            {
                IsBusy = true;
                IsLoaded = true;
                await NavigationService.NavigateToAsync<AddContributorViewModel>();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - NavigateToAddContributor", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Same sequence as NavigateToAddContributor, but it opens the add-sub-account page.
        /// </summary>
        private async Task NavigateToAddSubAccount()
        {

            try
            {
                IsBusy = true;
                IsLoaded = true;
                await NavigationService.NavigateToAsync<AddSubAccountViewModel>();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - NavigateToAddContributor", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Fires when either web view finishes loading. It ends the busy state that the view
        /// model's own steps set.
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
                await EventLogHelper.LogEvent("SwitchProfileViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Classifies a URL the web view is about to load. Both the URL and each pattern are
        /// lowercased, so matching ignores case. For example, ".../pages/viewer/VIEW.aspx?viewid=7"
        /// matches the record-view pattern. The two marker blocks each exclude the other marker, so
        /// a marker URL changes only its own tab's flags. Any other URL makes both web views
        /// visible again.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // A record link never loads inside the web view. It is cancelled and opened as a
                // native page, with the full URL passed as navigation data, and IsClicked is set
                // for the duration of the navigation.
                if (param.Url.ToLower().Contains("/Pages/Viewer/View.aspx?ViewId=".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToAsyncByType(typeof(SharedHealthRecordViewModel), param.Url, false);
                    IsClicked = false;
                }
                // Skipped for the shared-view marker, so that marker cannot reset the contributor
                // tab.
                if (!param.Url.ToLower().Contains("/Mobile/BlankWebView.aspx?PageName=SharedView".ToLower()))
                {
                    // The contributor marker URL is cancelled, and the contributor web view is
                    // replaced by an empty state whose PageType is the add-contributor page.
                    if (param.Url.ToLower().Contains("/Mobile/BlankWebView.aspx?PageName=ManageContributor".ToLower()))
                    {
                        param.Cancel = true;
                        var result = new NoRecordDataItem
                        {
                            ButtonCaption = Jalvoria.Core.Resx.AppResources.ButtonAddContributor,
                            PageTitle = string.Empty,
                            Heading = Jalvoria.Core.Resx.AppResources.SwitchProfileViewStringContributorEmptyScreenHeading,
                            Icon = "\uEBBA",
                            PageType = typeof(AddContributorViewModel),
                            Description1 = Jalvoria.Core.Resx.AppResources.SwitchProfileViewStringContributorEmptyScreenDescription,
                            Description2 = string.Empty,
                        };
                        ContributorNoDataItem = result;
                        ShowContributorNoDataItem = true;
                        ShowContributors = false;
                    }
                    else
                    {
                        ShowContributorNoDataItem = false;
                        ShowContributors = true;
                    }
                }
                // Mirror of the block above. It is skipped for the contributor marker, so the
                // shared-with-me flags are left alone in that case.
                if (!param.Url.ToLower().Contains("/Mobile/BlankWebView.aspx?PageName=ManageContributor".ToLower()))
                {
                    // The shared-view marker URL is cancelled and replaced by an empty state with
                    // no button.
                    if (param.Url.ToLower().Contains("/Mobile/BlankWebView.aspx?PageName=SharedView".ToLower()))
                    {
                        param.Cancel = true;
                        var result = new NoRecordDataItem
                        {
                            PageTitle = AppResources.SharedHealthRecordListViewTitle,
                            Heading = AppResources.NoDataViewStringSharedHealthRecordListHeading,
                            Icon = "\uEAB7",
                            Description1 = AppResources.NoDataViewStringSharedHealthRecordListDescription1,
                            Description2 = AppResources.NoDataViewStringSSharedHealthRecordListDescription2,
                            ShowButton = false,
                        };
                        SharedWithMeNoDataItem = result;
                        ShowSharedWithMeNoDataItem = true;
                        ShowSharedWithMe = false;
                    }
                    else
                    {
                        ShowSharedWithMeNoDataItem = false;
                        ShowSharedWithMe = true;
                    }
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Sets IsBusy for the whole load. An int argument selects the tab only if it is non-zero:
        /// passing 2 opens tab 2, while 0, null or a non-int keeps the current index. The web-view
        /// sources are assigned before the data loads, and the base initialization runs last.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            if (navigationData is int result)
            {
                if (result != 0)
                {
                    CurrentTabIndex = result;
                }
            }

            ContributorSource = _contributorUrl;
            SharedHealthRecordListSource = _sharedHealthRecordListSourceUrl;
            await LoadDataAsync();
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        /// <summary>
        /// For a non-null entry this only sets and clears IsBusy. A null entry does nothing.
        /// </summary>
        async Task NavigateToProfileViewContributing(ContributorUser conUser)
        {
            try
            {
                if (conUser != null)
                {
                    IsBusy = true;
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - SwitchUser", ex.ToString(), EventLogSeverity.Error);
            }
        }
        /// <summary>
        /// Routes a tapped account by its flags, and the checks run in order. Sub-accounts and the
        /// main account go to ProfileViewModel first. Invitations still awaiting a response go to
        /// ManageContributingRequestViewModel. Accepted contributing entries also go to
        /// ProfileViewModel. The item itself is passed as navigation data. An item with none of
        /// these flags navigates nowhere. Null is ignored.
        /// </summary>
        async Task NavigateToProfileViewSubAccount(UIDataCategory listItem)
        {
            try
            {
                if (listItem != null)
                {
                    IsBusy = true;
                    if (listItem.IsSubAccount || listItem.IsMainUserAccount)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(ProfileViewModel), listItem, false);
                    }
                    else if (listItem.IsContributingAwaitingAcceptance)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(ManageContributingRequestViewModel), listItem, false);
                        IsBusy = false;
                    }
                    else if (listItem.IsContributing)
                    {
                        await NavigationService.NavigateToAsyncByType(typeof(ProfileViewModel), listItem, false);
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - NavigateToProfileViewSubAccount", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Opens the page type stored on the tapped item without navigation data, then removes the
        /// last back-stack entry through the navigation service. A null item is ignored.
        /// </summary>
        async Task NavigateToView(UIDataItem sample)
        {
            try
            {
                if (sample != null)
                {
                    var pageType = sample.PageType;
                    await NavigationService.NavigateToAsyncByType(pageType, null);
                    await NavigationService.RemoveLastFromBackStackAsync();
                }
            }
            catch (Exception ex)
            {
                await Jalvoria.Core.Helpers.EventLogHelper.LogEvent("SwitchProfileViewModel - NavigateToView", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// An async void override, so callers cannot await it. LoadDataAsync catches its own
        /// exceptions, and reloading refreshes the resource-based texts for the new culture.
        /// </summary>
        protected override async void OnCultureChanged(CultureInfo culture)
        {
            IsBusy = true;
            await LoadDataAsync();
            IsBusy = false;
        }

        /// <summary>
        /// Refills everything except the web views. Both empty-state flags are reset first so that
        /// stale empty states disappear. Any exception is logged, and the remaining steps of the
        /// load are skipped.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                UIDataCategories = UIDataDefinition.UIDataCategoryList;
                AllUIData = UIDataDefinition.AllUIData;
                UIDataGroupedByCategory = UIDataDefinition.UIDataGroupedByCategory;
                ShowSubAccountNoDataItem = false;
                ShowContributingNoDataItem = false;
                // GetProfilePhoto sets IsBusy itself and leaves it false when it returns, so
                // IsBusy reads false for the rest of this load.
                ProfilePhoto = await GetProfilePhoto();

                // A non-empty SubUsername means a sub-account is active, and its name is shown.
                // Otherwise the parent name is shown. A null SubUsername is not equal to
                // String.Empty, so null takes the first branch.
                if (Jalvoria.Core.Helpers.Settings.SubUsername != String.Empty)
                {
                    DisplayName = Jalvoria.Core.Helpers.Settings.SubUsername;
                }
                else
                {
                    DisplayName = Jalvoria.Core.Helpers.Settings.ParentUsername;
                }

                var subUserAccountsList = await _userService.GetSwitchProfileAccount();

                // Entries are turned into list items only when there is at least one. Otherwise
                // the sub-account empty state is built with the add-sub-account page as its
                // PageType.
                if (subUserAccountsList.Count > 0)
                {
                    SubAccountsList = await CreateSubAccountList(subUserAccountsList);
                    ShowSubAccountList = true;
                }
                else
                {
                    SubAccountNoDataItem = new NoRecordDataItem
                    {
                        ButtonCaption = AppResources.ButtonAddSubAccount,
                        PageTitle = AppResources.SwitchProfileViewStringTitle,
                        Heading = AppResources.SwitchProfileViewStringEmptyScreenTitle,
                        Icon = "\uEBA9",
                        PageType = typeof(AddSubAccountViewModel),
                        Description1 = AppResources.SwitchProfileViewStringEmptyScreenDescription,
                        Description2 = string.Empty
                    };
                    ShowSubAccountNoDataItem = true;
                }
            }
            catch (Exception errorLoadData)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - LoadData", errorLoadData.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Returns the photo URL, or an empty string if the service returns null or throws. The
        /// error is logged in the second case.
        /// </summary>
        private async Task<string> GetProfilePhoto()
        {
            IsBusy = true;
            var result = string.Empty;
            try
            {
                var profilePhoto = await _userService.GetProfilePhoto();
                if (profilePhoto != null)
                {
                    result = profilePhoto.Url;
                }
            }
            catch (Exception errorGetProfilePhoto)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - GetProfilePhoto", errorGetProfilePhoto.ToString(), EventLogSeverity.Error);
            }
            IsBusy = false;
            return result;
        }

        /// <summary>
        /// Ids are assigned sequentially from 0, and colours cycle through
        /// UIDataDefinition.ColorsPalette. When a sub-account is active, the parent account is
        /// added first with id 0, palette colour 0 and IsMainUserAccount set. An exception partway
        /// through the loop is logged, and the items built so far are returned.
        /// </summary>
        private async Task<List<UIDataCategory>> CreateSubAccountList(List<SwitchProfile> subUserAccountsList)
        {
            int counter = 0;
            int colorsIndex = 0;
            List<UIDataCategory> result = new List<UIDataCategory>();

            if (Jalvoria.Core.Helpers.Settings.SubUsername != String.Empty)
            {
                result.Add(
                new UIDataCategory
                {
                    Id = counter,
                    Name = Helpers.Settings.ParentUsername,
                    BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[colorsIndex]),
                    BackgroundImage = Helpers.Settings.ParentUserProfilePic,
                    Icon = "\uE7FD",
                    Badge = 0,
                    GUID = string.Empty,
                    Description = Resx.AppResources.StringYou,
                    IsMainUserAccount = true
                });

                counter++;
                colorsIndex++;
            }

            try
            {
                // An entry with User set becomes a sub-account item; otherwise an entry with
                // Contributing set becomes a contributor item; an entry with neither is skipped.
                // Even a skipped entry advances both counters, so ids can have gaps.
                foreach (SwitchProfile item in subUserAccountsList)
                {
                    if (item.User != null)
                    {
                        var user = item.User;
                        result.Add(GetData(user, counter, colorsIndex));
                    }
                    else if (item.Contributing != null)
                    {
                        var contUser = item.Contributing;
                        result.Add(GetContributorData(contUser, counter, colorsIndex));
                    }
                    counter++;
                    // Wraps the colour index at the palette end. With three colours and the parent
                    // row added first, the rows get palette indices 0, 1, 2, 0, 1 and ids 0 to 4.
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
            catch (Exception errorCreateSubAccountList)
            {
                await EventLogHelper.LogEvent("SwitchProfileViewModel - CreateSubAccountList", errorCreateSubAccountList.ToString(), EventLogSeverity.Error);
            }
            return result;
        }

        /// <summary>
        /// Builds a sub-account item. GUID is the user's Id, and Description is the relationship
        /// label, or "Other" when no relationship is set.
        /// </summary>
        private UIDataCategory GetData(User user, int counter, int colorsIndex)
        {
            UIDataCategory result = new UIDataCategory();
            result.Id = counter;
            result.Name = user.Username;
            result.BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[colorsIndex]);
            result.BackgroundImage = user.ProfilePic;
            result.Icon = "\uE7FD";
            result.Badge = 0;
            result.GUID = user.Id;
            result.Description = user.RelationshipWithCarer.HasValue ? GetRelationsDescription(user.RelationshipWithCarer.Value) : "Other";
            result.IsMainUserAccount = false;
            result.IsContributing = false;
            result.IsSubAccount = true;
            return result;
        }

        /// <summary>
        /// Builds a contributing item. An invitation still awaiting a response clears every other
        /// flag and sets only IsContributingAwaitingAcceptance, which sends it to the request page
        /// in NavigateToProfileViewSubAccount. The source record is kept on Contributing, so it
        /// travels with the item as navigation data.
        /// </summary>
        private UIDataCategory GetContributorData(ContributorUser contUser, int counter, int colorsIndex)
        {
            UIDataCategory result = new UIDataCategory();
            result.Id = counter;
            result.Name = contUser.OwnerUsername;
            result.BackgroundColor = Color.FromHex(UIDataDefinition.ColorsPalette[colorsIndex]);
            result.BackgroundImage = contUser.OwnerProfilePic;
            result.Icon = "\uE7FD";
            result.Badge = 0;
            result.GUID = contUser.Id;
            result.IsMainUserAccount = false;
            result.IsContributing = true;
            result.IsSubAccount = false;

            if (contUser.InvitationStatus == ContributorInvitationType.AwaitingResponse)
            {
                result.IsContributingAwaitingAcceptance = true;
                result.IsMainUserAccount = false;
                result.IsContributing = false;
                result.IsSubAccount = false;
            }
            result.Contributing = contUser;
            return result;
        }


        /// <summary>
        /// Maps a relationship to a fixed English label that does not come from AppResources, so it
        /// does not change when the culture changes. Any value not listed returns "Other".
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
    }
}
