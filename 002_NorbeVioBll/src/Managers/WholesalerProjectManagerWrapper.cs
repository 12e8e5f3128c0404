/*
 * Forwards GetWholesalerProjects to the manager reached through _lazy.Value on the
 * ContainerObjectWrapper base, built from the constructor's factory, adding no logic.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class WholesalerProjectManagerWrapper : ContainerObjectWrapper<IWholesalerProjectManager>, IWholesalerProjectManager
    {
        public WholesalerProjectManagerWrapper(Func<IWholesalerProjectManager> factory) : base(factory)
        {
        }

        public IEnumerable<WholesalerProjectModel> GetWholesalerProjects(int wholesalerId, string customerNumber)
        {
            // Returns the inner result as it is, including any deferred enumeration.
            return _lazy.Value.GetWholesalerProjects(wholesalerId, customerNumber);
        }
    }
}
