// Stand-in for ExifLibrary (no registry serves it): reads and writes the JPEG EXIF GPS latitude and
// longitude tags and their references. Other IFD0 and Exif sub-IFD entries are kept as they are;
// the thumbnail IFD is dropped when the file is written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ExifLibrary
{
	public enum ExifTag
	{
		GPSLatitudeRef = 1,
		GPSLatitude = 2,
		GPSLongitudeRef = 3,
		GPSLongitude = 4
	}

	public enum GPSLatitudeRef : byte
	{
		North = (byte)'N',
		South = (byte)'S'
	}

	public enum GPSLongitudeRef : byte
	{
		East = (byte)'E',
		West = (byte)'W'
	}

	public abstract class ExifProperty
	{
		protected ExifProperty(ExifTag tag)
		{
			Tag = tag;
		}

		public ExifTag Tag { get; }
	}

	public class ExifEnumProperty<T> : ExifProperty where T : struct, Enum
	{
		public ExifEnumProperty(ExifTag tag, T value) : base(tag)
		{
			Value = value;
		}

		public T Value { get; set; }

		public static explicit operator T(ExifEnumProperty<T> property) => property.Value;
	}

	public class GPSLatitudeLongitude : ExifProperty
	{
		public GPSLatitudeLongitude(ExifTag tag, float degrees, float minutes, float seconds) : base(tag)
		{
			Degrees = degrees;
			Minutes = minutes;
			Seconds = seconds;
		}

		public float Degrees { get; }
		public float Minutes { get; }
		public float Seconds { get; }

		public float ToFloat() => Degrees + Minutes / 60f + Seconds / 3600f;

		public override string ToString() => $"{Degrees}°{Minutes}'{Seconds}\"";
	}

	public class ExifPropertyCollection
	{
		private readonly Dictionary<ExifTag, ExifProperty> _items = new Dictionary<ExifTag, ExifProperty>();

		public T Get<T>(ExifTag tag) where T : ExifProperty
		{
			return _items.TryGetValue(tag, out var property) ? property as T : null;
		}

		public void Set(ExifProperty property)
		{
			_items[property.Tag] = property;
		}

		public void Set(ExifTag tag, byte value)
		{
			if (tag == ExifTag.GPSLatitudeRef)
				Set(new ExifEnumProperty<GPSLatitudeRef>(tag, (GPSLatitudeRef)value));
			else if (tag == ExifTag.GPSLongitudeRef)
				Set(new ExifEnumProperty<GPSLongitudeRef>(tag, (GPSLongitudeRef)value));
			else
				throw new NotSupportedException($"Tag {tag} is not a reference tag.");
		}

		internal IEnumerable<ExifProperty> All => _items.Values;
	}

	public class ImageFile
	{
		private const ushort GpsIfdPointer = 0x8825;
		private const ushort ExifIfdPointer = 0x8769;

		private class Entry
		{
			public ushort Tag;
			public ushort Type;
			public uint Count;
			public byte[] Data;
			public List<Entry> SubIfd;
		}

		private static readonly int[] TypeSizes = { 0, 1, 1, 2, 4, 8, 1, 1, 2, 4, 8, 4, 8 };

		private readonly byte[] _jpeg;
		private readonly int _app1Start;
		private readonly int _app1End;
		private readonly bool _bigEndian;
		private readonly List<Entry> _ifd0 = new List<Entry>();

		/// <summary>
		/// Only the four GPS latitude and longitude tags are ever loaded into this collection. The
		/// real ExifLibrary fills it with every tag it reads, such as camera, date and exposure
		/// tags.
		/// </summary>
		public ExifPropertyCollection Properties { get; } = new ExifPropertyCollection();

		private ImageFile(byte[] jpeg)
		{
			// Only JPEG data is accepted here, and anything else throws NotSupportedException; the
			// real ExifLibrary also opens other formats, such as TIFF.
			if (jpeg.Length < 4 || jpeg[0] != 0xFF || jpeg[1] != 0xD8)
				throw new NotSupportedException("Not a JPEG file.");

			_jpeg = jpeg;
			_app1Start = _app1End = 2;
			int pos = 2;
			while (pos + 4 <= jpeg.Length && jpeg[pos] == 0xFF && jpeg[pos + 1] != 0xDA)
			{
				int length = (jpeg[pos + 2] << 8) | jpeg[pos + 3];
				if (jpeg[pos + 1] == 0xE1 && length >= 8 && jpeg[pos + 4] == 'E' && jpeg[pos + 5] == 'x' && jpeg[pos + 6] == 'i' && jpeg[pos + 7] == 'f')
				{
					_app1Start = pos;
					_app1End = pos + 2 + length;
					int tiff = pos + 10;
					_bigEndian = jpeg[tiff] == 'M';
					ReadIfd(tiff, (int)U32(tiff + 4), _ifd0);
					ReadGps();
					break;
				}

				pos += 2 + length;
			}
		}

		public static ImageFile FromBuffer(byte[] data) => new ImageFile(data);

		public static ImageFile FromStream(Stream stream)
		{
			using (var ms = new MemoryStream())
			{
				stream.CopyTo(ms);
				return new ImageFile(ms.ToArray());
			}
		}

		public static ImageFile FromFile(string path) => new ImageFile(File.ReadAllBytes(path));

		public void Save(string path)
		{
			using (var stream = File.Create(path))
			{
				Save(stream);
			}
		}

		public void Save(Stream stream)
		{
			var gps = _ifd0.FirstOrDefault(e => e.Tag == GpsIfdPointer);
			if (gps == null)
			{
				gps = new Entry { Tag = GpsIfdPointer, Type = 4, Count = 1, SubIfd = new List<Entry>() };
				_ifd0.Add(gps);
			}

			foreach (var property in Properties.All)
			{
				gps.SubIfd.RemoveAll(e => e.Tag == (ushort)property.Tag);
				gps.SubIfd.Add(ToEntry(property));
			}

			var tiff = new List<byte>(_bigEndian ? new byte[] { (byte)'M', (byte)'M', 0, 42 } : new byte[] { (byte)'I', (byte)'I', 42, 0 });
			tiff.AddRange(Bytes(8u));
			WriteIfd(tiff, _ifd0);

			var app1 = new List<byte> { 0xFF, 0xE1, 0, 0, (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };
			app1.AddRange(tiff);
			int length = app1.Count - 2;
			app1[2] = (byte)(length >> 8);
			app1[3] = (byte)length;

			stream.Write(_jpeg, 0, 2);
			stream.Write(_jpeg, 2, _app1Start - 2);
			stream.Write(app1.ToArray(), 0, app1.Count);
			stream.Write(_jpeg, _app1End, _jpeg.Length - _app1End);
		}

		private void ReadGps()
		{
			var gps = _ifd0.FirstOrDefault(e => e.Tag == GpsIfdPointer)?.SubIfd;
			if (gps == null)
				return;

			foreach (var entry in gps)
			{
				switch ((ExifTag)entry.Tag)
				{
					case ExifTag.GPSLatitude:
					case ExifTag.GPSLongitude:
						if (entry.Type == 5 && entry.Count == 3)
						{
							Properties.Set(new GPSLatitudeLongitude((ExifTag)entry.Tag, Rational(entry.Data, 0), Rational(entry.Data, 8), Rational(entry.Data, 16)));
						}
						break;
					case ExifTag.GPSLatitudeRef:
					case ExifTag.GPSLongitudeRef:
						if (entry.Type == 2 && entry.Data.Length > 0)
						{
							Properties.Set((ExifTag)entry.Tag, entry.Data[0]);
						}
						break;
				}
			}
		}

		/// <summary>
		/// The real class keeps degrees, minutes and seconds as unsigned fractions, but here they
		/// are floats. Each value is written as a whole number over 10000, so 12.34567 seconds is
		/// stored as 123457/10000 and reads back as 12.3457.
		/// </summary>
		private Entry ToEntry(ExifProperty property)
		{
			if (property is GPSLatitudeLongitude angle)
			{
				var data = new List<byte>();
				foreach (var value in new[] { angle.Degrees, angle.Minutes, angle.Seconds })
				{
					data.AddRange(Bytes((uint)Math.Round(value * 10000)));
					data.AddRange(Bytes(10000u));
				}

				return new Entry { Tag = (ushort)property.Tag, Type = 5, Count = 3, Data = data.ToArray() };
			}

			var reference = property is ExifEnumProperty<GPSLatitudeRef> lat ? (byte)lat.Value : (byte)((ExifEnumProperty<GPSLongitudeRef>)property).Value;
			return new Entry { Tag = (ushort)property.Tag, Type = 2, Count = 2, Data = new byte[] { reference, 0 } };
		}

		private void ReadIfd(int tiff, int offset, List<Entry> entries)
		{
			int count = U16(tiff + offset);
			for (int i = 0; i < count; i++)
			{
				int at = tiff + offset + 2 + i * 12;
				var entry = new Entry { Tag = (ushort)U16(at), Type = (ushort)U16(at + 2), Count = U32(at + 4) };
				int size = (entry.Type < TypeSizes.Length ? TypeSizes[entry.Type] : 1) * (int)entry.Count;
				int dataAt = size > 4 ? tiff + (int)U32(at + 8) : at + 8;
				entry.Data = new byte[size];
				Array.Copy(_jpeg, dataAt, entry.Data, 0, size);
				if (entry.Tag == GpsIfdPointer || entry.Tag == ExifIfdPointer)
				{
					entry.SubIfd = new List<Entry>();
					ReadIfd(tiff, (int)U32(at + 8), entry.SubIfd);
				}

				entries.Add(entry);
			}
		}

		private void WriteIfd(List<byte> tiff, List<Entry> entries)
		{
			entries.Sort((a, b) => a.Tag.CompareTo(b.Tag));
			int start = tiff.Count;
			int dataAt = start + 2 + entries.Count * 12 + 4;
			var data = new List<byte>();
			var subIfds = new List<KeyValuePair<int, Entry>>();

			tiff.AddRange(Bytes((ushort)entries.Count));
			foreach (var entry in entries)
			{
				tiff.AddRange(Bytes(entry.Tag));
				tiff.AddRange(Bytes(entry.Type));
				tiff.AddRange(Bytes(entry.Count));
				if (entry.SubIfd != null)
				{
					subIfds.Add(new KeyValuePair<int, Entry>(tiff.Count, entry));
					tiff.AddRange(new byte[4]);
				}
				else if (entry.Data.Length > 4)
				{
					tiff.AddRange(Bytes((uint)(dataAt + data.Count)));
					data.AddRange(entry.Data);
					if (data.Count % 2 == 1)
						data.Add(0);
				}
				else
				{
					tiff.AddRange(entry.Data);
					tiff.AddRange(new byte[4 - entry.Data.Length]);
				}
			}

			tiff.AddRange(new byte[4]);
			tiff.AddRange(data);

			foreach (var sub in subIfds)
			{
				var offset = Bytes((uint)tiff.Count);
				for (int i = 0; i < 4; i++)
					tiff[sub.Key + i] = offset[i];
				WriteIfd(tiff, sub.Value.SubIfd);
			}
		}

		private float Rational(byte[] data, int at)
		{
			uint numerator = U32(data, at);
			uint denominator = U32(data, at + 4);
			return denominator == 0 ? 0f : (float)numerator / denominator;
		}

		private int U16(int at) => _bigEndian ? (_jpeg[at] << 8) | _jpeg[at + 1] : _jpeg[at] | (_jpeg[at + 1] << 8);

		private uint U32(int at) => U32(_jpeg, at);

		private uint U32(byte[] data, int at) => _bigEndian
			? (uint)((data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3])
			: (uint)(data[at] | (data[at + 1] << 8) | (data[at + 2] << 16) | (data[at + 3] << 24));

		private byte[] Bytes(ushort value) => _bigEndian ? new[] { (byte)(value >> 8), (byte)value } : new[] { (byte)value, (byte)(value >> 8) };

		private byte[] Bytes(uint value)
		{
			var bytes = BitConverter.GetBytes(value);
			if (BitConverter.IsLittleEndian == _bigEndian)
				Array.Reverse(bytes);
			return bytes;
		}
	}
}
