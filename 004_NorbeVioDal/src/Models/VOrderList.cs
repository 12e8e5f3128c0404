/*
 * Read model for OrderListView, one row per order keyed by IdOrdre, with customer, work address,
 * contact, status, priority, installation, signature and scheduling columns. Every date is stored
 * as text and converted through DateHelper by [Ignore] properties. Signature dates are nullable
 * and use the checklist format. Start, finish, received and slack dates are non-nullable and use
 * GetDbDateTimeString. Work coordinates are integers scaled down by one million on read.
 */
using NorbeVio.Dal.Core;
using SQLite;
using System;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Parser;
using System.Diagnostics;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("OrderListView")]
    [NorbeVio.Dal.DevTools.SkipInit]
    [DebuggerDisplay("Order id {IdOrdre} - nummer {Ordrenummer}")]
    public class VOrderList {

        [PrimaryKey]
        public int IdOrdre { get; set; }
        /// <summary>
        /// Read and written as the checklist date format; assigning null clears the date.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateUser {
            get {
                return DateHelper.GetNullableDateTime(SignaturDato);
            }
            set {
                SignaturDato = value.HasValue ? DateHelper.GetDbDateTimeStringForCheckList(value.Value) : string.Empty;
            }
        }
        /// <summary>
        /// Unlike VFinishOrder, the customer date here is written in the same checklist format as
        /// the user date. A null becomes an empty string.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateCustomer {
            get {
                return DateHelper.GetNullableDateTime(SignaturDatoKunde);
            }
            set {
                SignaturDatoKunde = value.HasValue ? DateHelper.GetDbDateTimeStringForCheckList(value.Value) : string.Empty;
            }
        }
        public string Ordrenummer { get; set; }
        public int RuteSekvens { get; set; }
        public string Melding { get; set; }
        public bool FinishedNotSigned { get; set; }
        public bool Ledig { get; set; }
        public OrderType OrdreType { get; set; }
        public string Rekvisisjon { get; set; }
        public int KundeNummer { get; set; }
        public string KundeNavn { get; set; }
        public string Workplace { get; set; }
        public string ArbAdresseNavn { get; set; }
        public string Arbeidssted { get; set; }
        public string ArbAdresse2 { get; set; }
        public string ArbAdresse3 { get; set; }
        public string ArbAdresse4 { get; set; }
        public string ArbGateNummer { get; set; }
        public string ArbPostnr { get; set; }
        public string ArbPoststed { get; set; }
        public string ArbLand { get; set; }
        public string StartDato { get; set; }
        public string FerdigDato { get; set; }

        /// <summary>
        /// GetDateTime returns a plain DateTime and the setter has no null branch. StartDato
        /// therefore cannot be cleared through this property, and FinishDate behaves the same way.
        /// </summary>
        [Ignore]
        public DateTime StartDate {
            get {
                return DateHelper.GetDateTime(StartDato);
            }
            set {
                StartDato = DateHelper.GetDbDateTimeString(value);
            }
        }
        [Ignore]
        public DateTime FinishDate {
            get {
                return DateHelper.GetDateTime(FerdigDato);
            }
            set {
                FerdigDato = DateHelper.GetDbDateTimeString(value);
            }
        }
        /// <summary>
        /// The value is stored in millionths. WorkLocationLatitude divides by 1000000.0 in double
        /// arithmetic, so 59913900 reads as 59.9139 and 0 reads as 0.0.
        /// </summary>
        public int ArbLatitude { get; set; }
        [Ignore]
        public double WorkLocationLatitude {
            get {
                return ((double)ArbLatitude) / 1000000.0;
            }
        }

        /// <summary>
        /// This uses the same scaling as latitude, so -1000000 reads as -1.0.
        /// </summary>
        public int ArbLongitude { get; set; }
        [Ignore]
        public double WorkLocationLongitude {
            get {
                return ((double)ArbLongitude) / 1000000.0;
            }
        }
        public string Telefon1 { get; set; }
        public string Telefon2 { get; set; }
        public string ePostAdresse { get; set; }
        public OrderStatus Tilstand { get; set; }
        public bool Hovedeier { get; set; }
        public bool RushOrder { get; set; }
        public bool SmsOrder { get; set; }
        public int PrioritySetting { get; set; }
        public string PriorityID { get; set; }
        public bool InternalOrder { get; set; }
        /// <summary>
        /// These participant strings stay raw here. VFinishOrder shows OrderParticipantsParser
        /// turning the same column names into lists.
        /// </summary>
        public string NyeDeltagere { get; set; }
        public string AndreDeltagere { get; set; }
        public int Lest { get; set; }
        public int Elementer { get; set; }
        public string OrdreDato { get; set; }
        /// <summary>
        /// PreSlackDateTime and PostSlackDateTime wrap the PreSlackDate and PostSlackDate columns
        /// declared at the end of the class.
        /// </summary>
        [Ignore]
        public DateTime PreSlackDateTime {
            get {
                return DateHelper.GetDateTime(PreSlackDate);
            }
            set {
                PreSlackDate = DateHelper.GetDbDateTimeString(value);
            }
        }
        [Ignore]
        public DateTime PostSlackDateTime {
            get {
                return DateHelper.GetDateTime(PostSlackDate);
            }
            set {
                PostSlackDate = DateHelper.GetDbDateTimeString(value);
            }
        }
        /// <summary>
        /// ReceivedDate is the typed form of OrdreDato. Its name differs from the column, but the
        /// conversion matches StartDate.
        /// </summary>
        [Ignore]
        public DateTime ReceivedDate {
            get {
                return DateHelper.GetDateTime(OrdreDato);
            }
            set {
                OrdreDato = DateHelper.GetDbDateTimeString(value);
            }
        }
        public string SortOrderNumber { get; set; }
        public string SortAddress1 { get; set; }
        public string SortAddress2 { get; set; }
        public int PurchaseCount { get; set; }
        public int OrdreKategori { get; set; }
        public int OrdreKategori_0 { get; set; }
        public int OrdreKategori_999 { get; set; }
        public string OrderDescriptionLine { get; set; }
        public bool OrderInExtraFolder { get; set; }

        public int ID_Installation { get; set; }
        public string IdBaksystem { get; set; }

        public string InstallationName { get; set; }
        /// <summary>
        /// This binds the property to the EquipmentType column, which lacks the Installation_
        /// prefix the property name carries.
        /// </summary>
        [ColumnAttribute("EquipmentType")]
        public Enums.EquipmentType Installation_EquipmentType { get; set; }
        public int InstallationOrigin { get; set; }
        /// <summary>
        /// InstallationStatus is a plain int here, while VInstallationList maps the same name to
        /// the InstallationStatus enum.
        /// </summary>
        public int InstallationStatus { get; set; }
        public string Hovedordre { get; set; }

        public string SignaturDato { get; set; }
        public string SignaturDatoKunde { get; set; }
        public int KundeSignaturNoneReason { get; set; }
        public bool ShowIncalendar { get; set; }

        public string PreSlackDate { get; set; }
        public string PostSlackDate { get; set; }
        public string OrderName { get; set; }
    }
}
