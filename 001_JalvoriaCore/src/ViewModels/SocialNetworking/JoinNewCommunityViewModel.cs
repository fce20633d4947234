/*
 * Shows the join-a-community web page in a WebView, with the same link handling as the communities
 * list. Navigating cancels discussion and profile links and opens CommunityViewModel or
 * MyProfileViewModel as modals, passing values taken from the URL. Other links load in place, and
 * Navigated clears the busy state. IsClicked blocks further navigations while a modal push is
 * still running. Log entries from this class use the "CommunitiesViewModel" tag.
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
    public class JoinNewCommunityViewModel : ViewModelBase
    {
        /// <summary>
        /// Backs CommunitiesSource, which the WebView binds as its start page. It holds the join
        /// page, not the communities list.
        /// </summary>
        public string _communitiesUrl = GlobalSetting.WebsiteUrl + "/Mobile/SocialNetworking/JoinANewCommunity.aspx";

        string _viewTitle = String.Empty;

        /// <summary>
        /// The field is static and is replaced by each new instance. Only Cancel uses it.
        /// </summary>
        static INavigationService _navigationService;
        public JoinNewCommunityViewModel()
        {
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }


        public string CommunitiesSource
        {
            get { return _communitiesUrl; }
            set
            {
                _communitiesUrl = value;
                RaisePropertyChanged(() => CommunitiesSource);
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
        public ICommand NavigateToViewByCategoryCommand => new Command(async () => await NavigateToViewByCategory());


        /// <summary>
        /// Opens the category list as a modal. IsBusy is cleared after the push returns.
        /// </summary>
        async Task NavigateToViewByCategory()
        {
            try
            {
                IsBusy = true;

                await NavigationService.NavigateToModalByType(typeof(CommunitiesByCategoryViewModel));

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunitiesViewModel - NavigateToViewByCategory", ex.ToString(), EventLogSeverity.Error);
            }
        }





        public ICommand CancelCommand => new Command(async () => await Cancel());
        async Task Cancel()
        {
            await _navigationService.RemoveModalAsync();
        }



        async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // A blank source leaves IsLoaded unchanged, but IsBusy is still cleared.
                if (!string.IsNullOrWhiteSpace(CommunitiesSource))
                {
                    IsLoaded = true;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunitiesViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }


        async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While a push from an earlier link is running, this navigation is cancelled and
                // nothing else changes.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // This is a case-sensitive match. For example,
                // "...DiscussionMobile.aspx?GroupId=7" sends "?GroupId=7" to CommunityViewModel.
                if (param.Url.Contains("Mobile/SocialNetworking/DiscussionMobile.aspx?GroupId="))
                {
                    param.Cancel = true;
                    IsClicked = true;

                    var groupId = GenericHelper.GetQueryStringParam(param.Url, "GroupId");

                    var data = $"?GroupId={groupId}";
                    await NavigationService.NavigateToModalByType(typeof(CommunityViewModel), data);

                    IsClicked = false;
                }
                else if (param.Url.Contains("/Pages/SocialNetworking/Discussion.aspx?boardId"))
                {
                    param.Cancel = true;
                    IsClicked = true;

                    var groupId = GenericHelper.GetQueryStringParam(param.Url, "GroupId");
                    var boardId = GenericHelper.GetQueryStringParam(param.Url, "boardId");

                    var data = $"?boardId={boardId}&GroupId={groupId}";
                    await NavigationService.NavigateToModalByType(typeof(CommunityViewModel), data);

                    IsClicked = false;
                }
                else if (param.Url.Contains("/profile/".ToLower()))
                {
                    param.Cancel = true;
                    IsClicked = true;

                    var profileToken = param.Url.ToLower().Replace("https://", string.Empty).Replace("http://", string.Empty).TrimEnd('/').Split('/').Last();
                    await NavigationService.NavigateToModalByType(typeof(MyProfileViewModel), profileToken);
                    IsClicked = false;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent("CommunitiesViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }




        /// <summary>
        /// Uses the same title resource as the communities screen.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.CommunitiesViewTitle;
            await base.InitializeAsync(navigationData);
        }
    }
}
