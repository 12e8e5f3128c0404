/*
 * Serializes the 40-byte fixed table header followed by the encoded table name. Write emits each
 * field at its full width. Read consumes the same bytes, in places as a narrower value plus
 * skipped padding, then reads the name and any description that follow.
 * PrepareForWritingAndCalculateSize fills the name bytes, name length and Size, so it has to run
 * before Write.
 */
using System.IO;

namespace NorbeVio.Sync.BufferObjects.Database
{
    public class TableHeader : BufferedObjectBase
    {
        public const int SizeofDbDbaseinfo = 40;

        public int Size { get; set; }
        public int Flags { get; set; }
        public ushort NumRecords { get; set; }
        public ushort NumSpecialRecords { get; set; }
        public ushort NumSortOrder { get; set; }
        public short BReplaceRecords { get; set; }
        public int FullSizeOfMessage { get; set; }

        public string Name { get; set; }
        private ushort _tableNameLength;
        /// <summary>
        /// The name starts right after the fixed block, so its relative address defaults to the
        /// 40-byte header size.
        /// </summary>
        private int _tableNameRelativeAddress = SizeofDbDbaseinfo;

        public string Description { get; set; }
        private ushort _descriptionLength;
        private int _descriptionRelativeAddress;

        public int BRewrite { get; set; }
        public int UniqueId { get; set; }

        private byte[] _nameBytes;

        #region Constructor

        public TableHeader()
        {
            Flags = 0;
            NumRecords = 0;
            NumSpecialRecords = 0;
            NumSortOrder = 0;
            BReplaceRecords = 0; // change to 1 if you want client to replace all records before insert
            FullSizeOfMessage = 0;
            BRewrite = 0;
            UniqueId = 0;
        }

        #endregion

        public override int ConstantSize
        {
            get { return SizeofDbDbaseinfo; }
        }

        public override int PrepareForWritingAndCalculateSize()
        {
            _nameBytes = Helper.StringToByteArray(Name??string.Empty);
            Helper.StringToByteArray(Description??string.Empty);

            // The stored name length counts the characters of Name, while Size adds the encoded
            // byte count.
            _tableNameLength = (ushort)(Name??string.Empty).Length;
            // Description length and address are written as zero, so Size covers only the fixed
            // block and the name. For example, 10 name bytes give Size 50.
            _descriptionLength = 0;
            _descriptionRelativeAddress = 0;

            Size = SizeofDbDbaseinfo + _nameBytes.Length;

            return Size;
        }

        public override int Write(BinaryWriter bw)
        {
            // The fields written are two Int32, six 16-bit values and five Int32, 40 bytes before
            // the name. The return value is measured from the stream position.
            var pos1 = bw.BaseStream.Position;
            bw.Write(Size);
            bw.Write(Flags);
            bw.Write(NumRecords);
            bw.Write(NumSpecialRecords);
            bw.Write(NumSortOrder);
            bw.Write(BReplaceRecords);
            bw.Write(_tableNameLength);
            bw.Write(_descriptionLength);
            bw.Write(FullSizeOfMessage);
            bw.Write(_tableNameRelativeAddress);
            bw.Write(_descriptionRelativeAddress);
            bw.Write(BRewrite);
            bw.Write(UniqueId);
            bw.Write(_nameBytes);

            var pos2 = bw.BaseStream.Position - pos1;
            return (int) pos2;
        }

        public override void Read(BinaryReader br)
        {
            // Size takes four bytes on the wire. Only the low 16 bits are kept and the other two
            // bytes are skipped.
            Size = br.ReadUInt16();
            br.ReadInt16(); //alignment
            Flags = br.ReadInt32();
            NumRecords = br.ReadUInt16();
            NumSpecialRecords = br.ReadUInt16();
            NumSortOrder = br.ReadUInt16();
            // BReplaceRecords and BRewrite come from the first byte of their 2-byte and 4-byte
            // slots, and the rest of each slot is skipped.
            BReplaceRecords = br.ReadByte();
            br.ReadByte(); // alignment second
            _tableNameLength = br.ReadUInt16();
            _descriptionLength = br.ReadUInt16();
            FullSizeOfMessage = br.ReadInt32();
            _tableNameRelativeAddress = br.ReadInt32();
            _descriptionRelativeAddress = br.ReadInt32();
            BRewrite = br.ReadByte();
            br.ReadBytes(3); //alignment third
            UniqueId = br.ReadInt32();

            // The name is read directly after the fixed block, without using the relative address
            // just read.
            var nameBytes = br.ReadBytes(_tableNameLength);
			    Name = Helper.StringFromByteArray(nameBytes, 0);

            // A table whose name contains "Prisliste" always has BRewrite cleared to 0.
            if (Name.Contains("Prisliste"))
                BRewrite = 0;

            // The description is read only when its length is positive. Otherwise Description
            // keeps its previous value.
            if (_descriptionLength > 0)
            {
                var descrBytes = br.ReadBytes(_descriptionLength);
				Description = Helper.StringFromByteArray(descrBytes, 0);
            }
        }
    }
}
