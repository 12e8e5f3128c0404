/*
 * Holds the inputs for description details, built only through static factories that set either
 * the order id or the quote order id and leave the other at 0.
 */
namespace NorbeVio.Content.DescriptionDetails
{
    public class DescriptionDetailsParams
    {
        /// <summary>
        /// This is the only property with a public setter, so it can change after construction.
        /// </summary>
        public int DescriptionId { get; set; }

        public int OrderId { get; }

        public int QuoteOrderId { get; }

        public bool IsCopyMode { get; }

        /// <summary>
        /// Private, so callers must choose the order or quote factory.
        /// </summary>
        private DescriptionDetailsParams(int descriptionId, int orderId, int quoteOrderId, bool copy)
        {
            DescriptionId = descriptionId;
            OrderId = orderId;
            QuoteOrderId = quoteOrderId;
            IsCopyMode = copy;
        }

        public static DescriptionDetailsParams CreateByOrder(int orderId)
        {
            // Passes a description id of 0 with copy mode off.
            return CreateByOrder(orderId, 0);
        }

        public static DescriptionDetailsParams CreateByOrder(int orderId, int descriptionId, bool copy = false)
        {
            return new DescriptionDetailsParams(descriptionId, orderId, 0, copy);
        }

        public static DescriptionDetailsParams CreateByQuote(int quoteOrderId)
        {
            return CreateByQuote(quoteOrderId, 0);
        }

        public static DescriptionDetailsParams CreateByQuote(int quoteOrderId, int descriptionId, bool copy = false)
        {
            // The order id stays 0 here.
            return new DescriptionDetailsParams(descriptionId, 0, quoteOrderId, copy);
        }
    }
}
