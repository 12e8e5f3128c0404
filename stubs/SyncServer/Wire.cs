// Stands in for the company sync server's side of the wire format that 007_NorbeVioSync speaks
// (DataPackage/*, BufferObjects/*): windows of at most 8000 bytes, socket and rapi headers on the
// first one, tables as header, records and special records. Written from the client's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SyncServer
{
    public enum Command
    {
        InitialMessage = 1,
        SetClientTime = 6,
        GetDirectoryContent = 7,
        CreateFile = 8,
        SendFile = 9,
        DeleteFile = 10,
        DbGetDatabase = 15,
        DbPutDatabase = 16,
        DeleteDatabase = 19,
        GetOrdreDatabases = 20,
        PutOrdreDatabases = 21,
        OrdreDatabasesReceived = 22,
        GetClient = 23,
        IsEverythingOk = 24,
        MessageBox = 26,
        FinalMessage = 27,
    }

    public static class FieldTypes
    {
        public const short Int = 3;
        public const short Double = 5;
        public const short Bool = 11;
        public const short String = 31;
        public const short FileTime = 64;
        public const short Blob = 65;
    }

    /// <summary>
    /// An error window the client sent instead of a command.
    /// </summary>
    public class ClientErrorException : Exception
    {
        public ClientErrorException(string message) : base(message)
        {
        }
    }

    public class WireProp
    {
        public short Type { get; set; }
        public short FieldId { get; set; }
        public object Value { get; set; }
    }

    public class WireRecord
    {
        public int Id { get; set; }
        public List<WireProp> Props { get; } = new List<WireProp>();
    }

    public class WireTable
    {
        public string Name { get; set; }
        public bool ReplaceRecords { get; set; }
        public bool Rewrite { get; set; }
        public List<WireRecord> Records { get; } = new List<WireRecord>();
        public List<WireRecord> SpecialRecords { get; } = new List<WireRecord>();
    }

    public static class Wire
    {
        public const int PacketSize = 8000;
        public const int DefaultCeoidReplacement = 0x1000001;
        public const short SpecialRecordChangeKey = 10000;

        private const int FirstHeaders = 8 + 12 + 8;
        private const int PropSize = 16;
        private const int TableHeaderSize = 40;

        public static readonly Encoding Latin1 = Encoding.Latin1;

        public static void Read(Stream stream, out Command command, out byte[] data)
        {
            while (true)
            {
                var header = ReadExact(stream, 8);
                var length = BitConverter.ToInt32(header, 0);
                var type = BitConverter.ToInt32(header, 4);
                if (length < 0 || length > PacketSize - 8)
                {
                    throw new InvalidDataException("Window length " + length);
                }
                var body = ReadExact(stream, length);
                if (type == 2)
                {
                    continue;
                }
                if (type == 1)
                {
                    throw new ClientErrorException(length > 12 ? CString(body, 12) : "error window");
                }

                var socketLength = BitConverter.ToInt32(body, 0);
                var flags = BitConverter.ToInt32(body, 8);
                if ((flags & 1) != 0)
                {
                    throw new InvalidDataException("Compressed packages are not read by this server");
                }
                command = (Command)BitConverter.ToInt32(body, 16);
                using (var ms = new MemoryStream())
                {
                    ms.Write(body, 20, length - 20);
                    var remaining = socketLength - (length - 12);
                    while (remaining > 0)
                    {
                        var windowHeader = ReadExact(stream, 8);
                        var windowLength = BitConverter.ToInt32(windowHeader, 0);
                        if (BitConverter.ToInt32(windowHeader, 4) == 1)
                        {
                            throw new ClientErrorException(CString(ReadExact(stream, windowLength), 12));
                        }
                        ms.Write(ReadExact(stream, windowLength), 0, windowLength);
                        remaining -= windowLength;
                    }
                    data = ms.ToArray();
                }
                return;
            }
        }

        public static void Write(Stream stream, Command command, byte[] data)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                var first = Math.Min(data.Length, PacketSize - FirstHeaders);
                bw.Write(first + 20);
                bw.Write(0);
                bw.Write(data.Length + 8);
                bw.Write(0);
                bw.Write(0);
                bw.Write(data.Length);
                bw.Write((int)command);
                bw.Write(data, 0, first);
                for (var pos = first; pos < data.Length;)
                {
                    var count = Math.Min(data.Length - pos, PacketSize - 8);
                    bw.Write(count);
                    bw.Write(0);
                    bw.Write(data, pos, count);
                    pos += count;
                }
                bw.Flush();
                stream.Write(ms.ToArray(), 0, (int)ms.Length);
                stream.Flush();
            }
        }

        public static byte[] ReadExact(Stream stream, int count)
        {
            var buffer = new byte[count];
            var read = 0;
            while (read < count)
            {
                var n = stream.Read(buffer, read, count - read);
                if (n < 1)
                {
                    throw new EndOfStreamException("Connection closed by the client");
                }
                read += n;
            }
            return buffer;
        }

        public static byte[] CBytes(string text)
        {
            var bytes = Latin1.GetBytes(text ?? string.Empty);
            Array.Resize(ref bytes, bytes.Length + 1);
            return bytes;
        }

        public static string CString(byte[] buffer, int offset)
        {
            if (offset < 0 || offset >= buffer.Length)
            {
                return string.Empty;
            }
            var end = Array.IndexOf(buffer, (byte)0, offset);
            if (end < 0)
            {
                end = buffer.Length;
            }
            return Latin1.GetString(buffer, offset, end - offset);
        }

        public static List<string> CStrings(byte[] buffer)
        {
            var result = new List<string>();
            for (var pos = 0; pos < buffer.Length;)
            {
                var text = CString(buffer, pos);
                result.Add(text);
                pos += Latin1.GetByteCount(text) + 1;
            }
            return result;
        }

        public static byte[] Concat(params string[] texts)
        {
            using (var ms = new MemoryStream())
            {
                foreach (var text in texts)
                {
                    var bytes = CBytes(text);
                    ms.Write(bytes, 0, bytes.Length);
                }
                return ms.ToArray();
            }
        }

        public static List<WireTable> ReadPack(byte[] data)
        {
            using (var br = new BinaryReader(new MemoryStream(data)))
            {
                var count = br.ReadByte();
                var tables = new List<WireTable>();
                for (var i = 0; i < count; i++)
                {
                    tables.Add(ReadTable(br));
                }
                return tables;
            }
        }

        public static WireTable ReadTable(byte[] data)
        {
            using (var br = new BinaryReader(new MemoryStream(data)))
            {
                return ReadTable(br);
            }
        }

        /// <summary>
        /// The client writes the name length without its terminating zero but sends the zero, so
        /// the header is skipped by its Size.
        /// </summary>
        private static WireTable ReadTable(BinaryReader br)
        {
            var header = br.ReadBytes(TableHeaderSize);
            var size = BitConverter.ToUInt16(header, 0);
            var numRecords = BitConverter.ToUInt16(header, 8);
            var numSpecial = BitConverter.ToUInt16(header, 10);
            var numSort = BitConverter.ToUInt16(header, 12);
            var table = new WireTable
            {
                ReplaceRecords = header[14] != 0,
                Rewrite = header[32] != 0,
                Name = CString(br.ReadBytes(Math.Max(0, size - TableHeaderSize)), 0),
            };
            br.ReadBytes(numSort * 8);
            for (var i = 0; i < numRecords; i++)
            {
                table.Records.Add(ReadRecord(br));
            }
            for (var i = 0; i < numSpecial; i++)
            {
                table.SpecialRecords.Add(ReadRecord(br));
            }
            return table;
        }

        private static WireRecord ReadRecord(BinaryReader br)
        {
            var length = br.ReadUInt32();
            var numProps = br.ReadUInt16();
            br.ReadUInt16();
            var record = new WireRecord { Id = br.ReadInt32() };
            br.ReadInt32();
            var raw = new List<(short Type, short FieldId, long Val)>();
            for (var i = 0; i < numProps; i++)
            {
                var type = br.ReadInt16();
                var fieldId = br.ReadInt16();
                br.ReadInt32();
                raw.Add((type, fieldId, br.ReadInt64()));
            }
            var blobs = br.ReadBytes((int)Math.Max(0, length - numProps * PropSize));
            var shift = numProps * PropSize;
            foreach (var (type, fieldId, val) in raw)
            {
                object value;
                switch (type)
                {
                    case FieldTypes.Int:
                        value = (int)val;
                        break;
                    case FieldTypes.Bool:
                        value = (val & 0xff) != 0;
                        break;
                    case FieldTypes.Double:
                        value = BitConverter.Int64BitsToDouble(val);
                        break;
                    case FieldTypes.FileTime:
                        value = val > 0 ? DateTime.FromFileTimeUtc(val).ToString("yyyy-MM-dd HH:mm:ss") : null;
                        break;
                    case FieldTypes.String:
                        value = CString(blobs, (int)val - shift);
                        break;
                    case FieldTypes.Blob:
                        var blobLength = (int)(val & 0xffffffff);
                        var blobOffset = (int)(val >> 32) - shift;
                        value = blobOffset >= 0 && blobOffset + blobLength <= blobs.Length ? blobs.AsSpan(blobOffset, blobLength).ToArray() : null;
                        break;
                    default:
                        value = null;
                        break;
                }
                if (value != null)
                {
                    record.Props.Add(new WireProp { Type = type, FieldId = fieldId, Value = value });
                }
            }
            return record;
        }

        public static byte[] WritePack(IList<WireTable> tables)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write((byte)tables.Count);
                foreach (var table in tables)
                {
                    WriteTable(bw, table);
                }
                bw.Flush();
                return ms.ToArray();
            }
        }

        public static byte[] WriteTable(WireTable table)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                WriteTable(bw, table);
                bw.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The name length sent counts the terminating zero, since the client reads exactly that
        /// many bytes after the fixed header.
        /// </summary>
        private static void WriteTable(BinaryWriter bw, WireTable table)
        {
            var name = CBytes(table.Name);
            var records = new List<byte[]>();
            foreach (var record in table.Records)
            {
                records.Add(RecordBytes(record));
            }
            foreach (var record in table.SpecialRecords)
            {
                records.Add(RecordBytes(record));
            }
            var fullSize = TableHeaderSize + name.Length;
            records.ForEach(r => fullSize += r.Length);

            bw.Write(TableHeaderSize + name.Length);
            bw.Write(0);
            bw.Write((ushort)table.Records.Count);
            bw.Write((ushort)table.SpecialRecords.Count);
            bw.Write((ushort)0);
            bw.Write((byte)(table.ReplaceRecords ? 1 : 0));
            bw.Write((byte)0);
            bw.Write((ushort)name.Length);
            bw.Write((ushort)0);
            bw.Write(fullSize);
            bw.Write(TableHeaderSize);
            bw.Write(0);
            bw.Write((byte)(table.Rewrite ? 1 : 0));
            bw.Write(new byte[3]);
            bw.Write(0);
            bw.Write(name);
            records.ForEach(bw.Write);
        }

        private static byte[] RecordBytes(WireRecord record)
        {
            var shift = record.Props.Count * PropSize;
            using (var blobs = new MemoryStream())
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                var vals = new List<long>();
                foreach (var prop in record.Props)
                {
                    long val;
                    switch (prop.Type)
                    {
                        case FieldTypes.Bool:
                            val = (bool)prop.Value ? 1 : 0;
                            break;
                        case FieldTypes.Double:
                            val = BitConverter.DoubleToInt64Bits((double)prop.Value);
                            break;
                        case FieldTypes.FileTime:
                            val = (long)prop.Value;
                            break;
                        case FieldTypes.String:
                            val = shift + blobs.Position;
                            var text = CBytes((string)prop.Value);
                            blobs.Write(text, 0, text.Length);
                            break;
                        case FieldTypes.Blob:
                            var bytes = (byte[])prop.Value;
                            val = (uint)bytes.Length | ((shift + blobs.Position) << 32);
                            blobs.Write(bytes, 0, bytes.Length);
                            break;
                        default:
                            val = (int)prop.Value;
                            break;
                    }
                    vals.Add(val);
                }

                bw.Write((uint)(shift + blobs.Length));
                bw.Write((ushort)record.Props.Count);
                bw.Write((ushort)0);
                bw.Write(record.Id);
                bw.Write(0);
                for (var i = 0; i < record.Props.Count; i++)
                {
                    bw.Write(record.Props[i].Type);
                    bw.Write(record.Props[i].FieldId);
                    bw.Write(0);
                    bw.Write(vals[i]);
                }
                bw.Write(blobs.ToArray());
                bw.Flush();
                return ms.ToArray();
            }
        }
    }
}
