/*
 * Holds one received file: its path and its raw bytes.
 */
namespace NorbeVio.Services.ExternalFileReceiver
{
    public class ExternalFile
    {
        public string Path { get; set; }

        public byte[] Content { get; set; }
    }
}
