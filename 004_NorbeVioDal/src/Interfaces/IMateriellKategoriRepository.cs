/*
 * MateriellKategori repository, sync and async, returning a category or just its name for an
 * article number.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IMateriellKategoriRepository : IBaseRepository<MateriellKategori>, IBaseRepositoryAsync<MateriellKategori>
    {
        string GetCategoryName(string articleNumber);
        MateriellKategori GetCategory(string articleNumber);
    }
}
