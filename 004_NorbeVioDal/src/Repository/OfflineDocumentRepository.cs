/*
 * Deletes the cached offline documents of one equipment record, chosen by FR_Record and by sets of
 * DataType values. The column names in the SQL come from nameof, so they follow the
 * OfflineDocument property names. The enum values are written into the SQL as integers, while the
 * equipment ID is passed as a parameter.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;


using static System.Globalization.CultureInfo;

namespace NorbeVio.Dal.Repository
{
    public class OfflineDocumentRepository : BaseRepositoryAsync<OfflineDocument>, IOfflineDocumentRepository
    {
        public void ClearServiceReportsData(int equipmentId)
        {
            // Removes the service-report tree and its level-1 and level-2 item types.
            Execute("DELETE FROM OfflineDocument WHERE OfflineDocument.FR_Record = ? " +
                                                     $"AND ({nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.ServiceReportsTree)} " +
                                                     $"OR {nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.ServiceReportsLevel1Items)} " +
                                                     $"OR {nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.ServiceReportsLevel2Items)})", equipmentId);
        }

        public void ClearHistoricalOrdersData(int equipmentId)
        {
            // Removes the historical-orders grouping plus the same level-1 and level-2
            // service-report item types, so this call also deletes rows that
            // ClearServiceReportsData would remove.
            Execute("DELETE FROM OfflineDocument WHERE OfflineDocument.FR_Record = ? " +
                                          $"AND ({nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.HistoricalOrdersEquipmentTreeGrouping)} " +
                                          $"OR {nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.ServiceReportsLevel1Items)} " +
                                          $"OR {nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.ServiceReportsLevel2Items)})", 
                                          equipmentId);
        }

        public void ClearHistoricalChecklistsData(int equipmentId)
        {
            // Removes only the historical checklist data type for the equipment.
            Execute("DELETE FROM OfflineDocument WHERE OfflineDocument.FR_Record = ? " +
                                                    $"AND {nameof(OfflineDocument)}.{nameof(OfflineDocument.DataType)} = {((int)Constants.DataType.HistoricalOrdersChecklistsData)}",
                                                    equipmentId);
        }
    }
}
