/*
 * Supplies order report data from local repositories for the one order chosen when the object is
 * built. Most sections are read straight from the report summary repository by order id. The
 * category names are assembled instead from the order record and the category manager. The
 * checklist and service order providers derive from it and add their own sections.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Reporting
{
    /// <summary>
    /// Generates a report from local storage.
    /// </summary>
    public class LocalOrderReportDataProvider : IOrderReportDataProvider
    {
        private readonly IReportOrderSummaryRepository _reportRepository;
        private readonly IOrderRepository _orderRepository;

        private readonly ICategoryManager _categoryManager;

        private readonly int _orderId;

        public LocalOrderReportDataProvider(IOrderRepository orderRepository, IReportOrderSummaryRepository reportRepository, ICategoryManager categoryManager, int orderId)
        {
            _orderId = orderId;
            _categoryManager = categoryManager;
            _orderRepository = orderRepository;
            _reportRepository = reportRepository;
        }

        public int GetOrderType()
        {
            // Takes the first summary row whose HandymanNo equals the stored order id, so that
            // column serves as the order key for this lookup.
            return _reportRepository.FirstOrDefault(o => o.HandymanNo == _orderId).OrderType;
        }

        public VReportOrderSummary GetHeaderValues()
        {
            return _reportRepository.GetHeaderValues(_orderId);
        }

        public List<VReportHoursAndCosts> GetHoursAndCostsValues()
        {
            return _reportRepository.GetHoursAndCostsValues(_orderId);
        }

        public List<VReportMaterial> GetMaterialsValues()
        {
            return _reportRepository.GetMaterialsValues(_orderId);
        }

        public List<VReportDescription> GetDescriptionValues()
        {
            return _reportRepository.GetDescriptionValues(_orderId);
        }

        public List<VReportInstallation> GetOrderInstallationsValues()
        {
            return _reportRepository.GetOrderInstallationsValues(_orderId);
        }

        public List<VReportOrderContact> GetOrderContactsValues()
        {
            return _reportRepository.GetOrderContactsValues(_orderId);
        }

        /// <summary>
        /// Reads the order record and turns four of its category ids into display names. A lookup
        /// that finds no category, or a category whose display name is null, yields an empty string
        /// instead of null. For example, an order whose Prioritet matches no category gets
        /// PriorityCategory = "".
        /// </summary>
        public MissingOrderReportValues GetMissingValues()
        {
            var order = _orderRepository.FindById(_orderId);
            var defaultOrder = _categoryManager.GetCategory(order.OrdreKategori)?.DisplayName ?? string.Empty;
            var category1 = _categoryManager.GetCategory(order.OrdreKategori_0)?.DisplayName ?? string.Empty;
            var category2 = _categoryManager.GetCategory(order.OrdreKategori_999)?.DisplayName ?? string.Empty;
            var priority = _categoryManager.GetCategory(order.Prioritet)?.DisplayName ?? string.Empty;

            return new MissingOrderReportValues
            {
                DefaultCategory = defaultOrder,
                Extra1Category = category1,
                Extra2Category = category2,
                PriorityCategory = priority
            };
        }
    }
}
