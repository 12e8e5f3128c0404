/*
 * Asynchronous equipment history: checklists, documents, orders, reports and service tasks per
 * equipment or installation, with each list wrapped in a HistoryListItemsHolder. Where the refresh
 * flags (needRefreshData and forceReload) are optional, they default to false. The two
 * Has...HistoricalData methods are synchronous checks for data that is stored locally.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
using Unity;
using NorbeVio.Bll.Models.EquipmentHistory;

namespace NorbeVio.Bll.Interfaces
{
    public interface IEquipmentHistoryManager
    {
        Task<HistoryListItemsHolder<ChecklistListItemModel>> GetEquipmentHistoryChecklists(int installationId,
            bool needRefreshData = false);

        Task<ChecklistReportHistoryModel> GetChecklistHistoryReport(int equipmentId, int checklistId);

        /// <summary>
        /// The refresh flag has no default here, unlike the other list methods.
        /// </summary>
        Task<HistoryListItemsHolder<OrderListItemModel>> GetOrdersHistory(int equipmentId, bool serviceOrders, bool refresh);

        Task<HistoryListItemsHolder<DocumentListItemModel>> GetEquipmentHistoryDocuments(int installationId,
            bool needRefreshData = false);

        /// <summary>
        /// The order and service reports are each keyed by equipment id and order id.
        /// </summary>
        Task<OrderReportHistoryModel> GetOrderSummaryReport(int equipmentId, int orderId);

        Task<ServiceReportHistoryModel> GetServiceReport(int equipmentId, int orderId);

        /// <summary>
        /// Keyed by equipment and checklist type instead of installation.
        /// </summary>
        Task<HistoryListItemsHolder<ChecklistListHistoryDataModel>> GetChecklistHistoryData(int equipmentId,
            int checklistTypeId, bool forceReload = false);
        Task<HistoryListItemsHolder<ServiceTaskItemModel>> GetServiceTasksHistoryData(int installationId, bool forceReload = false);

        /// <summary>
        /// Synchronous, so callers can check for local data before calling the async loaders.
        /// </summary>
        bool HasLocalChecklistHistoricalData(int equipmentId, int checklistTypeId);
        bool HasLocalServiceTasksHistoricalData(int installationId);
    }
}
