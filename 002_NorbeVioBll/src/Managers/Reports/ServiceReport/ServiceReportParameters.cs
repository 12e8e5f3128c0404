/*
 * Carries the id of the order whose service report is generated.
 */
namespace NorbeVio.Bll.Managers.Reports.ServiceReport
{
	public class ServiceReportParameters
	{
		public int OrderId { get; }
		public ServiceReportParameters(int orderId)
		{
			OrderId = orderId;
		}
	}
}
