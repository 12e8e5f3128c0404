/*
 * Decodes, resizes, recolours and encodes image bytes with Android's Bitmap APIs, and both
 * image-producing methods emit PNG. It also reads image files as Base64 text. The camera
 * permission requests are passed straight through to the base class.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Provider;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Services.Device;
using NorbeVio.Services.Media;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.ImageService))]
namespace NorbeVio.Droid.Dependency
{
    public class ImageService : ImageServiceBase, IImageService
    {
        public ImageDimensions GetImageDimensions(byte[] imageData)
        {
            // InJustDecodeBounds reads only the header, filling OutWidth and OutHeight without
            // allocating pixels.
            var options = new BitmapFactory.Options
            {
                InJustDecodeBounds = true
            };

            BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, options);

            return new ImageDimensions(options.OutWidth, options.OutHeight);
        }

        public byte[] ResizeImage(byte[] imageData, ImageDimensions dimensions)
        {
            var sourceImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);
            // Scales to exactly the given width and height, so aspect ratio holds only if the
            // caller supplies matching dimensions. The int casts truncate fractional sizes, and
            // filtering is off.
            var imageResized = Bitmap.CreateScaledBitmap(sourceImage, (int)dimensions.Width, (int)dimensions.Height, false);

            using (var stream = new MemoryStream())
            {
                imageResized.Compress(Bitmap.CompressFormat.Png, 100, stream);

                return stream.ToArray();
            }
        }

        public Task<byte[]> ReplaceTransparencyWithColor(byte[] imageData, Color color)
        {
            return Task.Run(() =>
            {
                // InMutable is required, since SetPixel on an immutable bitmap throws.
                var sourceImage = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length, new BitmapFactory.Options
                {
                    InMutable = true
                });

                var androidColor = color.ToAndroid();

                for (int i = 0; i < sourceImage.Width; i++)
                {
                    for (int j = 0; j < sourceImage.Height; j++)
                    {
                        // Only pixels equal to fully transparent black (value 0) are replaced, so
                        // semi-transparent pixels keep their colour. The loop makes one GetPixel
                        // call per pixel, a million for a 1000×1000 image, and runs on a
                        // thread-pool thread through Task.Run.
                        if (sourceImage.GetPixel(i, j) == (int)Android.Graphics.Color.Transparent)
                        {
                            sourceImage.SetPixel(i, j, androidColor);
                        }
                    }
                }

                using (var stream = new MemoryStream())
                {
                    sourceImage.Compress(Bitmap.CompressFormat.Png, 100, stream);

                    return stream.ToArray();
                }
            });
        }

        public Task<string> ConvertLocalImageToBase64StringAsync(FileData fileData)
        {
            // Runs synchronously and returns an already completed task holding the file's Base64
            // text.
            using (FileStream fs = new FileStream(fileData.Path, FileMode.Open, FileAccess.Read))
            {
                byte[] b = new byte[fs.Length];
                fs.Read(b, 0, (int)fs.Length);
                return Task.FromResult(Convert.ToBase64String(b));
            }
        }

        Task<bool> IImageService.RequestCameraPermission() => base.RequestCameraPermission();
        Task<bool> IImageService.RequestCameraAndStoragePermissions() => base.RequestCameraAndStoragePermissions();
    }
}
