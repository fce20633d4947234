/*
 * Shows a community listing web page in a web view and turns taps on community discussion links
 * into native navigation. The Navigating handler cancels any page load while a native open is
 * underway. For a discussion link it takes the GroupId from the URL and opens the community screen
 * modally. Navigated marks the view loaded once a source is set.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.SocialNetworking
{
    public class CommunitiesByCategoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Public field backing CommunitiesByCatetorySource; assigning it directly skips the
        /// property-changed notice that the setter raises.
        /// </summary>
        public string _communitiesByCatetoryUrl = GlobalSetting.WebsiteUrl + "/Mobile/SocialNetworking/CommunitiesMobile.aspx?Tab=2";

        public string CommunitiesByCatetorySource
        {
            get { return _communitiesByCatetoryUrl; }
            set
            {
                _communitiesByCatetoryUrl = value;
                RaisePropertyChanged(() => CommunitiesByCatetorySource);
            }
        }

        public ICommand NavigatingCommand
        {
            get { return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param)); }
        }

        public ICommand NavigatedCommand
        {
            get { return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param)); }
        }

        private async System.Threading.Tasks.Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(CommunitiesByCatetorySource))
                {
                    IsLoaded = true;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunitiesByCatetoryViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async System.Threading.Tasks.Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // IsClicked stays true until the modal navigation below returns, so every other
                // link tapped in the meantime is cancelled.
                if (IsClicked)
                {
                    param.Cancel = true;

                    return;
                }

                IsBusy = true;

                // Only discussion links are intercepted, and any other URL loads in the web view
                // as usual. For example, a link ending in DiscussionMobile.aspx?GroupId=42 opens
                // the community modal with the parameter "?GroupId=42".
                if (param.Url.Contains("Mobile/SocialNetworking/DiscussionMobile.aspx?GroupId="))
                {
                    param.Cancel = true;

                    IsClicked = true;

                    string communityId = GenericHelper.GetQueryStringParam(param.Url, "GroupId");
                    string paramString = "?GroupId=" + communityId;

                    await NavigationService.NavigateToModalByType(typeof(CommunityViewModel), paramString);

                    IsClicked = false;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunitiesByCatetoryViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public override async System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }
    }
}
