/*
 * Serializes one table as a TableHeader followed by the normal records and then the special
 * records. Events fire for the header and for each record so callers can follow progress.
 * PrepareForWritingAndCalculateSize sums the parts and stores the record counts and total size in
 * the header, so it must run before Write. Read takes the counts from the header, skips the
 * sort-order entries and rebuilds both record lists.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorbeVio.Sync.BufferObjects.Database
{
    /// <summary>
    /// as first in C# struct, size is excluded
    /// </summary>
    public class Table : BufferedObjectBase
    {
        private const int SizeofSortorderspec = 8;

        public TableHeader Header { get; set; }
        public List<TableRecord> Records { get; set; }
        public List<TableRecord> SpecialRecords { get; set; }

        #region Constructor
        public Table()
        {
            Header = new TableHeader();
            Records = new List<TableRecord>();
            SpecialRecords = new List<TableRecord>();
        }
        #endregion

        public override int ConstantSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Example: a header of 40 + 5 name bytes, records of 100 and 60 bytes and no special
        /// records give FullSizeOfMessage 205 and NumRecords 2.
        /// </summary>
        public override int PrepareForWritingAndCalculateSize()
        {
            var normalRecordsLength = Records.Sum(tableRecord => tableRecord.PrepareForWritingAndCalculateSize());
            var specialRecordsLength = SpecialRecords.Sum(tableRecord => tableRecord.PrepareForWritingAndCalculateSize());
            var fullLength = Header.PrepareForWritingAndCalculateSize() + normalRecordsLength + specialRecordsLength;

            // The counts are cast to ushort, so more than 65535 records wrap around.
            Header.NumRecords = (ushort) Records.Count;
            Header.NumSpecialRecords = (ushort) SpecialRecords.Count;
            Header.FullSizeOfMessage = fullLength;

			return fullLength;
        }

        public override int Write(BinaryWriter bw)
        {
            var fullLength = Header.Write(bw);
            var tableRecordIdx = 0;
            // The index keeps counting through the special records. With 3 normal records, the
            // first special record is reported as index 3.
            foreach (var tableRecord in Records)
            {
                fullLength += tableRecord.Write(bw);
                FireOnRecordSent(tableRecordIdx, tableRecord);
                tableRecordIdx++;
            }
            foreach (var tableRecord in SpecialRecords)
            {
                fullLength += tableRecord.Write(bw);
                FireOnRecordSent(tableRecordIdx, tableRecord);
                tableRecordIdx++;
            }
            return fullLength;
        }

        public override void Read(BinaryReader br)
        {
            Header.Read(br);
            FireOnHeaderRecieved();
            // Each sort-order entry is 8 bytes and is read and discarded, so NumSortOrder 2 skips
            // 16 bytes.
            br.ReadBytes(Header.NumSortOrder * SizeofSortorderspec);

            Records = new List<TableRecord>(Header.NumRecords);
            for (var i = 0; i < Header.NumRecords; i++)
            {
                var tr = new TableRecord();
                tr.Read(br);
                Records.Add(tr);
                FireOnRecordRecieved(i, tr);
            }

            SpecialRecords = new List<TableRecord>(Header.NumSpecialRecords);
            // When receiving, special record indexes start again at 0, unlike when sending.
            for (var i = 0; i < Header.NumSpecialRecords; i++)
            {
                var tr = new TableRecord();
                tr.Read(br);
                SpecialRecords.Add(tr);
                FireOnRecordRecieved(i, tr);
            }
        }

        public event HeaderRecievedDelegate OnHeaderRecieved;
        public event RecordSentRecievedDelegate OnRecordRecieved;
        public event RecordSentRecievedDelegate OnRecordSent;

        private void FireOnHeaderRecieved()
        {
            // The handler is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave it null.
            var handler = OnHeaderRecieved;
            handler?.Invoke(Header);
        }

        private void FireOnRecordRecieved(int recordIdx, TableRecord record)
        {
            var handler = OnRecordRecieved;
            handler?.Invoke(Header, recordIdx, record);
        }

        private void FireOnRecordSent(int recordIdx, TableRecord record)
        {
            var handler = OnRecordSent;
            handler?.Invoke(Header, recordIdx, record);
        }
    }
}
