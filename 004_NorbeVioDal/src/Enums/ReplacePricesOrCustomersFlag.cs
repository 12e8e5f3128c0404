/*
 * Two flag bits. Setting both gives 3, and 0 has no name.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum ReplacePricesOrCustomersFlag
    {
        ReplacePrices = 1,
        ReplaceCustomers = 2,
    }
}
