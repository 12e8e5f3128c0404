/*
 * Receives the changed table names as a string array when notified.
 */
namespace NorbeVio.Dal.Repository.Base
{
    public interface IDbMonitor
    {
        void DatabaseChanged(string[] changedTables);
    }
}
