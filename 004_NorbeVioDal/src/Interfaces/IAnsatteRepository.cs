/*
 * Ansatte repository with the sync and async base members plus a list of active employees.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IAnsatteRepository : IBaseRepository<Ansatte>, IBaseRepositoryAsync<Ansatte>
    {
        List<Ansatte> GetActiveEmployees();
    }
}
