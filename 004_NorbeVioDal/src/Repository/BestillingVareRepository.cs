/*
 * Queries and updates BestillingVare lines with SQL passed to the inherited ExecuteScalar and
 * Execute helpers, binding item numbers and order ids as ? parameters.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;


namespace NorbeVio.Dal.Repository
{
    internal class BestillingVareRepository : BaseRepositoryAsync<BestillingVare>, IBestillingVareRepository
    {
        /// <summary>
        /// Counts lines of the order that are not Mottatt and whose AntallBruk differs from Antall
        /// minus RestAntall. With Antall 10, RestAntall 4 and AntallBruk 5, 5 differs from 6, so
        /// the order counts as partial.
        /// </summary>
        public bool IsPartialReceiption(int purchaseOrderId)
        {
            var partialReceiptionSql = $@"SELECT COUNT(*) FROM BestillingVare WHERE IdBestilling = ? 
                AND AntallBruk <> (Antall - RestAntall) AND Mottatt = 0";
            var count = ExecuteScalar<int>(partialReceiptionSql, purchaseOrderId);

            return count > 0;
        }

        /// <summary>
        /// A fkSupplier of 0 leaves out the FR_Grossist filter, and a null itemNr is bound as an
        /// empty string.
        /// </summary>
        public bool ItemExistsInPurchaseOrderFromStoreAnalysisExists(string itemNr, long fkSupplier)
        {
            var checkIfExistsSql = $@"SELECT COUNT(*) FROM BestillingVare LEFT JOIN Bestilling ON BestillingVare.IdBestilling = Bestilling.IdBestilling 
                WHERE Bestilling.SendeMetode = 4444 AND Sendt = 0 AND BestillingVare.VareNummer = ? {(fkSupplier != 0 ? " AND FR_Grossist = " + fkSupplier : string.Empty)}";

            return ExecuteScalar<int>(checkIfExistsSql, itemNr ?? string.Empty) > 0;
        }

        public void UpdatePurchaseOrderFromStoreAnalysisExistsItemAmount(string itemNr, long fkSupplier, double amount)
        {
            // The amount is formatted with the invariant culture, so 2.5 is written as 2.5 and not
            // 2,5. Every matching line in any unsent order with SendeMetode 4444 is updated.
            var updateItemAmount = $@"UPDATE BestillingVare SET Antall = {amount.ToString(System.Globalization.CultureInfo.InvariantCulture)} WHERE BestillingVare.VareNummer = ? AND EXISTS 
                (SELECT 1 FROM Bestilling WHERE Bestilling.IdBestilling = BestillingVare.IdBestilling
                AND Bestilling.SendeMetode = 4444 AND Sendt = 0 {(fkSupplier != 0 ? " AND FR_Grossist = " + fkSupplier : string.Empty)})";

            Execute(updateItemAmount, itemNr ?? string.Empty);
        }
    }
}
