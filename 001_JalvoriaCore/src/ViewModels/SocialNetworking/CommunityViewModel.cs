/*
 * Shows one discussion page in a WebView, using a URL built from the query text the communities
 * screens pass in. Profile links in the page open MyProfileViewModel as a modal, and all other
 * links load in place. Navigating holds IsClicked for the length of each call, and its finally
 * block always resets IsClicked and IsBusy.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Profile;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.SocialNetworking
{
    public class CommunityViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays empty until InitializeAsync receives a string. While it is blank, Navigated never
        /// sets IsLoaded.
        /// </summary>
        public string _communityUrl = string.Empty;
        string _viewTitle = String.Empty;
        public CommunityViewModel()
        {
        }




        public string CommunitySource
        {
            get { return _communityUrl; }
            set
            {
                _communityUrl = value;
                RaisePropertyChanged(() => CommunitySource);
            }
        }
        public string ViewTitle
        {
            get { return _viewTitle; }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }




        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));


        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(CommunitySource))
                {
                    IsLoaded = true;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunityViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }


        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;
                // The guard is set before the URL check, so it is raised for ordinary in-page
                // loads too, for the length of this call.
                IsClicked = true;

                // Only a lowercase "/profile/" in the URL as given matches. The token is taken as
                // in CommunitiesViewModel, so ".../profile/xyz/" gives "xyz".
                if (param.Url.Contains("/profile/".ToLower()))
                {
                    param.Cancel = true;
                    var profileToken = param.Url.ToLower().Replace("https://", string.Empty).Replace("http://", string.Empty).TrimEnd('/').Split('/').Last();
                    await NavigationService.NavigateToModalByType(typeof(MyProfileViewModel), profileToken);
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunityViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                // This block runs on every exit, including the early return for a blocked
                // navigation, so that return also clears the guard.
                IsClicked = false;
                IsBusy = false;
            }

        }




        public override async Task InitializeAsync(object navigationData)
        {
            // Non-string data is ignored and CommunitySource stays empty.
            if (navigationData is string)
            {
                var data = (string)navigationData;
                // The query text is appended as it is, so "?boardId=3&GroupId=12" becomes the
                // discussion page URL with that query.
                CommunitySource = $"{GlobalSetting.WebsiteUrl}/Mobile/SocialNetworking/DiscussionMobile.aspx" + data;
            }

            ViewTitle = AppResources.CommunityViewTitle;
            await base.InitializeAsync(navigationData);
        }
    }
}
