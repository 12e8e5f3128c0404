/*
 * Reads the report sections for one quote. The heading comes from the base FirstOrDefault and
 * descriptions from the shared description view. Hours, materials and installations come from
 * quote-specific views, each keyed by the quote id.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportQuoteSummaryRepository : BaseRepositoryAsync<VReportQuoteSummary>,
        IReportQuoteSummaryRepository
    {
        public VReportQuoteSummary GetHeaderValues(int quoteId)
        {
            // The quote summary holds its id in HandymanNo, so the quote id is compared with that
            // column.
            return FirstOrDefault(q => q.HandymanNo == quoteId);
        }

        public List<VReportDescription> GetDescriptionValues(int quoteId)
        {
            // This is the same view the order reports use, filtered on QuoteId instead of
            // OrderNumber and sorted oldest first.
            return GetRows<VReportDescription>("SELECT * FROM ReportDescriptionView WHERE QuoteId = " +
                                               $"" + quoteId + " ORDER BY DescriptionDate ASC");
        }

        public List<VQuoteReportHoursAndCosts> GetHoursAndCostsValues(int quoteId)
        {
            return GetRows<VQuoteReportHoursAndCosts>("SELECT * FROM QuoteReportHoursAndCostsView WHERE QuoteId = " + quoteId);
        }

        public List<VQuoteOrderMaterial> GetMaterialsValues(int quoteId)
        {
            return GetRows<VQuoteOrderMaterial>("SELECT * FROM QuoteReportMaterialView WHERE QuoteId = " + quoteId);
        }

        public List<VQuoteReportInstallation> GetQuoteInstallationsValues(int quoteId)
        {
            return GetRows<VQuoteReportInstallation>("SELECT * FROM QuoteReportInstallationView WHERE QuoteId = " + quoteId);
        }
    }
}
