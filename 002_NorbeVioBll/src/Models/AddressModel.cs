/*
 * Maps a stored address row into an editable model and compares two addresses by their text fields
 * alone. The parameterless constructor leaves every field at its default for building an address
 * by hand.
 */
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Bll.Models
{
    public class AddressModel : IEquatable<AddressModel>
    {
        /// <summary>
        /// Postcode comes from PostalNumber, Town from PostalPlace and Street from StreetNumber;
        /// Country is a new object carrying only the two-letter code.
        /// </summary>
        public AddressModel(Address address)
        {
            Id = address.Id;
            Name = address.AddressName;
            this.Address = address.Address1;
            Address2 = address.Address2;
            Address3 = address.Address3;
            Address4 = address.Address4;
            Postcode = address.PostalNumber;
            Town = address.PostalPlace;
            Street = address.StreetNumber;
            CountryCode = address.CountryCode;
            Latitude = address.Latitude;
            Longitude = address.Longitude;
            Country = new Country { Alpha2 = address.CountryCode };
        }
        public AddressModel() { }
        public long Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string Postcode { get; set; }
        public string Street { get; set; }
        public Country Country { get; set; }
        public string Town { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string CountryCode { get; set; }
        public int Latitude { get; set; }
        public int Longitude { get; set; }
        public bool IsWorkLocation { get; set; }
        public bool IsOrderAddress { get; set; }
        /// <summary>
        /// Only the seven address text fields are compared, so Id, Name, CountryCode, Country,
        /// coordinates and the two flags do not affect equality; a null other gives false.
        /// </summary>
        public bool Equals(AddressModel other)
        {
            return other != null &&
                AreEqual(Address, other.Address) &&
                AreEqual(Address2, other.Address2) &&
                AreEqual(Postcode, other.Postcode) &&
                AreEqual(Street, other.Street) &&
                AreEqual(Town, other.Town) &&
                AreEqual(Address3, other.Address3) &&
                AreEqual(Address4, other.Address4);
        }
        /// <summary>
        /// Treats null and empty as the same value and otherwise compares ordinally and
        /// case-sensitively: null vs "" is true, "" vs "A" is false, "a" vs "A" is false.
        /// </summary>
        private static bool AreEqual(string a, string b)
        {
            if (!string.IsNullOrEmpty(a)) 
            {
                return string.Equals(a, b);
            }
            return string.IsNullOrEmpty(b);
        }
    }
}
