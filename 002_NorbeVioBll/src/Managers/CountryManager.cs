/*
 * Loads the country list from a JSON file embedded in the assembly that holds SharedStrings,
 * reading and parsing it again on every call.
 */
using System.Collections.Generic;
using System.Reflection;
using NorbeVio.Resource.LocalizedStrings;
using System.IO;
using Newtonsoft.Json;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Managers
{
    public class CountryManager : ICountryManager
    {
        public List<Country> GetCountries()
        {
            var assembly = typeof(SharedStrings).GetTypeInfo().Assembly;
            // The name must match the embedded resource exactly; otherwise the stream is null and
            // the StreamReader constructor throws.
            Stream stream = assembly.GetManifestResourceStream("NorbeVio.Resource.LocalizedStrings.countries.json");
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<List<Country>>(reader.ReadToEnd());
            }
        }
    }
}
