/*
 * Builds the Circle of Care menu for the current user type and routes taps on its items. Ordinary
 * items navigate to their page type. The switch-back item asks for confirmation, delegates the
 * account change to LoginHelper, then sets CookiesLoadingSource. When a bound web view finishes
 * loading that source, Navigated opens TodayFeedViewModel. NavigateToView sets the shared
 * IsClicked flag to block repeat taps, and Navigating clears it.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Helpers.Ui;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Dashboard;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Trackers;

namespace Jalvoria.Core.ViewModels.CircleOfCare
{

    public class CircleOfCareHomeViewModel : ViewModelBase
        {
            #region Declarations
            private List<CustomMenuItem> _moreMenu;
            /// <summary>
            /// A new Guid is appended per instance; the URL becomes CookiesLoadingSource only after
            /// a confirmed switch.
            /// </summary>
            private string _cookiesLoadingUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?a=" + Guid.NewGuid().ToString();
            #endregion
            #region Properties

            private string _cookiesLoadingSource = string.Empty;
        #endregion
        #region Constructor
        /// <summary>
        /// The menu is filled once here, so it reflects Settings.UserType at creation time only.
        /// </summary>
        public CircleOfCareHomeViewModel()
        {
            FillMoreMenu();
        }

            #endregion

            #region Command Handlers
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
                get
                {
                    return _moreMenu;
                }

                set
                {
                    _moreMenu = value;
                    RaisePropertyChanged(() => MoreMenu);
                }
            }

            public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            public ICommand NavigateToViewCommand => new Command<CustomMenuItem>(async (item) => await NavigateToView(item));

            #endregion

            public override async Task InitializeAsync(object navigationData)
            {
                await base.InitializeAsync(navigationData);
            }
            /// <summary>
            /// Index is pre-incremented for each added item, so items are numbered from 1 in
            /// display order, and IsLastItem marks only the final item. Example: a primary user
            /// with health record disabled gets two items, indexed 1 and 2, with the second marked
            /// last. With it enabled, there are three items and only the third is last.
            /// </summary>
            private void FillMoreMenu()
            {
                IsBusy = true;
                var index = 0;
                var menuList = new List<CustomMenuItem>();


                // The two user-type checks do not overlap; any other user type leaves MoreMenu as
                // an empty list.
                if (Settings.UserType == LoggedInUserType.Primary)
                {
                    menuList.Add(new CustomMenuItem
                    {
                        Name = AppResources.CircleOfCareHomeViewSubHeading1,
                        PageType = typeof(MyContributorViewModel),
                        IsModal = false,
                        Image = "coc_be_my_carer.png",
                        Description = AppResources.CircleOfCareHomeViewSubHeading1Description,
                        Index = ++index,
                        IsLastItem = false
                    });
                    // Decides whether the second item ends the list or a third, health-record
                    // sharing item follows.
                    var isHealthHecordEnabled = AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.HealthRecord);
                    var isMenuLastItem = false;
                    if (!isHealthHecordEnabled)
                    {
                        isMenuLastItem = true;
                    }
                    menuList.Add(new CustomMenuItem
                    {
                        Name = AppResources.CircleOfCareHomeViewSubHeading2,
                        PageType = typeof(ContributingViewModel),
                        IsModal = false,
                        Image = "coc_be_carer.png",
                        Index = ++index,
                        Description = AppResources.CircleOfCareHomeViewSubHeading2Description,
                        IsLastItem = isMenuLastItem
                    });

                    if (isHealthHecordEnabled)
                    {
                        menuList.Add(new CustomMenuItem
                        {
                            Name = AppResources.CircleOfCareHomeViewSubHeading3,
                            PageType = typeof(HealthRecordSharingViewModel),
                            IsModal = false,
                            Index = ++index,
                            Image = "coc_shared_record.png",
                            Description = AppResources.CircleOfCareHomeViewSubHeading3Description,
                            IsLastItem = true
                        });
                    }
                }
                if (Settings.UserType == LoggedInUserType.SubAccount || Settings.UserType == LoggedInUserType.Contributor)
                {
                    // Its string Parameter makes NavigateToView run the account switch instead of
                    // navigating, so PageType and IsModal on this item are never used for
                    // navigation.
                    menuList.Add(new CustomMenuItem
                    {
                        Name = AppResources.CircleOfCareHomeViewSwitchToMainAccountHeading,
                        PageType = typeof(ContributingViewModel),
                        Parameter = Consts.SwitchBackToMainAccount,
                        IsModal = true,
                        Image = "coc_be_carer.png",
                        Index = ++index,
                        Description = AppResources.CircleOfCareHomeViewSwitchToMainAccountDescription,
                        IsLastItem = true
                    });
                }
                MoreMenu = menuList;
                IsBusy = false;
            }
        #region Private Methods
        /// <summary>
        ///    Navigating event for HTMLWebview
        /// </summary>
        /// <param name="param">Event argument</param>
        /// <returns>Task</returns>
        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                IsBusy = true;
                IsBusy = false;

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CircleOfCareHomeViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
            // Cleared after every navigation start so the next menu tap is accepted.
            IsClicked = false;
        }

        /// <summary>
        ///     Webview Navigated event for webview
        /// </summary>
        /// <param name="param"> event arg</param>
        /// <returns>Task</returns>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                // Always targets TodayFeedViewModel; no configured home page is consulted here.
                await NavigationService.NavigateToAsyncByType(typeof(TodayFeedViewModel), true);
                IsBusy = false;
                IsLoaded = true;
            }

            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CircleOfCareHomeViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }

        public async Task NavigateToView(CustomMenuItem item)
        {
            IsBusy = true;
            // Re-entry guard: a tap while IsClicked is set returns immediately.
            if (IsClicked)
            {
                return;
            }
            IsClicked = true;

            // Only Consts.SwitchBackToMainAccount triggers the switch; any other string parameter
            // skips navigation. Null or non-string parameters navigate to PageType, modally when
            // IsModal is true.
            if (item.Parameter != null && item.Parameter is string)
            {
                var address = item.Parameter.ToString();
                if (address == Consts.SwitchBackToMainAccount)
                {
                    await SwitcBackToMainUser();
                }

            }
            else
            {
                if (item.IsModal)
                {
                    await NavigationService.NavigateToModalByType(item.PageType, item.Parameter);
                }
                else
                {
                    await NavigationService.NavigateToAsyncByType(item.PageType, item.Parameter);
                }
            }
            IsClicked = false;
            IsBusy = false;
        }

        private async Task SwitcBackToMainUser()
        {
            try
            {
                var password = string.Empty;
                IsBusy = true;
                // Declining the confirmation changes nothing.
                bool res = await DialogService.ConfirmAsync(AppResources.StringSwitchToMainAccountDescription, AppResources.StringSwitchToMainAccountTitle, AppResources.StringYes, AppResources.StringNo);
                if (res)
                {
                    // LoginHelper applies the settings change. Here a failure is only logged, and
                    // CookiesLoadingSource is set only if this call completes.
                    await LoginHelper.SwitcBackToMainUser();
                    CookiesLoadingSource = _cookiesLoadingUrl;
                }
                IsBusy = false;
            }

            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("CircleOfCareHomeViewModel - SwitcBackToMainUser", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
