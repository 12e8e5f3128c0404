/*
 * Read model for FinishOrderView. It carries an order's signature and finish dates, its
 * participant lists and counters over its materials, time entries, checklists, appointments, tasks
 * and documents. Dates and participants sit in string columns. The [Ignore] properties convert
 * them on every access through DateHelper and OrderParticipantsParser, so a typed property and its
 * string column cannot drift apart.
 */
using System.Collections.Generic;
using NorbeVio.Dal.Core;
using SQLite;
using NorbeVio.Dal.Parser;
using System;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("FinishOrderView")]
    [SkipInit]
    public class VFinishOrder {
        public int IdOrdre { get; set; }
        public string SignaturDato { get; set; }
        public string SignaturDatoKunde { get; set; }
        public string FerdigDato { get; set; }
        /// <summary>
        /// AndreDeltagere and NyeDeltagere hold participant lists in the string form that
        /// OrderParticipantsParser.GetStringValue writes and ParseFromString reads back.
        /// </summary>
        public string AndreDeltagere { get; set; }
        public string NyeDeltagere { get; set; }
        public int KundeSignaturNoneReason { get; set; }
        public bool HovedEier { get; set; }
        public int MateriellCount { get; set; }
        public int MateriellCountZero { get; set; }
        public int MateriellCountUnfinished { get; set; }
        public int TidAnnetCount { get; set; }
        public int TidAnnetCountZero { get; set; }
        public int ChecklistCount { get; set; }
        public bool OrdreSignaturKreves { get; set; }
        public int UnfinishedAppointmentCount { get; set; }
        public bool KundeSignaturKreves { get; set; }
        public int DeclarationOfConformityNotFilled { get; set; }
        public int OrderTasksUnfinished { get; set; }
        public int SentPurchaseOrders { get; set; }

        /// <summary>
        /// The getter reads SignaturDato; assigning null clears the date.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateUser {
            get {
                return DateHelper.GetNullableDateTime(SignaturDato);
            }
            set {
                // The cast to DateTime runs only in the HasValue branch, so a null never reaches
                // the checklist formatter.
                SignaturDato = value.HasValue ? DateHelper.GetDbDateTimeStringForCheckList((DateTime)value) : string.Empty;
            }
        }

        /// <summary>
        /// Assigning null clears the date; this setter uses GetDbDateTimeString, not the
        /// checklist format used for SignaturDato.
        /// </summary>
        [Ignore]
        public DateTime? SignatureDateCustomer {
            get {
                return DateHelper.GetNullableDateTime(SignaturDatoKunde);
            }
            set {
                SignaturDatoKunde = value.HasValue ? DateHelper.GetDbDateTimeString(value.Value) : string.Empty;
            }
        }

        /// <summary>
        /// Each read parses AndreDeltagere again. The setter is the only place in this class that
        /// writes that column, so an edited list must be assigned back to this property before the
        /// change reaches the stored string.
        /// </summary>
        [Ignore]
        public List<OrderParticipant> OtherParticipants {
            get {
                return OrderParticipantsParser.ParseFromString(AndreDeltagere);
            }
            set {
                AndreDeltagere = OrderParticipantsParser.GetStringValue(value);
            }
        }

        /// <summary>
        /// This is the same parse and serialize round trip as OtherParticipants, over the
        /// NyeDeltagere column.
        /// </summary>
        [Ignore]
        public List<OrderParticipant> NewParticipants {
            get {
                return OrderParticipantsParser.ParseFromString(NyeDeltagere);
            }
            set {
                NyeDeltagere = OrderParticipantsParser.GetStringValue(value);
            }
        }

        public int UnfinishedOSCDocuments { get; set; }
        public int ChecklistCountNotFinished { get; set; }
        public int DescriptionCount { get; set; }
    }
}
