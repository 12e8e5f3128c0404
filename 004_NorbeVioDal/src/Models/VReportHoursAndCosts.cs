/*
 * Describes one row of ReportHoursAndCostsView, with hours, mileage, travel-log, grouping,
 * installation and income-category values for a single entry. sqlite-net fills each public
 * read/write property by matching it to a column of the same name. The two [Ignore] properties
 * turn the stored StartTime and EndTime strings into DateTime values each time they are read.
 */
using System;
using System.Xml.Serialization;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// The name in [Table] is the database object sqlite-net queries. No property here carries
    /// [Column], so renaming a property changes the column it is read from.
    /// </summary>
    [SkipInit]
    [Table("ReportHoursAndCostsView")]
    public class VReportHoursAndCosts
    {
        /// <summary>
        /// Converted from StartTime through DateHelper.ConvertToSqlDate on every access, with
        /// nothing cached. [Ignore] stops sqlite-net from expecting a StartDateTime column.
        /// </summary>
        [Ignore]
        public DateTime StartDateTime => DateHelper.ConvertToSqlDate(StartTime);

        /// <summary>
        /// Derived from EndTime in the same way as StartDateTime.
        /// </summary>
        [Ignore]
        public DateTime EndDateTime => DateHelper.ConvertToSqlDate(EndTime);

		// data
        public int OrderNumber { get; set; }
        public DateTime Date { get; set; }
        public string SalarycodeID { get; set; }
        public string Description { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public int Unit { get; set; }
        public int HoursType { get; set; }
        public double Hours { get; set; }
        public double Km { get; set; }
        public double Other { get; set; }
        public double Rate { get; set; }
        public int RateRequired { get; set; }
        public double StartMileage { get; set; }
        public double EndMileage { get; set; }

        /// <summary>
        /// Raw stored text behind StartDateTime; [XmlIgnore] keeps it out of XmlSerializer output.
        /// </summary>
        [XmlIgnore]
        public string StartTime { get; set; }

        [XmlIgnore]
        public string EndTime { get; set; }
		public int Summarize { get; set; }
        public string Info { get; set; }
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
        public int InvoiceCostType { get; set; }
        public double CustomerPrice { get; set; }
		public string FromActiveTimer { get; set; }
        public int InstallationID { get; set; }
        public string InstallationName { get; set; }
        public string InstallationBackofficeID { get; set; }
		public string Syncstatus { get; set; }
        public bool Changed { get; set; }
        public string IncomeCategoryId { get; set; }
		public string IncomeCategory { get; set; }
		public string IncomeCategoryDescription { get; set; }
    }
}
