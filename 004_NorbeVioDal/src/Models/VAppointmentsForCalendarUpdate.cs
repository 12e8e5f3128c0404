/*
 * Reads rows from the AppointmentsForCalendarUpdate view, each combining appointment fields, an
 * AppointmentChangeFlag and the number, customer, work address and contact fields of its order.
 */
using NorbeVio.Dal.DevTools;
using NorbeVio.Dal.Enums;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("AppointmentsForCalendarUpdate")]
    [SkipInit]
    public class VAppointmentsForCalendarUpdate
    {
        /// <summary>
        /// Column maps the view's ID_Appointment onto IdAppointment, so the property can be renamed
        /// freely but the attribute text must match the view.
        /// </summary>
        [Column("ID_Appointment")]
        public int IdAppointment { get; set; }

        /// <summary>
        /// StartDate and FinishDate arrive as text and are not parsed anywhere in this class.
        /// </summary>
        public string StartDate { get; set; }

        public string FinishDate { get; set; }

        public string Subject { get; set; }

        public string Location { get; set; }

        public string Description { get; set; }

        public AppointmentChangeFlag ChangeFlag { get; set; }

        //ORDERINFO
        public int IdOrdre { get; set; }

        public string Ordrenummer { get; set; }

        public string KundeNavn { get; set; }

        public string ArbPostnr { get; set; }

        public string ArbPoststed { get; set; }

        public string ArbAdresseNavn { get; set; }

        public string Arbeidssted { get; set; }

        public string ArbGateNummer { get; set; }

        public string ArbAdresse2 { get; set; }

        public string Kontakt { get; set; }

        public string Telefon1 { get; set; }

        public string Telefon2 { get; set; }

        public string ePostAdresse { get; set; }

        public string OrderDescriptions { get; set; }
    }
}
