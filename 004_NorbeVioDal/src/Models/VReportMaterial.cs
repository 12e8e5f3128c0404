/*
 * Material line of an order report, read from ReportMaterialView by sqlite-net with each property
 * matched to the column of its own name. It mirrors VQuoteOrderMaterial but is keyed by
 * OrderNumber instead of QuoteId, has no Sum and adds a Changed flag.
 */
using System;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReportMaterialView")]
    public class VReportMaterial
    {
        public int OrderNumber { get; set; }

        /// <summary>
        /// Date is mapped directly as a DateTime, unlike VPurchaseOrderList, which keeps its date
        /// as text and converts it through DateHelper.
        /// </summary>
        public DateTime Date { get; set; }
        public string ItemNo { get; set; }
        public string ItemNo2 { get; set; }
        public string Description { get; set; }
        public string Unit { get; set; }
        public string SupplierID { get; set; }
        public string SupplierName { get; set; }
        public string StoreID { get; set; }
        public string StoreName { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        /// <summary>
        /// Amount, the two prices and VATRate are doubles, but AgreedPrice and PriceIncludesVAT are
        /// ints.
        /// </summary>
        public double Amount { get; set; }
        public int AgreedPrice { get; set; }
        public double CustomerPrice { get; set; }
        public double CostPrice { get; set; }
        public int PriceIncludesVAT { get; set; }
        public double VATRate { get; set; }
        public bool Purchased { get; set; }
        public string Reference { get; set; }
        public string SerialNumber { get; set; }
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public int InvoiceCostType { get; set; }
        public double PlannedQuantity { get; set; }
        public string Installed { get; set; }
        public int InstallationID { get; set; }
        public string InstallationName { get; set; }
        public string InstallationBackofficeID { get; set; }
        public string Syncstatus { get; set; }
        public bool Changed { get; set; }
    }
}
