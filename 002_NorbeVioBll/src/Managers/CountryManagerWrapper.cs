/*
 * Passes GetCountries straight to the manager reached through _lazy.Value, which the base class
 * builds from the factory given to the constructor.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Managers
{
    public class CountryManagerWrapper :
        ContainerObjectWrapper<ICountryManager>, ICountryManager
    {
        public List<Country> GetCountries()
        {
            return _lazy.Value.GetCountries();
        }

        public CountryManagerWrapper(Func<ICountryManager> factory) : base(factory)
        {
        }
    }
}
