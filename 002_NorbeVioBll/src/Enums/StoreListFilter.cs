/*
 * Defines the eight own-store list filter choices, numbered 0 to 7, so ShowAll is the enum's
 * default zero value.
 */
namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Filter of the own-store item list.
    /// </summary>
    public enum StoreListFilter
    {
        ShowAll = 0,
        ShowOnlyStockControlled = 1,
        ShowOnlyPurchaseable = 2,
        ShowOnlyWithMaxAndMin = 3,
        ShowOnlyWithQuantityLesserThanMin = 4,
        ShowOnlyWithQuantityLesserThanMax = 5,
        ShowOnlyWithQuantityGreaterOrEqualMax = 6,
        ShowOnlyEmpty = 7
    }
}
