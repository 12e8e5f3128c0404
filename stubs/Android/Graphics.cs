// Stand-in for Mono.Android's Android.Graphics and Android.Graphics.Drawables. Bitmaps hold pixels in memory; they are
// decoded from and encoded to PNG and JPEG with SkiaSharp; drawing does nothing.
using System;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b) : this(r, g, b, 255) { }
        public Color(int r, int g, int b, int a) { _argb = (a & 0xff) << 24 | (r & 0xff) << 16 | (g & 0xff) << 8 | (b & 0xff); }
        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;
        public static Color Transparent => new Color(0);
        public static implicit operator int(Color color) => color._argb;
        public int ToArgb() => _argb;
    }

    [Flags]
    public enum PaintFlags { AntiAlias = 1, UnderlineText = 8 }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcAtop { get; } = new Mode();
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left, Top, Right, Bottom;
        public int Width() => Right - Left;
        public int Height() => Bottom - Top;
    }

    public class RectF : Java.Lang.Object
    {
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Left, Top, Right, Bottom;
    }

    public class Path : Java.Lang.Object
    {
        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) { }

        public sealed class Direction : Java.Lang.Object
        {
            public static Direction Cw { get; } = new Direction();
            public static Direction Ccw { get; } = new Direction();
        }
    }

    public class Paint : Java.Lang.Object
    {
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }
        public Color Color { get; set; }
        public void SetStyle(Style style) { }

        public sealed class Style : Java.Lang.Object
        {
            public static Style Stroke { get; } = new Style();
            public static Style Fill { get; } = new Style();
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// Draws nothing, while Android paints the path onto the canvas's bitmap.
        /// </summary>
        public void DrawPath(Path path, Paint paint) { }
    }

    public class Bitmap : Java.Lang.Object
    {
        private readonly int[] _pixels;

        internal Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
            _pixels = new int[Math.Max(0, width * height)];
        }

        public int Width { get; }
        public int Height { get; }
        /// <summary>
        /// No bounds check as on Android, which throws for a point outside the bitmap: here an x
        /// past the width reads from the next row, and only an index outside the array throws.
        /// </summary>
        public int GetPixel(int x, int y) => _pixels[y * Width + x];
        /// <summary>
        /// Works on every bitmap, while Android throws for an immutable one, such as one decoded
        /// without InMutable.
        /// </summary>
        public void SetPixel(int x, int y, int color) => _pixels[y * Width + x] = color;

        /// <summary>
        /// Filter is ignored; pixels are always picked nearest-neighbour, e.g. 4 wide to 2 takes x
        /// 0 and 2, where Android blends them when filter is true.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            var result = new Bitmap(dstWidth, dstHeight);
            for (var y = 0; y < dstHeight; y++)
                for (var x = 0; x < dstWidth; x++)
                    result.SetPixel(x, y, src.GetPixel(x * src.Width / dstWidth, y * src.Height / dstHeight));
            return result;
        }

        internal static Bitmap FromSkia(SkiaSharp.SKBitmap source)
        {
            var bitmap = new Bitmap(source.Width, source.Height);
            for (var y = 0; y < source.Height; y++)
                for (var x = 0; x < source.Width; x++)
                    bitmap.SetPixel(x, y, (int)(uint)source.GetPixel(x, y));
            return bitmap;
        }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using var image = new SkiaSharp.SKBitmap(Width, Height, SkiaSharp.SKColorType.Rgba8888, SkiaSharp.SKAlphaType.Unpremul);
            for (var y = 0; y < Height; y++)
                for (var x = 0; x < Width; x++)
                    image.SetPixel(x, y, new SkiaSharp.SKColor((uint)GetPixel(x, y)));
            using var data = image.Encode(format.Format, quality);
            data.SaveTo(stream);
            return true;
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            private CompressFormat(SkiaSharp.SKEncodedImageFormat format) { Format = format; }
            internal SkiaSharp.SKEncodedImageFormat Format { get; }
            public static CompressFormat Png { get; } = new CompressFormat(SkiaSharp.SKEncodedImageFormat.Png);
            public static CompressFormat Jpeg { get; } = new CompressFormat(SkiaSharp.SKEncodedImageFormat.Jpeg);
        }
    }

    public static class BitmapFactory
    {
        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public bool InMutable { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }

        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => DecodeByteArray(data, offset, length, null);

        /// <summary>Reads the size from PNG and JPEG headers; undecodable data gives -1 and null, as on Android.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length, Options opts)
        {
            var (width, height) = ReadSize(data, offset, length);
            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
            }
            // Only PNG and JPEG headers give a size, so GIF, WebP or BMP data give null here
            // though Android decodes them.
            if (width < 0 || opts?.InJustDecodeBounds == true)
            {
                return null;
            }
            using var decoded = SkiaSharp.SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return decoded == null ? null : Bitmap.FromSkia(decoded);
        }

        private static (int, int) ReadSize(byte[] d, int offset, int length)
        {
            int Be16(int i) => d[i] << 8 | d[i + 1];
            var end = offset + length;
            if (length >= 24 && d[offset] == 0x89 && d[offset + 1] == (byte)'P' && d[offset + 2] == (byte)'N' && d[offset + 3] == (byte)'G')
            {
                return (Be16(offset + 16) << 16 | Be16(offset + 18), Be16(offset + 20) << 16 | Be16(offset + 22));
            }
            if (length >= 4 && d[offset] == 0xFF && d[offset + 1] == 0xD8)
            {
                var i = offset + 2;
                while (i + 9 < end && d[i] == 0xFF)
                {
                    var marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        return (Be16(i + 7), Be16(i + 5));
                    }
                    i += 2 + Be16(i + 2);
                }
            }
            return (-1, -1);
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect();
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public class GradientDrawable : Drawable
    {
        public Color Color { get; private set; }
        public float CornerRadius { get; private set; }
        public void SetColor(int argb) => Color = new Color(argb);
        public void SetCornerRadius(float radius) => CornerRadius = radius;
    }
}
