/*
 * Typed to VOwnStore, but writes stock changes straight to the EgetLager table.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class OwnStoreItemListViewRepository : BaseRepositoryAsync<VOwnStore>, IOwnStoreItemListViewRepository
    {
        /// <summary>
        /// Adds amountDelta to Beholdning for the article and wholesaler, then deletes the row if
        /// it is now exactly 0 and Lagerstyres is 0. For example, 3 plus -3 leaves 0, so that row
        /// is removed.
        /// </summary>
        public void UpdateItemsAmount(string articleNumber, int wholesalerId, double amountDelta)
        {
            Execute(
                "UPDATE EgetLager SET Beholdning = Beholdning + ? WHERE VareNummer = ? AND FR_Grossist = ?",
                amountDelta, articleNumber, wholesalerId);

            Execute(
                "DELETE FROM EgetLager WHERE VareNummer = ? AND FR_Grossist = ? AND Beholdning = 0 AND Lagerstyres = 0",
                 articleNumber, wholesalerId);
        }
    }
}
