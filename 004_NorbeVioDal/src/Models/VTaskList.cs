/*
 * Maps rows of OrderTaskListView for sqlite-net and adds four ignored DateTime views over its text
 * date columns. StartDate and FinishDate convert through DateHelper.GetDateTime to a plain
 * DateTime. ActualStartDate and ActualEndDate convert through GetNullableDateTime to a DateTime?.
 * Unlike the other models, it has no constructor and does not implement ISetDefaultValuesWhenNull,
 * so its string properties stay null until something assigns them.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [Table("OrderTaskListView")]
    public class VTaskList
    {
        #region Properties

        /// <summary>
        /// The getter and setter both work on StartDate, so setting StartDateTime rewrites the
        /// stored text in the format that DateHelper.GetDbDateTimeString produces.
        /// </summary>
        [Ignore]
        public System.DateTime StartDateTime
        {
            get
            {
                return DateHelper.GetDateTime(StartDate);
            }
            set
            {
                StartDate = DateHelper.GetDbDateTimeString(value);
            }
        }

        /// <summary>
        /// The same pairing as StartDateTime, applied to FinishDate.
        /// </summary>
        [Ignore]
        public System.DateTime FinishDateTime
        {
            get
            {
                return DateHelper.GetDateTime(FinishDate);
            }
            set
            {
                FinishDate = DateHelper.GetDbDateTimeString(value);
            }
        }

        /// <summary>
        /// The setter passes the nullable value straight to GetDbDateTimeString, whereas VQuoteList
        /// turns null into an empty string itself.
        /// </summary>
        [Ignore]
        public System.DateTime? ActualStartDateConverted
        {
            get
            {
                return DateHelper.GetNullableDateTime(ActualStartDate);
            }
            set
            {
                ActualStartDate = DateHelper.GetDbDateTimeString(value);
            }
        }

        /// <summary>
        /// The same nullable pairing as ActualStartDateConverted, applied to ActualEndDate.
        /// </summary>
        [Ignore]
        public System.DateTime? ActualEndDateConverted
        {
            get
            {
                return DateHelper.GetNullableDateTime(ActualEndDate);
            }
            set
            {
                ActualEndDate = DateHelper.GetDbDateTimeString(value);
            }
        }

        public int ID_Appointment { get; set; }

        public int FR_Ordre { get; set; }

        public int FR_Ansatt { get; set; }

        public string StartDate { get; set; }

        public string FinishDate { get; set; }

        public string ActualStartDate { get; set; }

        public string ActualEndDate { get; set; }

        public string Subject { get; set; }

        public string Location { get; set; }

        public string Description { get; set; }

        //Appointment Task Status
        public int TaskStatus { get; set; }

        public string DisplayOrderNumber { get; set; }

        public string Ordrenummer { get; set; }

        public string ArbAdresseNavn { get; set; }

        public string Arbeidssted { get; set; }

        public string ArbGateNummer { get; set; }

        public string ArbAdresse2 { get; set; }

        public string ArbAdresse3 { get; set; }

        public string ArbPostnr { get; set; }

        public string ArbPoststed { get; set; }

        public string ArbAdresse4 { get; set; }

        public int ShowIncalendar { get; set; }

        //used on TaskGroupedbyWorkplaceListPage
        public string KundeNavn { get; set; }

        #endregion
    }
}
