/*
 * Forwards the price-update deletion to the wrapped manager and returns its task unawaited, so the
 * caller observes completion and any fault.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class PriceUpdateManagerWrapper : ContainerObjectWrapper<IPriceUpdateManager>, IPriceUpdateManager
    {
        public PriceUpdateManagerWrapper(Func<IPriceUpdateManager> factory) : base(factory)
        {
        }

        public Task DeleteAllPriceUpdates()
        {
            return _lazy.Value.DeleteAllPriceUpdates();
        }
    }
}
