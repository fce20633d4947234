/*
 * Shows the communities web page in a WebView and opens tapped discussion and profile links as new
 * modal screens instead of loading them in the page. Navigating runs before each page load. It
 * cancels links that match a discussion or profile URL pattern, takes values from the URL, and
 * pushes CommunityViewModel or MyProfileViewModel with them as navigation data. Navigated clears
 * the busy state once a load finishes. IsClicked is shared by these steps, so a link tapped while
 * a modal is still opening is dropped.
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
    public class CommunitiesViewModel : ViewModelBase
    {
        /// <summary>
        /// Backs CommunitiesSource, which the WebView binds as its start page. A non-blank value is
        /// what lets Navigated mark the screen as loaded.
        /// </summary>
        public string _communitiesUrl = GlobalSetting.WebsiteUrl + "/Mobile/SocialNetworking/CommunitiesMobile.aspx";

        string _viewTitle = String.Empty;

        /// <summary>
        /// The field is static, so each new instance overwrites it with the resolved service.
        /// Cancel closes modals through this field, while the other methods use the base
        /// NavigationService property.
        /// </summary>
        static INavigationService _navigationService;
        public CommunitiesViewModel()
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


        /// <summary>
        /// The property is expression-bodied, so each read builds a new Command instance.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
        public ICommand NavigateToViewByCategoryCommand => new Command(async () => await NavigateToViewByCategory());
         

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
                // A blank source leaves IsLoaded as it was, but IsBusy is still cleared.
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
                // While an earlier link's modal push is still running, every further navigation is
                // cancelled, including the page's own.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // This is an ordinal, case-sensitive match. For example,
                // ".../DiscussionMobile.aspx?GroupId=12" becomes the navigation data
                // "?GroupId=12", which CommunityViewModel appends to its discussion page URL.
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

                // Links that match no pattern are not cancelled and load in place.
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
        /// Sets the localized title before base initialization. The start URL comes from the field
        /// initializer, so navigationData is only passed on.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            ViewTitle = AppResources.CommunitiesViewTitle;
            await base.InitializeAsync(navigationData);
        }
    }
}
