/*
 * Hosts the health record basics form, a web page at GlobalSetting.WebsiteUrl plus a fixed path,
 * and drives it from the app. The view supplies EvaluateJavascript. Saving uses it to call the
 * page's submitWebViewForm function and keeps the returned text in IsSaved. When that text
 * contains "success", the page is left. The web view's navigated event ends the busy state. Cancel
 * and a successful save both return to the health record management page, or to home when there is
 * no back stack.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.HealthRecord
{
    public class BasicsViewModel : ViewModelBase
    {
        /// <summary>
        /// Set by the hosting view to run a script in the page and return its result. It must be
        /// set before a save, since invoking a null delegate throws.
        /// </summary>
        public Func<string, Task<string>> EvaluateJavascript { get; set; }

        public string _isSaved = string.Empty;
        public string _basicsSource = GlobalSetting.WebsiteUrl + "/Mobile/HealthRecord/Basics.aspx";
        public string _basicsId = string.Empty;

        IUserService _userService;
        static INavigationService _navigationService;
        private string _viewTitle = Resx.AppResources.BasicsViewTitle;

        public BasicsViewModel(IUserService userService)
        {
            _userService = userService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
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

        public string IsSaved
        {
            get =>
                   _isSaved;
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string BasicsSource
        {
            get =>
                   _basicsSource;
            set
            {
                _basicsSource = value;
                RaisePropertyChanged(() => BasicsSource);
            }
        }

        public ICommand NavigatingCommand
        {
            get
            {
                return new Command<WebNavigatingEventArgs>(async (param) => await Navigating(param));
            }
        }

        public ICommand NavigatedCommand
        {
            get
            {
                return new Command<WebNavigatedEventArgs>(async (param) => await Navigated(param));
            }
        }

        /// <summary>
        /// The page has finished loading, so the busy indicator is cleared and the view is marked
        /// loaded.
        /// </summary>
        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception e)
            {
                await EventLogHelper.LogEvent("BasicsViewModel - Navigated", e.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
        }

        public ICommand SaveCommand => new Command(async () => await SaveRecordCommand());

        private async Task SaveRecordCommand()
        {
            try
            {
                // IsClicked blocks a second save while one is running. Both flags are reset after
                // a normal run and in the catch.
                if (IsClicked)
                {
                    return;
                }
                IsClicked = true;
                IsBusy = true;
                string result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = result;
                // Ordinal, case-sensitive substring test. "success" anywhere in the result counts,
                // but "Success" does not.
                if (result.Contains("success"))
                {
                    await NavigateToListing();
                }
                IsBusy = false;
                IsClicked = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                IsClicked = false;
                await EventLogHelper.LogEvent("BasicsViewModel - SaveRecordCommand", e.ToString(), EventLogSeverity.Error);
            }
        }

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public async Task Cancel()
        {
            await NavigateToListing();
        }

        /// <summary>
        /// Performs the same submit-and-check as SaveCommand, without the IsClicked guard, the busy
        /// flag or the try/catch.
        /// </summary>
        public ICommand EvalJS => new Command(async () => {
            var result = await EvaluateJavascript("submitWebViewForm();");
            IsSaved = result;
            if (result.Contains("success"))
            {
                await NavigateToListing();
            }
        });

        /// <summary>
        /// With HasBack, the last back-stack entry is removed, the management page is pushed, and
        /// the last entry is removed again. Without a back stack, it goes home.
        /// </summary>
        private async Task NavigateToListing()
        {
            if (HasBack)
            {
                await NavigationService.RemoveLastFromBackStackAsync();
                await NavigationService.NavigateToAsync<ManageHealthRecordViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            else
            {
                await NavigationService.NavigateToHome();
            }
        }

        public async override Task InitializeAsync(object navigationData)
        {
            await base.InitializeAsync(navigationData);
        }

    }
}
