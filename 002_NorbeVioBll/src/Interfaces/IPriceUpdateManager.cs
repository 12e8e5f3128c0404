/*
 * Declares one asynchronous member that deletes all price updates.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IPriceUpdateManager
    {
        Task DeleteAllPriceUpdates();
    }
}
