/*
 * Serves VMaterialSearchOwnStore rows through the base repository and adds a supplier list drawn
 * from that view.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    public class MaterialSearchOwnStoreViewRepository : BaseRepositoryAsync<VMaterialSearchOwnStore>, IMaterialSearchOwnStoreViewRepository
    {
        public IEnumerable<Supplier> GetSuppliers()
        {
          // Same query shape as the department store list, reading the own-store view: one row per
          // supplier, counting its view rows, with names wrapped in '<' and '>' excluded.
          return GetRows<Supplier>("SELECT g.ID_Grossist as Id, g.IdBaksystem as IdBaksystem, g.Navn as Name, g.MayBeUsedInQuotes as MayBeUsedInQuotes, count(ID_Grossist) as NumberOfArticles FROM MaterialSearchOwnStoreView as msr JOIN Grossist g ON msr.FR_Grossist = g.ID_Grossist WHERE g.Navn NOT LIKE '<%%>' GROUP BY FR_Grossist");
        }
    }
}
