/*
 * Sixteen-byte record info holding the record length, the property count, an id and a pointer to
 * the property array, written and read in that order.
 */
using System.IO;

namespace NorbeVio.Sync.BufferObjects.Database
{
    public class TableRecordInfo : BufferedObjectBase {
        public const int SizeofDbDbrecordinfo = 16;
        public const int DefaultCeoidReplacement = 0x1000001;

        public uint RecordLength { get; set; }
        public int NumProps { get; set; }
        public int Id { get; set; }
        public int RelativePointerToArrayOfProperties { get; set; }

        #region Constructor
        public TableRecordInfo()
        {
            RecordLength = 0;
            NumProps = 0;
            Id = DefaultCeoidReplacement;
            RelativePointerToArrayOfProperties = 0;
        }
        #endregion
        public override int ConstantSize {
            get { return SizeofDbDbrecordinfo; }
        }

        public override int PrepareForWritingAndCalculateSize() {
            return SizeofDbDbrecordinfo;
        }

        public override int Write(BinaryWriter bw) {
            bw.Write(RecordLength);
            // NumProps is written as a 16-bit value plus two zero padding bytes, and Read takes it
            // back unsigned. Counts up to 65535 come back unchanged, and higher counts lose their
            // upper bits.
            bw.Write((short) NumProps);
            bw.Write((short) 0);
            bw.Write(Id);
            bw.Write(RelativePointerToArrayOfProperties);
            // Returns the fixed 16, which is 4 + 2 + 2 + 4 + 4 bytes.
            return SizeofDbDbrecordinfo;
        }

        public override void Read(BinaryReader br) {
            RecordLength = br.ReadUInt32();
            NumProps = br.ReadUInt16();
            br.ReadInt16(); //alignment
            Id = br.ReadInt32();
            RelativePointerToArrayOfProperties = br.ReadInt32();
        }
    }
}
