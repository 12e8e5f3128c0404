/*
 * Supplies the data sections of an order report, each looked up by the order id held in the report
 * model. Most getters pass that id straight to the report summary repository and return its
 * result. GetMissingValues loads the order itself instead and turns its four category codes into
 * display names through the category manager. The class holds no state beyond the injected
 * dependencies and the model, so its methods can be called in any order.
 */
namespace NorbeVio.Bll.Reporting
{
    using System.Collections.Generic;
    using Core.Extensions;
    using Core.Logging;
    using Converters;
    using Dal.Interfaces;
    using Dal.Interfaces.Base;
    using Dal.Models;
    using Dal.XmlModels.EquipmentHistory;
    using Interfaces;
    using Newtonsoft.Json;
    using Xamarin.Forms;

    public class CircuitListReportDataProvider : IOrderReportDataProvider
    {
        /// <summary>
        /// Only the model's OrderId is read, and every method uses it as the lookup key.
        /// </summary>
        private readonly CircuitListReportModel _model;
        private readonly IReportOrderSummaryRepository _orderSummaryRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly ICategoryManager _categoryManager;


        public CircuitListReportDataProvider(CircuitListReportModel model,
            IReportOrderSummaryRepository orderSummaryRepository,
            IOrderRepository orderRepository,
            ICategoryManager categoryManager)
        {
            _model = model;
            _orderSummaryRepository = orderSummaryRepository;
            _orderRepository = orderRepository;
            _categoryManager = categoryManager;
        }


        /// <inheritdoc />
        public int GetOrderType()
        {
            // FirstOrDefault returns null when no summary row has a HandymanNo equal to the order
            // id, and reading OrderType then throws, so a matching summary must exist.
            return _orderSummaryRepository
                .FirstOrDefault(o => o.HandymanNo == _model.OrderId)
                .OrderType;
        }

        /// <inheritdoc />
        public VReportOrderSummary GetHeaderValues()
        {
            return _orderSummaryRepository.GetHeaderValues(_model.OrderId);
        }

        /// <inheritdoc />
        public MissingOrderReportValues GetMissingValues()
        {
            // The order is used without a null check, so FindById has to find the id.
            var order = _orderRepository.FindById(_model.OrderId);
            // Each of the four lookups falls back to an empty string when GetCategory returns
            // null, so an unknown or unset code shows as a blank instead of failing.
            var defaultCategory = _categoryManager.GetCategory(order.OrdreKategori)?.DisplayName ?? string.Empty;
            var extra1Category = _categoryManager.GetCategory(order.OrdreKategori_0)?.DisplayName ?? string.Empty;
            var extra2Category = _categoryManager.GetCategory(order.OrdreKategori_999)?.DisplayName ?? string.Empty;
            var priorityCategory = _categoryManager.GetCategory(order.Prioritet)?.DisplayName ?? string.Empty;
  
            return new MissingOrderReportValues
            {
                DefaultCategory = defaultCategory,
                Extra1Category = extra1Category,
                Extra2Category = extra2Category,
                PriorityCategory = priorityCategory
            };
        }

        /// <summary>
        /// The repository's list is returned as it is; this getter and the ones below neither
        /// filter nor reshape it.
        /// </summary>
        public List<VReportOrderContact> GetOrderContactsValues()
        {
            return _orderSummaryRepository.GetOrderContactsValues(_model.OrderId);
        }

        public List<VReportHoursAndCosts> GetHoursAndCostsValues()
        {
            return _orderSummaryRepository.GetHoursAndCostsValues(_model.OrderId);
        }

        public List<VReportDescription> GetDescriptionValues()
        {
            return _orderSummaryRepository.GetDescriptionValues(_model.OrderId);
        }

        public List<VReportMaterial> GetMaterialsValues()
        {
            return _orderSummaryRepository.GetMaterialsValues(_model.OrderId);
        }

        public List<VReportInstallation> GetOrderInstallationsValues()
        {
            return _orderSummaryRepository.GetOrderInstallationsValues(_model.OrderId);
        }
    }
}
