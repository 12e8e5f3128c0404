/*
 * Maps an EquipmentHistory XML report for one checklist. It holds root ids, an OrderInfo element,
 * a ChecklistHeader with signature data, and the checklist lines. The lines sit in a wrapper
 * element named Checklist whose ChecklistItem children XmlSerializer collects into History.
 * HasData is fixed to true, so callers still need to check Error and to null-check Header and
 * History.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Parser;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class ChecklistReportHistoryModel : BaseHistoryModel
    {
        /// <summary>
        /// The root ids are int, so each one that is present must be numeric or deserialization
        /// throws; a missing id stays 0.
        /// </summary>
        [XmlElement(ElementName = "Report_ChecklistID")]
        public int ReportChecklistId { get; set; }

        [XmlElement(ElementName = "Report_OrderID")]
        public int ReportOrderId { get; set; }

        [XmlElement(ElementName = "Report_ChecklistTypeID")]
        public int ReportChecklistTypeId { get; set; }

        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        [XmlElement(ElementName = "OrderInfo")]
        public OrderInfo OrderInfo { get; set; }

        [XmlElement(ElementName = "ChecklistHeader")]
        public ChecklistHeader Header { get; set; }

        [XmlRoot(ElementName = "ChecklistHeader")]
        public class ChecklistHeader
        {
            [XmlElement(ElementName = "HandymanNo")]
            public string HandymanNo { get; set; }

            [XmlElement(ElementName = "HSChecklistID")]
            public int HSChecklistID { get; set; }

            [XmlElement(ElementName = "DisplayChecklistName")]
            public string DisplayChecklistName { get; set; }

            [XmlElement(ElementName = "Comment")]
            public string Comment { get; set; }

            [XmlElement(ElementName = "Footer")]
            public string Footer { get; set; }

            [XmlElement(ElementName = "CustomerSignatureName")]
            public string CustomerSignatureName { get; set; }

            [XmlElement(ElementName = "NoCustomerSignatureReason")]
            public int NoCustomerSignatureReason { get; set; }

            /// <summary>
            /// CustomerSignatureDate and UserSignatureDate are DateTime, so they must be valid
            /// xs:dateTime text when present.
            /// </summary>
            [XmlElement(ElementName = "CustomerSignatureDate")]
            public DateTime CustomerSignatureDate { get; set; }

            /// <summary>
            /// byte[] elements are read as base64 text (xs:base64Binary); an absent element leaves
            /// the array null.
            /// </summary>
            [XmlElement("Customer_Signature")]
            public byte[] CustomerSignature { get; set; }

            [XmlElement("User_Signature")]
            public byte[] UserSignature { get; set; }
            
            [XmlElement(ElementName = "UserSignatureDate")]
            public DateTime UserSignatureDate { get; set; }
        }

        /// <summary>
        /// XmlArray names the wrapper element Checklist and XmlArrayItem names its children. For
        /// example, a Checklist element with three ChecklistItem children yields a History with
        /// three entries.
        /// </summary>
        [XmlArray("Checklist")]
        [XmlArrayItem("ChecklistItem")]
        public List<ChecklistHistoryItem> History { get; set; }

        [XmlRoot(ElementName = "ChecklistItem")]
        public class ChecklistHistoryItem
        {
            [XmlElement(ElementName = "HSChecklistID")]
            public int HSChecklistID { get; set; }

            /// <summary>
            /// HandymanNo is int here but string in ChecklistHeader, so the item element must be
            /// numeric.
            /// </summary>
            [XmlElement(ElementName = "HandymanNo")]
            public int HandymanNo { get; set; }

            [XmlElement(ElementName = "Pos")]
            public int Pos { get; set; }

            [XmlElement(ElementName = "State")]
            public string State { get; set; }

            [XmlElement(ElementName = "Info")]
            public string Info { get; set; }

            [XmlElement(ElementName = "Text")]
            public string Text { get; set; }

            [XmlElement(ElementName = "Datatype")]
            public int Datatype { get; set; }

            [XmlElement(ElementName = "Unit")]
            public string Unit { get; set; }

            [XmlElement(ElementName = "Level")]
            public int Level { get; set; }

            [XmlElement(ElementName = "IntNumber")]
            public int IntNumber { get; set; }

            [XmlElement(ElementName = "ShowTime")]
            public int ShowTime { get; set; }

            [XmlElement(ElementName = "ActivateSubitemsValue")]
            public int ActivateSubitemsValue { get; set; }
        }

        /// <summary>
        /// This is true regardless of content, so even a document carrying only ErrorMessage
        /// reports data; check Error first.
        /// </summary>
        [XmlIgnore]
        public override bool HasData => true;
    }
}
