/*
 * Shows the password-change web page in a WebView and submits its form from native buttons.
 * InitializeAsync binds EditPasswordSource to the fixed page address. Navigated clears the busy
 * state once a page loads, and Navigating lets every link through. SaveCommand and EvalJS both run
 * the page's submitWebViewForm() script through the EvaluateJavascript delegate the view assigns,
 * then, when the reply reports success, set IsSaved and show a success message; the shared
 * IsClicked flag guards both.
 * CancelCommand closes the modal.
 */
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvoria.Core.Helpers;
using Xamarin.Forms;
using Jalvoria.Core.ViewModels.Profile;
using Acr.UserDialogs;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class EditPasswordViewModel : ViewModelBase
    {
        #region " DEFINE "

        private IUserService _userService;
        
        public bool _isSaved = false;
        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        public string _editPasswordUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/EditPassword.aspx";
        public string _editPasswordSource = string.Empty;
        public string _profileId = string.Empty;
        private string _viewTitle = AppResources.EditPasswordViewTitle;
        /// <summary>
        /// Static, so every instance shares it and each constructor reassigns it from
        /// ViewModelLocator. Cancel uses it rather than the base NavigationService.
        /// </summary>
        private static INavigationService _navigationService;

        #endregion

        #region " CONSTRUCTOR "
        public EditPasswordViewModel(IUserService userService)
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

        public string EditPasswordSource
        {
            get { return _editPasswordSource; }
            set
            {
                _editPasswordSource = value;
                RaisePropertyChanged(() => EditPasswordSource);
            }
        }

        #endregion

        #region " COMMAND "
        /// <summary>
        /// Each read of these expression-bodied properties builds a new Command.
        /// </summary>
        public ICommand NavigatingCommand => new Command<WebNavigatingEventArgs>(async param =>
        {
            await Navigating(param);
        });

        public ICommand NavigatedCommand => new Command<WebNavigatedEventArgs>(async param =>
        {
            await Navigated(param);
        });

        private async Task Navigated(WebNavigatedEventArgs param)
        {
            try
            {
                IsBusy = false;
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"EditPasswordViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }

        /// <summary>
        /// Does nothing, so no link is cancelled and the page may follow any navigation.
        /// </summary>
        private async Task Navigating(WebNavigatingEventArgs param)
        {

        }

        public ICommand SaveCommand => new Command(async () =>
        {
            await SaveRecordCommand();
        });

        private async Task SaveRecordCommand()
        {
            try
            {
                // A second tap while a submit is running returns at once, so the script is not run
                // twice.
                if (IsClicked)
                {
                    return;
                }
                IsClicked = true;
                IsBusy = true;

                // IsSaved and the success message follow only a reply that reports success.
                var result = await EvaluateJavascript("submitWebViewForm();");
                if (result != null && result.Contains("success"))
                {
                    IsSaved = true;
                    await ShowSuccess();
                }

                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // An exception from the script or from the message is logged under this method's
                // name and is not rethrown.
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent($"EditPasswordViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        public ICommand CancelCommand => new Command(async () =>
        {
            await Cancel();
        });

        private async Task Cancel()
        {
            // Closes the modal that hosts this page without submitting the form.
            await _navigationService.RemoveModalAsync();
        }

        /// <summary>
        /// Same guard, script and success sequence as SaveRecordCommand, with a failing call
        /// logged here.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            if (IsClicked)
            {
                return;
            }
            try
            {
                IsClicked = true;
                IsBusy = true;

                var result = await EvaluateJavascript("submitWebViewForm();");
                if (result != null && result.Contains("success"))
                {
                    IsSaved = true;
                    await ShowSuccess();
                }
                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent($"EditPasswordViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
            }
        });

        #endregion

        #region " METHOD "
        public override async Task InitializeAsync(object navigationData)
        {
            // The address is used as it stands, with no query added.
            EditPasswordSource = _editPasswordUrl;
            await base.InitializeAsync(navigationData);
        }
        #endregion
    }
}
