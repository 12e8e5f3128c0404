/*
 * Holds an editable address for a location form. It can start empty, be filled from an
 * AddressModel, or be copied field by field so edits can be made on a separate instance.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.AddressLocation
{
    public class AddressLocationModel
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string Postcode { get; set; }
        public string Street { get; set; }
        public Country Country { get; set; }
        public string Town { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public int Latitude { get; set; }
        public int Longitude { get; set; }
        public string CountryCode { get; set; }
        public bool IsWorkLocation { get; set; }

        /// <summary>
        /// MemberwiseClone copies each field one by one, so any objects the fields reference are
        /// shared with the original rather than duplicated.
        /// </summary>
        public AddressLocationModel Clone()
        {
            return (AddressLocationModel)MemberwiseClone();
        }

        public AddressLocationModel()
        {

        }

        /// <summary>
        /// Copies every address field except IsWorkLocation, which keeps its default of false. A
        /// null address throws NullReferenceException.
        /// </summary>
        public AddressLocationModel(AddressModel address)
        {
            Name = address.Name;
            Address = address.Address;
            Address2 = address.Address2;
            Address3 = address.Address3;
            Address4 = address.Address4;
            Postcode = address.Postcode;
            Town = address.Town;
            Street = address.Street;
            CountryCode = address.CountryCode;
            Latitude = address.Latitude;
            Longitude = address.Longitude;
            Country = address.Country;
        }
    }
}
