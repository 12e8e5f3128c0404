/*
 * Receive-only file chunk. It reads the file length, a file time, several skipped fields and the
 * file name, then takes every remaining byte of the stream as the chunk content.
 */
using System;
using System.IO;

namespace NorbeVio.Sync.BufferObjects {
    public class FilePartTransfer : BufferedObjectBase {
        public int FileLength { get; set; }
        public string FileName { get; set; }
        public string FileTime { get; set; }
        public byte[] Content { get; set; }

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
            FileLength = br.ReadInt32();
            br.ReadInt32(); /* <fileSize1> */
            // Helper.GetDateFromFileTime converts the 64-bit file time, which is then converted to
            // UTC and formatted as "yyyy-MM-dd HH:mm:ss".
            var fileDate = Helper.GetDateFromFileTime(br.ReadInt64());

            br.ReadInt16(); /* <fileAttrib> */
            br.ReadInt16(); /* <fileCmp> */
            br.ReadInt32(); /* <fileAgent> */

            FileName = Helper.StringFromBinaryReader(br);
            FileTime = TimeZoneInfo.ConvertTime(fileDate, TimeZoneInfo.Utc).ToString("yyyy-MM-dd HH:mm:ss");
            // Content takes the rest of the stream, so the buffer given to FromBuffer must hold
            // exactly one part.
            Content = br.ReadBytes((int) (br.BaseStream.Length - br.BaseStream.Position));
        }
    }
}
