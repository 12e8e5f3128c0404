/*
 * Three pricing types, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum QuoteOrderPricingType
    {
        FixedPrice,
        FixedPriceFromGroupings,
        RunningCosts
    }
}
