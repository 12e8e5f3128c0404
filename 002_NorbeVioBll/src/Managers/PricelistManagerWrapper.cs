/*
 * Forwards both price-list operations to the wrapped manager. The delete task is returned
 * unawaited, so completion and faults reach the caller.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class PricelistManagerWrapper : ContainerObjectWrapper<IPricelistManager>, IPricelistManager
    {
        public PricelistManagerWrapper(Func<IPricelistManager> factory) : base(factory)
        {
        }

        public Task DeleteAllPricelist()
        {
            return _lazy.Value.DeleteAllPricelist();
        }

        public int GetPricelistCount()
        {
            return _lazy.Value.GetPricelistCount();
        }
    }
}
