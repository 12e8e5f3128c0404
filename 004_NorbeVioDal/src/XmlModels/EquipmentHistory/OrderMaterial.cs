/*
 * Represents one material line of an order as a plain XmlSerializer record: each property maps to
 * a child element of the same name, and no member has behaviour. Inside OrderReportHistoryModel,
 * instances are read from OrderMaterial items in the OrderMaterials wrapper. The line carries its
 * own OrderNumber and installation fields, named as in OrderInstallation, but nothing in this
 * class looks them up.
 */
using System;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "OrderMaterial")]
    public class OrderMaterial
    {
        [XmlElement(ElementName = "OrderNumber")]
        public int OrderNumber { get; set; }

        [XmlElement(ElementName = "Date")]
        public DateTime Date { get; set; }

        [XmlElement(ElementName = "ItemNo")]
        public string ItemNo { get; set; }

        [XmlElement(ElementName = "ItemNo2")]
        public string ItemNo2 { get; set; }

        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }

        [XmlElement(ElementName = "Unit")]
        public string Unit { get; set; }

        [XmlElement(ElementName = "SupplierID")]
        public string SupplierID { get; set; }

        [XmlElement(ElementName = "SupplierName")]
        public string SupplierName { get; set; }

        [XmlElement(ElementName = "StoreID")]
        public string StoreID { get; set; }

        [XmlElement(ElementName = "StoreName")]
        public string StoreName { get; set; }

        [XmlElement(ElementName = "EmployeeID")]
        public string EmployeeID { get; set; }

        [XmlElement(ElementName = "EmployeeName")]
        public string EmployeeName { get; set; }

        /// <summary>
        /// Amount, CustomerPrice, CostPrice, VATRate and PlannedQuantity are doubles in invariant
        /// XML format, so a quantity of 2.5 must be written with a dot. The class stores them
        /// separately and computes no totals from them.
        /// </summary>
        [XmlElement(ElementName = "Amount")]
        public double Amount { get; set; }

        /// <summary>
        /// AgreedPrice is an int, so an element holding 199.90 fails to deserialize rather than
        /// being rounded. PriceIncludesVAT, Purchased and InvoiceCostType are ints too, and each
        /// reads as 0 when its element is missing.
        /// </summary>
        [XmlElement(ElementName = "AgreedPrice")]
        public int AgreedPrice { get; set; }

        [XmlElement(ElementName = "CustomerPrice")]
        public double CustomerPrice { get; set; }

        [XmlElement(ElementName = "CostPrice")]
        public double CostPrice { get; set; }

        [XmlElement(ElementName = "PriceIncludesVAT")]
        public int PriceIncludesVAT { get; set; }

        [XmlElement(ElementName = "VATRate")]
        public double VATRate { get; set; }

        [XmlElement(ElementName = "Purchased")]
        public int Purchased { get; set; }

        [XmlElement(ElementName = "Reference")]
        public string Reference { get; set; }

        [XmlElement(ElementName = "SerialNumber")]
        public string SerialNumber { get; set; }

        [XmlElement(ElementName = "Grouping1")]
        public string Grouping1 { get; set; }

        [XmlElement(ElementName = "Grouping2")]
        public string Grouping2 { get; set; }

        [XmlElement(ElementName = "Grouping3")]
        public string Grouping3 { get; set; }

        [XmlElement(ElementName = "InvoiceCostType")]
        public int InvoiceCostType { get; set; }

        [XmlElement(ElementName = "PlannedQuantity")]
        public double PlannedQuantity { get; set; }

        /// <summary>
        /// Installed is a string, so its text is kept as written, with no conversion to a bool.
        /// </summary>
        [XmlElement(ElementName = "Installed")]
        public string Installed { get; set; }

        [XmlElement(ElementName = "InstallationID")]
        public int InstallationID { get; set; }

        [XmlElement(ElementName = "InstallationName")]
        public string InstallationName { get; set; }

        [XmlElement(ElementName = "InstallationBackofficeID")]
        public string InstallationBackofficeID { get; set; }
    }
}
