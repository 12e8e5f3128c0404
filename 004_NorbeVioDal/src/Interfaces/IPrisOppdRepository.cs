/*
 * Adds to the PrisOppd repository a DeleteAll that returns a Task to await.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Threading.Tasks;

namespace NorbeVio.Dal.Interfaces
{
    public interface IPrisOppdRepository : IBaseRepository<PrisOppd>
    {
        Task DeleteAll();
    }
}
