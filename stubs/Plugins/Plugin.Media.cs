// Stand-in for Plugin.Media (the camera and photo-gallery plug-in): the members the UI (001) calls. There is
// no camera: the host names a photo file in the environment variable NORBEVIO_PHOTO; taking or picking a photo
// returns a temporary copy of it (the app deletes the file it gets). Without it the camera is "not available".
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Full,
        MaxWidthHeight
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int? MaxWidthHeight { get; set; }

        public bool? AllowCropping { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }

        public int? MaxWidthHeight { get; set; }
    }

    public sealed class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// The stream is the copied file unchanged; unlike the plug-in, nothing is rotated to match
        /// the photo's orientation.
        /// </summary>
        public Stream GetStreamWithImageRotatedForExternalStorage() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }

        bool IsTakePhotoSupported { get; }

        bool IsPickPhotoSupported { get; }

        Task<bool> Initialize();

        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);

        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new HostMedia();

        private sealed class HostMedia : IMedia
        {
            private static string HostPhoto => Environment.GetEnvironmentVariable("NORBEVIO_PHOTO");

            public bool IsCameraAvailable => File.Exists(HostPhoto);

            public bool IsTakePhotoSupported => true;

            public bool IsPickPhotoSupported => true;

            public Task<bool> Initialize() => Task.FromResult(true);

            /// <summary>
            /// The options are ignored, unlike the plug-in, which applies them: PhotoSize,
            /// MaxWidthHeight and AllowCropping never resize or crop the copy.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(CopyHostPhoto("take a photo"));

            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(CopyHostPhoto("pick a photo"));

            private static MediaFile CopyHostPhoto(string request)
            {
                var photo = HostPhoto;
                if (!File.Exists(photo))
                {
                    Console.WriteLine($"Media stand-in: asked to {request}: not available (set NORBEVIO_PHOTO to a photo file)");
                    return null;
                }

                var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Path.GetExtension(photo));
                File.Copy(photo, copy);
                Console.WriteLine($"Media stand-in: asked to {request}: returning {photo} (not resized)");
                return new MediaFile(copy);
            }
        }
    }
}
