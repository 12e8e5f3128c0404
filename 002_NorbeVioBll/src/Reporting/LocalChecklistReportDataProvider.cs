/*
 * Extends the local order report provider with checklist sections. The order sections come from
 * the base class. The checklist queries go to the checklist repository, using the order id and
 * checklist id fixed when the object is built.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Reporting
{
    /// <summary>
    /// Generates a report from local storage.
    /// </summary>
    public class LocalChecklistReportDataProvider : LocalOrderReportDataProvider, IChecklistReportDataProvider
    {
        private readonly IReportChecklistRepository _checklistRepository;

        /// <summary>
        /// The order id is kept here as well as passed to the base constructor, because the base
        /// class stores its copy in a private field this class cannot read.
        /// </summary>
        private readonly int _orderId;
        private readonly int _checklistId;

        public LocalChecklistReportDataProvider(IOrderRepository orderRepository,
            IReportOrderSummaryRepository reportRepository, ICategoryManager categoryManager, int orderId,
            IReportChecklistRepository checklistRepository, int checklistId)
            : base(orderRepository, reportRepository, categoryManager, orderId)
        {
            _checklistRepository = checklistRepository;
            _orderId = orderId;
            _checklistId = checklistId;
        }

        public List<VReportChecklistItem> GetChecklistItemsValues()
        {
            return _checklistRepository.GetChecklistItemsValues(_orderId, _checklistId);
        }

        public VReportChecklist GetChecklistValues()
        {
            return _checklistRepository.GetChecklistValues(_orderId, _checklistId);
        }

        public List<VReportPicture> GetDocumentListValues()
        {
            return _checklistRepository.GetDocumentListValues(_orderId, _checklistId);
        }

        /// <summary>
        /// Unlike the other three checklist queries, this one passes only the checklist id, so the
        /// result does not depend on the order.
        /// </summary>
        public int GetChecklistTypeId()
        {
            return _checklistRepository.GetChecklistTypeId(_checklistId);
        }
    }
}
