/*
 * Adds service task data to the local order report. Everything order-related comes from the base
 * class, while the service tasks are read from the service report repository by order id.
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
    public class LocalServiceOrderReportDataProvider : LocalOrderReportDataProvider, IServiceOrderReportDataProvider
    {
        private readonly IReportServiceRepository _reportServiceRepository;
        /// <summary>
        /// A separate copy of the order id, since the base class keeps its own in a private field.
        /// </summary>
        private readonly int _orderId;

        public LocalServiceOrderReportDataProvider(IOrderRepository orderRepository, IReportOrderSummaryRepository reportRepository, ICategoryManager categoryManager, int orderId,
            IReportServiceRepository reportServiceRepository)
            : base(orderRepository, reportRepository, categoryManager, orderId)
        {
            _orderId = orderId;
            _reportServiceRepository = reportServiceRepository;
        }

        public IEnumerable<VReportEquipment> GetServiceTasksValues()
        {
            var list = _reportServiceRepository.GetServiceTasksValues(_orderId);
            return list;
        }
    }
}
