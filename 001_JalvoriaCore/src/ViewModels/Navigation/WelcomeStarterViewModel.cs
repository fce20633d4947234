/*
 * Shows a loader web page and moves on to home once it has loaded. The view model starts out busy,
 * and InitializeAsync points LoaderPageSource at the loader URL, which the web view then loads.
 * The web view's navigated event runs NavigatedCommand, and Navigated clears the busy state,
 * resets the user-switched setting and asks the navigation service for home. A failure in that
 * step is logged as an error and not rethrown, so the user stays on the loader.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

using Jalvoria.Core.Helpers;

using Jalvoria.Core.ViewModels.Base;

using Jalvoria.Core.Services.Users;

namespace Jalvoria.Core.ViewModels.Navigation
{
    /// <summary>
    /// Welcome Loader Screen view model
    /// </summary>
    public class WelcomeStarterViewModel : ViewModelBase
    {
        #region Members
        IUserService _userService;
        /// <summary>
        /// A new GUID is generated once per instance and appended as the token query value, so each
        /// instance requests a different URL.
        /// </summary>
        string _loaderPageUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx?token=" + Guid.NewGuid().ToString();
        string _loaderPageSource = string.Empty;
        #endregion

        #region Ctor & Init
        public WelcomeStarterViewModel(IUserService userService)
        {
            _userService = userService;

            // Busy is set at construction and cleared only in Navigated, after the loader page has
            // finished loading.
            IsBusy = true;
        }
        #endregion

        #region Properties
        public string LoaderPageUrl
        {
            get { return _loaderPageUrl; }
        }

        public string LoaderPageSource
        {
            get
            {
                return _loaderPageSource;
            }
            set
            {
                _loaderPageSource = value;
                RaisePropertyChanged(() => LoaderPageSource);
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Every read of these command properties builds a new Command that forwards the web view's
        /// event arguments to the matching method.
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
        #endregion

        #region Methods
        public async override System.Threading.Tasks.Task InitializeAsync(object navigationData)
        {
            LoaderPageSource = _loaderPageUrl;

            await base.InitializeAsync(navigationData);
        }

        async System.Threading.Tasks.Task Navigating(WebNavigatingEventArgs param)
        {
        }
        async System.Threading.Tasks.Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;

                // The user-switched flag is cleared before home opens.
                Settings.IsUserSwitched = false;
                await NavigationService.NavigateToHome();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent(nameof(WelcomeStarterViewModel) + " - Navigated", ex.ToString(), EventLogSeverity.Error);
            }
        }
        #endregion
    }
}
