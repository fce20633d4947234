/*
 * Lets the user choose a new profile photo from the gallery or camera, or remove the current one,
 * shows a preview, and then commits the choice with a primary button. ChoosePhoto shows an action
 * sheet. The gallery and camera branches check or request permission, get a media file, enable the
 * button and load the image from the file's stream. The view model's Action string records the
 * chosen option, and the button's command reads it to either save the previewed image or delete
 * the photo. The button's Style serves as its enabled flag, and IsBusy blocks overlapping work.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;
using UXDivers.Grial;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using DLToolkit.Forms.Controls;
using FFImageLoading.Transformations;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Profile;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Services;

namespace Jalvoria.Core.Views.Profile {
    public partial class UploadProfilePhotoView : BaseContentPage {
        /// <summary>
        /// Taken from the BindingContext set in XAML, so it is null if that context is of any other
        /// type.
        /// </summary>
        private UploadProfilePhotoViewModel _viewModel;
        protected readonly INavigationService NavigationService;

        /// <summary>
        /// Localized labels used both as action sheet buttons and as values of the view model's
        /// Action, so the same resource strings must serve both comparisons.
        /// </summary>
        private string _txtGallery;
        private string _txtCamera;
        private string _txtRemovePhoto;

        public UploadProfilePhotoView() {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            
            _viewModel = BindingContext as UploadProfilePhotoViewModel;
            NavigationService = ViewModelLocator.Resolve<INavigationService>();

            _txtGallery = Resx.AppResources.StringGallery;
            _txtCamera = Resx.AppResources.StringCamera;
            _txtRemovePhoto = Resx.AppResources.StringRemovephoto;

            // The command treats the disabled style as "nothing to commit"; the check compares
            // against the same resource instance that this class assigns, so another equal-looking
            // style would not block it.
            PrimaryActionButton.Command = new Command(async (arg) => {
                if (_viewModel.IsBusy || PrimaryActionButton.Style == (Style)Application.Current.Resources["DisabledLargeActionButtonStyle"])
                    return;

                _viewModel.IsBusy = true;
                
                // Action holds a gallery or camera label only after a preview stream was opened,
                // or the remove label after a removal choice; any other value saves nothing.
                if (_viewModel.Action == _txtGallery || _viewModel.Action == _txtCamera) {
                    await _viewModel.SaveProfilePhoto(image);
                } else if (_viewModel.Action == _txtRemovePhoto) {
                    await _viewModel.DeleteProfilePhoto();
                }
                _viewModel.IsBusy = false;
                // Returning to the disabled style stops the same choice from being submitted twice
                // until a new option is picked.
                PrimaryActionButton.Style = (Style)Application.Current.Resources["DisabledLargeActionButtonStyle"];
            });

            // The circle crop is added to the preview transformations of the image control.
            image.PreviewTransformations.Add(new CircleTransformation());
        }

        protected override async void OnAppearing() {
            
        }

        private async void OnChooseClicked(object sender, EventArgs args) {
            // Ignored while a save or delete is running, so the selection cannot change underneath
            // it.
            if (_viewModel.IsBusy)
                return;

            await ChoosePhoto();
        }

        private async Task ChoosePhoto() {
            // The result is the tapped button's text, the cancel text, or null on dismissal; the
            // last two match no case, so nothing changes.
            String _actionSheet = await DisplayActionSheet(Resx.AppResources.StringProfilePhoto, Resx.AppResources.ButtonCancel, null, _txtGallery, _txtCamera, _txtRemovePhoto);
            switch (_actionSheet) {
                case var txt when txt == _txtGallery: //GALLERY PHOTO PICKER
                    // Work is posted to the main thread and not awaited, so ChoosePhoto returns
                    // before the picker finishes.
                    Device.BeginInvokeOnMainThread(async () => {
                        try {
                            await CrossMedia.Current.Initialize();
                            var read = await CrossPermissions.Current.CheckPermissionStatusAsync<PhotosPermission>();
                            // When not granted, the user is alerted first and permission is then
                            // requested; if the request is also refused, the check below fails and
                            // the branch ends silently.
                            if (read != PermissionStatus.Granted) {
                                await DisplayAlert("Photos Not Supported", "Permission not granted to photos.", "OK");
                                read = await CrossPermissions.Current.RequestPermissionAsync<PhotosPermission>();
                            }

                            if (read == PermissionStatus.Granted) {
                                try {
                                    // With MaxWidthHeight, the picked image is scaled so its
                                    // longer side is at most 2000 pixels.
                                    MediaFile file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions {
                                        PhotoSize = PhotoSize.MaxWidthHeight,
                                        MaxWidthHeight = 2000,
                                        SaveMetaData = true
                                    });

                                    var filePicked = file;
                                    // A null file means the picker was cancelled; the preview and
                                    // Action keep their previous values.
                                    if (filePicked == null) {
                                        _viewModel.IsBusy = false;
                                        return;
                                    }
                                    PrimaryActionButton.Style = (Style)Application.Current.Resources["SecondaryLargeActionButtonStyle"];
                                    
                                    // The stream factory runs when the image loads, and Action is
                                    // only updated then, so the commit button depends on the
                                    // preview having actually loaded.
                                    image.Source = ImageSource.FromStream(() => {
                                        var stream = filePicked.GetStream();
                                        _viewModel.Action = _actionSheet;
                                        return stream;
                                    });

                                } catch (Exception e) {
                                    await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                                    await EventLogHelper.LogEvent("UploadProfilePhotoView - ChoosePhoto - Gallery1", e.ToString(), EventLogSeverity.Error);
                                }
                            }
                        }
                        catch (Exception e) {
                            await DisplayAlert("Photos Not Supported", ":( Permission not granted to photos.", "OK");
                            await EventLogHelper.LogEvent("UploadProfilePhotoView - ChoosePhoto - Gallery2", e.ToString(), EventLogSeverity.Error);
                            _viewModel.IsBusy = false;
                        }
                    });
                    break;
                case var txt when txt == _txtCamera: //CAMERA
                    Device.BeginInvokeOnMainThread(async () => {
                        try {
                            await CrossMedia.Current.Initialize();
                            // Used only to supply the app name as the directory for the captured
                            // photo.
                            GlobalSetting gs = new GlobalSetting();
                            var camera = await CrossPermissions.Current.CheckPermissionStatusAsync<CameraPermission>();
                            if (camera != PermissionStatus.Granted) {
                                await DisplayAlert("Photos Not Supported", "Permission not granted to access camera.", "OK");
                                camera = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                            }

                            if (camera == PermissionStatus.Granted) {
                                try {
                                    // Captures from the front camera at 75% JPEG quality, saves a
                                    // copy to the album, and limits the longer side to 2000
                                    // pixels.
                                    MediaFile file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions {
                                        Directory = gs.AppName,
                                        SaveToAlbum = true,
                                        CompressionQuality = 75,
                                        CustomPhotoSize = 50,
                                        PhotoSize = PhotoSize.MaxWidthHeight,
                                        MaxWidthHeight = 2000,
                                        DefaultCamera = Plugin.Media.Abstractions.CameraDevice.Front,
                                        SaveMetaData = true
                                    });
                                    
                                    // Null when the user backs out of the camera without taking a
                                    // picture.
                                    var filePicked = file;
                                    if (filePicked == null) {
                                        _viewModel.IsBusy = false;
                                        return;
                                    }
                                    PrimaryActionButton.Style = (Style)Application.Current.Resources["SecondaryLargeActionButtonStyle"];
                                    
                                    image.Source = ImageSource.FromStream(() => {
                                        var stream = filePicked.GetStream();
                                        _viewModel.Action = _actionSheet;
                                        return stream;
                                    });

                                } catch (Exception e) {
                                    await DisplayAlert("No Camera", ":( No camera available.", "OK");
                                    await EventLogHelper.LogEvent("UploadProfilePhotoView - ChoosePhoto - Camera1", e.ToString(), EventLogSeverity.Error);
                                }
                            }
                        }
                        catch (Exception e) {
                            // Unlike the gallery branch, this outer failure is only logged, with
                            // no alert.
                            await EventLogHelper.LogEvent("UploadProfilePhotoView - ChoosePhoto - Camera2", e.ToString(), EventLogSeverity.Error);
                            _viewModel.IsBusy = false;
                        }
                    });
                    break;
                case var txt when txt == _txtRemovePhoto:
                    // If a new photo was being previewed, its source was assigned directly, which
                    // replaced the binding; rebinding to ProfilePhotoUrl shows the view model's
                    // value again.
                    await _viewModel.RemovePhoto();
                    if (_viewModel.Action == _txtGallery || _viewModel.Action == _txtCamera) {
                        image.SetBinding(Image.SourceProperty, "ProfilePhotoUrl");
                    }
                    // Setting the remove label makes the primary button call DeleteProfilePhoto on
                    // commit.
                    _viewModel.Action = _actionSheet;
                    PrimaryActionButton.Style = (Style)Application.Current.Resources["SecondaryLargeActionButtonStyle"];
                    break;
            }
        }

        void Tapped_Close(object sender, EventArgs e) {
            // Passes true as the command parameter; the handling is left to the view model's
            // CancelCommand.
            _viewModel.CancelCommand.Execute(true);
        }
    }
}
