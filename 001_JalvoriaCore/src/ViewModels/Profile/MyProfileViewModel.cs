/*
 * Shows a user's profile web page and turns selected links in it into native navigation.
 * InitializeAsync picks the profile name from the navigation string or from the signed-in sub or
 * parent user. It sets a possessive title for other profiles and builds the address with a random
 * query value. Reload repeats that random suffix. Navigating tests the lowercased link against a
 * fixed list of paths in order; on the first match it cancels the web load and opens the matching
 * screen, with IsClicked blocking further links until that navigation returns.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Views;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class MyProfileViewModel : ViewModelBase
    {
		public string ViewTitle
		{
			get => _viewTitle;
			set
			{
				_viewTitle = value;
				RaisePropertyChanged(() => ViewTitle);
			}
		}

		public string ProfileUrlSource
        {
            get => _profileUrlSource;
            set
            {
                _profileUrlSource = value;
                RaisePropertyChanged(() => ProfileUrlSource);
            }
        }
        /// <summary>
        /// The initial address is a blank page until InitializeAsync replaces it.
        /// </summary>
        public string _profileUrlSource = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
        /// <summary>
        /// Profile address without the random suffix, kept so that Reload can rebuild the source.
        /// </summary>
        public string _profileUrl = string.Empty;
		private string _viewTitle = AppResources.MyProfileViewTitle;

		public MyProfileViewModel()
        {
        }

        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) =>
        {
            await Navigated(param);
        });

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
				if (IsClicked) { param.Cancel = true; return; }
				IsBusy = true;


				// Lowercasing the link and every pattern makes all the matching below
				// case-insensitive.
				string newNavigationUrl = param.Url.ToLower();
				string existingNavigationUrl = "Pages/SocialNetworking/Messages.aspx?new=".ToLower();
				string friendsExistingNavigationUrl = "/Pages/SocialNetworking/Friends.aspx".ToLower();
				// Gives "/pages/socialnetworking/friends.aspx?username=". It is tested before the
				// shorter friends path, because that path also matches every link of this longer
				// form.
				string friendsNewNavigationUrl = friendsExistingNavigationUrl + "?UserName=".ToLower();

				// An empty SubUsername means no sub profile is active, so the parent name counts
				// as the current user.
				string currentUserName = Settings.SubUsername != string.Empty ? Settings.SubUsername : Settings.ParentUsername;
				if (newNavigationUrl.Contains("Mobile/Profile/EditProfile.aspx".ToLower()))
				{
					param.Cancel = true;
					IsClicked = true;
					await NavigationService.NavigateToModalAsync<EditProfileViewModel>();
					IsClicked = false;
				}
				else if (newNavigationUrl.IndexOf("/profile/".ToLower()) >= 0 && (!newNavigationUrl.Contains(currentUserName.ToLower())) && (_profileUrl == string.Empty || !newNavigationUrl.Contains(_profileUrl.ToLower())))
				{
					param.Cancel = true;
					IsClicked = true;
					var profileElement = string.Empty;
					profileElement = param.Url.Split('/')[5];
					await NavigationService.NavigateToModalAsync<MyProfileViewModel>(profileElement);
					IsClicked = false;

				}
				else if (newNavigationUrl.Contains(friendsNewNavigationUrl))
				{
					param.Cancel = true;
					IsClicked = true;
					// Example: ".../friends.aspx?username=jane" splits on '=' and passes "jane",
					// already lowercased.
					await NavigationService.NavigateToAsync<FriendsViewModel>(newNavigationUrl.Split('=')[1], true);
					IsClicked = false;
				}
				else if (newNavigationUrl.Contains(friendsExistingNavigationUrl.ToLower()))
				{
					param.Cancel = true;
					IsClicked = true;
					await NavigationService.NavigateToAsync<FriendsViewModel>(true);
					IsClicked = false;
				}
				else if (newNavigationUrl.IndexOf(existingNavigationUrl) >= 0)
				{
					param.Cancel = true;
					string messageProfileElement = string.Empty;
					// Example: "...messages.aspx?new=true&user=jane" splits on '=' into "...?new",
					// "true&user" and "jane", so index 2 is "jane". InboxViewModel treats this
					// value as a new-message recipient because it does not start with "id=".
					messageProfileElement = param.Url.Split('=')[2];
					IsClicked = true;
					await NavigationService.NavigateToAsync<InboxViewModel>(messageProfileElement, true);
					IsClicked = false;
				}
				else if (newNavigationUrl.Contains("Pages/HealthRecord/Conditions.aspx".ToLower()))
				{
					// The conditions, symptoms, medicines and side-effects links all open the same
					// health record screen.
					param.Cancel = true;
					IsClicked = true;
					await NavigationService.NavigateToAsync<HealthRecord.ManageHealthRecordViewModel>(true);
					IsClicked = false;
				}
				else if (newNavigationUrl.Contains("Pages/HealthRecord/Symptoms.aspx".ToLower()))
				{
					param.Cancel = true;
					IsClicked = true;
					await NavigationService.NavigateToAsync<HealthRecord.ManageHealthRecordViewModel>(true);
					IsClicked = false;
				}
				else if (newNavigationUrl.Contains("Pages/HealthRecord/Medicines.aspx".ToLower()))
				{
					param.Cancel = true;
					IsClicked = true;
					await NavigationService.NavigateToAsync<HealthRecord.ManageHealthRecordViewModel>(true);
					IsClicked = false;
				}
				else if (newNavigationUrl.Contains("Pages/HealthRecord/SideEffects.aspx".ToLower()))
				{
					param.Cancel = true;
					IsClicked = true;
					await NavigationService.NavigateToAsync<HealthRecord.ManageHealthRecordViewModel>(true);
					IsClicked = false;
				}

				IsBusy = false;
			}
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyProfileViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("MyProfileViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// A string argument names another user's profile. Any other argument shows the current
        /// user's own profile.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
			var profileId = string.Empty;
			if (navigationData is string)
            {
                profileId = (string)navigationData;
            }
			else
			{
				profileId = Settings.SubUsername != string.Empty ? Settings.SubUsername : Settings.ParentUsername;
			}

			// Example: for "jane" the title becomes "jane" plus the apostrophe resource, a space
			// and the lowercased profile resource. A sub-user's own profile gets this title too,
			// since only the parent name is excluded.
			if(profileId != Settings.ParentUsername)
			{
				ViewTitle = profileId + AppResources.StringApostrophe + " " + AppResources.StringProfile.ToLower();
			}
			// Trim removes surrounding spaces from the name before it is placed in the path.
			_profileUrl = GlobalSetting.WebsiteUrl + "/mobile/profile/" + profileId.Trim() + "/";

            // A new Guid makes every address unique, so repeated loads never reuse the previous
            // address.
            ProfileUrlSource = _profileUrl + "?rand=" + Guid.NewGuid().ToString();
            await base.InitializeAsync(navigationData);
        }
        /// <summary>
        /// Reload reuses _profileUrl, so it depends on InitializeAsync having run first. Without
        /// that, the source would be only the "?rand=" suffix.
        /// </summary>
        public override async Task Reload()
        {
            ProfileUrlSource = _profileUrl + "?rand=" + Guid.NewGuid().ToString();
            await base.Reload();
        }

	}
}
