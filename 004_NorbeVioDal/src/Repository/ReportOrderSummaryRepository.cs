/*
 * Reads the report sections for a single order. The heading comes from the base FirstOrDefault,
 * matched on HandymanNo. Hours, materials, descriptions, installations and contacts each come from
 * one report view, with the order id appended to the SQL text.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportOrderSummaryRepository : BaseRepositoryAsync<VReportOrderSummary>, IReportOrderSummaryRepository
    {
        public VReportOrderSummary GetHeaderValues(int orderId)
        {
            // Takes the first summary whose HandymanNo equals orderId.
            return FirstOrDefault(o => o.HandymanNo == orderId);
        }

        public List<VReportHoursAndCosts> GetHoursAndCostsValues(int orderId)
        {
            // Unlike the multi-order repository, these queries do not filter on Changed = 1, so
            // all rows of the order are returned.
            return GetRows<VReportHoursAndCosts>("SELECT * FROM ReportHoursAndCostsView WHERE OrderNumber = " + orderId);
        }

        public List<VReportMaterial> GetMaterialsValues(int orderId)
        {
            return GetRows<VReportMaterial>("SELECT * FROM ReportMaterialView WHERE OrderNumber = " + orderId);
        }

        public List<VReportDescription> GetDescriptionValues(int orderId)
        {
            // Descriptions come oldest first.
            return GetRows<VReportDescription>("SELECT * FROM ReportDescriptionView " +
                                              $"WHERE OrderNumber = {orderId} ORDER BY DescriptionDate ASC");
        }

        public List<VReportInstallation> GetOrderInstallationsValues(int orderId)
        {
            return GetRows<VReportInstallation>("SELECT * FROM ReportInstallationView WHERE OrderNumber = " + orderId);
        }

        public List<VReportOrderContact> GetOrderContactsValues(int orderId)
        {
            return GetRows<VReportOrderContact>("SELECT * FROM ReportOrderContactsView WHERE OrderContactOrderId = " +
                                               $"" + orderId);
        }
    }
}
