// Stands in for Xam.Plugin.Media: the phone's camera and gallery are the folder named by the
// environment variable JALVORIA_MEDIA_DIR. Taking or picking a photo gives the first image file in
// it (jpg, jpeg, png or gif, by name), or null, as when the person cancels, when the variable is
// unset or empty or the folder holds no image. The options keep their values; resizing and
// compressing the photo are the platform's part, absent here.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice
    {
        Rear,
        Front
    }

    public enum PhotoSize
    {
        Medium,
        MaxWidthHeight
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int? MaxWidthHeight { get; set; }

        public int CompressionQuality { get; set; } = 100;

        public bool SaveMetaData { get; set; } = true;
    }

    public class StoreMediaOptions
    {
        public string Directory { get; set; }
    }

    public class StoreCameraMediaOptions : StoreMediaOptions
    {
        public CameraDevice DefaultCamera { get; set; }

        public bool SaveToAlbum { get; set; }

        public PhotoSize PhotoSize { get; set; }

        public int? MaxWidthHeight { get; set; }

        public int CompressionQuality { get; set; } = 100;

        public int CustomPhotoSize { get; set; } = 100;

        public bool SaveMetaData { get; set; } = true;
    }

    public class MediaFile
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream()
        {
            return File.OpenRead(Path);
        }
    }

    public interface IMedia
    {
        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new FolderMedia();

        private sealed class FolderMedia : IMedia
        {
            private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".gif" };

            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(FirstImage());

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(FirstImage());

            private static MediaFile FirstImage()
            {
                var folder = Environment.GetEnvironmentVariable("JALVORIA_MEDIA_DIR");
                if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                {
                    return null;
                }

                var path = Directory.GetFiles(folder)
                    .Where(file => ImageExtensions.Contains(Path.GetExtension(file).ToLowerInvariant()))
                    .OrderBy(file => file, StringComparer.Ordinal)
                    .FirstOrDefault();
                return path == null ? null : new MediaFile(path);
            }
        }
    }
}
