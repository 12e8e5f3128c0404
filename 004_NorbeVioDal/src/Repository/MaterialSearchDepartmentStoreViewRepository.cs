/*
 * Serves VMaterialSearchDepartmentStore rows through the base repository and adds a supplier list
 * built from that search view.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Repository
{
    public class MaterialSearchDepartmentStoreViewRepository : BaseRepositoryAsync<VMaterialSearchDepartmentStore>, IMaterialSearchDepartmentStoreViewRepository
    {
        public IEnumerable<Supplier> GetSuppliers()
        {
          // Joins each view row to its Grossist and groups by supplier, so NumberOfArticles is the
          // supplier's row count in the view. Names starting with '<' and ending with '>' are
          // excluded, since '%%' matches like a single '%'.
          return GetRows<Supplier>("SELECT g.ID_Grossist as Id, g.IdBaksystem as IdBaksystem, g.Navn as Name, g.MayBeUsedInQuotes as MayBeUsedInQuotes, count(ID_Grossist) as NumberOfArticles FROM MaterialSearchDepartmentStoreView as msr JOIN Grossist g ON msr.FR_Grossist = g.ID_Grossist WHERE g.Navn NOT LIKE '<%%>' GROUP BY FR_Grossist");
        }
    }
}
