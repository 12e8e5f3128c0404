/*
 * Describes one row of ReportHoursSummaryView, combining hour entries with order, customer,
 * grouping, income-category and rejection details. sqlite-net maps the public read/write
 * properties to columns by property name. The [Ignore] properties derive DateTime values from the
 * StartTime and EndTime strings on each read, so the strings are the only stored form of those
 * times.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [SkipInit]
    [Table("ReportHoursSummaryView")]
    public class VReportHoursSummary
    {
        [Ignore]
        public DateTime StartDateTime => DateHelper.ConvertToSqlDate(StartTime);

        [Ignore]
        public DateTime EndDateTime => DateHelper.ConvertToSqlDate(EndTime);

        // data
        public int EmployeeID { get; set; }
        public DateTime Date { get; set; }

        /// <summary>
        /// The DataMember name only affects serializers that honor it. sqlite-net has no [Column]
        /// attribute here, so it still reads this value from a column named SalarycodeDescription.
        /// </summary>
        [DataMember(Name = "Description")]
        public string SalarycodeDescription { get; set; }

        public string SalarycodeID { get; set; }
        /// <summary>
        /// Unit and HoursType are strings here and EmployeeID is an int, while VReportHoursAndCosts
        /// types the same names the other way round. Values cannot move between the two models
        /// without conversion.
        /// </summary>
        public string Unit { get; set; }
        public string HoursType { get; set; }
        public int Summarize { get; set; }
        public string Info { get; set; }
        public double Hours { get; set; }
        public double Km { get; set; }
        public double Other { get; set; }

        public string DisplayOrderNumber { get; set; }
        public int OrderId { get; set; }
        public string CustomerName { get; set; }
        public string WorkplaceAddress { get; set; }

        public double Rate { get; set; }

        [XmlIgnore]
        public string StartTime { get; set; }

        [XmlIgnore]
        public string EndTime { get; set; }

        public double StartMileage { get; set; }
        public double EndMileage { get; set; }

        public string TravelLogPurpose { get; set; }
        public string TravelLogAddressFrom { get; set; }
        public string TravelLogAddressTo { get; set; }
        public int TravelLogPassengers { get; set; }
        public string TravelLogPassengerNamesKm { get; set; }
        public int TravelLogTrailer { get; set; }
        public double TravelLogTrailerKm { get; set; }
        public string TravelLogTrailerComment { get; set; }
        public int TravelLogBadRoad { get; set; }
        public double TravelLogBadRoadKm { get; set; }
        public string TravelLogInfo { get; set; }

        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public string Grouping1Description { get; set; }
        public string Grouping2Description { get; set; }
        /// <summary>
        /// sqlite-net matches this property to a column spelled exactly Grouping3Descriptiong, so
        /// renaming it changes which column is read.
        /// </summary>
        public string Grouping3Descriptiong { get; set; }

		public string IncomeCategoryId { get; set; }
		public string IncomeCategory { get; set; }
        public string IncomeCategoryDescription { get; set; }

        public int FR_RejectedBy { get; set; }
        public string RejectedByBackofficeID { get; set; }
        public string RejectedByName { get; set; }
        public string RejectReason { get; set; }
    }
}
