/*
 * Maps one material line for sqlite-net: item numbers, prices with their origins, discount,
 * picking fields and order references. [Column] ties several properties to table names that differ
 * in case. Dato is text, and DatoDate reads it through DateHelper.ConvertToSqlDate and writes it
 * through ConvertToSqlDateText. Some strings start empty through initializers and the rest through
 * SetDefaultValuesWhenNull in the constructor, so a new object holds no null text.
 * BestillingsEnhet and Url are fixed getters with no setter.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class Materiell : ISetDefaultValuesWhenNull
    {
        #region Db Columns

        /// <summary>
        /// The caller supplies this key before insert, since it has no AutoIncrement.
        /// </summary>
        [PrimaryKey]
        public Int32 IdMatr { get; set; }
        /// <summary>
        /// [Column] separates the C# name from the table: renaming the property keeps the
        /// Ordrenummer column, but changing the string points the property at a different column.
        /// </summary>
        [Column("Ordrenummer")]
        public Int32 OrdreNummer { get; set; }
        [MaxLength(255)]
        public String Dato { get; set; }
        public Int32 IdAns { get; set; }
        [Column("Varenummer"), MaxLength(255)]
        public String VareNummer { get; set; }
        /// <summary>
        /// The initializer runs before the constructor body, so the matching null check in
        /// SetDefaultValuesWhenNull finds empty text at construction and only takes effect if null
        /// is assigned later.
        /// </summary>
        [Column("Varenummer2"), MaxLength(255)]
        public String VareNummer2 { get; set; } = "";
        public Int32 FR_Grossist { get; set; }
        [MaxLength(110)]
        public String Beskrivelse { get; set; }
        [MaxLength(4)]
        public String Enhet { get; set; }
        public Double Antall { get; set; }
        public Double Pris { get; set; }
        public Double MVASats { get; set; }
        [MaxLength(20)]
        public String KB1 { get; set; }
        [MaxLength(20)]
        public String KB2 { get; set; }
        [MaxLength(20)]
        public String Fase { get; set; }
        public Int32 Locked { get; set; }
        public Double InnPris { get; set; }
        public Boolean PrisMVA { get; set; }
        public Int32 LagerNr { get; set; }
        public Int32 Bestilling { get; set; }
        [MaxLength(20)]
        public String BestillingGrossistID { get; set; } = "";
        [MaxLength(20)]
        public String BestillingID { get; set; } = "";
        [MaxLength(6)]
        public String BestillingLinjeNummer { get; set; } = "";
        [MaxLength(30)]
        public String Referanse { get; set; }
        public Boolean AvtaltPris { get; set; }
        /// <summary>
        /// Serial numbers get 2048 characters, the widest text column here apart from none; as with
        /// the other MaxLength values, SQLite stores longer text unchanged.
        /// </summary>
        [Column("Serienummer"), MaxLength(2048)]
        public String SerieNummer { get; set; }
        [Column("Varegruppe"), MaxLength(20)]
        public String VareGruppe { get; set; }
        [MaxLength(50)]
        public String EkstraPlukk1 { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk2 { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk3 { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk1Label { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk2Label { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk3Label { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk4 { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk5 { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk4Label { get; set; } = "";
        [MaxLength(50)]
        public String EkstraPlukk5Label { get; set; } = "";
        public Double AntallPlukk { get; set; }
        public Int32 BilagFinnes { get; set; }
        public Int32 FR_PakkeVare { get; set; }
        public Double BestiltAntall { get; set; }
        public Boolean PlukkFerdig { get; set; }
        public Int32 SerienummerKreves { get; set; }
        public Int32 EkstraPlukkLocked { get; set; }
        public Int32 Innstalled { get; set; }
        public Int32 InnstalledReplaceID { get; set; }
        public Int32 InnstalledReplacementCause { get; set; }
        public Int32 InvoiceCostType { get; set; }
        public Double PlannedQuantity { get; set; }
        public Int32 FR_Installation { get; set; }
        public Int32 Wastage { get; set; }
        public Int32 FR_RelatedMaterial { get; set; }

        public Int32 PriceBasedOn { get; set; }
        public Double BasisPrice { get; set; }
        /// <summary>
        /// sqlite-net stores EPriceOriginMaterial columns as integers, so the enum numbering must
        /// stay stable for existing rows.
        /// </summary>
        public EPriceOriginMaterial BasisPriceOrigin { get; set; }
        public Double Discount { get; set; }
        public EPriceOriginMaterial DiscountOrigin { get; set; }
        public EPriceOriginMaterial CostOrigin { get; set; }

        public Int32 FR_DeltaStore { get; set; }
        public Boolean ErpPicked { get; set; }

        #endregion

        #region Custom Properties

        /// <summary>
        /// This property is not nullable: the getter passes the current Dato text to
        /// ConvertToSqlDate, including the empty string the constructor sets, and returns whatever
        /// DateTime comes back. The setter always writes text, so Dato cannot be cleared through
        /// it.
        /// </summary>
        [Ignore]
        public DateTime DatoDate {
            get { return DateHelper.ConvertToSqlDate(Dato); }
            set { Dato = DateHelper.ConvertToSqlDateText(value, false); }
        }

        /// <summary>
        /// The value is fixed at 1.0 for every row and has no setter, so it is not mapped; Mottak,
        /// by contrast, stores BestillingsEnhet as a column.
        /// </summary>
        public Double BestillingsEnhet => 1.0;

        /// <summary>
        /// It is always empty and not stored, whereas Mottak keeps a stored URL column.
        /// </summary>
        public String Url => "";
        #endregion

        #region Constructor

        public Materiell()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Covers each string column, including those that already have initializers, so it can be
        /// rerun to undo a later null assignment.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (Dato == null)
                Dato = string.Empty;

            if (VareNummer == null)
                VareNummer = string.Empty;

            if (Beskrivelse == null)
                Beskrivelse = string.Empty;

            if (Enhet == null)
                Enhet = string.Empty;

            if (KB1 == null)
                KB1 = string.Empty;

            if (KB2 == null)
                KB2 = string.Empty;

            if (Fase == null)
                Fase = string.Empty;

            if (Referanse == null)
                Referanse = string.Empty;

            if (SerieNummer == null)
                SerieNummer = string.Empty;

            if (VareNummer2 == null)
                VareNummer2 = string.Empty;

            if (VareGruppe == null)
                VareGruppe = string.Empty;

            if (BestillingGrossistID == null)
                BestillingGrossistID = string.Empty;

            if (BestillingID == null)
                BestillingID = string.Empty;

            if (BestillingLinjeNummer == null)
                BestillingLinjeNummer = string.Empty;

            if (EkstraPlukk1 == null)
                EkstraPlukk1 = string.Empty;

            if (EkstraPlukk2 == null)
                EkstraPlukk2 = string.Empty;

            if (EkstraPlukk3 == null)
                EkstraPlukk3 = string.Empty;

            if (EkstraPlukk1Label == null)
                EkstraPlukk1Label = string.Empty;

            if (EkstraPlukk2Label == null)
                EkstraPlukk2Label = string.Empty;

            if (EkstraPlukk3Label == null)
                EkstraPlukk3Label = string.Empty;

            if (EkstraPlukk4 == null)
                EkstraPlukk4 = string.Empty;

            if (EkstraPlukk5 == null)
                EkstraPlukk5 = string.Empty;

            if (EkstraPlukk4Label == null)
                EkstraPlukk4Label = string.Empty;

            if (EkstraPlukk5Label == null)
                EkstraPlukk5Label = string.Empty;
        }

        #endregion
    }
}
