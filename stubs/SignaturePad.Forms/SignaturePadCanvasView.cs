// Stand-in for SignaturePad.Forms (the finger-signature pad): the members the UI (001) sets in XAML and
// calls. There is no touch screen: the host hands the pad strokes through AddStroke; the pad keeps them,
// raises StrokeCompleted / Cleared, and GetImageStreamAsync returns a PNG of the strokes.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    /// <summary>
    /// Only PNG exists here; the library's format enum also has JPEG.
    /// </summary>
    public enum SignatureImageFormat
    {
        Png
    }

    public class SignaturePadCanvasView : View
    {
        public static readonly BindableProperty StrokeColorProperty =
            BindableProperty.Create(nameof(StrokeColor), typeof(Color), typeof(SignaturePadCanvasView), Color.Black);

        public static readonly BindableProperty StrokeWidthProperty =
            BindableProperty.Create(nameof(StrokeWidth), typeof(float), typeof(SignaturePadCanvasView), 2f);

        private List<Point[]> _strokes = new List<Point[]>();

        public event EventHandler StrokeCompleted;

        public event EventHandler Cleared;

        public Color StrokeColor
        {
            get => (Color)GetValue(StrokeColorProperty);
            set => SetValue(StrokeColorProperty, value);
        }

        public float StrokeWidth
        {
            get => (float)GetValue(StrokeWidthProperty);
            set => SetValue(StrokeWidthProperty, value);
        }

        public bool IsBlank => _strokes.Count == 0;

        public IEnumerable<Point> Points
        {
            get => _strokes.SelectMany(stroke => stroke);
            set => _strokes = value == null ? new List<Point[]>() : new List<Point[]> { value.ToArray() };
        }

        public IEnumerable<IEnumerable<Point>> Strokes
        {
            get => _strokes;
            set => _strokes = value?.Select(stroke => stroke.ToArray()).ToList() ?? new List<Point[]>();
        }

        public void AddStroke(IEnumerable<Point> stroke)
        {
            _strokes.Add(stroke.ToArray());
            Console.WriteLine($"Signature pad stand-in: stroke of {_strokes.Last().Length} points");
            StrokeCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            _strokes.Clear();
            Cleared?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The format and keepAspectRatio arguments are ignored here. The result is always a PNG
        /// drawn at one pixel per point, while the library applies both.
        /// </summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);

            var points = Points.ToList();
            var pen = Math.Max(1, (int)Math.Round(StrokeWidth));
            double left = 0, top = 0;
            double right = WidthRequest > 0 ? WidthRequest : points.Max(p => p.X);
            double bottom = HeightRequest > 0 ? HeightRequest : points.Max(p => p.Y);
            if (shouldCrop)
            {
                left = points.Min(p => p.X);
                top = points.Min(p => p.Y);
                right = points.Max(p => p.X);
                bottom = points.Max(p => p.Y);
            }

            var width = (int)Math.Ceiling(right - left) + 2 * pen;
            var height = (int)Math.Ceiling(bottom - top) + 2 * pen;
            var pixels = new byte[width * height * 4];
            var color = new[] { (byte)(StrokeColor.R * 255), (byte)(StrokeColor.G * 255), (byte)(StrokeColor.B * 255), (byte)255 };

            foreach (var stroke in _strokes)
            {
                for (var i = 0; i < stroke.Length; i++)
                {
                    var from = stroke[i];
                    var to = stroke[Math.Min(i + 1, stroke.Length - 1)];
                    var steps = Math.Max(1, (int)Math.Ceiling(from.Distance(to)));
                    for (var s = 0; s <= steps; s++)
                    {
                        var x = (int)Math.Round(from.X + (to.X - from.X) * s / steps - left) + pen;
                        var y = (int)Math.Round(from.Y + (to.Y - from.Y) * s / steps - top) + pen;
                        for (var dy = -pen / 2; dy <= pen / 2; dy++)
                        for (var dx = -pen / 2; dx <= pen / 2; dx++)
                        {
                            if (x + dx >= 0 && x + dx < width && y + dy >= 0 && y + dy < height)
                                Array.Copy(color, 0, pixels, ((y + dy) * width + x + dx) * 4, 4);
                        }
                    }
                }
            }

            return Task.FromResult<Stream>(new MemoryStream(EncodePng(width, height, pixels)));
        }

        private static byte[] EncodePng(int width, int height, byte[] rgba)
        {
            var output = new MemoryStream();
            output.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);

            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(output, "IHDR", header);

            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (var row = 0; row < height; row++)
                {
                    zlib.WriteByte(0);
                    zlib.Write(rgba, row * width * 4, width * 4);
                }
            }

            WriteChunk(output, "IDAT", data.ToArray());
            WriteChunk(output, "IEND", new byte[0]);
            return output.ToArray();
        }

        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            WriteInt(chunk, 0, data.Length);
            for (var i = 0; i < 4; i++)
                chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            WriteInt(chunk, 8 + data.Length, (int)Crc32(chunk, 4, data.Length + 4));
            output.Write(chunk, 0, chunk.Length);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] buffer, int offset, int count)
        {
            var crc = 0xFFFFFFFFu;
            for (var i = offset; i < offset + count; i++)
            {
                crc ^= buffer[i];
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }

            return ~crc;
        }
    }
}
