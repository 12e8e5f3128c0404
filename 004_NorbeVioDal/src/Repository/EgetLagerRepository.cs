/*
 * Computes how much of an item is bought but not yet received, and falls back to stock on hand
 * when nothing is outstanding.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class EgetLagerRepository : BaseRepositoryAsync<EgetLager>, IEgetLagerRepository
    {
        public double GetPurchasedItemCount(string itemNr, int fkSupplier)
        {
            double purchasedItemsFromRest = 0;
            // A supplier filter is added only for ids above zero, so 0 or a negative id counts
            // every supplier.
            var fkSupplierClause = fkSupplier > 0 ?
                string.Format(" AND BestillingVare.FR_Grossist = {0}", fkSupplier)
                : string.Empty;
            // Sums ordered minus remaining quantity over sent orders that are not fully received
            // and have FraBehovMedOrdre = 0; for example, Antall 10 with RestAntall 4 adds 6.
            // COALESCE turns no matching rows into 0. Item numbers are compared without case.
            var queryForRest = "SELECT COALESCE(SUM(BestillingVare.Antall - BestillingVare.RestAntall), 0) "
                + "FROM BestillingVare "
                + "LEFT JOIN Bestilling ON BestillingVare.IdBestilling = Bestilling.IdBestilling "
                + "WHERE Bestilling.Sendt = 1 AND Bestilling.AlleMottatt <> 1 AND Bestilling.FraBehovMedOrdre = 0"
                + " AND LOWER(BestillingVare.VareNummer) = LOWER (?)" + fkSupplierClause;
            var purchasedItemsRest = ExecuteScalar<double>(queryForRest, new object[] { itemNr ?? string.Empty });
            
            // The Beholdning value is read and added only when the outstanding total is exactly
            // zero. Otherwise the outstanding total is returned alone.
            if (purchasedItemsRest == 0)
            {
                // purchases on our own storage
                var queryForStorage = "SELECT Beholdning FROM Lagerendring WHERE LOWER(VareNummer) = LOWER (?)";
                purchasedItemsFromRest = ExecuteScalar< double>(queryForStorage, new object[] { itemNr ?? string.Empty });
            }
            
            return purchasedItemsRest + purchasedItemsFromRest;
        }
    }
}
