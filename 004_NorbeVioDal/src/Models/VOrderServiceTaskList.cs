/*
 * Reads service task rows from OrderServiceTaskListView keyed by ID_OrderTask, combining task
 * status and result, measuring and input rules, instructions, picture references and list items
 * for one FR_Ordre and FR_Installation.
 */
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("OrderServiceTaskListView")]
    [SkipInit]
    public class VOrderServiceTaskList
    {
        [PrimaryKey]
        public int ID_OrderTask { get; set; }

        public int FR_Ordre { get; set; }

        public int FR_TaskType { get; set; }

        public int TaskStatus { get; set; }

        /// <summary>
        /// MeasuringValue is the only nullable number here, so an absent measurement can be told
        /// apart from zero.
        /// </summary>
        public double? MeasuringValue { get; set; }

        public string TaskListName { get; set; }

        public string TaskListDescription { get; set; }

        public int Position { get; set; }

        public string TaskName { get; set; }

        public bool MeasuringValueRequired { get; set; }

        public string MeasuringUnit { get; set; }

        public int FR_DiscrepancyType { get; set; }

        public int FR_Installation { get; set; }

        public bool HasInstructions { get; set; }

        public string Comment { get; set; }

        public bool HasPicture { get; set; }

        public string InstallationName { get; set; }

        public string PictureFile { get; set; }

        public string Result { get; set; }

        public ChecklistItemType DataType { get; set; }

        public bool InputRequired { get; set; }

        public bool InfoRequired { get; set; }

        public int ActivateSubitemValue { get; set; }

        public bool ListSelectionRequired { get; set; }

        public bool IsInteger { get; set; }

        public bool IncludeTime { get; set; }

        /// <summary>
        /// MinValue and MaxValue are integers, while MeasuringValue is a double.
        /// </summary>
        public int MinValue { get; set; }

        public int MaxValue { get; set; }

        public string TaskInstruction { get; set; }

        public string TaskInstructionURL { get; set; }

        public string TaskInstructionPictureFile { get; set; }

        public bool Subitem { get; set; }

        /// <summary>
        /// ListItems is a raw blob of list entries; nothing in this class decodes it.
        /// </summary>
        public byte[] ListItems { get; set; }

        public int DependencyID { get; set; }

        public int TaskListPosition { get; set; }
    }
}
