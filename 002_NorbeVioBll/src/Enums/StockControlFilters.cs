/*
 * Stock-control filter choices stored as plain ints from 0 (All) to 7 (ArticlesLesserThanMin), so
 * default(StockControlFilters) is All.
 */
namespace NorbeVio.Bll.Enums
{
    public enum StockControlFilters
    {
        All,
        StockControlled,
        NonStockControlled,
        ArticlesWithMaxAndMin,
        ArticlesGreaterOrEqualWithMax,
        ArticlesLesserThanMax,
        ArticlesLesserOrEqualZero,
        ArticlesLesserThanMin
    }
}
