/*
 * SQLite row for an employee whose text columns are kept non-null. The constructor and
 * SetDefaultValuesWhenNull replace null strings with empty ones, and the base repository calls the
 * same method again before inserts and updates.
 */
using SQLite;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Dal.Models
{
    public class Ansatte : Interfaces.Base.ISetDefaultValuesWhenNull
    {
        /// <summary>
        /// Primary key column, so key lookups such as FindById resolve through this value.
        /// </summary>
        [PrimaryKey]
        public int IdAns { get; set; }
        public string Navn { get; set; }
        public int Innstillinger { get; set; }
        public string IdBaksystem { get; set; }
        public string Telefonnummer { get; set; }
        public string ePostAdresse { get; set; }
        public string AvdelingNavn { get; set; }
        public int FR_Avdeling { get; set; }
        public string GCMRegistrationId { get; set; }
        public NormOfWeekHours NormOfWeekHours { get; set; }
        
        public int NormOfWeekHoursFixedValue { get; set; }

        public Ansatte()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Only string properties are touched, because the int and enum columns already have
        /// non-null defaults.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Navn == null) Navn = string.Empty;
            if (IdBaksystem == null) IdBaksystem = string.Empty;
            if (Telefonnummer == null) Telefonnummer = string.Empty;
            if (ePostAdresse == null) ePostAdresse = string.Empty;
            if (AvdelingNavn == null) AvdelingNavn = string.Empty;
            if (GCMRegistrationId == null) GCMRegistrationId = string.Empty;
        }

    }
}
