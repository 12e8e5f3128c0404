/*
 * Describes one country as a data contract, so a DataContract serializer can read records whose
 * keys, such as "alpha-2" or "iso_3166-2", are not valid C# names. Each DataMember name maps such
 * a key onto a property.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Bll.Models
{
    [DataContract]
    public class Country
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "alpha-2")]
        public string Alpha2 { get; set; }

        [DataMember(Name = "alpha-3")]
        public string Alpha3 { get; set; }

        [DataMember(Name = "country-code")]
        public string CountryCode { get; set; }

        [DataMember(Name = "iso_3166-2")]
        public string Iso3166Name { get; set; }

        [DataMember(Name = "region")]
        public string Region { get; set; }

        [DataMember(Name = "sub-region")]
        public string SubRegion { get; set; }

        [DataMember(Name = "region-code")]
        public string RegionCode { get; set; }

        [DataMember(Name = "sub-region-code")]
        public string SubRegionCode { get; set; }
    }
}
