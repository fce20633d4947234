/*
 * Shows the signed-in user's login profile and opens the photo editor as a modal. The profile is
 * fetched through IUserService on first initialisation and again whenever Reload runs.
 * UploadProfilePhotoViewModel triggers that reload after it finds this view model in the modal
 * back stack, once a photo has been saved or deleted.
 */
using DLToolkit.Forms.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.HealthRecord;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;


namespace Jalvoria.Core.ViewModels.Profile
{
    public class UserLoginProfileViewModel : ViewModelBase
    {
        UserLoginProfile _userLoginProfile;
        IUserService _userService;
        bool _isPhotoChanged;
        
        
        public UserLoginProfile UserLoginProfile
        {
            get
            {
                return _userLoginProfile;
            }
            set
            {
                _userLoginProfile = value;
                RaisePropertyChanged(() => UserLoginProfile);
            }
        }

        public UserLoginProfileViewModel(IUserService userService)
        {
            _userService = userService;
        }

        public ICommand CancelCommand => new Command(async () => await Cancel());

        public ICommand NavigateToEditProfilePhotoCommand => new Command(async () => await NavigateToEditProfilePhoto());


        public override async Task InitializeAsync(object navigationData)
        {
            await LoadData();

            await base.InitializeAsync(navigationData);
        }

        private async Task LoadData()
        {
            UserLoginProfile = await _userService.GetUserLoginProfile();
        }

        /// <summary>
        /// IsClicked ignores further taps while the modal removal is awaited, so one tap closes
        /// only one modal.
        /// </summary>
        private async Task Cancel()
        {
            if (IsClicked)
                return;

            IsClicked = true;

            await NavigationService.RemoveModalAsync();

            IsClicked = false;
        }

        /// <summary>
        /// The same guard stops the upload screen from being pushed twice when the user taps
        /// quickly.
        /// </summary>
        private async Task NavigateToEditProfilePhoto()
        {
            if (IsClicked)
                return;

            IsClicked = true;

            await NavigationService.NavigateToModalAsync<UploadProfilePhotoViewModel>();

            IsClicked = false;
        }
        /// <summary>
        /// Refetches the profile before the base reload, so views bound to UserLoginProfile show
        /// the latest data from the service.
        /// </summary>
        public override async Task Reload()
        {
            await LoadData();

            await base.Reload();
        }

    }
}
