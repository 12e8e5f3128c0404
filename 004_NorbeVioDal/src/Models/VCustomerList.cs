/*
 * Reads customer rows from CustomerListView keyed by KundeNummer, with address, contact, sort-key
 * and location columns; VCustomerListNoEquipments inherits every column and changes only the view
 * it reads.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("CustomerListView")]
    [SkipInit]
    public class VCustomerList
    {
        [PrimaryKey]
        public int KundeNummer { get; set; }

        public string IdBaksystem { get; set; }

        public string KundeNavn { get; set; }

        public int FromOrder { get; set; }

        public string Kommentar { get; set; }

        public string AdresseNavn { get; set; }

        public string Adresse1 { get; set; }

        public string GateNummer { get; set; }

        public string Adresse2 { get; set; }

        public string Adresse3 { get; set; }

        public string Adresse4 { get; set; }

        public string PostNr { get; set; }

        public string PostSted { get; set; }

        public string Land { get; set; }

        /// <summary>
        /// Addresses and Contacts come back as raw blobs; nothing in this class interprets their
        /// bytes.
        /// </summary>
        public byte[] Addresses { get; set; }

        public byte[] Contacts { get; set; }

        public string Kontakt { get; set; }

        public string Telefon1 { get; set; }

        public string Telefon2 { get; set; }

        public string ePostAdresse { get; set; }

        /// <summary>
        /// The sort columns are separate text values from the view, so ordering can rely on them
        /// and not on the displayed fields.
        /// </summary>
        public string SortCustomerNumber { get; set; }

        public string SortAddress1 { get; set; }

        public string SortAddress2 { get; set; }

        public bool Firmakunde { get; set; }

        public int GetById { get; set; }

        public bool EquipmentExists { get; set; }

        /// <summary>
        /// Latitude and Longitude are integers, not doubles, so any conversion to degrees happens
        /// outside this class.
        /// </summary>
        public int Latitude { get; set; }

        public int Longitude { get; set; }

        public string CompanyNumber { get; set; }
    }
}
