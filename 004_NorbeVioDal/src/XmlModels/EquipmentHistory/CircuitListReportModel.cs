
/*
 * Carries only an order id plus the inherited error state; HasData is always true.
 */
namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
	public class CircuitListReportModel : BaseHistoryModel
	{
		public override bool HasData => true;

		public int OrderId { get; set; }
	}
}
