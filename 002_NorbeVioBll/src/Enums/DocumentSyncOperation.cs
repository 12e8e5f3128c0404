/*
 * Pending sync action for a document; None (0) means no action.
 */
namespace NorbeVio.Bll.Enums
{
    public enum DocumentSyncOperation
    {
        None,
        RemoveAtNextSync,
        DownloadAtNextSync
    }
}
