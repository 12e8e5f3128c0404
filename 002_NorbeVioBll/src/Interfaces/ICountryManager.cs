/*
 * Returns the countries as a List of Country.
 */
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface ICountryManager
    {
        List<Country> GetCountries();
    }
}
