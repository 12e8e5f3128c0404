/*
 * Describes a SQLite-mapped task row attached to an order, with its instruction text, pictures,
 * measured value and checklist settings. The constructor replaces every null string with an empty
 * string and every null byte-array property with an empty array, so new instances never expose
 * those as null. ModifiedDate is an unmapped view of the TaskDate string, converted by DateHelper
 * in both directions. Some properties use Column attributes so the C# name differs from the SQLite
 * column name. Any query or raw SQL must use the column name, not the property name.
 */
using System;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class OrderTask : ISetDefaultValuesWhenNull
    {
        public OrderTask()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Covers all the string and byte[] properties, so Picture, TaskInstructionPicture and
        /// ListItems become zero-length arrays rather than null. Non-null values are kept as they
        /// are. The method is public, so it can be called again to restore the defaults after
        /// setters have stored nulls.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Comment == null)
            {
                Comment = string.Empty;
            }

            if (TaskDate == null)
            {
                TaskDate = string.Empty;
            }

            if (TaskListName == null)
            {
                TaskListName = string.Empty;
            }

            if (TaskListDescription == null)
            {
                TaskListDescription = string.Empty;
            }

            if (TaskListInstruction == null)
            {
                TaskListInstruction = string.Empty;
            }

            if (TaskListInstructionURL == null)
            {
                TaskListInstructionURL = string.Empty;
            }

            if (TaskName == null)
            {
                TaskName = string.Empty;
            }

            if (TaskInstruction == null)
            {
                TaskInstruction = string.Empty;
            }

            if (TaskInstructionURL == null)
            {
                TaskInstructionURL = string.Empty;
            }

            if (MeasuringUnit == null)
            {
                MeasuringUnit = string.Empty;
            }

            if (PictureFile == null)
            {
                PictureFile = string.Empty;
            }

            if (TaskInstructionPictureFile == null)
            {
                TaskInstructionPictureFile = string.Empty;
            }

            if (Result == null)
            {
                Result = string.Empty;
            }

            // A zero-length array is distinct from null, so code that checks Picture == null to
            // detect a missing picture will not see the default as missing; test Length instead.
            if (Picture == null)
            {
                Picture = new byte[0];
            }

            if (TaskInstructionPicture == null)
            {
                TaskInstructionPicture = new byte[0];
            }

            if (ListItems == null)
            {
                ListItems = new byte[0];
            }
        }

        /// <summary>
        /// Not persisted itself; setting it overwrites TaskDate with DateHelper's string format,
        /// and reading it parses TaskDate again each time.
        /// </summary>
        [Ignore]
        public DateTime? ModifiedDate
        {
            get => DateHelper.GetNullableDateTime(TaskDate);
            set => TaskDate = DateHelper.GetDbDateTimeString(value, false);
        }
        
        [PrimaryKey]
        public int ID_OrderTask { get; set; }

        /// <summary>
        /// The property is FrOrdre, but the SQLite column is FR_Ordre. Renaming the property is
        /// safe, but changing the attribute changes the table mapping.
        /// </summary>
        [Column("FR_Ordre")]
        public int FrOrdre { get; set; }

        public int FR_TaskType { get; set; }

        /// <summary>
        /// Only the casing differs from the column name TaskStatus.
        /// </summary>
        [Column("TaskStatus")]
        public int Taskstatus { get; set; }

        [MaxLength(8192)]
        public string Comment { get; set; }

        [MaxLength(255)]
        public string TaskDate { get; set; }

        /// <summary>
        /// Stored as a blob column with no length limit, unlike the picture file name column, which
        /// is capped at 256 characters.
        /// </summary>
        public byte[] Picture { get; set; }

        public double MeasuringValue { get; set; }

        [MaxLength(255)]
        public string TaskListName { get; set; }

        [MaxLength(255)]
        public string TaskListDescription { get; set; }

        [MaxLength(8192)]
        public string TaskListInstruction { get; set; }

        [MaxLength(255)]
        public string TaskListInstructionURL { get; set; }

        public int Position { get; set; }

        [MaxLength(255)]
        public string TaskName { get; set; }

        [MaxLength(8192)]
        public string TaskInstruction { get; set; }

        [MaxLength(255)]
        public string TaskInstructionURL { get; set; }

        public byte[] TaskInstructionPicture { get; set; }

        public int MeasuringValueRequired { get; set; }

        [MaxLength(50)]
        public string MeasuringUnit { get; set; }

        public int FR_DiscrepancyType { get; set; }

        public int RecordChanged { get; set; }

        /// <summary>
        /// The property is FrInstallation, but the SQLite column is FR_Installation.
        /// </summary>
        [Column("FR_Installation")]
        public int FrInstallation { get; set; }

        [MaxLength(256)]
        public string PictureFile { get; set; }

        [MaxLength(256)]
        public string TaskInstructionPictureFile { get; set; }

        [MaxLength(255)]
        public string Result { get; set; }

        /// <summary>
        /// An enum-typed column, persisted by sqlite-net as its underlying integer value by
        /// default.
        /// </summary>
        public ChecklistItemType DataType { get; set; }

        public bool InputRequired { get; set; }

        public bool InfoRequired { get; set; }

        public bool Print { get; set; }

        public bool DontPrintNotRelevant { get; set; }

        public int ActivateSubitemValue { get; set; }

        public bool ListSelectionRequired { get; set; }

        public bool IsInteger { get; set; }

        public bool IncludeTime { get; set; }

        /// <summary>
        /// MinValue and MaxValue are ints, while MeasuringValue is a double, so any comparison
        /// between them mixes the two types.
        /// </summary>
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        /// <summary>
        /// Raw bytes with no structure given in this class; the default is an empty array, not
        /// null.
        /// </summary>
        public byte[] ListItems { get; set; }

        public bool Subitem { get; set; }

        public int DependencyID { get; set; }

        public int TaskListPosition { get; set; }
    }
}
