using System.IO;
using System.IO.Compression;

namespace NorbeVio.Sync.DataPackage
{
    /// <summary>
    /// Unpacks command bodies compressed as a zlib stream (header, deflate data, checksum).
    /// </summary>
    public static class ZipHelper
    {
        public static byte[] ZlibStreamDecompress(byte[] data)
        {
            using (var input = new ZLibStream(new MemoryStream(data), CompressionMode.Decompress))
            {
                using (var output = new MemoryStream())
                {
                    input.CopyTo(output);
                    return output.ToArray();
                }
            }
        }
    }
}
