/*
 * Backs the modal screen where a user crops and uploads, or removes, their profile photo.
 * InitializeAsync loads the current photo URL through IUserService into ProfilePhotoUrl, which
 * shows the bundled logo image until that call returns. SaveProfilePhoto turns the crop view's
 * output into a JPEG byte array and uploads it, and DeleteProfilePhoto asks the service to delete
 * the photo. Both then show a success message and call NavigateToLastView, so the screens
 * underneath refresh their picture. Every service call is wrapped so that failures are logged
 * through EventLogHelper instead of reaching the view.
 */
using FFImageLoading.Work;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Services.Users;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

using FFImageLoading.Transformations;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class UploadProfilePhotoViewModel : ViewModelBase
    {
        IUserService _userService;

        byte[] _savedImage;
        List<ITransformation> _previewTransformations;
        List<ITransformation> _transformations;
        int _rotation;
        double _xOffset;
        double _yOffset;
        double _zoom = 1;

        /// <summary>
        /// Shown until GetProfilePhoto replaces it with the URL the service returns. If that call
        /// fails, this value stays.
        /// </summary>
        string _profilePhotoUrl = "logo.png";

        string _action = string.Empty;

        public UploadProfilePhotoViewModel(IUserService userService)
        {
            _userService = userService;
            // The preview is always clipped to a circle by FFImageLoading's CircleTransformation,
            // while Transformations starts as null.
            PreviewTransformations = new List<ITransformation> { new CircleTransformation() };
        }

        public byte[] SavedImage
        {
            get { return _savedImage; }
            set
            {
                _savedImage = value;
                RaisePropertyChanged(() => SavedImage);
            }
        }

        public string ProfilePhotoUrl
        {
            get { return _profilePhotoUrl; }
            set
            {
                _profilePhotoUrl = value;
                RaisePropertyChanged(() => ProfilePhotoUrl);
            }
        }

        public List<ITransformation> PreviewTransformations
        {
            get { return _previewTransformations; }
            set
            {
                _previewTransformations = value;
                RaisePropertyChanged(() => PreviewTransformations);
            }
        }

        public List<ITransformation> Transformations
        {
            get { return _transformations; }
            set
            {
                _transformations = value;
                RaisePropertyChanged(() => Transformations);
            }
        }

        public int Rotation
        {
            get { return _rotation; }
            set
            {
                _rotation = value;
                RaisePropertyChanged(() => Rotation);
            }
        }

        public double XOffset
        {
            get { return _xOffset; }
            set
            {
                _xOffset = value;
                RaisePropertyChanged(() => XOffset);
            }
        }

        public double YOffset
        {
            get { return _yOffset; }
            set
            {
                _yOffset = value;
                RaisePropertyChanged(() => YOffset);
            }
        }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                RaisePropertyChanged(() => Zoom);
            }
        }

        /// <summary>
        /// Unlike the other properties, setting Action raises no change notification, so a view
        /// bound to it will not see later changes.
        /// </summary>
        public string Action
        {
            get { return _action; }
            set
            {
                _action = value;
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command. It is Cancel's IsClicked check, not the
        /// command, that stops a double tap from closing two modals.
        /// </summary>
        public ICommand CancelCommand => new Command(async () => await Cancel());

        /// <summary>
        /// Passes true to the service's GetProfilePhoto and shows the URL it returns. The IsBusy
        /// check makes a call that arrives while another load is running return at once.
        /// </summary>
        public async Task RemovePhoto()
        {
            try
            {
                ProfilePhoto model = new ProfilePhoto();

                if (IsBusy)
                    return;

                IsBusy = true;

                model = await _userService.GetProfilePhoto(true);

                ProfilePhotoUrl = model.Url;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;

                await EventLogHelper.LogEvent("UploadProfilePhotoViewModel - RemovePhoto",
                                               ex.ToString(),
                                               EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// GetProfilePhoto catches its own errors, so IsBusy is cleared even when the load fails,
        /// and the base initialisation still runs after it.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await GetProfilePhoto();

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        public async Task GetProfilePhoto()
        {
            ProfilePhoto model = new ProfilePhoto();

            try
            {
                model = await _userService.GetProfilePhoto();

                ProfilePhotoUrl = model.Url;

            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UploadProfilePhotoViewModel - GetProfilePhoto",
                                               ex.ToString(),
                                               EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Asks the crop view for a JPEG at quality 100 and 200 by 200, then copies the stream into
        /// a MemoryStream because ProfilePhoto carries the image as a byte array in File. The
        /// success message and navigation run only if the upload does not throw. On any exception
        /// the user stays on this screen and the error is logged.
        /// </summary>
        public async Task SaveProfilePhoto(ImageCropView image)
        {
            try
            {
                Stream croppedImage = await image.GetImageAsJpegAsync(100, 200, 200);


                byte[] imgValue = null;

                using (croppedImage)
                using (var memoryStream = new MemoryStream())
                {
                    croppedImage.CopyTo(memoryStream);
                    imgValue = memoryStream.ToArray();
                }

                ProfilePhoto profilePhoto = new ProfilePhoto();
                profilePhoto.File = imgValue;

                await _userService.UploadProfilePhoto(profilePhoto);

                await ShowSuccess();

                await NavigateToLastView();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UploadProfilePhotoViewModel - SaveProfilePhoto",
                                               ex.ToString(),
                                               EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveProfilePhoto: the success message and refresh run only
        /// after the delete returns without throwing.
        /// </summary>
        public async Task DeleteProfilePhoto()
        {
            try
            {
                await _userService.DeleteProfilePhoto();

                await ShowSuccess();

                await NavigateToLastView();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UploadProfilePhotoViewModel - DeleteProfilePhoto",
                                               ex.ToString(),
                                               EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// Refreshes the pages that show the photo but does not close this modal. When the current
        /// page is the today feed it gets a targeted ReloadProfilePic, and otherwise a full Reload.
        /// Then the UserLoginProfileViewModel found in the modal back stack, if there is one,
        /// reloads its profile data.
        /// </summary>
        private async Task NavigateToLastView()
        {
            Dashboard.TodayFeedViewModel currentView = NavigationService.CurrentPageViewModel as Dashboard.TodayFeedViewModel;

            if (currentView != null)
            {
                currentView.ReloadProfilePic();
            }
            else
            {
                ViewModelBase vm = NavigationService.CurrentPageViewModel;
                if (vm != null)
                {
                    await vm.Reload();
                }
            }

            ViewModelBase lastview = NavigationService.FindViewModelFromModalBackStack<UserLoginProfileViewModel>();

            if (lastview != null)
            {
                await lastview.Reload();
            }
        }

        /// <summary>
        /// IsClicked stops repeated taps from each removing a modal while the first removal is
        /// being awaited.
        /// </summary>
        private async Task Cancel()
        {
            if (IsClicked)
                return;

            IsClicked = true;

            await NavigationService.RemoveModalAsync();

            IsClicked = false;
        }

    }
}
