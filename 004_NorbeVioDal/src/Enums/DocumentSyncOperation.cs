/*
 * Document sync actions. None (0) is also the default value.
 */
namespace NorbeVio.Dal.Enums
{
    public enum DocumentSyncOperation
    {
        None = 0,
        Delete = 1,
        Download = 2,
    }
}
