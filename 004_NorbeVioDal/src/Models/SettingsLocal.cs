/*
 * Holds one row of local settings as a flat set of SQLite-mapped properties, mostly ints, strings
 * and bools. The constructor runs SetDefaultValuesWhenNull, so every string and byte-array
 * property it lists starts empty rather than null. Two stored ints, VisFelterOrdreliste and
 * VisFelterOversikt, act as bit masks. The bool properties in the two regions are marked
 * SQLite.Ignore and each reads one bit; their setters go through a private helper that sets or
 * clears that bit and stores the whole int back. TMSLastTimerStartTime is likewise not stored
 * itself and converts to and from a text column through DateHelper.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using System;

namespace NorbeVio.Dal.Models
{
    public class SettingsLocal : ISetDefaultValuesWhenNull
    {
        /// <summary>
        /// At this point every property still holds its type default, so every string and array
        /// checked in SetDefaultValuesWhenNull is replaced. A null assigned to any of them after
        /// construction stays null until that method is called again.
        /// </summary>
        public SettingsLocal()
        {
            SetDefaultValuesWhenNull();
        }

        /// <summary>
        /// Marks SettingsLocalId as the table key for SQLite; nothing here assigns it, so a new
        /// instance has key 0.
        /// </summary>
        [SQLite.PrimaryKey]
        public int SettingsLocalId { get; set; }

        public int SistIdOrdre { get; set; }

        public int SistIdMatr { get; set; }

        public int SistIdBeskr { get; set; }

        public int SistIdTid { get; set; }

        public int OrdreNr { get; set; }

        public int SistTabOrdre { get; set; }

        public int SistTabLager { get; set; }

        public string KB1 { get; set; }

        public string KB2 { get; set; }

        public string Fase { get; set; }

        public int TimerPrDag { get; set; }

        public int VisPrisOversikt { get; set; }

        public int PlukkAnt { get; set; }

        public int TidIntervall { get; set; }

        [SQLite.Column("VisAnsNr")]
        public bool VisAnsNr { get; set; }

        [SQLite.Column("VisLonnNr")]
        public bool VisLonnNr { get; set; }

        public int VisListe { get; set; }

        public int AutoInfo { get; set; }

        public int AutoKommFerdig { get; set; }

        public int AutoKommNy { get; set; }

        public int VisTallSjekkliste { get; set; }

        public int SistSluttkontroll { get; set; }

        public int SistTekstType { get; set; }

        public int SistLonnsart { get; set; }

        public int SistGrossist { get; set; }

        public int SistePostAddr { get; set; }

        public int TimelisteUtvalg { get; set; }

        public int KartBildeX { get; set; }

        public int KartBildeY { get; set; }

        public int KartEkstraSymboler { get; set; }

        public int KartZoom { get; set; }

        public int KartZoomOnline { get; set; }

        public int SistIdSlutt { get; set; }

        public int TimelisteDetaljer { get; set; }

        public int PlukkSokFelt { get; set; }

        public int PlukkVisFelt { get; set; }

        public bool HuskDato { get; set; }

        public string SisteOrdreIdBaksystem { get; set; }

        public int SisteSortOrdre { get; set; }

        public int KartBreddeMeter { get; set; }

        public int SistTekstTypeLonn { get; set; }

        public string ConnectionGuid { get; set; }

        public bool VisPostnrForst { get; set; }

        public string SyncIP { get; set; }

        public string SyncIP2 { get; set; }

        public int SyncPort { get; set; }

        public int SyncPort2 { get; set; }

        /// <summary>
        /// Nullable, and not touched by SetDefaultValuesWhenNull, so it stays null until assigned.
        /// </summary>
        public double? SistPaaslag { get; set; }

        public int StandardLonnsart { get; set; }

        public int BackUpEnabled_gml { get; set; }

        public string TidMal { get; set; }

        public int SkjulBeskrDato { get; set; }

        public int SistTekstTypeSams { get; set; }

        public int SistTekstTypeMelding { get; set; }

        public int AutoSynkSporForst { get; set; }

        public int VisNrSjekkliste { get; set; }

        public int VisFelterOversikt { get; set; }

        public bool VisTallKeysVarenr { get; set; }

        public int LagreBilderPaaKort { get; set; }

        public int StandardLonnsartKlokke { get; set; }

        public int BitFlags { get; set; }

        public int SistGrossistmottak { get; set; }

        public int SistVaresjekkWEB { get; set; }

        public int WM5BrukGamleMenyer { get; set; }

        public string DefaultSIP { get; set; }

        public bool KopierAdresseNyOrdre { get; set; }

        public int SistOrdreKategori_0 { get; set; }

        public int SistOrdreKategori_999 { get; set; }

        public int SistTekstTypeMatr { get; set; }

        /// <summary>
        /// Stored as raw bytes and defaulted to a zero-length array, not null.
        /// </summary>
        public byte[] FormalListe { get; set; }

        public int SistGrossistLager { get; set; }

        public int SistGrossistProsjekt { get; set; }

        public int SistIdSyncBestilling { get; set; }

        public int SistIdSyncMottak { get; set; }

        public int SistOrdreKategori { get; set; }

        public int MestBruktVarerMax { get; set; }

        public int MestBruktVarerAnt { get; set; }

        public int Spraak { get; set; }

        public int VisFelterOrdreliste { get; set; }

        public string DefaultNumericSIP { get; set; }

        public double LastMileage { get; set; }

        public int AddAlarms { get; set; }

        public int NotUsed { get; set; }

        /// <summary>
        /// Keeps the raw text under the column name TMSLastTimerStartTime. The Obsolete marker
        /// steers callers to the DateTime property of that name, which SQLite ignores, so the two
        /// names do not clash as columns.
        /// </summary>
        [SQLite.Column("TMSLastTimerStartTime"), Obsolete("Use TMSLastTimerStartTime")]
        public string TMSLastTimerStartTimeAsText { get; set; }

        [SQLite.Ignore]
        public DateTime TMSLastTimerStartTime
        {
            // Parses the stored text on every read with DateHelper.GetDateTime; no parsed value is
            // cached, so a change to the text property shows up on the next read.
            get => DateHelper.GetDateTime(TMSLastTimerStartTimeAsText);
            // Formats the value with DateHelper.GetDbDateTimeString and keeps only the resulting
            // string, so a later read returns whatever GetDateTime parses back from that string.
            set => TMSLastTimerStartTimeAsText = DateHelper.GetDbDateTimeString(value, false);
        }

        public string VersionClient { get; set; }

        public bool ChecklistCollapseGroups { get; set; }

        public int PurchaseOrderGenerateTestType { get; set; }

        public bool StoreAutomaticStockLevelUpdate { get; set; }

        public bool StoreAutomaticPurchaseOrder { get; set; }

        public int PurchaseOrderDefaultAddress { get; set; }

        public int SistIdDoc { get; set; }

        public int LastTextTypeOrderName { get; set; }

        public int LastTextTypeCustomerDescription { get; set; }

        public int SistIdQuote { get; set; }

        public int SistIdQuoteHoursAndCosts { get; set; }

        public int SistIdQuoteMaterial { get; set; }

        public int LastUsedQuote { get; set; }

        #region Order list constants

        /// <summary>
        /// Each order-list flag reads one bit of VisFelterOrdreliste and sets it through
        /// SetOrderListField. Example: with VisFelterOrdreliste = 0x11, OrderListDisplayDates and
        /// OrderListDisplayOrderNameAndNumber read true; setting OrderListDisplaySlackDates to true
        /// gives 0x111 (273).
        /// </summary>
        [SQLite.Ignore]
        public bool OrderListDisplaySlackDates { get => (VisFelterOrdreliste & 0x100) > 0; set => SetOrderListField(0x100, value); }

        /// <summary>
        /// No flag here reads bit 0x20 of VisFelterOrdreliste; the setters keep whatever is stored
        /// in it.
        /// </summary>
        [SQLite.Ignore]
        public bool OrderListDisplayDates { get => (VisFelterOrdreliste & 0x10) > 0; set => SetOrderListField(0x10, value); }

        [SQLite.Ignore]
        public bool OrderListDisplayOrderNameAndNumber { get => (VisFelterOrdreliste & 0x1) > 0; set => SetOrderListField(0x1, value); }

        [SQLite.Ignore]
        public bool OrderListDisplayEquipment { get => (VisFelterOrdreliste & 0x80) > 0; set => SetOrderListField(0x80, value); }

        [SQLite.Ignore]
        public bool OrderListDisplayDescription { get => (VisFelterOrdreliste & 0x40) > 0; set => SetOrderListField(0x40, value); }

        [SQLite.Ignore]
        public bool OrderListDisplayCustomerName { get => (VisFelterOrdreliste & 0x8) > 0; set => SetOrderListField(0x8, value); }

        [SQLite.Ignore]
        public bool OrderListDisplayWorkplaceAddress { get => (VisFelterOrdreliste & 0x4) > 0; set => SetOrderListField(0x4, value); }

        [SQLite.Ignore]
        public bool OrderListDisplayWorkplaceName { get => (VisFelterOrdreliste & 0x2) > 0; set => SetOrderListField(0x2, value); }

        /// <summary>
        /// A plain stored column despite sitting in this region; it is not part of the bit mask.
        /// </summary>
        public int LastUsedIncomeCategory { get; set; }

        #endregion Order list constants

        #region Order summary constants

        /// <summary>
        /// The eight order-summary flags use bits 0x1 through 0x80 of VisFelterOversikt. Each
        /// getter tests its bit with &gt; 0, so a stored value of 0x41 reads MaterialPrice and
        /// Total as true and the rest as false.
        /// </summary>
        [SQLite.Ignore]
        public bool OrderSummaryFieldMaterialPrice { get => (VisFelterOversikt & 0x1) > 0; set => SetOrderSummaryField(0x1, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldWholesaler { get => (VisFelterOversikt & 0x2) > 0; set => SetOrderSummaryField(0x2, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldDate { get => (VisFelterOversikt & 0x4) > 0; set => SetOrderSummaryField(0x4, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldArticleNumber { get => (VisFelterOversikt & 0x8) > 0; set => SetOrderSummaryField(0x8, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldStartFinishDate { get => (VisFelterOversikt & 0x10) > 0; set => SetOrderSummaryField(0x10, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldParticipants { get => (VisFelterOversikt & 0x20) > 0; set => SetOrderSummaryField(0x20, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldTotal { get => (VisFelterOversikt & 0x40) > 0; set => SetOrderSummaryField(0x40, value); }

        [SQLite.Ignore]
        public bool OrderSummaryFieldMergeMatchingElements { get => (VisFelterOversikt & 0x80) > 0; set => SetOrderSummaryField(0x80, value); }

        /// <summary>
        /// Read-modify-write on the whole mask: only the given bit changes, and all other bits,
        /// including ones no property reads, keep their stored value. A value with several bits set
        /// would set or clear all of them together.
        /// </summary>
        private void SetOrderSummaryField(int bit, bool visible)
        {
            int field = VisFelterOversikt;
            if (visible)
            {
                // Add a bit (UNION)
                field |= bit;
            }
            else
            {
                // Remove a bit (NOT INTERSECT)
                field &= ~bit;
            }
            // Writing back through the stored property is what makes the change persist, since the
            // flag properties themselves are ignored by SQLite.
            VisFelterOversikt = field;
        }

        #endregion Order summary constants

        /// <summary>
        /// Replaces only properties that are null. Existing strings, including empty ones, are left
        /// as they are, and value-type properties such as the ints, bools and the double?
        /// SistPaaslag are not touched. A second call changes nothing.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (KB1 == null)
                KB1 = String.Empty;
            if (KB2 == null)
                KB2 = String.Empty;
            if (Fase == null)
                Fase = String.Empty;
            if (SisteOrdreIdBaksystem == null)
                SisteOrdreIdBaksystem = String.Empty;
            if (ConnectionGuid == null)
                ConnectionGuid = String.Empty;
            if (SyncIP == null)
                SyncIP = string.Empty;
            if (SyncIP2 == null)
                SyncIP2 = string.Empty;
            if (TidMal == null)
                TidMal = String.Empty;
            if (DefaultSIP == null)
                DefaultSIP = String.Empty;
            if (DefaultNumericSIP == null)
                DefaultNumericSIP = string.Empty;
            if (TMSLastTimerStartTimeAsText == null)
                TMSLastTimerStartTimeAsText = string.Empty;
            if (VersionClient == null)
                VersionClient = String.Empty;
            if (FormalListe == null)
                FormalListe = new byte[0];
        }

        /// <summary>
        /// Same bit logic as SetOrderSummaryField, applied to VisFelterOrdreliste. Example: with
        /// 0x111 stored, setting OrderListDisplayDates to false computes 0x111 &amp; ~0x10 = 0x101
        /// (257); setting it to false again leaves 0x101.
        /// </summary>
        private void SetOrderListField(int bit, bool visible)
        {
            var field = VisFelterOrdreliste;
            if (visible)
            {
                // Add a bit (UNION)
                field |= bit;
            }
            else
            {
                // Remove a bit (NOT INTERSECT)
                field &= ~bit;
            }
            VisFelterOrdreliste = field;
        }
    }
}
