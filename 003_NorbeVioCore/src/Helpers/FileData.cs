/*
 * Holds a file's name and path as a plain settable pair.
 */
namespace NorbeVio.Core.Helpers
{
    public class FileData
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }
}
