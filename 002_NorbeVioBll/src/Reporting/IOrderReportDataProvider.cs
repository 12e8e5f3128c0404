/*
 * Supplies the data sets for an order report. These are the order type, header summary, missing
 * values, contacts, hours and costs, descriptions, materials and installations, as report view
 * rows.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Reporting
{
    public interface IOrderReportDataProvider
    {
        int GetOrderType();

        VReportOrderSummary GetHeaderValues();
        MissingOrderReportValues GetMissingValues();
        List<VReportOrderContact> GetOrderContactsValues();
        List<VReportHoursAndCosts> GetHoursAndCostsValues();
        List<VReportDescription> GetDescriptionValues();
        List<VReportMaterial> GetMaterialsValues();
        List<VReportInstallation> GetOrderInstallationsValues();
    }
}
