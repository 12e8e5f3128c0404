/*
 * Exposes VMaterialSearchPriceList rows through the generic base repository and declares no
 * members beyond its interface.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using NorbeVio.Dal.Repository;

namespace NorbeVio.Dal.Repository
{
    public class MaterialSearchPriceListViewRepository : BaseRepositoryAsync<VMaterialSearchPriceList>, IMaterialSearchPriceListViewRepository
    {
    }
}
