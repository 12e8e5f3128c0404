/*
 * Gathers everything needed to create material lines on an order: the target order, installation
 * and purchase order, a quantity multiplier, store, supplier, date, reference and grouping texts,
 * and the list of items. Apart from QuoteId, every value is get-only and set once through a
 * constructor. The shorter constructor fills in defaults by chaining to the full one.
 */
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Models.MaterialSearch
{
    public class MaterialsCreationModel
    {
        public int OrderId { get; }
        public int InstallationId { get; }
        public int PurchaseOrderId { get; }

        /// <summary>
        /// The only settable value, so a quote can be attached after construction.
        /// </summary>
        public int? QuoteId { get; set; }

        public double QuantityMultiplier { get; }

        public int StoreId { get; }
        public int SupplierId { get; }
        public DateTime Date { get; }
        public string Reference { get; }
        public string Kb1 { get; }
        public string Kb2 { get; }
        public string Phase { get; }
        public bool ItemAlreadyOnOrder { get; }
        /// <summary>
        /// Only the shorter constructor sets this; the full constructor leaves it false.
        /// </summary>
        public bool CreateSupplierOrder { get; }

        public List<MaterialAdditionalInfoItem> MaterialInfoItems { get; }

        public MaterialsCreationModel(int orderId,
            int installationId,
            int purchaseOrderId,
            int? quoteId,
            double quantityMultiplier,
            int storeId,
            int supplierId,
            DateTime date,
            string reference,
            string kb1,
            string kb2,
            string phase,
            bool itemAlreadyOnOrder,
            List<MaterialAdditionalInfoItem> infoItems)
        {
            OrderId = orderId;
            InstallationId = installationId;
            PurchaseOrderId = purchaseOrderId;
            QuoteId = quoteId;
            QuantityMultiplier = quantityMultiplier;
            StoreId = storeId;
            SupplierId = supplierId;
            Date = date;
            Reference = reference;
            Kb1 = kb1;
            Kb2 = kb2;
            Phase = phase;
            ItemAlreadyOnOrder = itemAlreadyOnOrder;
            // Stores the caller's list itself, not a copy, so later changes to that list show
            // here.
            MaterialInfoItems = infoItems;
        }

        /// <summary>
        /// Purchase order lines: no quote, store or grouping values, quantities as given, dated
        /// now; the reference id stands in the installation id's place.
        /// </summary>
        public MaterialsCreationModel(int orderId,
            int refernceId,
            int purchaseOrderId,
            int supplierId,
            bool createSupplierOrder,
            List<MaterialAdditionalInfoItem> materialAdditionalInfoItems)
            : this(orderId, refernceId, purchaseOrderId, null, 1, 0, supplierId, DateTime.Now, null, null, null, null, false, materialAdditionalInfoItems)
        {
            // Set after chaining, because the full constructor takes no argument for it.
            CreateSupplierOrder = createSupplierOrder;
        }
    }
}
