/*
 * Serializes a list of tables preceded by a one-byte table count. Tables are prepared, written and
 * read in list order.
 */
using System.IO;
using System.Collections.Generic;

namespace NorbeVio.Sync.BufferObjects.Database {
    public class TablePack : BufferedObjectBase {
        public byte TablesCount { get; set; }
        public List<Table> Tables { get; set; }

        #region Constructor

        public TablePack()
        {
            TablesCount = 0;
            Tables = new List<Table>();
        }

        #endregion
        public override int ConstantSize {
            get { return 0; }
        }

        public override int PrepareForWritingAndCalculateSize() {
            // The count is stored in one byte, so 256 tables would be written as 0 and larger
            // counts wrap around.
            TablesCount = (byte)Tables.Count;

            var tablesLength = 0;
            foreach (var table in Tables) {
                tablesLength += table.PrepareForWritingAndCalculateSize();
            }

            // The leading 1 is the count byte. For example, two tables of 205 and 90 bytes give
            // 296.
            return 1 + tablesLength;
        }

        public override int Write(BinaryWriter bw) {
            var tablesLength = 0;
            bw.Write(TablesCount);
            foreach (var table in Tables) {
                tablesLength += table.Write(bw);
            }

            return 1 + tablesLength;
        }

        public override void Read(BinaryReader br) {
            TablesCount = br.ReadByte();
            Tables = new List<Table>(TablesCount);
            // Tables follow each other with no length prefix, so reading relies on each Table
            // consuming exactly its own bytes.
            for (var i = 0; i < TablesCount; i++) {
			 var t = new Table();
                 t.Read(br);
                 Tables.Add(t);
            }
        }

    }
}
