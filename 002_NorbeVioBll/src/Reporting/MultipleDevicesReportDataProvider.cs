/*
 * Report data provider that supplies only the category names of an order. The order is read from
 * the order repository and its categories are resolved through the category manager. Unlike the
 * local order provider, it does not take the order id in its constructor; the id is set through
 * the OrderId property, so one instance can be pointed at different orders between calls.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Reporting
{
    public class MultipleDevicesReportDataProvider : IOrderReportDataProvider
    {
        private readonly IOrderRepository _orderRepository;
        private readonly ICategoryManager _categoryManager;

        /// <summary>
        /// Starts at 0. Set it before calling GetMissingValues, which reads whichever order id is
        /// current at the time of the call.
        /// </summary>
        public int OrderId { get; set; }

        public MultipleDevicesReportDataProvider(IOrderRepository orderRepository, ICategoryManager categoryManager)
        {
            _categoryManager = categoryManager;
            _orderRepository = orderRepository;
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
        /// Uses the same mapping as the local order provider. OrdreKategori, OrdreKategori_0,
        /// OrdreKategori_999 and Prioritet become display names, and null results become empty
        /// strings.
        /// </summary>
        public MissingOrderReportValues GetMissingValues()
        {
            var order = _orderRepository.FindById(OrderId);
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
