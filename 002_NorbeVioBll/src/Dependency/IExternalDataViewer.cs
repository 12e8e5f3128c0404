/*
 * Contract for opening a document from a path or bytes, reading back the last opened file's bytes,
 * cleanup, and a DocumentOpened event.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Dependency
{
    public interface IExternalDataViewer
    {
        Task OpenDocument(string filePath, bool useAppSelector, byte[] content, bool readOnly);
        byte[] ReadBytesFromLastOpenedFile();
        bool Cleanup();
        event System.EventHandler DocumentOpened;
    }
}
