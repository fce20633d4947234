/*
 * Builds the communities hub: a fixed five-entry menu of social screens plus a web view source
 * used for loading cookies. The menu is filled once in the constructor. Tapping an entry runs
 * NavigateToView, which opens the entry's page modally or by push according to IsModal. It uses
 * IsClicked so that a second tap during navigation is ignored. Each time the web view finishes
 * loading, Navigated pushes the health timeline page.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Resx;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using Jalvoria.Core.ViewModels.Profile;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.SocialNetworking
{
    public class CommunitiesHomeViewModel : ViewModelBase
    {
        private List<CustomMenuItem> _moreMenu;
        /// <summary>
        /// A fresh GUID query value gives each view model instance a distinct blank-page URL.
        /// </summary>
        private string _cookiesLoadingUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();
        private string _cookiesLoadingSource = string.Empty;

        public CommunitiesHomeViewModel()
        {
            FillMoreMenu();
        }

        public string CookiesLoadingSource
        {
            get { return _cookiesLoadingSource; }
            set
            {
                _cookiesLoadingSource = value;
                RaisePropertyChanged(() => CookiesLoadingSource);
            }
        }

        public List<CustomMenuItem> MoreMenu
        {
            get { return _moreMenu; }
            set
            {
                _moreMenu = value;
                RaisePropertyChanged(() => MoreMenu);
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

        public ICommand NavigateToViewCommand
        {
            get { return new Command<CustomMenuItem>(async (CustomMenuItem item) => await NavigateToView(item)); }
        }

        public override async Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }

        /// <summary>
        /// Builds the entries with Index 1 to 5 in display order. Resource strings supply the
        /// titles and descriptions, and every entry opens modally.
        /// </summary>
        private void FillMoreMenu()
        {
            IsBusy = true;

            var menu = new List<CustomMenuItem>();

            // Join a new community
            menu.Add(new CustomMenuItem
            {
                Name = AppResources.CommunitiesHomeViewSubHeading1,
                PageType = typeof(JoinNewCommunityViewModel),
                IsModal = true,
                Image = "community_my.png",
                Index = 1,
                Description = AppResources.CommunitiesHomeViewSubHeading1Description,
                IsLastItem = false
            });

            // Browse all communities
            menu.Add(new CustomMenuItem
            {
                Name = AppResources.CommunitiesHomeViewSubHeading2,
                PageType = typeof(CommunitiesByCategoryViewModel),
                IsModal = true,
                Index = 2,
                Image = "community_join.png",
                Description = AppResources.CommunitiesHomeViewSubHeading2Description,
                IsLastItem = false
            });

            // Inbox
            menu.Add(new CustomMenuItem
            {
                Name = AppResources.CommunitiesHomeViewSubHeading3,
                PageType = typeof(InboxViewModel),
                IsModal = true,
                Index = 3,
                Image = "communty_inbox.png",
                Description = AppResources.CommunitiesHomeViewSubHeading3Description,
                IsLastItem = false
            });

            // Friends
            menu.Add(new CustomMenuItem
            {
                Name = AppResources.CommunitiesHomeViewSubHeading4,
                PageType = typeof(FriendsViewModel),
                IsModal = true,
                Index = 4,
                Image = "community_friends.png",
                Description = AppResources.CommunitiesHomeViewSubHeading4Description,
                IsLastItem = false
            });

            // Profile
            menu.Add(new CustomMenuItem
            {
                Name = AppResources.CommunitiesHomeViewSubHeading5,
                PageType = typeof(MyProfileViewModel),
                IsModal = true,
                Index = 5,
                Image = "community_profile.png",
                Description = AppResources.CommunitiesHomeViewSubHeading5Description,
                IsLastItem = true
            });

            // Marks whichever entry ends up final as the last one, so the flag follows any
            // reordering; the count check avoids indexing an empty list.
            if (menu.Count > 0)
            {
                menu[menu.Count - 1].IsLastItem = true;
            }

            MoreMenu = menu;

            IsBusy = false;
        }

        /// <summary>
        /// Beyond toggling IsBusy, the lasting effect here is clearing IsClicked, so any web
        /// navigation releases the tap guard.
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
                await EventLogHelper.LogEvent("CommunitiesHomeViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }

            IsClicked = false;
        }

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Runs on every completed web navigation and pushes the timeline page. IsBusy and
                // IsLoaded change only after that push returns; if it throws, the error is logged
                // and both keep their old values.
                await NavigationService.NavigateToAsyncByType(typeof(MyHealthTimelineViewModel), true);

                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CommunitiesHomeViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Waits half a second before removing this page from the back stack when the previous
        /// page's view model exists and is not the tracker view model. With no previous view model,
        /// or with the tracker one, removal happens at once.
        /// </summary>
        private async Task NavigateToListing()
        {
            IsBusy = true;

            var viewModel = NavigationService.PreviousPageViewModel;

            if (viewModel != null && !(viewModel is Trackers.TrackerViewModel))
            {
                await Task.Delay(500);
            }

            await NavigationService.RemoveCurrentFromBackStackAsync();
            IsBusy = false;
        }

        public async Task NavigateToView(CustomMenuItem item)
        {
            // IsBusy is raised before the tap guard, so a rejected second tap returns with IsBusy
            // still set until the first navigation finishes and clears it.
            IsBusy = true;

            if (IsClicked)
            {
                return;
            }

            IsClicked = true;
            
            // Parameter is forwarded unchanged; none of the entries built in FillMoreMenu set it.
            if (item.IsModal)
            {
                await NavigationService.NavigateToModalByType(item.PageType, item.Parameter);
            }
            else
            {
                await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter);
            }

            IsClicked = false;
            IsBusy = false;
        }
    }
}
