/*
 * Immutable input for the order summary report: the order to report on and whether to show its
 * header, which defaults to true.
 */
namespace NorbeVio.Bll.Managers.Reports.OrderSummary
{
    public class OrderSummaryReportParameters
    {
        public int OrderId { get; }
        public bool ShowHeader { get; }

        public OrderSummaryReportParameters(int orderId, bool showHeader = true) {
            this.OrderId = orderId;
            this.ShowHeader = showHeader;
        }
    }
}
