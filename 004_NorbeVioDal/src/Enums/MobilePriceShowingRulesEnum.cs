/*
 * Price display levels 0 to 2. ShowAllPrices equals ShowCustomerPrice, and Purchase equals
 * ShowCustomerAndCostPrice.
 */
namespace NorbeVio.Dal.Enums
{
    public enum MobilePriceShowingRulesEnum
    {
        Hide = 0,
        ShowCustomerPrice = 1,
        ShowCustomerAndCostPrice = 2,
        ShowAllPrices = ShowCustomerPrice,
        ShowAllPricesWithCost = ShowCustomerAndCostPrice,
        Purchase = ShowCustomerAndCostPrice
    }
}
