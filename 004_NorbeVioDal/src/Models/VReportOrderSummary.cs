/*
 * Describes one row of ReportHeadingView, the heading data for an order report: order, customer,
 * workplace, company, signature and label columns. sqlite-net fills the stored properties, binding
 * [Column]-marked ones to underscore-spelled column names. The [Ignore] properties derive DateTime
 * values from stored date strings and parse the three grouping blobs into GroupingValue lists on
 * each read. DataMember names on those derived properties reuse the stored field names, and
 * [XmlIgnore] keeps the raw strings and blobs out of XML output. OrderDateTime is the only derived
 * property with a setter, and it writes back into OrderDate.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// [Table] names the view sqlite-net reads. Properties without [Column] map to columns of their
    /// own name; those with [Column] bind to the underscore-spelled columns.
    /// </summary>
    [SkipInit]
    [Table("ReportHeadingView")]
    public class VReportOrderSummary
    {
        /// <summary>
        /// Each DateTime property here is recomputed from its string field on every access. Its
        /// DataMember name reuses that string field's name, so serializers honoring DataMember emit
        /// the converted value where the raw string would go.
        /// </summary>
        [Ignore]
        [DataMember(Name = "StartDate")]
        public DateTime StartDateTime => DateHelper.ConvertToSqlDate(StartDate);

        [Ignore]
        [DataMember(Name = "FinishDate")]
        public DateTime FinishDateTime => DateHelper.ConvertToSqlDate(FinishDate);

        /// <summary>
        /// Reading goes through DateHelper.GetDateTime, not ConvertToSqlDate as the other dates
        /// here use. Writing stores DateHelper.GetDbDateTimeString(value, false) into OrderDate.
        /// Only that string persists, and later reads parse it again.
        /// </summary>
        [Ignore]
        [DataMember(Name = "OrderDate")]
        public DateTime OrderDateTime
        {
            get { return DateHelper.GetDateTime(OrderDate); }
            set { OrderDate = DateHelper.GetDbDateTimeString(value, false); }
        }

        [Ignore]
        [DataMember(Name = "Customer_Signature_Date")]
        public DateTime CustomerSignatureDateTime =>
            DateHelper.ConvertToSqlDate(CustomerSignatureDate);

        [Ignore]
        [DataMember(Name = "User_Signature_Date")]
        public DateTime UserSignatureDateTime => DateHelper.ConvertToSqlDate(UserSignatureDate);

        /// <summary>
        /// Each read parses Grouping1Values afresh and returns a new list, so edits to the returned
        /// list never reach the stored blob.
        /// </summary>
        [Ignore]
        [DataMember(Name = "Grouping1_Values")]
        public List<GroupingValue> Grouping1ValuesList => GetGroupings(Grouping1Values);

        [Ignore]
        [DataMember(Name = "Grouping2_Values")]
        public List<GroupingValue> Grouping2ValuesList => GetGroupings(Grouping2Values);

        [Ignore]
        [DataMember(Name = "Grouping3_Values")]
        public List<GroupingValue> Grouping3ValuesList => GetGroupings(Grouping3Values);

        /// <summary>
        /// Parses a grouping blob with BlobParser.ParseBlob(source, true) and builds one
        /// GroupingValue per parsed entry from elements 0 to 3, in that order. Every entry is
        /// expected to supply at least four elements. The result keeps the parser's entry order,
        /// and all three GroupingNValuesList properties share this method.
        /// </summary>
        private List<GroupingValue> GetGroupings(byte[] source)
        {
            var values = BlobParser.ParseBlob(source, true);

            var result = new List<GroupingValue>();

            foreach (var value in values)
            {
                result.Add(new GroupingValue(value[0], value[1], value[2], value[3]));
            }

            return result;
        }

        public int HandymanNo { get; set; }
        public string DisplayOrderNumber { get; set; }
        /// <summary>
        /// OrderType and the int fields beside it are copied from the view with no conversion. The
        /// three UseGrouping values are the only bools among them.
        /// </summary>
        public int OrderType { get; set; }
        public int InternalOrder { get; set; }
        public int Quote { get; set; }
        public int FixedPrice { get; set; }
        public bool UseGrouping1 { get; set; }
        public bool UseGrouping2 { get; set; }
        public bool UseGrouping3 { get; set; }
        public int FreeOrder { get; set; }

        /// <summary>
        /// Stored date text behind OrderDateTime. [XmlIgnore] keeps this raw string out of XML
        /// output, as on StartDate, FinishDate and the signature dates.
        /// </summary>
        [XmlIgnore]
        public string OrderDate { get; set; }

        [XmlIgnore]
        public string StartDate { get; set; }

        [XmlIgnore]
        public string FinishDate { get; set; }

        public int MainParticipant { get; set; }
        public string MainParticipantName { get; set; }
        public int RouteSequence { get; set; }
        public string Message { get; set; }
        public int FinishedNotSigned { get; set; }
        public string Requisition { get; set; }
        public string CustomerReference { get; set; }
        public string MainOrder { get; set; }
        public string PriorityID { get; set; }
        public string CustomerName { get; set; }
        public string CustomerAddressName { get; set; }
        public string CustomerAddress1 { get; set; }
        public string CustomerAddress2 { get; set; }
        public string CustomerAddress3 { get; set; }
        public string CustomerAddress4 { get; set; }
        public string CustomerStreetNo { get; set; }
        public string CustomerPostalCode { get; set; }
        public string CustomerPostalArea { get; set; }
        public string CustomerCountry { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerBackofficeID { get; set; }
        public string WorkplaceAddressName { get; set; }
        public string WorkplaceAddress1 { get; set; }
        public string WorkplaceAddress2 { get; set; }
        public string WorkplaceAddress3 { get; set; }
        public string WorkplaceAddress4 { get; set; }
        public string WorkplaceStreetNo { get; set; }
        public string WorkplacePostalCode { get; set; }
        public string WorkplacePostalArea { get; set; }
        public string WorkplaceCountry { get; set; }
        public string Contact { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string OtherParticipants { get; set; }
        public string NewParticipants { get; set; }

        /// <summary>
        /// Raw blob for the view's Grouping1_Values column. [XmlIgnore] keeps the bytes out of XML,
        /// and Grouping1ValuesList exposes the parsed form.
        /// </summary>
        [XmlIgnore]
        [Column("Grouping1_Values")]
        public byte[] Grouping1Values { get; set; }

        [XmlIgnore]
        [Column("Grouping2_Values")]
        public byte[] Grouping2Values { get; set; }

        [XmlIgnore]
        [Column("Grouping3_Values")]
        public byte[] Grouping3Values { get; set; }

        /// <summary>
        /// The signature bytes, name and dates bind to underscore column names through [Column],
        /// and DataMember gives serializers the same spelling.
        /// </summary>
        [Column("Customer_Signature")]
        [DataMember(Name = "Customer_Signature")]
        public byte[] CustomerSignature { get; set; }

        [Column("Customer_Signature_Name")]
        [DataMember(Name = "Customer_Signature_Name")]
        public string CustomerSignatureName { get; set; }

        [Column("User_Signature")]
        [DataMember(Name = "User_Signature")]
        public byte[] UserSignature { get; set; }

        [XmlIgnore]
        [Column("Customer_Signature_Date")]
        public string CustomerSignatureDate { get; set; }

        [XmlIgnore]
        [Column("User_Signature_Date")]
        public string UserSignatureDate { get; set; }

        public string CompanyName { get; set; }
        public string VATNumber { get; set; }
        public string CompanyAddress1 { get; set; }
        public string CompanyStreetNo { get; set; }
        public string CompanyAddress2 { get; set; }
        public string CompanyPostalCode { get; set; }
        public string CompanyPostalArea { get; set; }
        public int HidePrices { get; set; }
        public int MileageUnit { get; set; }
        public int HoursMinutesInput { get; set; }

        /// <summary>
        /// Category labels exist for the suffixes 0, 1, 10 and 999 only, each read from its
        /// underscore-named column.
        /// </summary>
        [Column("Category0_Label")]
        [DataMember(Name = "Category0_Label")]
        public string Category0Label { get; set; }

        [Column("Category1_Label")]
        [DataMember(Name = "Category1_Label")]
        public string Category1Label { get; set; }

        [Column("Category10_Label")]
        [DataMember(Name = "Category10_Label")]
        public string Category10Label { get; set; }

        [Column("Category999_Label")]
        [DataMember(Name = "Category999_Label")]
        public string Category999Label { get; set; }

        public double DefaultVATRate { get; set; }
        public int ShowParticipantNumber { get; set; }
        public int HideDescriptionDate { get; set; }

        /// <summary>
        /// Label texts for groupings and header fields are read from underscore-named columns and
        /// serialized under the same names.
        /// </summary>
        [Column("Groupings_Label")]
        [DataMember(Name = "Groupings_Label")]
        public string GroupingsLabel { get; set; }

        [Column("Grouping1_Label")]
        [DataMember(Name = "Grouping1_Label")]
        public string Grouping1Label { get; set; }

        [Column("Grouping2_Label")]
        [DataMember(Name = "Grouping2_Label")]
        public string Grouping2Label { get; set; }

        [Column("Grouping3_Label")]
        [DataMember(Name = "Grouping3_Label")]
        public string Grouping3Label { get; set; }

        [Column("Requisition_Label")]
        [DataMember(Name = "Requisition_Label")]
        public string RequisitionLabel { get; set; }

        [Column("OfficialInCharge_Label")]
        [DataMember(Name = "OfficialInCharge_Label")]
        public string OfficialInChargeLabel { get; set; }

        [Column("Department_Label")]
        [DataMember(Name = "Department_Label")]
        public string DepartmentLabel { get; set; }

        [Column("MainParticipant_Label")]
        [DataMember(Name = "MainParticipant_Label")]
        public string MainParticipantLabel { get; set; }

        [Column("MainOrder_Label")]
        [DataMember(Name = "MainOrder_Label")]
        public string MainOrderLabel { get; set; }

        [Column("CustomerReference_Label")]
        [DataMember(Name = "CustomerReference_Label")]
        public string CustomerReferenceLabel { get; set; }

		public int InstallationID { get; set; }
        public string InstallationName { get; set; }
        public string InstallationBackofficeID { get; set; }

		public int PersonInCharge { get; set; }
        public string PersonInChargeName { get; set; }
        
        public string OrderName { get; set; }
        public int OrderStatus { get; set; }

        public string OrderDepartmentName { get; set; }
        public string OrderDepartmentPhone { get; set; }
        public string OrderDepartmentEmail { get; set; }

		public int ContractID { get; set; }
		public string ContractBackOfficeID { get; set; }
		public string ContractName { get; set; }
    }
}
