/*
 * Fills a purchase-order request with localized captions and a few display values used to render
 * the order document.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using System;

namespace NorbeVio.Bll.Services.SupplierRemote
{
    public class SupplierClientRequestHelper
    {
        private readonly ITerminologyManager _terminologyManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IEmployeeManager _employeeManager;

        public SupplierClientRequestHelper(
            ISettingsManager settingsManager,
            IEmployeeManager employeeManager,
            ITerminologyManager terminologyManager)
        {
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
            _terminologyManager = terminologyManager;
        }

        /// <summary>
        /// Replaces any existing Labels on the request. Captions come from SharedStrings resources
        /// and the terminology manager, so they follow the current culture. request.Order must be
        /// set, because its Saksbehandler, UnikID and LevDato are read.
        /// </summary>
        public void PrepareHandymanXmlLabels(PurchaseOrderRequest request)
        {
            // The company name is appended directly to the localized prefix with no separator
            // added here. Dates use the current culture: "d" gives the delivery date as a short
            // date, and CurrentDate uses "g", short date plus short time, taken at the moment the
            // labels are built.
            var labels = new PurchaseOrderRequest.LabelsInfo()
            {
                PurchaseOrderFrom = SharedStrings.PurchaseOrder_PurchaseOrderFrom + _settingsManager.GetSettings().FirmaNavn,
                Department = _terminologyManager.GetDepartmentLabel(),
                CustomerNumber = SharedStrings.CustomerDetails_CustomerNo,
                OrderedBy = SharedStrings.PurchaseOrder_OrderedBy,
                PersonInCharge = _terminologyManager.GetOfficialInChargeLabel(),
                PersonInChargeValue = _employeeManager.GetEmployeeName(request.Order.Saksbehandler),
                OrderNumber = SharedStrings.Order_Number,
                OrderNumberValue = request.Order.UnikID,
                DeliveryInformation	= SharedStrings.PurchaseOrderInfo_DeliveryInformation,
                Name = SharedStrings.PurchaseOrder_Name,
                Address = SharedStrings.EquipmentWizard_Address,
                LabelMarking = SharedStrings.PurchaseOrderInfo_LabelMarking,
                Project = SharedStrings.PurchaseOrderInfo_Project,
                DeliveryDate = SharedStrings.PurchaseOrder_DeliveryDate,
                DeliveryDateValue = request.Order.LevDato.ToString("d"),
                ArticleNumber = SharedStrings.PurchaseOrder_ArticleNumber,
                Description = SharedStrings.Description,
                Quantity = SharedStrings.Common_Quantity,
                Unit = SharedStrings.MaterialSearch_Unit,
                CurrentDate = DateTime.Now.ToString("g")
            };

            request.Labels = labels;
        }
    }
}
