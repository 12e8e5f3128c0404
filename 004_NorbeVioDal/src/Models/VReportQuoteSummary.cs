/*
 * Describes one row of QuoteReportHeadingView, the heading data for a quote report: quote number
 * and type, customer, workplace, company, signatures, labels, validity and recipient details.
 * sqlite-net fills the stored properties, binding [Column]-marked ones to underscore column names.
 * The [Ignore] properties turn stored date strings into DateTime values and parse the three
 * grouping blobs into GroupingValue lists each time they are read. DataMember names on those
 * derived properties reuse the stored field names, and [XmlIgnore] keeps raw date strings and
 * blobs out of XML output. No derived property here has a setter, so changes go through the stored
 * fields.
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
    /// own name, and those with [Column] map to the underscore spellings.
    /// </summary>
    [SkipInit]
    [Table("QuoteReportHeadingView")]
    public class VReportQuoteSummary
    {
        /// <summary>
        /// Each DateTime property here is recomputed from its string field through
        /// DateHelper.ConvertToSqlDate on every access, with nothing cached. Its DataMember name is
        /// the raw field's name.
        /// </summary>
        [Ignore]
        [DataMember(Name = "StartDate")]
        public DateTime StartDateTime => DateHelper.ConvertToSqlDate(StartDate);

        [Ignore]
        [DataMember(Name = "FinishDate")]
        public DateTime FinishDateTime => DateHelper.ConvertToSqlDate(FinishDate);

        [Ignore]
        [DataMember(Name = "Customer_Signature_Date")]
        public DateTime CustomerSignatureDateTime =>
            DateHelper.ConvertToSqlDate(CustomerSignatureDate);

        [Ignore]
        [DataMember(Name = "User_Signature_Date")]
        public DateTime UserSignatureDateTime => DateHelper.ConvertToSqlDate(UserSignatureDate);

        /// <summary>
        /// Each read parses Grouping1Values again into a new list, so changing the returned list
        /// leaves the stored blob untouched.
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
        /// Parses the blob with BlobParser.ParseBlob(source, true) and builds one GroupingValue per
        /// entry from elements 0 to 3, so every entry is expected to carry at least four. This is a
        /// separate copy of the same logic in VReportOrderSummary, so a change in blob layout has
        /// to be made in both.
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

        /// <summary>
        /// Derived from the ValidUntil string on every access, the same way as the other date
        /// properties.
        /// </summary>
        [Ignore]
        [DataMember(Name = "ValidUntil")]
        public DateTime ValidUntilTime => DateHelper.ConvertToSqlDate(ValidUntil);

        public int HandymanNo { get; set; }
        public string DisplayQuoteNumber { get; set; }
        public int QuoteType { get; set; }
        public int InternalOrder { get; set; }
        public int Quote { get; set; }
        public int FixedPrice { get; set; }
        public bool UseGrouping1 { get; set; }
        public bool UseGrouping2 { get; set; }
        public bool UseGrouping3 { get; set; }
        public int FreeOrder { get; set; }
        /// <summary>
        /// OrderDate is a DateTime column read directly by sqlite-net and has no [XmlIgnore]. In
        /// VReportOrderSummary it is instead a string behind a converting OrderDateTime property.
        /// </summary>
        public DateTime OrderDate { get; set; }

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
        /// Raw blob for the Grouping1_Values column. It is kept out of XML, and Grouping1ValuesList
        /// exposes it parsed.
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
        /// and DataMember repeats those names for serializers.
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
        /// Category labels exist for the suffixes 0, 1, 10 and 999 only, each from its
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
        /// Grouping and header label texts are read from underscore-named columns and serialized
        /// under the same names.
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

        public int Status { get; set; }

        /// <summary>
        /// Stored text behind ValidUntilTime; [XmlIgnore] keeps the raw string out of XML output.
        /// </summary>
        [XmlIgnore]
        public string ValidUntil { get; set; }

        public string RecipientName { get; set; }
        public string RecipientEmail { get; set; }
        public string RecipientPhone { get; set; }
        public int PricingType { get; set; }
        public int GroupingForPricing { get; set; }
        public string CustomerDefectDescription { get; set; }
        public int TermsOfPaymentId { get; set; }
        public string TermsOfPayment { get; set; }
    }
}
