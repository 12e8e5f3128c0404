/*
 * One checklist line of a report, read from ReportChecklistView, with a position, text, state,
 * data type, unit and level for each item.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [TableAttribute("ReportChecklistView")]
    public class VReportChecklistItem
    {
        /// <summary>
        /// No PrimaryKey is declared, so rows can be queried but not fetched or updated by key
        /// through sqlite-net.
        /// </summary>
        public int HSChecklistID { get; set; }
        public int HandymanNo { get; set; }
        public int Pos { get; set; }
        public string State { get; set; }
        public string Text { get; set; }
        public string Info { get; set; }
        public int Datatype { get; set; }
        public string Unit { get; set; }
        public int Level { get; set; }
        public int IntNumber { get; set; }
        public int ShowTime { get; set; }
        public int ActivateSubitemsValue { get; set; }
        public bool DontPrintNotRelevant { get; set; }
    }
}
