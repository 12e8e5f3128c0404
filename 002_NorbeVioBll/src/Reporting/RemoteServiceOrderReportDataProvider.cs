/*
 * Feeds a service order report from a stored service report history instead of live order data.
 * Header and missing values are built from the stored order info by
 * RemoteOrderReportDataProvider's static helpers, while installations are the only data fetched,
 * through the repository by report order id. Contacts, hours, descriptions and materials come back
 * as empty lists. Service tasks are copied out of the history into report rows. Along the way
 * GetServiceTasksValues can rewrite the task list on the shared model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
namespace NorbeVio.Bll.Reporting
{
    public class RemoteServiceOrderReportDataProvider : IServiceOrderReportDataProvider
    {
        /// <summary>
        /// The history model is shared state, since GetServiceTasksValues may replace its
        /// OrderTasks list.
        /// </summary>
        private readonly ServiceReportHistoryModel _model;
        private readonly IReportOrderSummaryRepository _reportOrderSummaryRepository;
        public RemoteServiceOrderReportDataProvider(ServiceReportHistoryModel model, IReportOrderSummaryRepository reportOrderSummaryRepository)
        {
            _model = model;
            _reportOrderSummaryRepository = reportOrderSummaryRepository;
        }
        public int GetOrderType()
        {
            return _model.OrderInfo.OrderType;
        }
        public VReportOrderSummary GetHeaderValues()
        {
            return RemoteOrderReportDataProvider.BuildOrderSummary(_model.OrderInfo);
        }
        public MissingOrderReportValues GetMissingValues()
        {
            return RemoteOrderReportDataProvider.BuildMissingValues(_model.OrderInfo);
        }
        public List<VReportInstallation> GetOrderInstallationsValues()
        {
            // Uses ReportOrderId from the history rather than an id in OrderInfo.
            return _reportOrderSummaryRepository.GetOrderInstallationsValues(_model.ReportOrderId);
        }
        /// <summary>
        /// A stored service report holds no contacts, hours, descriptions or materials.
        /// </summary>
        public List<VReportOrderContact> GetOrderContactsValues()
        {
            return new List<VReportOrderContact>();
        }
        public List<VReportHoursAndCosts> GetHoursAndCostsValues()
        {
            return new List<VReportHoursAndCosts>();
        }
        public List<VReportDescription> GetDescriptionValues()
        {
            return new List<VReportDescription>();
        }
        public List<VReportMaterial> GetMaterialsValues()
        {
            return new List<VReportMaterial>();
        }
        public IEnumerable<VReportEquipment> GetServiceTasksValues()
        {
            var items = new List<VReportEquipment>();
            // When no task has a positive DataType, every task is given DataType 3 and the model's
            // list is replaced: types 0 and 0 both become 3, while types 0 and 2 stay as they are.
            // An empty list stays empty, and later calls find positive types and change nothing.
            if (_model.OrderTasks.Count(task => task.DataType > 0) == 0)
            {
                _model.OrderTasks = _model.OrderTasks.Select(task => { task.DataType = 3; return task; }).ToList();
            }
            foreach (var historyTask in _model.OrderTasks)
            {
                // Fields are copied one to one except IdOrderTask to TaskId, IsSubitem to Subitem
                // and TOIPosition to TaskListPosition. TaskDate becomes text in RemoteCommon's
                // output format.
                var item = new VReportEquipment
                {
                    Comment = historyTask.Comment,
                    EquipmentBackofficeID = historyTask.EquipmentBackofficeID,
                    EquipmentManufacturer = historyTask.EquipmentManufacturer,
                    EquipmentModel = historyTask.EquipmentModel,
                    EquipmentName = historyTask.EquipmentName,
                    EquipmentSerialNumber = historyTask.EquipmentSerialNumber,
                    FrDiscrepancyType = historyTask.FrDiscrepancyType,
                    FrInstallation = historyTask.FrInstallation,
                    FrOrdre = historyTask.FrOrdre,
                    FrTaskType = historyTask.FrTaskType,
                    TaskId = historyTask.IdOrderTask,
                    MeasuringUnit = historyTask.MeasuringUnit,
                    MeasuringValue = historyTask.MeasuringValue,
                    PictureFile = historyTask.PictureFile,
                    Position = historyTask.Position,
                    ServiceFormName = historyTask.ServiceFormName,
                    TaskDate = historyTask.TaskDate.ToString(RemoteCommon.OutputDateTimeFormat),
                    TaskName = historyTask.TaskName,
                    TaskStatus = historyTask.TaskStatus,
                    Result = historyTask.Result,
                    DataType = historyTask.DataType,
                    DontPrintNotRelevant = historyTask.DontPrintNotRelevant,
                    IsInteger = historyTask.IsInteger,
                    IncludeTime = historyTask.IncludeTime,
                    Subitem = historyTask.IsSubitem,
                    ActivateSubitemValue = historyTask.ActivateSubitemValue,
                    TaskListPosition = historyTask.TOIPosition
                };
                // Rows keep the order of OrderTasks, with one row for each task.
                items.Add(item);
            }
            return items;
        }
    }
}
