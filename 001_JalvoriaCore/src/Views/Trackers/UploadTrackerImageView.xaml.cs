/*
 * Lets the user choose a tracker photo from the camera or the gallery, shows it as a preview, and
 * passes its bytes to the view model when saved. ChoosePhoto asks for the source with an action
 * sheet, checks or requests permission, then captures or picks a photo. It stores the photo's
 * bytes, records the source in the view model's Action and marks an image as selected. The save
 * command built in the constructor runs only after a selection and while the view model isn't
 * busy. ReadToEnd turns a photo stream into a byte array.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Trackers
{
	public partial class UploadTrackerImageView
	{
		/// <summary>
		/// Taken from BindingContext with a cast, and used at once in the constructor, so the
		/// binding context must already be an UploadTrackerImageViewModel.
		/// </summary>
		UploadTrackerImageViewModel _viewModel;
		protected readonly INavigationService NavigationService;
		string _txtGallery;
		string _txtCamera;
		string _txtRemovePhoto;
		/// <summary>
		/// Bytes of the last chosen photo, written by ChoosePhoto and passed to SaveTrackerImage.
		/// </summary>
		byte[] _imageStream;
		bool isImageSelected;

		public UploadTrackerImageView()
		{

			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, "");

			// Get our viewModel as cast
			_viewModel = BindingContext as UploadTrackerImageViewModel;

			// Get our Navigation Service
			NavigationService = ViewModelLocator.Resolve<INavigationService>();

			// The same labels are shown as action-sheet buttons and compared with the returned
			// choice and with Action, so they must stay identical.
			_txtGallery = AppResources.StringGallery;
			_txtCamera = AppResources.StringCamera;
			_txtRemovePhoto = AppResources.StringRemovephoto;
			isImageSelected = false;

			TrackerUploadImageTemplate.CancelCommand = _viewModel.CancelCommand;
			TrackerUploadImageTemplate.SaveCommand = new Command(async () => 
			{
				// Ignores repeated taps during a save and taps before any photo was chosen.
				if (_viewModel.IsBusy || !isImageSelected)
					return;

				_viewModel.IsBusy = true;

				// Action is set in ChoosePhoto together with the bytes, so a match means
				// _imageStream holds the photo for that source.
				if(_viewModel.Action == _txtGallery || _viewModel.Action == _txtCamera)
				{
					await _viewModel.SaveTrackerImage(_imageStream);
				}

				_viewModel.IsBusy = false;
				// Clearing the flag means another photo must be chosen before the next save.
				isImageSelected = false;
			});
		}

        protected override async void OnAppearing()
        {
        }

		async void OnCloseClicked(object sender, EventArgs args)
		{
			//close window
			await NavigationService.RemoveModalAsync();
		}

		async void OnChooseClicked(object sender, EventArgs args)
		{
			// No new photo can be picked while a save is running.
			if(_viewModel.IsBusy) return;
			await ChoosePhoto();
		}

		async Task ChoosePhoto()
		{
			// Declared outside the try so the catch can pick the right alert for the source in
			// use.
			var optionSelection = string.Empty;

			try
			{
				// Display Action Sheet to choose photo source.
				var selectOption = await DisplayActionSheet(AppResources.StringChooseAPhoto,
					AppResources.ButtonCancel, null, _txtCamera, _txtGallery);
				optionSelection = selectOption;

				if (optionSelection == _txtCamera)
				{
					// Permission is requested only when not already granted; a denial shows an
					// error and leaves the current selection unchanged.
					if (await Permissions.CheckStatusAsync<Permissions.Camera>() != PermissionStatus.Granted)
					{
						if (await Permissions.RequestAsync<Permissions.Camera>() != PermissionStatus.Granted)
						{
							await DisplayAlert(AppResources.LabelError, AppResources.LabelCameraPermissionsError, AppResources.ButtonOk);
							return;
						}
					}

					var globalSettings = new GlobalSetting();
					var cameraMedia = CrossMedia.Current;

					var cameraOptions = new StoreCameraMediaOptions
					{
						Directory = globalSettings.AppName,
						SaveToAlbum = true,
						CompressionQuality = 60,
						PhotoSize = PhotoSize.Medium,
						MaxWidthHeight = 1000,
						DefaultCamera = CameraDevice.Rear,
						SaveMetaData = true
					};

					var photo = await cameraMedia.TakePhotoAsync(cameraOptions);

					// A null photo leaves the earlier selection and preview as they were.
					if (photo != null)
					{
						isImageSelected = true;
						_viewModel.Action = optionSelection;
						// The bytes are copied once for upload, while the preview opens a fresh
						// stream each time the image source asks for one.
						using (var photoStream = photo.GetStream())
							_imageStream = ReadToEnd(photoStream);
						image.Source = ImageSource.FromStream(() =>
						{
							var streamPhoto = photo.GetStream();
							return streamPhoto;
						});
					}
				}
				else if (optionSelection == _txtGallery)
				{
					if (await Permissions.CheckStatusAsync<Permissions.Photos>() != PermissionStatus.Granted)
					{
						if (await Permissions.RequestAsync<Permissions.Photos>() != PermissionStatus.Granted)
						{
							await DisplayAlert(AppResources.LabelError, AppResources.LabelPhotosPermissionsError, AppResources.ButtonOk);
							return;
						}
					}

					var photo = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { PhotoSize = PhotoSize.Medium, MaxWidthHeight = 1000, CompressionQuality = 60, SaveMetaData = true });
					if (photo != null)
					{
						isImageSelected = true;
						_viewModel.Action = optionSelection;
						using (var photoStream = photo.GetStream())
							_imageStream = ReadToEnd(photoStream);
						image.Source = ImageSource.FromStream(() =>
						 {
							 var streamPhoto = photo.GetStream();
							 return streamPhoto;
						 });
					}
				}
			}
			 catch (Exception ex)
			{
				// Any failure in the permission or media calls ends here, gets an alert matching
				// the chosen source, and is logged.
				if (optionSelection == _txtCamera)
				{ 
					await DisplayAlert(AppResources.LabelNoCamera, AppResources.LabelCameraPermissionsError, AppResources.ButtonOk);
				}
				else
				{
					await DisplayAlert(AppResources.LabelPhotosNotSupported, AppResources.LabelPhotosPermissionsError, AppResources.ButtonOk);
				}
				await EventLogHelper.LogEvent($"{nameof(UploadTrackerImageView)} - {nameof(ChoosePhoto)}", ex.ToString(), EventLogSeverity.Error);
			}
		}

		/// <summary>
		/// Reads from the start of a seekable stream and puts its position back afterwards, even if
		/// reading throws.
		/// </summary>
		public static byte[] ReadToEnd(Stream stream)
		{
			long originalPosition = 0;

			if (stream.CanSeek)
			{
				originalPosition = stream.Position;
				stream.Position = 0;
			}

			try
			{
				byte[] readBuffer = new byte[4096];

				int totalBytesRead = 0;
				int bytesRead;

				// Each read fills the buffer from the number of bytes already read up to its end.
				while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
				{
					totalBytesRead += bytesRead;

					// When the buffer is full, one byte is probed; if it exists, the buffer
					// doubles and takes that byte. For example, a full 4096-byte buffer becomes
					// 8192 bytes holding 4097.
					if (totalBytesRead == readBuffer.Length)
					{
						int nextByte = stream.ReadByte();
						if (nextByte != -1)
						{
							byte[] temp = new byte[readBuffer.Length * 2];
							Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
							Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
							readBuffer = temp;
							totalBytesRead++;
						}
					}
				}

				byte[] buffer = readBuffer;
				// Trims to the exact size, so 5000 bytes in an 8192-byte buffer give a 5000-byte
				// array; a full buffer is returned as it is.
				if (readBuffer.Length != totalBytesRead)
				{
					buffer = new byte[totalBytesRead];
					Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
				}
				return buffer;
			}
			finally
			{
				if (stream.CanSeek)
				{
					stream.Position = originalPosition;
				}
			}
		}
	}
}
