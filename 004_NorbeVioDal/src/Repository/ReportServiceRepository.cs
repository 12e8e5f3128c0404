/*
 * Returns every ReportEquipmentView row for one order, matched on FR_Ordre, with no Changed
 * filter, unlike the multi-order equipment query.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportServiceRepository : BaseRepositoryAsync<VReportEquipment>, IReportServiceRepository
    {
        public List<VReportEquipment> GetServiceTasksValues(int orderId)
        {
            return
                GetRows<VReportEquipment>($"SELECT * FROM ReportEquipmentView WHERE FR_Ordre = {orderId}");
        }
    }
}
