/*
 * Describes a picture resize target. It builds a lookup Key such as "1024x768" and a label showing
 * megapixels rounded to one decimal, prefixed "W " for wide sizes. DefaultPictureSizes lists
 * fifteen choices, the last meaning no resizing.
 */
using System;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Models
{
    public class PictureSize
    {
        /// <summary>
        /// This is the Key of the no-resize entry, which callers can compare against instead of a
        /// width and height.
        /// </summary>
        public static readonly string NORESIZE = "NORESIZE";
        public string DisplayName { get; }
        public int Width { get; }
        public int Height { get; }
        public bool IsWide { get; }
        public string Key { get; }
        public int Id { get; }

        private static readonly string WIDE_QUALIFIER = "W ";
        /// <summary>
        /// Declaring this as a double makes the megapixel division floating-point. Width * Height
        /// is still an int product; the largest default, 3264 * 2448 = 7,990,272, fits easily.
        /// </summary>
        private static readonly double MEGA = 1000 * 1000.0;

        /// <summary>
        /// Each Id equals the entry's index, 0 to 14. The last entry uses the id-only constructor,
        /// so its Width and Height are 0.
        /// </summary>
        public static readonly PictureSize[] DefaultPictureSizes = new[]
        {
            new PictureSize(0, 640, 480, false),
            new PictureSize(1, 800, 480, true),
            new PictureSize(2, 1024, 768, false),
            new PictureSize(3, 1280, 960, false),
            new PictureSize(4, 1600, 1200, false),
            new PictureSize(5, 2048, 1232, true),
            new PictureSize(6, 2048, 1536, false),
            new PictureSize(7, 2288, 1712, true),
            new PictureSize(8, 2560, 1696, true),
            new PictureSize(9, 2560, 1920, false),
            new PictureSize(10, 2816, 2112, false),
            new PictureSize(11, 3264, 1968, true),
            new PictureSize(12, 3200, 2400, false),
            new PictureSize(13, 3264, 2448, false),
            new PictureSize(14),
        };

        public PictureSize(int id, int width, int height, bool isWide = false)
        {
            Id = id;
            Width = width;
            Height = height;
            IsWide = isWide;
            Key = $"{Width}x{Height}";
            var wideText = IsWide ? WIDE_QUALIFIER : String.Empty;
            // Example: 1024 * 768 = 786,432 becomes 0.786432, which rounds to 0.8, giving "0.8M
            // (1024x768)". A wide 800x480 gives 0.384, rounded to 0.4, shown as "W 0.4M
            // (800x480)". The decimal separator follows the current culture.
            var roundedSizeInMegaPixels = Math.Round((Width * Height / (MEGA)), 1);
            DisplayName = $"{wideText}{roundedSizeInMegaPixels}M ({Width}x{Height})";
        }

        /// <summary>
        /// Leaves Width and Height at 0 and IsWide false, and takes the label from the localized
        /// strings instead of computing it.
        /// </summary>
        public PictureSize(int id)
        {
            Key = NORESIZE;
            DisplayName = SharedStrings.PictureResizing_NoResize;
            Id = id;
        }
    }
}
