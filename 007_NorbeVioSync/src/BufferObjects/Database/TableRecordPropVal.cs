/*
 * Sixteen-byte property value: field type, field id, data length and flags as 16-bit values, then
 * a 64-bit value, written and read in that order.
 */
using System.IO;

namespace NorbeVio.Sync.BufferObjects.Database
{
    public class TableRecordPropVal : BufferedObjectBase
    {
        public const int SizeofCepropval = 16;

        public PropId ProprId;
        public short LenData { get; set; }
        public short Flags { get; set; }
        public long Val { get; set; }

        public override int ConstantSize
        {
            get
            {
                return SizeofCepropval;
            }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            return SizeofCepropval;
        }

        public override int Write(BinaryWriter bw)
        {
            bw.Write(ProprId.FieldType);
            bw.Write(ProprId.FieldId);
            bw.Write(LenData);
            bw.Write(Flags);
            // For field types 31 and 65, Val is an offset into the record's BlobsAndStrings that
            // TableRecord adjusts during preparation.
            bw.Write(Val);
            return SizeofCepropval;
        }

        public override void Read(BinaryReader br)
        {
            ProprId.FieldType = br.ReadInt16();
            ProprId.FieldId = br.ReadInt16();
            LenData = br.ReadInt16();
            Flags = br.ReadInt16();
            Val = br.ReadInt64();
        }
    }
}
