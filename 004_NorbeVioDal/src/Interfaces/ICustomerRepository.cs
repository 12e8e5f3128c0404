/*
 * Kunde repository with the sync and async base members, a lookup by customer number, and an
 * awaitable DeleteAll.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Threading.Tasks;

namespace NorbeVio.Dal.Interfaces
{
    public interface ICustomerRepository : IBaseRepository<Kunde>, IBaseRepositoryAsync<Kunde>
    {
        Kunde GetCustomer(int customerNumber);
        Task DeleteAll();
    }
}
