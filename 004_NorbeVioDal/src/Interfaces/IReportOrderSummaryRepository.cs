/*
 * Supplies report sections for a single order id: one header row, then lists of hours and costs,
 * materials, descriptions, installations and contacts, matching the multiple-orders sections.
 */
using NorbeVio.Dal.Models;
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportOrderSummaryRepository : IBaseRepository<VReportOrderSummary>
    {
        VReportOrderSummary GetHeaderValues(int orderId);
        List<VReportHoursAndCosts> GetHoursAndCostsValues(int orderId);
        List<VReportMaterial> GetMaterialsValues(int orderId);
        List<VReportDescription> GetDescriptionValues(int orderId);
        List<VReportInstallation> GetOrderInstallationsValues(int orderId);
        List<VReportOrderContact> GetOrderContactsValues(int orderId);
    }
}
