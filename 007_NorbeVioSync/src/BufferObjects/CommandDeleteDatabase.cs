/*
 * Receive-only command body that holds a table name and a description, read as two strings in that
 * order. Preparing or writing it throws NotSupportedException.
 */
using System;
using System.IO;

namespace NorbeVio.Sync.BufferObjects {
    public class CommandDeleteDatabase : BufferedObjectBase {
        public string TableName { get; set; }
        public string TableDescription { get; set; }

        public CommandDeleteDatabase() {
            TableName = string.Empty;
            TableDescription = string.Empty;
        }

        /// <summary>
        /// Because this reports 0, the constant-size socket read would give Read an empty buffer.
        /// This body has to come from a buffer of known length through FromBuffer.
        /// </summary>
        public override int ConstantSize {
            get { return 0; }
        }

        public override int PrepareForWritingAndCalculateSize() {
            throw new NotSupportedException();
        }

        public override int Write(BinaryWriter bw) {
            throw new NotSupportedException();
        }

        public override void Read(BinaryReader br) {
            TableName = Helper.StringFromBinaryReader(br);
            TableDescription = Helper.StringFromBinaryReader(br);
        }
    }
}
