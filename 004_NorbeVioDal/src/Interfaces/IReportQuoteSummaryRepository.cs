/*
 * Supplies report sections for a single quote id: one header row plus lists of descriptions, hours
 * and costs, materials and installations, with quote-specific row types.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportQuoteSummaryRepository : IBaseRepository<VReportQuoteSummary>
    {
        VReportQuoteSummary GetHeaderValues(int quoteId);
        List<VReportDescription> GetDescriptionValues(int quoteId);
        List<VQuoteReportHoursAndCosts> GetHoursAndCostsValues(int quoteId);
        List<VQuoteOrderMaterial> GetMaterialsValues(int quoteId);
        List<VQuoteReportInstallation> GetQuoteInstallationsValues(int quoteId);
    }
}
