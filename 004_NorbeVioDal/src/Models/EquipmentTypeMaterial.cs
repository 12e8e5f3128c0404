/*
 * Maps a material row to SQLite, with item numbers, texts, quantities, prices and several integer
 * flags. The constructor runs SetDefaultValuesWhenNull, so all seven string properties start
 * empty.
 */
namespace NorbeVio.Dal.Models
{
    using Dal.Interfaces.Base;

    using SQLite;

    public class EquipmentTypeMaterial : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public EquipmentTypeMaterial()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        /// <summary>
        /// Numeric fields are left as they are, so a new object has zero price, quantity and
        /// references until they are set.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (VareNr == null) VareNr = string.Empty;
            if (VareNr2 == null) VareNr2 = string.Empty;
            if (Beskrivelse == null) Beskrivelse = string.Empty;
            if (VareGruppe == null) VareGruppe = string.Empty;
            if (Enhet == null) Enhet = string.Empty;
            if (Referanse == null) Referanse = string.Empty;
            if (Serienummer == null) Serienummer = string.Empty;
        }

        /// <summary>
        /// There is no AutoIncrement, so ID_EquipmentTypeMaterial must be supplied. IdBaksystem is
        /// an int here, unlike the string of the same name in Contract.
        /// </summary>
        [PrimaryKey]
        public int ID_EquipmentTypeMaterial { get; set; }
        public int FR_EquipmentType { get; set; }
        public int FR_Grossist { get; set; }
        public string VareNr { get; set; }
        public string VareNr2 { get; set; }
        public string Beskrivelse { get; set; }
        public string VareGruppe { get; set; }
        public string Enhet { get; set; }
        public double Antall { get; set; }
        public double Pris { get; set; }
        public double InnPris { get; set; }
        public double MVASats { get; set; }
        /// <summary>
        /// PrisMva, AvtaltPris, SerienummerKreves and IncludedInEquipment are Int32 rather than
        /// Boolean, so any integer can be stored in them, not just 0 or 1.
        /// </summary>
        public int PrisMva { get; set; }
        public string Referanse { get; set; }
        public int AvtaltPris { get; set; }
        public int IdBaksystem { get; set; }
        public string Serienummer { get; set; }
        public double PlannedQuantity { get; set; }
        public int SerienummerKreves { get; set; }
        public int IncludedInEquipment { get; set; }
        public int FR_Lager { get; set; }
    }
}
