/*
 * Collects the content of successive FilePartTransfer chunks into one memory stream, in the order
 * AddFilePart is called. It cannot itself be prepared, written or read.
 */
using System;
using System.IO;

namespace NorbeVio.Sync.BufferObjects {
    /// <summary>
    /// class for full file transfer
    /// </summary>
    public class FileTransfer : FilePartTransfer {

        private MemoryStream _content;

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
            throw new NotSupportedException();
        }

        /// <summary>
        /// The stream is created with the first part. Only Content is copied, so the part's name
        /// and time are not kept here.
        /// </summary>
        public void AddFilePart(FilePartTransfer filePartTransfer) {
            if(_content == null)
                _content = new MemoryStream();

            _content.Write(filePartTransfer.Content, 0, filePartTransfer.Content.Length);
        }

        public byte[] GetContent() {
            // If no part has been added, an empty array is returned.
            if (_content == null)
                return new byte[0];

            return _content.ToArray();
        }

    }
}
