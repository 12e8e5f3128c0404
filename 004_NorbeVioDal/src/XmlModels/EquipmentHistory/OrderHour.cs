/*
 * Maps one OrderHour XML element for XmlSerializer, covering a dated entry with employee, amount
 * and rate fields, travel-log fields and installation fields. Numeric elements are parsed on read
 * into int or double, and dates into DateTime, while everything else stays as raw text. Properties
 * are written in declaration order when serializing, and each is matched by its exact element
 * name.
 */
using System;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    [XmlRoot(ElementName = "OrderHour")]
    public class OrderHour
    {
        [XmlElement(ElementName = "OrderNumber")]
        public int OrderNumber { get; set; }
        /// <summary>
        /// Date is parsed as xs:dateTime. A missing element leaves DateTime.MinValue, and text in
        /// another format makes deserialization throw.
        /// </summary>
        [XmlElement(ElementName = "Date")]
        public DateTime Date { get; set; }
        [XmlElement(ElementName = "SalarycodeID")]
        public string SalarycodeID { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
        [XmlElement(ElementName = "EmployeeID")]
        public string EmployeeID { get; set; }
        [XmlElement(ElementName = "EmployeeName")]
        public string EmployeeName { get; set; }
        [XmlElement(ElementName = "Unit")]
        public int Unit { get; set; }
        /// <summary>
        /// Hours, Km, Other and Rate are doubles parsed with the invariant format, so 1.5 reads as
        /// one and a half while 1,5 makes deserialization throw.
        /// </summary>
        [XmlElement(ElementName = "Hours")]
        public double Hours { get; set; }
        [XmlElement(ElementName = "Km")]
        public double Km { get; set; }
        [XmlElement(ElementName = "Other")]
        public double Other { get; set; }
        [XmlElement(ElementName = "Rate")]
        public double Rate { get; set; }
        [XmlElement(ElementName = "RateRequired")]
        public int RateRequired { get; set; }
        /// <summary>
        /// StartMileage and EndMileage are read as given. Nothing here derives Km from their
        /// difference or checks that the end exceeds the start.
        /// </summary>
        [XmlElement(ElementName = "StartMileage")]
        public double StartMileage { get; set; }
        [XmlElement(ElementName = "EndMileage")]
        public double EndMileage { get; set; }
        [XmlElement(ElementName = "Summarize")]
        public int Summarize { get; set; }
        [XmlElement(ElementName = "Info")]
        public string Info { get; set; }
        [XmlElement(ElementName = "TravelLogPurpose")]
        public string TravelLogPurpose { get; set; }
        [XmlElement(ElementName = "TravelLogAddressFrom")]
        public string TravelLogAddressFrom { get; set; }
        [XmlElement(ElementName = "TravelLogAddressTo")]
        public string TravelLogAddressTo { get; set; }
        [XmlElement(ElementName = "TravelLogPassengers")]
        public int TravelLogPassengers { get; set; }
        /// <summary>
        /// TravelLogPassengerNamesKm is a string, unlike the numeric TravelLogTrailerKm and
        /// TravelLogBadRoadKm, so its text is kept as sent.
        /// </summary>
        [XmlElement(ElementName = "TravelLogPassengerNamesKm")]
        public string TravelLogPassengerNamesKm { get; set; }
        [XmlElement(ElementName = "TravelLogTrailer")]
        public int TravelLogTrailer { get; set; }
        [XmlElement(ElementName = "TravelLogTrailerKm")]
        public double TravelLogTrailerKm { get; set; }
        [XmlElement(ElementName = "TravelLogTrailerComment")]
        public string TravelLogTrailerComment { get; set; }
        [XmlElement(ElementName = "TravelLogBadRoad")]
        public int TravelLogBadRoad { get; set; }
        [XmlElement(ElementName = "TravelLogBadRoadKm")]
        public double TravelLogBadRoadKm { get; set; }
        [XmlElement(ElementName = "TravelLogInfo")]
        public string TravelLogInfo { get; set; }
        [XmlElement(ElementName = "Grouping1")]
        public string Grouping1 { get; set; }
        [XmlElement(ElementName = "Grouping2")]
        public string Grouping2 { get; set; }
        [XmlElement(ElementName = "Grouping3")]
        public string Grouping3 { get; set; }
        [XmlElement(ElementName = "InvoiceCostType")]
        public int InvoiceCostType { get; set; }
        [XmlElement(ElementName = "CustomerPrice")]
        public double CustomerPrice { get; set; }
        [XmlElement(ElementName = "FromActiveTimer")]
        public string FromActiveTimer { get; set; }
        /// <summary>
        /// Price and Cost are strings while CustomerPrice is a double. These two therefore keep
        /// their text unparsed, and an empty element reads as an empty string rather than failing.
        /// </summary>
        [XmlElement(ElementName = "Price")]
        public string Price { get; set; }
        [XmlElement(ElementName = "Cost")]
        public string Cost { get; set; }
        [XmlElement(ElementName = "PriceOrigin")]
        public string PriceOrigin { get; set; }
        [XmlElement(ElementName = "CostOrigin")]
        public string CostOrigin { get; set; }
        [XmlElement(ElementName = "InstallationID")]
        public int InstallationID { get; set; }
        [XmlElement(ElementName = "InstallationName")]
        public string InstallationName { get; set; }
        [XmlElement(ElementName = "InstallationBackofficeID")]
        public string InstallationBackofficeID { get; set; }
        /// <summary>
        /// StartTime and EndTime are strings, separate from the DateTime Date field, so their text
        /// is stored with no time parsing.
        /// </summary>
        [XmlElement(ElementName = "StartTime")]
        public string StartTime { get; set; }
        [XmlElement(ElementName = "EndTime")]
        public string EndTime { get; set; }
    }
}
