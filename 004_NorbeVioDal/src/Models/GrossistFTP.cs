/*
 * Maps a supplier's FTP settings row to SQLite. The row holds login and folder values for sending
 * orders, a second set of values prefixed VS, file-format codes and several flags. The constructor
 * runs SetDefaultValuesWhenNull, so all fourteen string columns start empty. Four ignored
 * read-only properties give typed views: three cast the obsolete integer format columns to
 * PurchaseOrderFileFormat, and one mirrors BestillingVisBudbil.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Enums;

    using Dal.Interfaces.Base;

    using SQLite;

    public class GrossistFTP : ISetDefaultValuesWhenNull
    {
        /// <summary>
        /// The cast does not check the value. A stored integer with no matching
        /// PurchaseOrderFileFormat member yields an undefined enum value rather than an error, so
        /// code that switches on it needs a default branch.
        /// </summary>
        [Ignore]
        public PurchaseOrderFileFormat SendOrderFileFormatForFtp => (PurchaseOrderFileFormat)FR_Filformat;

        [Ignore]
        public PurchaseOrderFileFormat CheckSupplierStatusFormat => (PurchaseOrderFileFormat)FR_Filformat_VS;

        [Ignore]
        public PurchaseOrderFileFormat ReceiveDeliveryNoteFormat => (PurchaseOrderFileFormat)FR_Filformat_Pakkseddel;

        /// <summary>
        /// A read-only copy of BestillingVisBudbil, marked Ignore so it adds no column.
        /// </summary>
        [Ignore]
        public bool CanUseCurier => BestillingVisBudbil;

        #region Constructors

        public GrossistFTP()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (Navn == null) Navn = string.Empty;
            if (Kundenr == null) Kundenr = string.Empty;
            if (BrukerID == null) BrukerID = string.Empty;
            if (Passord == null) Passord = string.Empty;
            if (ServerIP == null) ServerIP = string.Empty;
            if (Katalog == null) Katalog = string.Empty;
            if (OrgNummer == null) OrgNummer = string.Empty;
            if (KatalogPakkseddel == null) KatalogPakkseddel = string.Empty;
            if (VSKundeNr == null) VSKundeNr = string.Empty;
            if (VSBrukerID == null) VSBrukerID = string.Empty;
            if (VSPassord == null) VSPassord = string.Empty;
            if (VSServerIP == null) VSServerIP = string.Empty;
            if (VSKommando == null) VSKommando = string.Empty;
            if (Filprefiks == null) Filprefiks = string.Empty;
        }

        /// <summary>
        /// The caller assigns this key, as it has no AutoIncrement.
        /// </summary>
        [PrimaryKey]
        public Int32 IDGrossistFTP { get; set; }
        public String Navn { get; set; }
        public Int32 FR_Grossist { get; set; }
        public String Kundenr { get; set; }
        public String BrukerID { get; set; }
        public String Passord { get; set; }
        public String ServerIP { get; set; }
        public String Katalog { get; set; }
        /// <summary>
        /// This is still the stored column behind SendOrderFileFormatForFtp. The Obsolete attribute
        /// only warns code that uses it directly, and the typed view depends on this column staying
        /// in the table mapping.
        /// </summary>
        [Obsolete("Use SendOrderFileFormatForFtp instead")]
        public Int32 FR_Filformat { get; set; }
        public String OrgNummer { get; set; }
        public String KatalogPakkseddel { get; set; }
        public String VSKundeNr { get; set; }
        public String VSBrukerID { get; set; }
        public String VSPassord { get; set; }
        public String VSServerIP { get; set; }
        public String VSKommando { get; set; }
        [Obsolete("Use CheckSupplierStatusFormat instead")]
        public Int32 FR_Filformat_VS { get; set; }
        [Obsolete("Use ReceiveDeliveryNoteFormat instead")]
        public Int32 FR_Filformat_Pakkseddel { get; set; }
        public Boolean PakkseddelTillatt { get; set; }
        public String Filprefiks { get; set; }
        public Boolean KundeNrTilProsjekt { get; set; }
        public Int32 KundeRefInnhold { get; set; }
        public Boolean PakkseddelMottaBestillt { get; set; }
        public Boolean BestillingVisBudbil { get; set; }
        /// <summary>
        /// AutomaticUpdateAfterSend, AutomaticUpdateUpdateLocal and SendVarenummer2 are Int32
        /// rather than Boolean, so their stored values are not limited to 0 and 1.
        /// </summary>
        public Int32 AutomaticUpdateAfterSend { get; set; }
        public Int32 AutomaticUpdateUpdateLocal { get; set; }
        public Int32 SendVarenummer2 { get; set; }
    }
}
