/*
 * Eight-byte header of two little-endian Int32 values, the data length and then the window type.
 * Its fixed size lets it be read with the constant-size socket read.
 */
using System.IO;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Sync.BufferObjects
{
    public class DataWindowHeader : BufferedObjectBase
    {
        public const int SizeofDatawindowHeader = 8;

        public int DataLength { get; set; }
        public DataWindowType DataWindowType { get; set; }

        public DataWindowHeader() : this(0)
        {
        }

        /// <summary>
        /// The one-argument and parameterless constructors set the type to eDWData, and the
        /// parameterless one also sets the length to 0.
        /// </summary>
        public DataWindowHeader(int dataLength) : this(dataLength, DataWindowType.eDWData)
        {
        }

        public DataWindowHeader(int dataLength, DataWindowType dataWindowType)
        {
            DataLength = dataLength;
            DataWindowType = dataWindowType;
        }

        public override int ConstantSize
        {
            get
            {
                return SizeofDatawindowHeader;
            }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            return SizeofDatawindowHeader;
        }

        public override int Write(BinaryWriter bw)
        {
            bw.Write(DataLength);
            bw.Write((int) DataWindowType);
            // Returns the fixed 8 instead of measuring the stream, which matches the two Int32
            // writes above.
            return 8;
        }

        public override void Read(BinaryReader br)
        {
            DataLength = br.ReadInt32();
            DataWindowType = (DataWindowType) br.ReadInt32();
        }
    }
}
