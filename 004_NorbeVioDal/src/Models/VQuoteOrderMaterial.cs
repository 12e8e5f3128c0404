/*
 * Material line of a quote, read from QuoteReportMaterialView by sqlite-net with each property
 * matched to the column of the same name. It has the columns of VReportMaterial but is keyed by
 * QuoteId instead of OrderNumber, adds Sum and lacks Changed.
 */
using System;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("QuoteReportMaterialView")]
    public class VQuoteOrderMaterial
    {
        /// <summary>
        /// No PrimaryKey is declared, so sqlite-net can read rows but cannot fetch or update one by
        /// key.
        /// </summary>
        public int QuoteId { get; set; }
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
        public double Amount { get; set; }
        public int AgreedPrice { get; set; }
        public double CustomerPrice { get; set; }
        public double CostPrice { get; set; }
        public double Sum { get; set; }
        /// <summary>
        /// PriceIncludesVAT is an int while Purchased is a bool; SQLite stores both as integers.
        /// </summary>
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
    }
}
