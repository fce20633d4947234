// Stands in for DLToolkit.Forms.Controls.ImageCropView: the profile photo cropper. It is a Forms
// Image (the view also rebinds Image.SourceProperty on it), keeps the crop settings the view model
// binds, and GetImageAsJpegAsync hands back the picked photo's bytes. Cropping, rotating and
// re-encoding the pixels need the platform's image code, absent here, so the photo comes back whole.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class ImageCropView : Image
    {
        public static readonly BindableProperty ImageRotationProperty =
            BindableProperty.Create(nameof(ImageRotation), typeof(int), typeof(ImageCropView), 0);

        public static readonly BindableProperty ManualOffsetXProperty =
            BindableProperty.Create(nameof(ManualOffsetX), typeof(double), typeof(ImageCropView), 0d);

        public static readonly BindableProperty ManualOffsetYProperty =
            BindableProperty.Create(nameof(ManualOffsetY), typeof(double), typeof(ImageCropView), 0d);

        public static readonly BindableProperty ManualZoomProperty =
            BindableProperty.Create(nameof(ManualZoom), typeof(double), typeof(ImageCropView), 1d);

        public int ImageRotation
        {
            get => (int)GetValue(ImageRotationProperty);
            set => SetValue(ImageRotationProperty, value);
        }

        public double ManualOffsetX
        {
            get => (double)GetValue(ManualOffsetXProperty);
            set => SetValue(ManualOffsetXProperty, value);
        }

        public double ManualOffsetY
        {
            get => (double)GetValue(ManualOffsetYProperty);
            set => SetValue(ManualOffsetYProperty, value);
        }

        public double ManualZoom
        {
            get => (double)GetValue(ManualZoomProperty);
            set => SetValue(ManualZoomProperty, value);
        }

        public List<ITransformation> PreviewTransformations { get; set; } = new List<ITransformation>();

        /// <summary>The cropper shows a new photo as soon as it is given: its stream is read once.</summary>
        protected override async void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName && Source is IStreamImageSource streamSource)
            {
                using (var stream = await streamSource.GetStreamAsync())
                {
                    await stream.CopyToAsync(Stream.Null);
                }
            }
        }

        /// <summary>
        /// The bytes of the image in Source, read from the stream a picked or taken photo is shown
        /// from; quality and size are not applied.
        /// </summary>
        public async Task<Stream> GetImageAsJpegAsync(int quality = 90, int desiredWidth = 0, int desiredHeight = 0)
        {
            if (!(Source is IStreamImageSource streamSource))
            {
                throw new InvalidOperationException("ImageCropView has no picked photo to crop.");
            }

            var copy = new MemoryStream();
            using (var stream = await streamSource.GetStreamAsync())
            {
                await stream.CopyToAsync(copy);
            }

            copy.Position = 0;
            return copy;
        }
    }
}
