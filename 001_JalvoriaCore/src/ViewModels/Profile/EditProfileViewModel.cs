/*
 * Shows the profile-editing web page in a WebView and submits it from native buttons. It also
 * replaces the page's photo link with a native upload screen. InitializeAsync and Reload build
 * EditProfileSource from the fixed tab URL plus a fresh random query value, and sometimes a purge
 * flag. SaveCommand and EvalJS run the page's submitWebViewForm() script through the view's
 * EvaluateJavascript delegate, then show success. Navigating catches the photo link and opens
 * UploadProfilePhotoViewModel as a modal. The shared IsClicked flag keeps a submit and a native
 * navigation from overlapping, and CancelCommand closes the modal.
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
using Acr.UserDialogs;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class EditProfileViewModel : ViewModelBase
    {
        #region " DEFINE "

        private IUserService _userService;
        /// <summary>
        /// Static and reassigned by every constructor; only Cancel uses it.
        /// </summary>
        private static INavigationService _navigationService;

        public Func<string, Task<string>> EvaluateJavascript { get; set; }
        /// <summary>
        /// Starts true here, and every save sets it true again, so nothing in this class makes it
        /// false.
        /// </summary>
        public bool _isSaved = true;
        /// <summary>
        /// Already holds a query string, so every later part is joined with '&amp;' rather than
        /// '?'.
        /// </summary>
        public string _editProfileUrl = GlobalSetting.WebsiteUrl + "/Mobile/Profile/EditProfile.aspx?Tab=1";
        public string _editProfileSource = string.Empty;
        public string _profileId = string.Empty;

        #endregion

        #region " CONSTRUCTOR "
        public EditProfileViewModel(IUserService userService)
        {
            _userService = userService;
            _navigationService = ViewModelLocator.Resolve<INavigationService>();
        }
        #endregion

        #region " PROPERTY "
        public bool IsSaved
        {
            get { return _isSaved; }
            set
            {
                _isSaved = value;
                RaisePropertyChanged(() => IsSaved);
            }
        }

        public string EditProfileSource
        {
            get { return _editProfileSource; }
            set
            {
                _editProfileSource = value;
                RaisePropertyChanged(() => EditProfileSource);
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
                // A repeated tap while a submit is running returns at once instead of running the
                // script again.
                if (IsClicked)
                {
                    return;
                }
                IsClicked = true;
                IsBusy = true;

                var result = await EvaluateJavascript("submitWebViewForm();");
                var validSave = result != null && result.Contains("success");
                // The success message is shown only when the reply reports success.
                if (validSave)
                {
                    IsSaved = true;
                    await ShowSuccess();
                }

                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent($"EditProfileViewModel - SaveRecordCommand", ex.ToString(), EventLogSeverity.Error);
            }
        }

        private async Task Cancel()
        {            
            // Closes the hosting modal without running the submit script.
            await _navigationService.RemoveModalAsync();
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
                await EventLogHelper.LogEvent($"EditProfileViewModel - Navigated", ex.ToString(), EventLogSeverity.Error);
            }

        }

        private async Task Navigating(WebNavigatingEventArgs param)
        {
            try
            {
                // While a native screen opened below is still awaited, every further page
                // navigation is cancelled.
                if (IsClicked)
                {
                    param.Cancel = true;
                    return;
                }

                IsBusy = true;

                // Substring match: any URL containing the photo page path is stopped, and the
                // native upload modal opens instead. Other links load in the WebView.
                if (param.Url.Contains("/Mobile/Profile/ChangeProfilePhoto.aspx"))
                {
                    param.Cancel = true;
                    IsClicked = true;
                    await NavigationService.NavigateToModalAsync<UploadProfilePhotoViewModel>();
                    IsClicked = false;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                await EventLogHelper.LogEvent($"EditProfileViewModel - Navigating", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Same sequence as SaveRecordCommand, with its own try/catch that logs a failing script
        /// call and clears the flags.
        /// </summary>
        public ICommand EvalJS => new Command(async () =>
        {
            try
            {
                if (IsClicked)
                {
                    return;
                }
                IsClicked = true;
                IsBusy = true;

                var result = await EvaluateJavascript("submitWebViewForm();");
                IsSaved = true;
                await ShowSuccess();

                var validSave = result.Contains("success");

                IsClicked = false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsClicked = false;
                IsBusy = false;
                await EventLogHelper.LogEvent($"EditProfileViewModel - EvalJS", ex.ToString(), EventLogSeverity.Error);
            }
        });

        #endregion

        #region " METHOD "
        public override async Task InitializeAsync(object navigationData)
        {

            // Any string passed as navigation data, even an empty one, adds the purge flag. The
            // flag stays on the field, so Reload keeps sending it. Example:
            // "...EditProfile.aspx?Tab=1&purge=true&rand=<guid>".
            if (navigationData is string)
            {
                _editProfileUrl += "&purge=true";
            }

            // A new Guid on each load makes every source string distinct, for example
            // "...?Tab=1&rand=3f2a...". The bound value therefore changes even when the base URL
            // does not.
            EditProfileSource = _editProfileUrl + "&rand=" + Guid.NewGuid().ToString();
            await base.InitializeAsync(navigationData);
        }

        public override async Task Reload()
        {
            // Rebuilds the source with a new random value, so the reload sets a string that
            // differs from the current one.
            EditProfileSource = _editProfileUrl + "&rand=" + Guid.NewGuid().ToString();
            await base.Reload();
        }
        #endregion
    }
}
