/*
 * Declares an asynchronous delete of all price lists and a synchronous count.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IPricelistManager
    {
        Task DeleteAllPricelist();

        int GetPricelistCount();
    }
}
