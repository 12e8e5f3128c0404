/*
 * Holds the pricing enums: a bit-flag set of user rights and two plain two-valued enums for
 * pricing mode and pricing source.
 */
using System;

namespace NorbeVio.Shared.Pricing
{
    /// <summary>
    /// Rights combine by bitwise OR, so SeeCustomerPrices | SetAgreedPricesForMaterial is 5, and
    /// None (0) means no bits are set.
    /// </summary>
    [Flags]
    public enum UserRightsType
    {
        None = 0,
        SeeCustomerPrices = 1,
        SeeCustomerAndCostPrices = 2,

        SetAgreedPricesForMaterial = 4,

        SetAgreedPricesForHoursAndCost = 8,

        CostForMiscArticlesRequired = 16,
    }

    public enum PricingModeType
    {
        Order,
        Quote
    }

    public enum PricingSourceType
    {
        HoursAndCost,
        Material
    }
}
