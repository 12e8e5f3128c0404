/*
 * Queries store items. One method reports an item's outstanding ordered quantity, or its stock
 * level when nothing is outstanding. The other lists the stores linked to a category.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Dal.Repository
{
    public class LagerRepository : BaseRepositoryAsync<Lager>, ILagerRepository
    {
        /// <summary>
        /// Only orders with Sendt 1, AlleMottatt other than 1 and FraBehovMedOrdre 0 count. The
        /// filter on Bestilling columns also drops lines with no matching Bestilling.
        /// </summary>
        public double GetOrderedItemCount(string itemNr, long fkSupplier)
        {
            // Antall minus RestAntall per line; item numbers are compared case-insensitively. The
            // lines are summed into one scalar value.
            var commandText = @"SELECT COALESCE(SUM(BestillingVare.Antall - BestillingVare.RestAntall), 0) " +
                              "FROM BestillingVare LEFT JOIN Bestilling ON BestillingVare.IdBestilling = Bestilling.IdBestilling " +
                              "WHERE Bestilling.Sendt = 1 AND Bestilling.AlleMottatt <> 1 AND Bestilling.FraBehovMedOrdre = 0 AND LOWER(BestillingVare.VareNummer) = LOWER (?) ";

            var parameters = new List<object>();
            parameters.Add(itemNr);

            // A supplier id of 0 or below leaves the supplier unfiltered; a positive one adds a
            // second placeholder and its argument in matching order.
            if (fkSupplier > 0)
            {
                commandText = $"{commandText} AND BestillingVare.FR_Grossist = ?";
                parameters.Add(fkSupplier);
            }

            var amountOrdered = ExecuteScalar<double>(commandText, parameters.ToArray());

            // Example: Antall 10 with RestAntall 4 on one line gives 6, which is returned. A sum
            // of 0 or below falls through to the stock read instead.
            if (amountOrdered > 0)
            {
                return amountOrdered;
            }

            // The fallback reads Beholdning for the item number, compared case-insensitively.
            return ExecuteScalar<double>(@"SELECT Beholdning FROM Lagerendring WHERE LOWER(VareNummer) = LOWER (?)", itemNr);
        }

        public List<Lager> GetStoresForCategory(int categoryId)
        {
            // The WHERE clause on LagerKategori drops stores without a category link, so only
            // stores linked to the given category remain.
            return GetRows<Lager>("SELECT Lager.* FROM Lager LEFT JOIN LagerKategori on LagerKategori.FR_Lager = Lager.LagerNr WHERE LagerKategori.FR_Kategori = ?", categoryId);
        }
    }
}
