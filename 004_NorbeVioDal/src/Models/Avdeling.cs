/*
 * SQLite row for a department with its name, phone and e-mail. The constructor and
 * SetDefaultValuesWhenNull turn null text columns into empty strings.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class Avdeling : Interfaces.Base.ISetDefaultValuesWhenNull
    {
        [PrimaryKey]
        public int ID_Avdeling { get; set; }

        public string AvdelingNavn { get; set; }
        public string AvdelingTelefon { get; set; }
        public string AvdelingEPostAdresse { get; set; }

        public Avdeling()
        {
            SetDefaultValuesWhenNull();
        }


        public void SetDefaultValuesWhenNull()
        {
            if (AvdelingNavn == null) AvdelingNavn = string.Empty;
            if (AvdelingTelefon == null) AvdelingTelefon = string.Empty;
            if (AvdelingEPostAdresse == null) AvdelingEPostAdresse = string.Empty;
        }
    }
}
