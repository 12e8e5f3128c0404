/*
 * Read model for QuoteReportHoursAndCostsView, one row per hours or cost line on a quote. It has
 * salary code, employee, income category, pricing, mileage, travel log, grouping and installation
 * columns. Date is mapped directly as a DateTime. StartTime and EndTime stay text and are excluded
 * from XML serialization. The read-only StartDateTime and EndDateTime parse them with
 * DateHelper.ConvertToSqlDate on each access.
 */
using System;
using NorbeVio.Dal.Core;
using SQLite;
using System.Xml.Serialization;
using NorbeVio.Dal.DevTools;

namespace NorbeVio.Dal.Models {
    [Table("QuoteReportHoursAndCostsView")]
    [SkipInit]
    public class VQuoteReportHoursAndCosts {
        public int QuoteId { get; set; }
        public DateTime Date { get; set; }
        public string SalarycodeID { get; set; }
        public string Description { get; set; }
        public string EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public int Unit { get; set; }
        public double Hours { get; set; }
        public double Km { get; set; }
        public double Other { get; set; }
        public string IncomeCategoryID { get; set; }
        public string IncomeCategoryName { get; set; }
        public string IncomeCategoryDescription { get; set; }
        public double IncomeCategoryPrice { get; set; }
        public double IncomeCategoryCost { get; set; }
        public double IncomeCategoryQuantity { get; set; }
        public double Price { get; set; }
        public double Cost { get; set; }
        public double Sum { get; set; }
        public double Rate { get; set; }
        public int RateRequired { get; set; }
        public double StartMileage { get; set; }
        public double EndMileage { get; set; }
        /// <summary>
        /// XmlIgnore keeps the raw text out of XmlSerializer output. XmlSerializer also skips the
        /// getter-only StartDateTime, so XML carries neither form of the start time, and the same
        /// holds for the end time.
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

        /// <summary>
        /// Grouping1 to Grouping3 are carried as plain text, and nothing in this class orders or
        /// groups rows by them.
        /// </summary>
        public string Grouping1 { get; set; }
        public string Grouping2 { get; set; }
        public string Grouping3 { get; set; }
        public int InvoiceCostType { get; set; }
        public double CustomerPrice { get; set; }
        public string FromActiveTimer { get; set; }
        public int InstallationID { get; set; }
        public string InstallationName { get; set; }
        public string InstallationBackofficeID { get; set; }

        /// <summary>
        /// This property is read-only; to change the start time, assign StartTime. It returns a
        /// non-nullable DateTime whatever StartTime holds.
        /// </summary>
        [Ignore]
        public DateTime StartDateTime {
            get {
                return DateHelper.ConvertToSqlDate(StartTime);
            }
        }
        [Ignore]
        public DateTime EndDateTime {
            get {
                return DateHelper.ConvertToSqlDate(EndTime);
            }
        }
        public string Syncstatus { get; set; }
    }
}
