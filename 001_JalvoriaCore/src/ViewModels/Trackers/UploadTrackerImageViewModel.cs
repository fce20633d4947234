/*
 * Backs a modal for choosing and uploading a tracker image. It holds the picked image, a
 * circle-cropped preview setting, and rotation, offset and zoom values for the editor.
 * SaveTrackerImage uploads the bytes through the tracker service and hands the returned URL to the
 * tracker history or entry view model found in the modal back stack. It then shows a success
 * message and closes the modal. RemovePhoto clears the current image URL, and CancelCommand closes
 * the modal without saving.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels.Base;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Trackers
{
    public class UploadTrackerImageViewModel : ViewModelBase
    {
        private ITrackerService _trackerService;
        private byte[] _savedImage;
        private string _trackerImageUrl = string.Empty;
        private string _action = string.Empty;
        /// <summary>
        /// The preview uses the circle crop set in the constructor; Transformations stays null
        /// until assigned from outside.
        /// </summary>
        private List<FFImageLoading.Work.ITransformation> _previewTransformations;
        private List<FFImageLoading.Work.ITransformation> _transformations;
        private int _rotation;
        private double _xOffset;
        private double _yOffset;
        /// <summary>
        /// Zoom starts at 1, and rotation and offsets start at 0, describing an image that is not
        /// yet transformed.
        /// </summary>
        private double _zoom = 1;

        public UploadTrackerImageViewModel(ITrackerService trackerService)
        {
            _trackerService = trackerService;

            PreviewTransformations = new List<FFImageLoading.Work.ITransformation>
            {
                new FFImageLoading.Transformations.CircleTransformation()
            };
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

        public string TrackerImageUrl
        {
            get { return _trackerImageUrl; }
            set
            {
                _trackerImageUrl = value;
                RaisePropertyChanged(() => TrackerImageUrl);
            }
        }

        public List<FFImageLoading.Work.ITransformation> PreviewTransformations
        {
            get { return _previewTransformations; }
            set
            {
                _previewTransformations = value;
                RaisePropertyChanged(() => PreviewTransformations);
            }
        }

        public List<FFImageLoading.Work.ITransformation> Transformations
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
        /// Unlike the other properties, Action raises no change notice.
        /// </summary>
        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public ICommand CancelCommand
        {
            get
            {
                return new Command(async () => await NavigationService.RemoveModalAsync());
            }
        }

        public async Task RemovePhoto()
        {
            try
            {
                // The IsBusy guard ignores the call while another busy operation runs, including
                // initialisation.
                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                TrackerImageUrl = string.Empty;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UploadTrackerImageViewModel - RemovePhoto", ex.ToString(), EventLogSeverity.Error);
            }
        }

        /// <summary>
        /// IsBusy wraps the image lookup and is cleared before the base initialisation runs.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;

            await GetTrackerImage();

            IsBusy = false;

            await base.InitializeAsync(navigationData);
        }

        public async Task GetTrackerImage()
        {
            var response = new TrackerImage();
        }

        public async Task SaveTrackerImage(byte[] image)
        {
            try
            {
                var imageParam = new TrackerImage();
                imageParam.ImageFile = image;

                // The uploaded image's URL comes back in the response's Success message; a null
                // Success throws here and is handled by the catch below.
                string url = (await _trackerService.UploadTrackerImage(imageParam)).Success.Message;

                var entryViewModel = NavigationService.FindViewModelFromModalBackStack<TrackerEntryViewModel>() as TrackerEntryViewModel;
                var historyViewModel = NavigationService.FindViewModelFromModalBackStack<TrackerHistoryViewModel>() as TrackerHistoryViewModel;

                // History is checked first, so when both view models are in the modal back stack
                // only the history page receives the URL. If neither is found, nothing receives
                // it, but success is still shown.
                if (historyViewModel != null)
                {
                    historyViewModel.JsActionHistoryLoadTrackerImageCommand.Execute(url);
                }
                else if (entryViewModel != null)
                {
                    entryViewModel.JsActionLoadTrackerImageCommand.Execute(url);
                }

                await ShowSuccess();
                // The modal closes only after the success message finishes; on failure it stays
                // open behind the generic alert.
                await NavigationService.RemoveModalAsync();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UploadTrackerImageViewModel - SaveTrackerImage", ex.ToString(), EventLogSeverity.Error);
                await Application.Current.MainPage.DisplayAlert(AppResources.LabelOops, AppResources.ErrorGeneric, AppResources.ButtonOk);
            }
        }
    }
}
