/*
 * Twelve-byte socket header of three Int32 values (data length, data type and flags), written and
 * read in that order.
 */
using System;
using System.IO;

namespace NorbeVio.Sync.BufferObjects
{
    public class SocketHeader : BufferedObjectBase
    {
        public const int SizeofSocketHeader = 12;

        public int DataLength { get; set; }
        public int DataType { get; set; }
        public int Flags { get; set; }

        public SocketHeader() : this(0, 0)
        {
        }

        /// <summary>
        /// Both public constructors set DataType to 0. Only the property setter or Read can give it
        /// another value.
        /// </summary>
        public SocketHeader(int dataLength, int flags) : this(dataLength, 0, flags)
        {}

        private SocketHeader(int dataLength, int dataType, int flags)
        {
            DataLength = dataLength;
            DataType = dataType;
            Flags = flags;
        }

        public override int ConstantSize
        {
            get
            {
                return SizeofSocketHeader;
            }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            return SizeofSocketHeader;
        }

        public override int Write(BinaryWriter bw)
        {
            bw.Write(DataLength);
            bw.Write(DataType);
            bw.Write(Flags);
            // Returns the fixed 12 to match the three Int32 writes, which lets the constant-size
            // socket read fetch a whole header.
            return SizeofSocketHeader;
        }

        public override void Read(BinaryReader br)
        {
            DataLength = br.ReadInt32();
            DataType = br.ReadInt32();
            Flags = br.ReadInt32();
        }
    }
}
