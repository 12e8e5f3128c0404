/*
 * Holds the header of one order report as a flat set of values that XmlSerializer reads from and
 * writes to XML, one child element per auto-property, with no logic of its own. Each XML element
 * name is fixed by the XmlElement attribute, and where a DataMember attribute is present it
 * carries the same name. One instance mixes order details, customer and workplace addresses,
 * contacts, signature data, company details, display settings and label texts, and consumers pick
 * what they need from it. Within OrderReportHistoryModel it is the OrderInfo child of the
 * EquipmentHistory root.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    /// <summary>
    /// The XmlRoot name applies only when an OrderInfo is itself the document root. When it is
    /// nested in OrderReportHistoryModel, the XmlElement attribute on that model's Order property
    /// sets the name, which is also OrderInfo. The class relies on the implicit public
    /// parameterless constructor that XmlSerializer needs, so adding a constructor with parameters
    /// also means keeping a parameterless one.
    /// </summary>
    [XmlRoot(ElementName = "OrderInfo")]
    public class OrderInfo
    {
        /// <summary>
        /// Value-type properties such as this int are never null. When the element is missing from
        /// the XML, the property keeps its default, so a missing HandymanNo reads back as 0 and
        /// cannot be told apart from an explicit 0.
        /// </summary>
        [DataMember(Name = "HandymanNo")]
        [XmlElement(ElementName = "HandymanNo")]
        public int HandymanNo { get; set; }

        /// <summary>
        /// The order number shown is kept as a string, so the text stays exactly as written,
        /// including leading zeros or letters, unlike the int fields around it. A missing element
        /// leaves it null rather than empty.
        /// </summary>
        [DataMember(Name = "DisplayOrderNumber")]
        [XmlElement(ElementName = "DisplayOrderNumber")]
        public string DisplayOrderNumber { get; set; }

        [DataMember(Name = "OrderType")]
        [XmlElement(ElementName = "OrderType")]
        public int OrderType { get; set; }

        [DataMember(Name = "InternalOrder")]
        [XmlElement(ElementName = "InternalOrder")]
        public int InternalOrder { get; set; }

        [DataMember(Name = "Quote")]
        [XmlElement(ElementName = "Quote")]
        public int Quote { get; set; }

        /// <summary>
        /// XmlSerializer reads and writes doubles in the culture-invariant XML format. For example,
        /// 1234.5 is written with a dot whatever the machine's regional settings are, and text such
        /// as 1234,5 fails to deserialize.
        /// </summary>
        [DataMember(Name = "FixedPrice")]
        [XmlElement(ElementName = "FixedPrice")]
        public double FixedPrice { get; set; }

        [DataMember(Name = "UseGrouping1")]
        [XmlElement(ElementName = "UseGrouping1")]
        public int UseGrouping1 { get; set; }

        [DataMember(Name = "UseGrouping2")]
        [XmlElement(ElementName = "UseGrouping2")]
        public int UseGrouping2 { get; set; }

        [DataMember(Name = "UseGrouping3")]
        [XmlElement(ElementName = "UseGrouping3")]
        public int UseGrouping3 { get; set; }

        [DataMember(Name = "FreeOrder")]
        [XmlElement(ElementName = "FreeOrder")]
        public int FreeOrder { get; set; }

        /// <summary>
        /// DateTime values travel as xs:dateTime text. A missing element leaves DateTime.MinValue
        /// rather than null, and the same holds for StartDate, FinishDate and both signature dates.
        /// </summary>
        [DataMember(Name = "OrderDate")]
        [XmlElement(ElementName = "OrderDate")]
        public DateTime OrderDate { get; set; }

        [DataMember(Name = "StartDate")]
        [XmlElement(ElementName = "StartDate")]
        public DateTime StartDate { get; set; }

        [DataMember(Name = "FinishDate")]
        [XmlElement(ElementName = "FinishDate")]
        public DateTime FinishDate { get; set; }

        [DataMember(Name = "MainParticipant")]
        [XmlElement(ElementName = "MainParticipant")]
        public int MainParticipant { get; set; }

        /// <summary>
        /// MainParticipant and MainParticipantName are separate fields, and nothing in this class
        /// keeps the number and the name consistent with each other.
        /// </summary>
        [DataMember(Name = "MainParticipantName")]
        [XmlElement(ElementName = "MainParticipantName")]
        public string MainParticipantName { get; set; }

        [DataMember(Name = "RouteSequence")]
        [XmlElement(ElementName = "RouteSequence")]
        public int RouteSequence { get; set; }

        [DataMember(Name = "Message")]
        [XmlElement(ElementName = "Message")]
        public string Message { get; set; }

        [DataMember(Name = "FinishedNotSigned")]
        [XmlElement(ElementName = "FinishedNotSigned")]
        public int FinishedNotSigned { get; set; }

        [DataMember(Name = "Requisition")]
        [XmlElement(ElementName = "Requisition")]
        public string Requisition { get; set; }

        [DataMember(Name = "CustomerReference")]
        [XmlElement(ElementName = "CustomerReference")]
        public string CustomerReference { get; set; }

        /// <summary>
        /// The C# name and the XML name differ here: the property is MainOrder but the element is
        /// MaOrdre. Renaming the property leaves the XML unchanged, while changing ElementName
        /// stops existing documents from filling this property.
        /// </summary>
        [DataMember(Name = "MaOrdre")]
        [XmlElement(ElementName = "MaOrdre")]
        public string MainOrder { get; set; }

        [DataMember(Name = "PriorityID")]
        [XmlElement(ElementName = "PriorityID")]
        public string PriorityID { get; set; }

        [DataMember(Name = "CustomerName")]
        [XmlElement(ElementName = "CustomerName")]
        public string CustomerName { get; set; }

        [DataMember(Name = "CustomerAddressName")]
        [XmlElement(ElementName = "CustomerAddressName")]
        public string CustomerAddressName { get; set; }

        [DataMember(Name = "CustomerAddress1")]
        [XmlElement(ElementName = "CustomerAddress1")]
        public string CustomerAddress1 { get; set; }

        [DataMember(Name = "CustomerAddress2")]
        [XmlElement(ElementName = "CustomerAddress2")]
        public string CustomerAddress2 { get; set; }

        [DataMember(Name = "CustomerAddress3")]
        [XmlElement(ElementName = "CustomerAddress3")]
        public string CustomerAddress3 { get; set; }

        [DataMember(Name = "CustomerAddress4")]
        [XmlElement(ElementName = "CustomerAddress4")]
        public string CustomerAddress4 { get; set; }

        [DataMember(Name = "CustomerStreetNo")]
        [XmlElement(ElementName = "CustomerStreetNo")]
        public string CustomerStreetNo { get; set; }

        [DataMember(Name = "CustomerPostalCode")]
        [XmlElement(ElementName = "CustomerPostalCode")]
        public string CustomerPostalCode { get; set; }

        [DataMember(Name = "CustomerPostalArea")]
        [XmlElement(ElementName = "CustomerPostalArea")]
        public string CustomerPostalArea { get; set; }

        [DataMember(Name = "CustomerCountry")]
        [XmlElement(ElementName = "CustomerCountry")]
        public string CustomerCountry { get; set; }

        [DataMember(Name = "CustomerEmail")]
        [XmlElement(ElementName = "CustomerEmail")]
        public string CustomerEmail { get; set; }

        [DataMember(Name = "CustomerBackofficeID")]
        [XmlElement(ElementName = "CustomerBackofficeID")]
        public string CustomerBackofficeID { get; set; }

        [DataMember(Name = "WorkplaceAddressName")]
        [XmlElement(ElementName = "WorkplaceAddressName")]
        public string WorkplaceAddressName { get; set; }

        [DataMember(Name = "WorkplaceAddress1")]
        [XmlElement(ElementName = "WorkplaceAddress1")]
        public string WorkplaceAddress1 { get; set; }

        [DataMember(Name = "WorkplaceAddress2")]
        [XmlElement(ElementName = "WorkplaceAddress2")]
        public string WorkplaceAddress2 { get; set; }

        [DataMember(Name = "WorkplaceAddress3")]
        [XmlElement(ElementName = "WorkplaceAddress3")]
        public string WorkplaceAddress3 { get; set; }

        [DataMember(Name = "WorkplaceAddress4")]
        [XmlElement(ElementName = "WorkplaceAddress4")]
        public string WorkplaceAddress4 { get; set; }

        [DataMember(Name = "WorkplaceStreetNo")]
        [XmlElement(ElementName = "WorkplaceStreetNo")]
        public string WorkplaceStreetNo { get; set; }

        [DataMember(Name = "WorkplacePostalCode")]
        [XmlElement(ElementName = "WorkplacePostalCode")]
        public string WorkplacePostalCode { get; set; }

        [DataMember(Name = "WorkplacePostalArea")]
        [XmlElement(ElementName = "WorkplacePostalArea")]
        public string WorkplacePostalArea { get; set; }

        [DataMember(Name = "WorkplaceCountry")]
        [XmlElement(ElementName = "WorkplaceCountry")]
        public string WorkplaceCountry { get; set; }

        [DataMember(Name = "Contact")]
        [XmlElement(ElementName = "Contact")]
        public string Contact { get; set; }

        [DataMember(Name = "Phone1")]
        [XmlElement(ElementName = "Phone1")]
        public string Phone1 { get; set; }

        [DataMember(Name = "Phone2")]
        [XmlElement(ElementName = "Phone2")]
        public string Phone2 { get; set; }

        [DataMember(Name = "OtherParticipants")]
        [XmlElement(ElementName = "OtherParticipants")]
        public string OtherParticipants { get; set; }

        [DataMember(Name = "NewParticipants")]
        [XmlElement(ElementName = "NewParticipants")]
        public string NewParticipants { get; set; }

        /// <summary>
        /// XmlSerializer writes byte[] properties as base64 text inside the element and decodes
        /// them back to bytes on read. A missing element leaves the property null.
        /// </summary>
        [DataMember(Name = "Grouping1_Values")]
        [XmlElement(ElementName = "Grouping1_Values")]
        public byte[] Grouping1Values { get; set; }

        [DataMember(Name = "Grouping2_Values")]
        [XmlElement(ElementName = "Grouping2_Values")]
        public byte[] Grouping2Values { get; set; }

        [DataMember(Name = "Grouping3_Values")]
        [XmlElement(ElementName = "Grouping3_Values")]
        public byte[] Grouping3Values { get; set; }

        [DataMember(Name = "Customer_Signature_Name")]
        [XmlElement(ElementName = "Customer_Signature_Name")]
        public string CustomerSignatureName { get; set; }

        /// <summary>
        /// Signature data is held as raw bytes in the same base64 form, and this class does no
        /// decoding or validation of its content.
        /// </summary>
        [DataMember(Name = "User_Signature")]
        [XmlElement(ElementName = "User_Signature")]
        public byte[] UserSignature { get; set; }

        /// <summary>
        /// Unlike its neighbours, this property has only an XmlElement mapping and no DataMember
        /// name, so only the XML element name Customer_Signature is set explicitly.
        /// </summary>
        [XmlElement(ElementName = "Customer_Signature")]
        public byte[] CustomerSignature { get; set; }

        [DataMember(Name = "User_Signature_Date")]
        [XmlElement(ElementName = "User_Signature_Date")]
        public DateTime UserSignatureDate { get; set; }

        [DataMember(Name = "Customer_Signature_Date")]
        [XmlElement(ElementName = "Customer_Signature_Date")]
        public DateTime CustomerSignatureDate { get; set; }

        [DataMember(Name = "CompanyName")]
        [XmlElement(ElementName = "CompanyName")]
        public string CompanyName { get; set; }

        [DataMember(Name = "VATNumber")]
        [XmlElement(ElementName = "VATNumber")]
        public string VATNumber { get; set; }

        [DataMember(Name = "CompanyAddress1")]
        [XmlElement(ElementName = "CompanyAddress1")]
        public string CompanyAddress1 { get; set; }

        [DataMember(Name = "CompanyStreetNo")]
        [XmlElement(ElementName = "CompanyStreetNo")]
        public string CompanyStreetNo { get; set; }

        [DataMember(Name = "CompanyAddress2")]
        [XmlElement(ElementName = "CompanyAddress2")]
        public string CompanyAddress2 { get; set; }

        [DataMember(Name = "CompanyPostalCode")]
        [XmlElement(ElementName = "CompanyPostalCode")]
        public string CompanyPostalCode { get; set; }

        [DataMember(Name = "CompanyPostalArea")]
        [XmlElement(ElementName = "CompanyPostalArea")]
        public string CompanyPostalArea { get; set; }

        /// <summary>
        /// HidePrices, MileageUnit and HoursMinutesInput arrive as plain ints. This class gives
        /// their values no meaning and leaves that to the code that reads them.
        /// </summary>
        [DataMember(Name = "HidePrices")]
        [XmlElement(ElementName = "HidePrices")]
        public int HidePrices { get; set; }

        [DataMember(Name = "MileageUnit")]
        [XmlElement(ElementName = "MileageUnit")]
        public int MileageUnit { get; set; }

        [DataMember(Name = "HoursMinutesInput")]
        [XmlElement(ElementName = "HoursMinutesInput")]
        public int HoursMinutesInput { get; set; }

        /// <summary>
        /// The label texts for categories 0, 1, 10 and 999 sit apart from the values with the same
        /// suffixes further down. Only these four suffixes have properties, so an element for any
        /// other category number matches nothing and XmlSerializer skips it on read.
        /// </summary>
        [DataMember(Name = "Category0_Label")]
        [XmlElement(ElementName = "Category0_Label")]
        public string Category0Label { get; set; }

        [DataMember(Name = "Category1_Label")]
        [XmlElement(ElementName = "Category1_Label")]
        public string Category1Label { get; set; }

        [DataMember(Name = "Category10_Label")]
        [XmlElement(ElementName = "Category10_Label")]
        public string Category10Label { get; set; }

        [DataMember(Name = "Category999_Label")]
        [XmlElement(ElementName = "Category999_Label")]
        public string Category999Label { get; set; }

        /// <summary>
        /// DefaultVATRate is a double read in invariant format, like FixedPrice. The class does not
        /// fix its scale, so 25 and 0.25 both deserialize unchanged.
        /// </summary>
        [DataMember(Name = "DefaultVATRate")]
        [XmlElement(ElementName = "DefaultVATRate")]
        public double DefaultVATRate { get; set; }

        /// <summary>
        /// ShowParticipantNumber and the next property are strings, so the XML text is kept
        /// verbatim and is not parsed to a bool or int here.
        /// </summary>
        [DataMember(Name = "ShowParticipantNumber")]
        [XmlElement(ElementName = "ShowParticipantNumber")]
        public string ShowParticipantNumber { get; set; }

        [DataMember(Name = "HideDescriptionDate")]
        [XmlElement(ElementName = "HideDescriptionDate")]
        public string HideDescriptionDate { get; set; }

        /// <summary>
        /// Element names for the label fields contain an underscore that the property names drop;
        /// for example, Grouping1_Label maps to Grouping1Label. The XML side must use the
        /// underscored form.
        /// </summary>
        [DataMember(Name = "Groupings_Label")]
        [XmlElement(ElementName = "Groupings_Label")]
        public string GroupingsLabel { get; set; }

        [DataMember(Name = "Grouping1_Label")]
        [XmlElement(ElementName = "Grouping1_Label")]
        public string Grouping1Label { get; set; }

        [DataMember(Name = "Grouping2_Label")]
        [XmlElement(ElementName = "Grouping2_Label")]
        public string Grouping2Label { get; set; }

        [DataMember(Name = "Grouping3_Label")]
        [XmlElement(ElementName = "Grouping3_Label")]
        public string Grouping3Label { get; set; }

        [DataMember(Name = "Requisition_Label")]
        [XmlElement(ElementName = "Requisition_Label")]
        public string RequisitionLabel { get; set; }

        [DataMember(Name = "OfficialInCharge_Label")]
        [XmlElement(ElementName = "OfficialInCharge_Label")]
        public string OfficialInChargeLabel { get; set; }

        [DataMember(Name = "Department_Label")]
        [XmlElement(ElementName = "Department_Label")]
        public string DepartmentLabel { get; set; }

        [DataMember(Name = "MainParticipant_Label")]
        [XmlElement(ElementName = "MainParticipant_Label")]
        public string MainParticipantLabel { get; set; }

        /// <summary>
        /// This follows the same split as MainOrder: the element is MaOrdre_Label while the
        /// property is MainOrderLabel.
        /// </summary>
        [DataMember(Name = "MaOrdre_Label")]
        [XmlElement(ElementName = "MaOrdre_Label")]
        public string MainOrderLabel { get; set; }

        [DataMember(Name = "CustomerReference_Label")]
        [XmlElement(ElementName = "CustomerReference_Label")]
        public string CustomerReferenceLabel { get; set; }

        /// <summary>
        /// Category values are strings whatever their content, and each shares its suffix with a
        /// label field above. An element missing from the XML leaves the property null.
        /// </summary>
        [DataMember(Name = "Category0")]
        [XmlElement(ElementName = "Category0")]
        public string Category0 { get; set; }

        [DataMember(Name = "Category1")]
        [XmlElement(ElementName = "Category1")]
        public string Category1 { get; set; }

        [DataMember(Name = "Category10")]
        [XmlElement(ElementName = "Category10")]
        public string Category10 { get; set; }

        [DataMember(Name = "Category999")]
        [XmlElement(ElementName = "Category999")]
        public string Category999 { get; set; }
    }
}
