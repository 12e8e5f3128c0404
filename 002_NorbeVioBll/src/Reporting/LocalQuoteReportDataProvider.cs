/*
 * Report data provider for a quote, identified by the id passed to the constructor. Its category
 * names come from the quote record, which is fetched through the quote order manager and resolved
 * through the category manager.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Reporting
{
    /// <summary>
    /// Generates a report from local storage.
    /// </summary>
    public class LocalQuoteReportDataProvider : IOrderReportDataProvider
    {
        private readonly ICategoryManager _categoryManager;
        private readonly IQuoteOrderManager _quoteOrderManager;
        /// <summary>
        /// Holds the quote id; in this class it is read only by GetMissingValues.
        /// </summary>
        private readonly int _quoteid;

        public LocalQuoteReportDataProvider(ICategoryManager categoryManager, IQuoteOrderManager quoteOrderManager, int quoteId)
        {
            _categoryManager = categoryManager;           
            _quoteOrderManager = quoteOrderManager;
            _quoteid = quoteId;
        }

        public List<VReportDescription> GetDescriptionValues()
        {
            throw new NotImplementedException();
        }

        public VReportOrderSummary GetHeaderValues()
        {
            throw new NotImplementedException();
        }

        public List<VReportHoursAndCosts> GetHoursAndCostsValues()
        {
            throw new NotImplementedException();
        }

        public List<VReportMaterial> GetMaterialsValues()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Fetches the quote and maps its main category id and its two extra category ids to
        /// display names, in that order, into DefaultCategory, Extra1Category and Extra2Category.
        /// An empty string replaces the name whenever the category manager returns null or the name
        /// itself is null.
        /// </summary>
        public MissingOrderReportValues GetMissingValues()
        {
            var quote = _quoteOrderManager.GetQuoteOrder(_quoteid);
            var defaultOrder = _categoryManager.GetCategory(quote.MainCategoryId)?.DisplayName ?? string.Empty;
            var category1 = _categoryManager.GetCategory(quote.ExtraCategory1Id)?.DisplayName ?? string.Empty;
            var category2 = _categoryManager.GetCategory(quote.ExtraCategory2Id)?.DisplayName ?? string.Empty;
            // No priority is looked up for a quote, so PriorityCategory is always an empty string.
            var priority = string.Empty;

            return new MissingOrderReportValues
            {
                DefaultCategory = defaultOrder,
                Extra1Category = category1,
                Extra2Category = category2,
                PriorityCategory = priority
            };
        }

        public List<VReportOrderContact> GetOrderContactsValues()
        {
            throw new NotImplementedException();
        }

        public List<VReportInstallation> GetOrderInstallationsValues()
        {
            throw new NotImplementedException();
        }

        public int GetOrderType()
        {
            throw new NotImplementedException();
        }
    }
}
