/*
 * Read model for ReportEquipmentView, one row per order task on an equipment report. It carries
 * measurement, service form, equipment identity, discrepancy, picture and result columns. Foreign
 * key columns are renamed to short property names through ColumnAttribute, and two of them keep
 * the column name as their DataMember name. TaskDate is text excluded from XML serialization, and
 * TaskDateTime parses it on each read.
 */
using SQLite;
using NorbeVio.Dal.Core;
using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("ReportEquipmentView")]
    [SkipInit]
    public class VReportEquipment {
        [ColumnAttribute("ID_OrderTask")]
        public int TaskId { get; set; }
        /// <summary>
        /// FrOrdre, FrTaskType, Position and TaskDate carry XmlIgnore, so XmlSerializer output
        /// leaves out the order link, task type, position and raw date.
        /// </summary>
        [XmlIgnore]
        [ColumnAttribute("FR_Ordre")]
        public int FrOrdre { get; set; }
        [XmlIgnore]
        [ColumnAttribute("FR_TaskType")]
        public int FrTaskType { get; set; }
        /// <summary>
        /// SQLite binds the property through ColumnAttribute, while DataMember gives
        /// FR_Installation as its data-contract member name. FrDiscrepancyType below does the same.
        /// </summary>
        [ColumnAttribute("FR_Installation")]
        [DataMember(Name = "FR_Installation")]
        public int FrInstallation { get; set; }
        public string TaskName { get; set; }
        public int TaskStatus { get; set; }
        public double MeasuringValue { get; set; }
        public string MeasuringUnit { get; set; }
        public string ServiceFormName { get; set; }
        public string EquipmentBackofficeID { get; set; }
        public string EquipmentName { get; set; }
        public string EquipmentManufacturer { get; set; }
        public string EquipmentModel { get; set; }
        public string EquipmentSerialNumber { get; set; }
        public string Comment { get; set; }

        [ColumnAttribute("FR_DiscrepancyType")]
        [DataMember(Name = "FR_DiscrepancyType")]
        public int FrDiscrepancyType { get; set; }
        [XmlIgnore]
        public int Position { get; set; }
        public string PictureFile { get; set; }
        [XmlIgnore]
        public string TaskDate { get; set; }
        public bool Changed { get; set; }
        public string Result { get; set; }
        public int DataType { get; set; }
        public bool DontPrintNotRelevant { get; set; }
        public bool IsInteger { get; set; }
        public bool IncludeTime { get; set; }
        /// <summary>
        /// ActivateSubitemValue and Subitem are stored as given, and no logic here links a subitem
        /// to the value that activates it.
        /// </summary>
        public int ActivateSubitemValue { get; set; }
        public bool Subitem { get; set; }
        public int TaskListPosition { get; set; }

        /// <summary>
        /// This property is getter-only, so the date can be changed only by assigning TaskDate.
        /// </summary>
        [Ignore]
        [DataMember(Name = "TaskDate")]
        public DateTime TaskDateTime {
            get {
                return DateHelper.ConvertToSqlDate(TaskDate);
            }
        }
    }
}
