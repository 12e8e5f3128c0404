
/*
 * Holds the fixed inputs for one checklist report, with read-only values set in the constructor.
 */
namespace NorbeVio.Bll.Managers.Reports.ChecklistReport
{
	public class ChecklistReportParameters
	{
		public int ChecklistId { get; }
		public int OrderId { get; }
		public int ChecklistTypeId { get; }
		public bool IsHistoryReport { get; }
		public bool ShowHeader { get; }

		/// <summary>
		/// Only the checklist and order ids are required; by default the report is not a history
		/// report and shows the header.
		/// </summary>
		public ChecklistReportParameters(int checklistId, int orderId, int checklistTypeId = 0, bool isHistoryReport = false, bool showHeader = true)
		{ 
			ChecklistId = checklistId;
			OrderId = orderId;
			ChecklistTypeId = checklistTypeId;
			IsHistoryReport = isHistoryReport;
			ShowHeader = showHeader;
		}
	}
}
