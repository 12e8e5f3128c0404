/*
 * Serializes one database record: a 16-byte TableRecordInfo, one 16-byte TableRecordPropVal per
 * value, then a byte block of strings and blobs that the values point into. The nested holder
 * builds that block and returns each item's start position for use as a pointer.
 * PrepareForWritingAndCalculateSize shifts those pointers past the property array and stores the
 * count and record length in the info. Read reverses this, deriving the block's size from the
 * record length.
 */
using System;
using System.Text.RegularExpressions;
using NorbeVio.Bll.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NorbeVio.Sync.BufferObjects.Database {
    public class TableRecord : BufferedObjectBase {
        #region Inner classes
        /// <summary>
        /// I use this class to store blobs easily
        /// </summary>
        public class TableRecordBlobsHolder : IDisposable {
            private MemoryStream _ms;
            private BinaryWriter _bw;

            #region Constructor
            public TableRecordBlobsHolder() {
                _ms = new MemoryStream();
                _bw = new BinaryWriter(_ms);
            }
            #endregion

            /// <summary>
            /// Fields whose table_field name is in the list below are written unchanged. Every
            /// other string has each lone \n, lone \r and \r\n turned into \r\n, so "a\nb\rc"
            /// becomes "a\r\nb\r\nc". A given validation manager may then fit the string to the
            /// field's maximum length before it is encoded and appended.
            /// </summary>
            public long WriteString(string str, string tableName, string fieldName, IDatabaseValidationManager databaseValidationManager) {

                var blobFields = new[]
                {
                    "TidAnnet_PassasjerNavnKm",
                    "Ordre_NyeKB1",
                    "Ordre_NyeKB2",
                    "Ordre_NyeKB3"
                };

                if (_ms == null)
                    throw new InvalidOperationException("trying to use disposed TableRecordBlobsHolder");

                var pos = _ms.Position;

                // The comparison ignores case and joins table and field with an underscore. For
                // example, table Ordre with field NyeKB1 matches "Ordre_NyeKB1".
                var isBlob = blobFields.FirstOrDefault(blobField => string.Compare(blobField, tableName + "_" + fieldName, StringComparison.OrdinalIgnoreCase) == 0) == null;

                // windows \r\n magic
                var fixedStr = isBlob
                    ? Regex.Replace(str, @"\r\n?|\n", "\r\n")
                    : str;

                if (databaseValidationManager != null)
                    fixedStr = databaseValidationManager.FitDatabaseFieldToMaxLength(tableName, fieldName, fixedStr);

                _bw.Write(Helper.StringToByteArray(fixedStr));
                // The position is taken before the write, so the first item returns 0 and later
                // ones return their offset within the block.
                return pos;
            }

            public long WriteBinary(byte[] bin) {
                if (_ms == null)
                    throw new InvalidOperationException("trying to use disposed TableRecordBlobsHolder");

                var pos = _ms.Position;
                _bw.Write(bin);
                return pos;
            }

            public byte[] GetBuffer() {
                if (_ms == null)
                    throw new InvalidOperationException("trying to use disposed TableRecordBlobsHolder");

                // Returns only the bytes written so far, up to the current position.
                return _ms.ToArray().Take((int)_ms.Position).ToArray();
            }
            #region Implementation of IDisposable

            /// <summary>
            /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
            /// </summary>
            public void Dispose() {
                // After Dispose, every write and GetBuffer call throws InvalidOperationException.
                if (_bw != null) {
                    _bw.Dispose();
                    _bw = null;
                }

                if (_ms != null) {
                    _ms.Dispose();
                    _ms = null;
                }
            }
            #endregion
        }
        #endregion

        #region Props

        public TableRecordInfo Info { get; set; }
        public List<TableRecordPropVal> Values { get; set; }
        /// <summary>
        /// Must be set before preparing or writing, because both read its Length.
        /// </summary>
        public byte[] BlobsAndStrings { get; set; }

        #endregion

        #region Constructor

        public TableRecord()
        {
            Info = new TableRecordInfo();
            Values = new List<TableRecordPropVal>();
        }

        #endregion

        public override int ConstantSize
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override int PrepareForWritingAndCalculateSize() {
            var tRecLength = Info.PrepareForWritingAndCalculateSize();

            var propsLength = 0;
            foreach (var tPropVal in Values)
            {
                propsLength += tPropVal.PrepareForWritingAndCalculateSize();

                // Types 31 and 65 hold offsets into BlobsAndStrings, which sits after the property
                // array, so each offset moves by count × 16. For example, 3 values and Val 20 give
                // 68. Val is changed in place, so each call adds the shift again.
                if (tPropVal.ProprId.FieldType == 31 || tPropVal.ProprId.FieldType == 65) {
                    // Type 65 packs a length in the low four bytes and a pointer in the high four,
                    // and only the pointer moves. With 3 values, length 10 and pointer 0 become
                    // length 10 and pointer 48.
                    if (tPropVal.ProprId.FieldType == 65) {
						// first four bytes - length, other four bytes - pointer:
						var tmpBytes = BitConverter.GetBytes(tPropVal.Val);
						var tmpLen = BitConverter.ToInt32(tmpBytes, 0);
						// length does not change, pointer recieves TableRecord_Header->numProps * sizeof( TableRecordPropVal ) of this record as offset
						var tmpPtr = BitConverter.ToInt32(tmpBytes, 4) + Values.Count * tPropVal.ConstantSize;
						// now compose new property value and replace original one:
						var tmpArr = new byte[8];
						Array.Copy(BitConverter.GetBytes(tmpLen), 0, tmpArr, 0, 4);
						Array.Copy(BitConverter.GetBytes(tmpPtr), 0, tmpArr, 4, 4);
						tPropVal.Val = BitConverter.ToInt64(tmpArr, 0);
                    } else {
                        // strings and binary blobs are not stored together with other records,
                        // but instead get stored to BlobsAndStrings collection, so that properties point to BlobsAndStrings
                        // other fields also point to BlobsAndStrings, so here aritmetic is required:
                        tPropVal.Val += Values.Count * tPropVal.ConstantSize;
                    }
                }
            }
            tRecLength += propsLength;

            tRecLength += BlobsAndStrings.Length;

            Info.NumProps = Values.Count;
            // RecordLength leaves out the 16-byte info. For example, 3 values and 20 blob bytes
            // give RecordLength 68, while the method returns 84.
            Info.RecordLength = (uint) (propsLength + BlobsAndStrings.Length);
            return tRecLength;
        }

        public override int Write(BinaryWriter bw) {
            var fullRecordLength = Info.Write(bw);

            foreach (var propVal in Values) {
                fullRecordLength += propVal.Write(bw);
            }

            bw.Write(BlobsAndStrings);
            fullRecordLength += BlobsAndStrings.Length;

            return fullRecordLength;
        }

        public override void Read(BinaryReader br) {
            Info.Read(br);
            Values = new List<TableRecordPropVal>();

            for (var i = 0; i < Info.NumProps; i++) {
                var rp = new TableRecordPropVal();
                rp.Read(br);
                Values.Add(rp);
            }

            // The blob block size is RecordLength minus 16 bytes per property, so 100 with 3
            // properties leaves 52. A negative result throws InvalidDataException.
            var posBlobsAndStrings = Info.NumProps * 16;
            var blobsAndStringSize = (long) Info.RecordLength - posBlobsAndStrings;
            if (blobsAndStringSize < 0)
                throw new InvalidDataException("Record length is smaller than its property array.");

            // If fewer bytes remain in the stream, only those are read, giving a shorter block
            // instead of an exception.
            var remaining = br.BaseStream.Length - br.BaseStream.Position;
            if (blobsAndStringSize > remaining)
                blobsAndStringSize = remaining;

            BlobsAndStrings = br.ReadBytes((int) blobsAndStringSize);
        }
    }
}
