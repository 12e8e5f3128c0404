/*
 * Gets a photo from the camera or the gallery through Plugin.Media and returns its bytes.
 * GetPhotoAsync takes a size cap from the user's picture-size preference: on Android and iOS the
 * cap is passed to the plugin, elsewhere the image is resized afterwards through the platform
 * image service. In camera mode a GPS lookup starts before the shot and, if a position arrives, it
 * is written into the photo's EXIF data. The plugin's file is deleted after reading, and a camera
 * photo is returned without a file name.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ExifLibrary;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Resource.LocalizedStrings;
using Plugin.Geolocator.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;
using Xamarin.Forms;
using IDevice = NorbeVio.Core.Services.Device.IImageService;

namespace NorbeVio.Services.Media
{
    public class MediaService : IMediaService
    {
        private readonly IDevice _imageService;
        private readonly ISharedPreferences _preferences;
        private readonly LocationRetriever _locationRetriever;
        /// <summary>
        /// Holds the GPS lookup started by GetPhotoAsync. It is awaited only after the photo is
        /// taken, so the lookup runs while the camera is open.
        /// </summary>
        private Task<Position> _locationRetrievingTask;

        public MediaService(ISharedPreferences preferences)
        {
            _preferences = preferences;
            _imageService = DependencyService.Get<IDevice>();
            _locationRetriever = new LocationRetriever(null, null);

            // CrossMedia initialization is posted to the main thread from the constructor.
            ThreadHelper.BeginInvokeOnMainThread(() => CrossMedia.Current.Initialize());
        }

        /// <summary>
        /// On iOS the availability check runs on the main thread and blocks on its result.
        /// </summary>
        public bool IsTakingPhotoAvailable => Device.RuntimePlatform == Device.iOS
            ? ThreadHelper.BeginInvokeOnMainThread(() => CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported).Result
            : CrossMedia.Current.IsCameraAvailable && CrossMedia.Current.IsTakePhotoSupported;

        public async Task<PictureData> GetPhotoAsync(MediaServiceOptions options)
        {
            // Example: PostResizing on Android means the plugin does the resize; PostResizing on
            // UWP leaves maxWidthHeight at 0 and ResizeImage runs later.
            var automaticResize = options.PostResizing && (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS);
            var maxWidthHeight = 0f;
            if (automaticResize)
            {
                var maxImageSize = GetConfigMaxImageSize();
                if (maxImageSize != null)
                {
                    // The plugin takes a single bound for both sides, so the larger dimension of
                    // the preference is used.
                    maxWidthHeight = Math.Max(maxImageSize.Width, maxImageSize.Height);
                }
            }

            if (options.Mode == MediaServiceMode.Camera)
            {
                if (await PermissionsHelper.CheckAndRequestAsync<Permissions.LocationWhenInUse>())
                {
                    // Only started when location permission is granted; it runs on the thread pool
                    // with spans of three minutes and seven seconds.
                    _locationRetrievingTask = Task.Run(async () => await _locationRetriever.GetGpsPositionOrGetCached(TimeSpan.FromMinutes(3), TimeSpan.FromSeconds(7)));
                }
            }

            byte[] imageData;
            string filePath;

            using (var media = options.Mode == MediaServiceMode.Camera ?
                await TakePhotoAsync(maxWidthHeight) :
                await PickPhotoAsync(maxWidthHeight))
            {
                // A null media file, whether from the plugin or from a failure that was logged,
                // gives the caller a null result.
                if (media == null)
                {
                    return null;
                }

                filePath = media.Path;
                Position position = null;
                try
                {
                    // Any failure of the GPS task is swallowed, so the photo is still returned,
                    // only without GPS data.
                    if (options.Mode == MediaServiceMode.Camera && _locationRetrievingTask != null)
                    {
                        position = await _locationRetrievingTask;
                    }
                }
                catch (Exception)
                {
                    //in case of any error, save photo with empty exif data
                    position = null;
                }
            
                imageData = GetImageBytes(media, position);
            }

            // Resizing happens here only where the plugin was not asked to do it.
            if (options.PostResizing && !automaticResize)
            {
                imageData = ResizeImage(imageData);
            }

            // The plugin's file is deleted once its bytes are in memory, in both modes.
            if (!string.IsNullOrEmpty(filePath))
            {
                FileHelper.DeleteFile(filePath);
            }

            if (options.Mode == MediaServiceMode.Camera)
            {
                // Camera photos come back without a file name, because Path.GetFileName(null)
                // returns null.
                filePath = null;
            }

            return new PictureData(imageData, Path.GetFileName(filePath));
        }

        private async Task<MediaFile> TakePhotoAsync(float maxWidthHeight)
        {
            // An unavailable camera or a refused permission throws NotSupportedException with a
            // localized message. These throws come before the try, so they reach the caller
            // instead of being logged.
            var isAvailable = Device.RuntimePlatform ==  Device.iOS ? await ThreadHelper.BeginInvokeOnMainThreadAsync(() => IsTakingPhotoAvailable) : IsTakingPhotoAvailable;
            if (!isAvailable)
            {
                throw new NotSupportedException(SharedStrings.Media_CameraNotSupported);
            }

            if (!await _imageService.RequestCameraAndStoragePermissions())
            {
                throw new NotSupportedException(SharedStrings.Media_NeedCameraAndStoragePermission);
            }

            try
            {
                await PermissionsHelper.CheckAndRequestAsync<Permissions.Camera>();
                // The busy indicator starts here and is always ended in finally, even when the
                // plugin throws.
                IsBusyListener.IsBusyStart(this);

                var options = new StoreCameraMediaOptions();
                // With a size cap, the plugin resizes to fit it; without one, cropping is turned
                // off and no photo size is set.
                if (maxWidthHeight > 0)
                {
                    options.PhotoSize = PhotoSize.MaxWidthHeight;
                    options.MaxWidthHeight = (int) maxWidthHeight;
                }
                else
                {
                    options.AllowCropping = false;
                }

                return await CrossMedia.Current.TakePhotoAsync(options);
            }
            catch (Exception e)
            {
                // Other errors are logged and turned into null, which GetPhotoAsync passes back as
                // a null result.
                Logger.Error(e);
                return null;
            }
            finally
            {
                IsBusyListener.IsBusyFinished(this);
            }
        }

        private async Task<MediaFile> PickPhotoAsync(float maxWidthHeight)
        {
            // Throws before the try, so callers see it; the storage-write request below is made
            // without its result being checked.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                throw new NotSupportedException("The application needs permission to open the gallery.");
            }

            var options = new PickMediaOptions();
            if (maxWidthHeight > 0)
            {
                options.PhotoSize = PhotoSize.MaxWidthHeight;
                options.MaxWidthHeight = (int) maxWidthHeight;
            }

            try
            {
                await PermissionsHelper.CheckAndRequestAsync<Permissions.StorageWrite>();
                return await CrossMedia.Current.PickPhotoAsync(options);
            }
            catch (Exception e)
            {
                Logger.Error(e);
                return null;
            }
        }

        private byte[] GetImageBytes(MediaFile file, Position position)
        {
            byte[] result;
            // Without a position, the rotated image stream is read whole into memory.
            if (position == null)
            {
                using (var reader = new BinaryReader(file.GetStreamWithImageRotatedForExternalStorage()))
                {
                    result = reader.ReadBytes((int) reader.BaseStream.Length);
                }
            }
            else
            {
                try
                {
                    // GPS EXIF is written by saving to a temp file with a new GUID name and
                    // reading that file back; the temp file is deleted afterwards.
                    var exifImage = ImageFile.FromStream(file.GetStreamWithImageRotatedForExternalStorage());
                    GpsExifHelper.SetGpsExif(exifImage, position.Latitude, position.Longitude);
                    var fileSystemService = DependencyService.Get<IFileSystemService>();
                    var path = fileSystemService.CreateOrTruncateTempFile(Guid.NewGuid().ToString());
                    exifImage.Save(path);
                    var newImageData = File.ReadAllBytes(path);
                    File.Delete(path);

                    result = newImageData;
                }
                catch (Exception)
                {
                    //in case of any error, save photo with empty exif data
                    result = GetImageBytes(file, null);
                }
            }
            
            return result;
        }

        private byte[] ResizeImage(byte[] imageData)
        {
            var design = GetConfigMaxImageSize();
            if (design == null)
            {
                return imageData;
            }

            var actual = _imageService.GetImageDimensions(imageData);
            // Example: a 1600x1200 preference and a 3000x4000 portrait photo give a 1200x1600
            // bound, so the long sides line up.
            if (actual.Height > actual.Width && design.Width > design.Height)
            {
                // swap the width and height so that the portrait dimensions are correct
                design = new ImageDimensions(design.Height, design.Width);
            }

            // Images already within the bound on both sides are returned unchanged; nothing is
            // enlarged.
            if (design.Height < actual.Height || design.Width < actual.Width)
            {
                var newSize = CalculateNewImageSize(design, actual);
                return _imageService.ResizeImage(imageData, newSize);
            }

            return imageData;
        }

        private ImageDimensions GetConfigMaxImageSize()
        {
            var savedPictureSize = _preferences.PictureSize;
            // NORESIZE and a saved key missing from the default sizes both give null, which means
            // no cap.
            if (savedPictureSize == PictureSize.NORESIZE)
            {
                return null;
            }

            var pictureSize = PictureSize.DefaultPictureSizes.FirstOrDefault(x => x.Key == savedPictureSize);
            return pictureSize != null ? new ImageDimensions(pictureSize.Width, pictureSize.Height) : null;
        }

        private ImageDimensions CalculateNewImageSize(ImageDimensions maxSize, ImageDimensions currentSize)
        {
            // The smaller of the width and height ratios is applied to both sides, and each side
            // is then rounded to the nearest integer.
            var widthRatio = maxSize.Width / currentSize.Width;
            var heightRatio = maxSize.Height / currentSize.Height;
            var downsizeRatio = (float) Math.Min(widthRatio, heightRatio);

            var newWidth = (int) Math.Round(currentSize.Width * downsizeRatio);
            var newHeight = (int) Math.Round(currentSize.Height * downsizeRatio);

            return new ImageDimensions(newWidth, newHeight);
        }
    }
}
