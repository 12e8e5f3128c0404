/*
 * Materiel repository with own-store stocktaking status, per-order material and hours information,
 * and article totals.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;

namespace NorbeVio.Dal.Interfaces
{
    public interface IMaterialsRepository : IBaseRepository<Materiell>
    {
        StocktakingStatus GetOwnStoreStocktakingStatus();
        UsedMaterialsInfo GetUsedMaterialsInfo(int orderId);
        /// <summary>
        /// Takes an order number, not the order id that the other members use.
        /// </summary>
        TotalForArticleResult GetTotalForArticle(int orderNumber, string articleNumber);
        VCheckMatAndHours GetMaterialsAndHoursInfo(int orderId);
    }
}
