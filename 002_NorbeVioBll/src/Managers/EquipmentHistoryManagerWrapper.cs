/*
 * Implements IEquipmentHistoryManager by forwarding every call, with its arguments unchanged, to
 * the object exposed as _lazy.Value by the ContainerObjectWrapper base class. The constructor only
 * passes the factory to that base; none of the members add logic, caching or error handling of
 * their own. Each method returns the inner call's task directly rather than awaiting it.
 * Exceptions such as HistoryDataRetrievingException therefore surface to the caller exactly as the
 * wrapped manager produces them. Adding a member to the interface requires a matching forwarding
 * method here.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.XmlModels.EquipmentHistory;

namespace NorbeVio.Bll.Managers
{
    public class EquipmentHistoryManagerWrapper :
        ContainerObjectWrapper<IEquipmentHistoryManager>, IEquipmentHistoryManager
    {
        public Task<HistoryListItemsHolder<ChecklistListItemModel>> GetEquipmentHistoryChecklists(int installationId, bool needRefreshData = false)
        {
            // Default parameter values are repeated here, so callers using the wrapper type get
            // the same defaults as the interface.
            return _lazy.Value.GetEquipmentHistoryChecklists(installationId, needRefreshData);
        }

        public Task<ChecklistReportHistoryModel> GetChecklistHistoryReport(int equipmentId, int checklistId)
        {
            return _lazy.Value.GetChecklistHistoryReport(equipmentId, checklistId);
        }

        public Task<HistoryListItemsHolder<OrderListItemModel>> GetOrdersHistory(
            int equipmentId, bool serviceOrders, bool refresh)
        {
            return _lazy.Value.GetOrdersHistory(equipmentId, serviceOrders, refresh);
        }

        public Task<HistoryListItemsHolder<DocumentListItemModel>> GetEquipmentHistoryDocuments(
            int installationId, bool needRefreshData = false)
        {
            return _lazy.Value.GetEquipmentHistoryDocuments(installationId, needRefreshData);
        }

        public Task<OrderReportHistoryModel> GetOrderSummaryReport(
            int equipmentId, int orderId)
        {
            return _lazy.Value.GetOrderSummaryReport(equipmentId, orderId);
        }

        public Task<ServiceReportHistoryModel> GetServiceReport(
            int equipmentId, int orderId)
        {
            return _lazy.Value.GetServiceReport(equipmentId, orderId);
        }

        public Task<HistoryListItemsHolder<ChecklistListHistoryDataModel>> GetChecklistHistoryData(
           int equipmentId, int checklistTypeId, bool forceReload = false)
        {
            return _lazy.Value.GetChecklistHistoryData(equipmentId, checklistTypeId, forceReload);
        }

        public Task<HistoryListItemsHolder<ServiceTaskItemModel>> GetServiceTasksHistoryData(
            int installationId, bool forceReload = false)
        {
            return _lazy.Value.GetServiceTasksHistoryData(installationId, forceReload);
        }

        public bool HasLocalChecklistHistoricalData(int equipmentId, int checklistTypeId)
        {
            return _lazy.Value.HasLocalChecklistHistoricalData(equipmentId, checklistTypeId);
        }

        public bool HasLocalServiceTasksHistoricalData(int installationId)
        {
            return _lazy.Value.HasLocalServiceTasksHistoricalData(installationId);
        }

        /// <summary>
        /// The factory is handed to the base class, which supplies the _lazy member used by every
        /// method above.
        /// </summary>
        public EquipmentHistoryManagerWrapper(Func<IEquipmentHistoryManager> factory) : base(factory)
        {
        }
    }
}
