/*
 * Reuses the order general layout unchanged for quotes, adding no behaviour.
 */
using NorbeVio.Content.OrderDetails.Base;
using NorbeVio.Content.OrderDetails.Order;

namespace NorbeVio.Content.OrderDetails.Quote
{
    public class QuoteGeneralView: OrderGeneralView
    {
        public QuoteGeneralView()
        {
        }

    }
}
