/*
 * Shows the friends web page in a WebView and turns its messaging and profile links into native
 * modal screens. InitializeAsync builds FriendsSource from the fixed page URL and adds a UserName
 * query when a non-empty string is passed. Navigating lowercases each requested URL and tests it
 * against three patterns in a fixed order. On a match it cancels the web load and opens
 * InboxViewModel, with or without a username, or MyProfileViewModel with a profile id cut from the
 * URL. The IsClicked flag stops a second link from starting while a modal opens.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class FriendsViewModel : ViewModelBase
    {
        #region " DEFINE "

        private IUserService _userService;
        public string _friendsUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/Friends.aspx";
        public string _friendsSource = string.Empty;
        private string _viewTitle = AppResources.FriendsViewTitle;


        #endregion

        #region " CONSTRUCTOR "
        public FriendsViewModel(IUserService userService)
        {
            _userService = userService;

        }
        #endregion

        #region " PROPERTY "

        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        public string FriendsSource
        {
            get { return _friendsSource; }
            set
            {
                _friendsSource = value;
                RaisePropertyChanged(() => FriendsSource);
            }
        }

        #endregion


        #region " COMMAND "
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async param =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param =>
        {
            await Navigated(param);
        });

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // True while a modal opened below is awaited, so every other link in that time is
                // cancelled.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Matching uses this lowercased copy, but values are cut from the original
                // param.Url, so their case is kept.
                var url = param.Url.ToLower();
                var PageUrlMessage = "/Pages/SocialNetworking/Messages.aspx".ToLower();
                var PageUrlNew = "Pages/SocialNetworking/Messages.aspx?new=".ToLower();

                // Tested before the plain messages path because a "new" link also contains that
                // path and would otherwise take the branch that passes no username.
                if (url.IndexOf(PageUrlNew) >= 0)
                {
                    param.Cancel = true;
                    string username = string.Empty;
                    // Takes the third piece after splitting on '='. For example, "a?new=x&to=bob"
                    // gives "bob". A URL with fewer than two '=' signs throws, and the catch below
                    // logs it.
                    username = param.Url.Split(new char[] { '=' })[2];
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<InboxViewModel>(username);
                    IsClicked = false;
                }
                else if (url.IndexOf(PageUrlMessage) >= 0)
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<InboxViewModel>();
                    IsClicked = false;
                }
                else if (url.IndexOf("/profile/".ToLower()) >= 0 && !url.Contains("Friends.aspx".ToLower()))
                {
                    param.Cancel = true;
                    string profileId = string.Empty;
                    profileId = param.Url.Split(new char[] { '/' })[5];
                    IsLoaded = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<MyProfileViewModel>(profileId);
                    IsClicked = false;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent($"FriendsViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"FriendsViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }


        /// <summary>
        /// Opens another FriendsViewModel with no navigation data, so it loads the plain friends
        /// URL.
        /// </summary>
        public ICommand NavigateToAddFriendsCommand => new Command(async () =>
        {
            await NavigateToAddFriends();
        });

        private async Task NavigateToAddFriends()
        {
            try
            {
                IsBusy = true;
                await NavigationService.NavigateToAsync<FriendsViewModel>();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"FriendsViewModel - NavigateToAddFriends", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion

        #region " METHOD "

        public override async Task InitializeAsync(object navigationData)
        {
            // Null, non-string or empty navigation data all leave userName empty, which selects
            // the plain URL.
            var userName = string.Empty;

            if (navigationData is string)
            {
                userName = (string)navigationData;
            }

            if (userName != string.Empty)
            {
                // Example: "alice" gives ".../Friends.aspx?UserName=alice". The name is appended
                // as given, without URL encoding.
                FriendsSource = _friendsUrl + "?UserName=" + userName;
            }
            else
            {
                FriendsSource = _friendsUrl;
            }

            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
