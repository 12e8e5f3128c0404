using System.IO;
using System.IO.Compression;

namespace NorbeVio.Sync.DataPackage
{
    /// <summary>
    /// Unpacks command bodies compressed as raw deflate data, the older format without a zlib
    /// header.
    /// </summary>
    public static class ZipHelperOld
    {
        public static byte[] DecompressData(byte[] data)
        {
            using (var input = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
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
