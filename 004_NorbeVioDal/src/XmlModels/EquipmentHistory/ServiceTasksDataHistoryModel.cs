/*
 * Maps the EquipmentHistory XML of task data for one installation for XmlSerializer, with an
 * OrderTasks wrapper of OrderTask entries. Its task shape is narrower than the report model's:
 * names keep the underscore form, TaskDate may be absent, and HasData depends on the task list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "EquipmentHistory")]
    public class ServiceTasksDataHistoryModel : BaseHistoryModel
    {
        [XmlElement(ElementName = "ID_Installation")]
        public string ID_Installation { get; set; }

        [XmlElement(ElementName = "DataReturnType")]
        public string DataReturnType { get; set; }

        [XmlArray("OrderTasks")]
        [XmlArrayItem("OrderTask", IsNullable = false)]
        public List<OrderTask> OrderTasks { get; set; }

        /// <summary>
        /// For example, a missing OrderTasks element or an empty wrapper gives false, and a single
        /// OrderTask gives true.
        /// </summary>
        public override bool HasData => OrderTasks != null && OrderTasks.Any();

        [XmlRoot(ElementName = "OrderTask")]
        public class OrderTask
        {
            [XmlElement(ElementName = "ID_OrderTask")]
            public int ID_OrderTask { get; set; }

            [XmlElement(ElementName = "FR_Ordre")]
            public int FR_Ordre { get; set; }

            [XmlElement(ElementName = "FR_TaskType")]
            public int FR_TaskType { get; set; }

            [XmlElement(ElementName = "FR_Installation")]
            public int FR_Installation { get; set; }

            [XmlElement(ElementName = "TaskName")]
            public string TaskName { get; set; }

            [XmlElement(ElementName = "TaskStatus")]
            public int TaskStatus { get; set; }

            [XmlElement(ElementName = "MeasuringValue")]
            public double MeasuringValue { get; set; }

            [XmlElement(ElementName = "MeasuringUnit")]
            public string MeasuringUnit { get; set; }

            [XmlElement(ElementName = "ServiceFormName")]
            public string ServiceFormName { get; set; }

            [XmlElement(ElementName = "EquipmentBackofficeID")]
            public string EquipmentBackofficeID { get; set; }

            [XmlElement(ElementName = "EquipmentName")]
            public string EquipmentName { get; set; }

            [XmlElement(ElementName = "FR_DiscrepancyType")]
            public int FR_DiscrepancyType { get; set; }

            /// <summary>
            /// Bound to the PopupPosition element, as in the report model.
            /// </summary>
            [XmlElement(ElementName = "PopupPosition")]
            public int Position { get; set; }

            [XmlElement(ElementName = "PictureFile")]
            public string PictureFile { get; set; }

            /// <summary>
            /// Nullable, so an absent TaskDate element leaves null instead of DateTime.MinValue.
            /// </summary>
            [XmlElement(ElementName = "TaskDate")]
            public DateTime? TaskDate { get; set; }

            [XmlElement(ElementName = "Comment")]
            public string Comment { get; set; }

            [XmlElement(ElementName = "Result")]
            public string Result { get; set; }

            [XmlElement(ElementName = "DataType")]
            public int DataType { get; set; }
        }
    }
}
