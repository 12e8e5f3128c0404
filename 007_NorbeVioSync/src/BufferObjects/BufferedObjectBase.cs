/*
 * Base for binary wire messages. Each subclass reports its size, writes itself to a BinaryWriter
 * and reads itself back, and this class turns that into byte arrays and socket reads. ToBuffer
 * always runs PrepareForWritingAndCalculateSize before Write, so derived lengths and encoded
 * strings are ready when Write runs.
 */
using System.IO;
using System.Linq;
using System.Net.Sockets;

namespace NorbeVio.Sync.BufferObjects {
    public abstract class BufferedObjectBase {
        public abstract int ConstantSize { get; }
        public abstract int PrepareForWritingAndCalculateSize();
        public abstract int Write(BinaryWriter bw);
        public abstract void Read(BinaryReader br);

        /// <summary>
        /// The stream's capacity is the prepared size. Take(size) trims the result to that size, so
        /// any bytes Write produces beyond it are dropped.
        /// </summary>
        public byte[] ToBuffer() {
            var size = PrepareForWritingAndCalculateSize();
            using (var ms = new MemoryStream(size))
            {
                using (var bw = new BinaryWriter(ms))
                {
                    Write(bw);
                    bw.Flush();
                    return ms.ToArray().Take(size).ToArray();
                }
            }
        }

        public void FromBuffer(byte[] buffer) {
            using (var ms = new MemoryStream(buffer))
            {
                using (var br = new BinaryReader(ms))
                {
                    Read(br);
                }
            }
        }

        /// <summary>
        /// Passes a buffer of exactly ConstantSize bytes to SyncCommunication.IncommingDataRead and
        /// then parses it. Types reporting 0 get an empty buffer, and TableRecord throws here.
        /// </summary>
        public static T ReadBufferedObjectOfConstantSize<T>(Socket socket) where T : BufferedObjectBase, new() {
            var v = new T();
            var bytes = new byte[v.ConstantSize];
            SyncCommunication.IncommingDataRead(socket, bytes);
            v.FromBuffer(bytes);
            return v;
        }
    }
}
