/*
 * Gives view models shared bindable flags, the dialog and navigation services, and overridable
 * async lifecycle hooks. Each flag's setter raises a property-change notification. The services
 * are resolved through ViewModelLocator when the view model is built. When the view model's type
 * is the page configured as the footer home page, InitializeAsync also checks the store version
 * and resets or updates local reminders. It then recomputes HasBack from the modal or regular back
 * stack.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Interface;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Dialog;
using Jalvoria.Core.ViewModels.Utility;
using Plugin.LatestVersion;
using System;
using System.Threading.Tasks;

namespace Jalvoria.Core.ViewModels.Base
{
    public abstract class ViewModelBase : ExtendedBindableObject
    {
        protected readonly IDialogService DialogService;
        protected readonly INavigationService NavigationService;

        private bool _hasBack;
        private bool _isBusy;
        private bool _isClicked;
        private bool _isLoaded;
        private bool _isModal;
        private bool _isSuccess;

        private SuccessMessageType _successMessage;

        /// <summary>
        /// Notifies on every set, even when the value is unchanged. The constructor,
        /// BackStackCleared and UpdateNavigationStatus recompute it.
        /// </summary>
        public bool HasBack
        {
            get => _hasBack;
            set
            {
                _hasBack = value;

                RaisePropertyChanged(() => HasBack);
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;

                RaisePropertyChanged(() => IsBusy);
            }
        }

        public bool IsClicked
        {
            get => _isClicked;
            set
            {
                _isClicked = value;

                RaisePropertyChanged(() => IsClicked);
            }
        }

        public bool IsLoaded
        {
            get => _isLoaded;
            set
            {
                _isLoaded = value;

                RaisePropertyChanged(() => IsLoaded);
            }
        }

        public bool IsModal
        {
            get => _isModal;
            set
            {
                _isModal = value;

                RaisePropertyChanged(() => IsModal);
            }
        }

        public bool IsSuccess
        {
            get => _isSuccess;
            set
            {
                _isSuccess = value;

                RaisePropertyChanged(() => IsSuccess);
            }
        }

        public SuccessMessageType SuccessMessage
        {
            get => _successMessage;
            set
            {
                _successMessage = value;

                RaisePropertyChanged(() => SuccessMessage);
            }
        }

        /// <summary>
        /// Both services must be resolvable from ViewModelLocator before any view model is created.
        /// HasBack here ignores IsModal, because IsModal is still false at this point.
        /// </summary>
        public ViewModelBase() : base(false)
        {
            DialogService = ViewModelLocator.Resolve<IDialogService>();
            NavigationService = ViewModelLocator.Resolve<INavigationService>();
            HasBack = NavigationService.HasBackStack();
        }

        public virtual async Task PreInitializeAsync(object navigationData)
        {
            await Task.FromResult(false);
        }

        public virtual async Task InitializeAsync(object navigationData)
        {
            // Matching is by type name only, so a view model with the same simple name in another
            // namespace would also run the home-page steps.
            Type homePage = AppSettingHelper.GetNavigationPage((PrimaryNavigation)Settings.FooterMenuHomePage);
            if (homePage != null
               && homePage.Name == this.GetType().Name)
            {
                await CheckVersion();

                // The flag is cleared after a full reset, so later home-page loads only apply the
                // OpenApp update.
                if (GlobalSetting.IsNotificationsResettingRequired)
                {
                    await LocalReminder.ResetAll();
                    GlobalSetting.IsNotificationsResettingRequired = false;
                }
                else
                {
                    await LocalReminder.Update(LocalReminderEvery.OpenApp);
                }
            }

            // This runs for every view model, home page or not, so HasBack reflects IsModal as set
            // by the time initialization runs.
            UpdateNavigationStatus();
        }

        public virtual async Task BackStackCleared()
        {
            HasBack = NavigationService.HasBackStack(); // BackStackCleared
        }

        /// <summary>
        /// Holds IsSuccess true for about 1000 ms, then clears it.
        /// </summary>
        public async Task ShowSuccess()
        {
            IsSuccess = true;
            await Task.Delay(1000);
            IsSuccess = false;
        }

        public virtual Task Reload()
        {
            return Task.FromResult(false);
        }

        public virtual Task Reload(object navigationData)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// The update page is pushed only when the installed version is not the latest and
        /// GlobalSetting.IsLive is true. Any exception from the lookup or navigation is swallowed,
        /// so initialization continues.
        /// </summary>
        private async Task CheckVersion()
        {
            try
            {
                if (!await CrossLatestVersion.Current.IsUsingLatestVersion() && GlobalSetting.IsLive)
                {
                    await NavigationService.NavigateToAsync<UpdateAppViewModel>(true);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A modal page uses only the modal back stack. For example, with IsModal true, a regular
        /// back stack present and no modal back stack, HasBack becomes false.
        /// </summary>
        public void UpdateNavigationStatus()
        {
            this.HasBack = (!this._isModal && NavigationService.HasBackStack()) ||
                (this._isModal && NavigationService.HasModalBackStack());
        }
    }
}
