/*
 * OfflineDocument repository that clears service report, historical order or historical checklist
 * data for one equipment id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IOfflineDocumentRepository : IBaseRepository<OfflineDocument>
    {
        void ClearServiceReportsData(int equipmentId);
        void ClearHistoricalOrdersData(int equipmentId);
        void ClearHistoricalChecklistsData(int equipmentId);
    }
}
