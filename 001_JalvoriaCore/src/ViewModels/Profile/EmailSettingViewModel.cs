/*
 * Shows the email-settings web page in a WebView and submits it from native buttons. It also
 * replaces one page link with native profile switching. InitializeAsync binds EmailSettingSource
 * to the fixed page address. SaveCommand and EvalJS run the page's submitWebViewForm() script
 * through the EvaluateJavascript delegate the view assigns, then set IsSaved and show success.
 * Navigating cancels any link to the MyAccount page and runs NavigateToView instead. All of these
 * share the IsClicked flag from ViewModelBase, so only one submit or native navigation runs at a
 * time. CancelCommand closes the modal.
 */
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Profile;
using Acr.UserDialogs;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class EmailSettingViewModel : ViewModelBase
    {
        #region " DEFINE "

        private IUserService _userService;

        public bool _isSaved = false;
        /// <summary>
        /// Static, so all instances share it and each constructor replaces it. Cancel uses it,
        /// while NavigateToView uses the base NavigationService.
        /// </summary>
        private static INavigationService _navigationService;
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _emailSettingUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/EmailSetting.aspx";

        public string _emailSettingSource = string.Empty;
        public string _profileId = string.Empty;
        private string _viewTitle = AppResources.EmailSettingViewTitle;

        #endregion

        #region " CONSTRUCTOR "
        public EmailSettingViewModel(IUserService userService)
        {
            _userService = userService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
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
        public bool IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string EmailSettingSource
        {
            get { return _emailSettingSource; }
            set
            {
                _emailSettingSource = value;
                RaisePropertyChanged(() => EmailSettingSource);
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
                // IsClicked is true while a native navigation started below is awaited, so further
                // links are cancelled until it finishes.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Matched as a substring anywhere in the URL, so a link with a query string still
                // counts. The page is not loaded; the app switches profile natively instead.
                if (param.Url.Contains("/Pages/MyAccount.aspx"))
                {
                    param.Cancel = true;
                    IsLoaded = true;
                    IsClicked = true;
                    try
                    {
                        await NavigateToView();
                    }
                    finally
                    {
                        IsClicked = false;
                    }
                }

                // Unmatched links keep loading, and Navigated clears IsBusy when they finish.
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"EmailSettingViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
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
                await EventLogHelper.LogEvent($"EmailSettingViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }

        public ICommand SaveCommand => new Command(async () =>
        {
            await SaveRecordCommand();
        });

        public ICommand CancelCommand => new Command(async () =>
        {
            await Cancel();
        });

        private async Task SaveRecordCommand()
        {
            try
            {
                // A second tap while a submit is running returns without running the script again.
                if (IsClicked)
                {
                    return;
                }
                IsClicked = true;
                IsBusy = true;

                // Any reply counts: IsSaved and the success message follow every call that
                // completes without throwing.
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = true;

                await ShowSuccess();

                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent($"EmailSettingViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Cancel()
        {
            // Closes the hosting modal without submitting the form.
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Mirrors SaveRecordCommand, so an exception from the script or the message is logged
        /// here and the flags are cleared.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked)
            {
                return;
            }
            IsClicked = true;
            IsBusy = true;

            try
            {
                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = true;

                await ShowSuccess();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"EmailSettingViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
                IsBusy = false;
            }
        });

        /// <summary>
        /// The two back-stack removals bracket the push of SwitchProfileViewModel. Each acts on
        /// whatever entry is last at that moment, so these three awaits must stay in this order.
        /// </summary>
        private async Task NavigateToView()
        {            
            await NavigationService.RemoveLastFromBackStackAsync();
            await NavigationService.NavigateToAsync<SwitchProfileViewModel>();
            await NavigationService.RemoveLastFromBackStackAsync();
        }

        #endregion

        #region " METHOD "
        public override async Task InitializeAsync(object navigationData)
        {
            // Uses the address as it stands; navigationData is passed on only to the base class.
            EmailSettingSource = _emailSettingUrl;
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
