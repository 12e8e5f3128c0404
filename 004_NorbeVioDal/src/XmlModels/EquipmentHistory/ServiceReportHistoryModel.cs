/*
 * Maps the EquipmentHistory XML of a single service report for XmlSerializer. The root carries the
 * report order id, return type and order info, and an OrderTasks wrapper lists one OrderTask per
 * task with its result, measurement, equipment details and print flags. It shares its root element
 * name with ServiceTasksDataHistoryModel, so the class the caller deserializes into decides how
 * the same root is read.
 */
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class ServiceReportHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "Report_OrderID")]
        public int ReportOrderId { get; set; }

        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        [XmlElement(ElementName = "OrderInfo")]
        public OrderInfo OrderInfo { get; set; }

        /// <summary>
        /// Reports data even when OrderTasks is null or empty, unlike ServiceTasksDataHistoryModel,
        /// which needs at least one task.
        /// </summary>
        public override bool HasData => true;

        /// <summary>
        /// Reads as OrderTasks containing OrderTask elements, and tasks placed straight under the
        /// root are not picked up.
        /// </summary>
        [XmlArray("OrderTasks")]
        [XmlArrayItem("OrderTask")]
        public List<OrderTask> OrderTasks { get; set; }

        /// <summary>
        /// XmlRoot applies only when a task is serialized on its own, because inside the list the
        /// element name comes from XmlArrayItem.
        /// </summary>
        [XmlRoot(ElementName = "OrderTask")]
        public class OrderTask
        {
            [XmlElement(ElementName = "ID_OrderTask")]
            public int IdOrderTask { get; set; }

            [XmlElement(ElementName = "FR_Ordre")]
            public int FrOrdre { get; set; }

            [XmlElement(ElementName = "FR_TaskType")]
            public int FrTaskType { get; set; }

            [XmlElement(ElementName = "FR_Installation")]
            public int FrInstallation { get; set; }

            [XmlElement(ElementName = "TaskName")]
            public string TaskName { get; set; }

            [XmlElement(ElementName = "Result")]
            public string Result { get; set; }

            [XmlElement(ElementName = "TaskStatus")]
            public int TaskStatus { get; set; }

            /// <summary>
            /// Parsed as xs:double, so the text must use a dot as decimal separator whatever the
            /// current culture is.
            /// </summary>
            [XmlElement(ElementName = "MeasuringValue")]
            public double MeasuringValue { get; set; }

            [XmlElement(ElementName = "ServiceFormName")]
            public string ServiceFormName { get; set; }

            [XmlElement(ElementName = "EquipmentBackofficeID")]
            public string EquipmentBackofficeID { get; set; }

            [XmlElement(ElementName = "EquipmentName")]
            public string EquipmentName { get; set; }

            [XmlElement(ElementName = "FR_DiscrepancyType")]
            public int FrDiscrepancyType { get; set; }

            /// <summary>
            /// The XML element is PopupPosition while the property is Position, so a search by
            /// element name has to go through this mapping.
            /// </summary>
            [XmlElement(ElementName = "PopupPosition")]
            public int Position { get; set; }

            [XmlElement(ElementName = "PictureFile")]
            public string PictureFile { get; set; }

            [XmlElement(ElementName = "EquipmentManufacturer")]
            public string EquipmentManufacturer { get; set; }

            [XmlElement(ElementName = "EquipmentModel")]
            public string EquipmentModel { get; set; }

            [XmlElement(ElementName = "EquipmentSerialNumber")]
            public string EquipmentSerialNumber { get; set; }

            /// <summary>
            /// Non-nullable, so a missing TaskDate element leaves DateTime.MinValue rather than
            /// null.
            /// </summary>
            [XmlElement(ElementName = "TaskDate")]
            public DateTime TaskDate { get; set; }

            [XmlElement(ElementName = "MeasuringUnit")]
            public string MeasuringUnit { get; set; }

            [XmlElement(ElementName = "Comment")]
            public string Comment { get; set; }

            [XmlElement(ElementName = "DataType")]
            public int DataType { get; set; }

            /// <summary>
            /// Boolean elements accept only xs:boolean text: true, false, 1 or 0.
            /// </summary>
            [XmlElement(ElementName = "DontPrintNotRelevant")]
            public bool DontPrintNotRelevant { get; set; }
            
            [XmlElement(ElementName = "IsInteger")]
            public bool IsInteger { get; set; }

            [XmlElement(ElementName = "IncludeTime")]
            public bool IncludeTime { get; set; }

            [XmlElement(ElementName = "IsSubitem")]
            public bool IsSubitem { get; set; }

            [XmlElement(ElementName = "ActivateSubitemValue")]
            public int ActivateSubitemValue { get; set; }

            [XmlElement(ElementName = "TOIPosition")]
            public int TOIPosition { get; set; }
        }
    }
}
