/*
 * Lager repository with an ordered count by item number and long supplier id, plus the stores for
 * a category.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface ILagerRepository : IBaseRepository<Lager>
    {
        double GetOrderedItemCount(string itemNr, long fkSupplier);
        List<Lager> GetStoresForCategory(int categoryId);
    }
}
