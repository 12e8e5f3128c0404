/*
 * Maps one Order XML element onto an object for XmlSerializer, with one property per child element
 * whose name matches the property name exactly. Text elements stay strings as received, while int
 * elements are parsed on read, so their content must be plain whole numbers. The class holds data
 * only and does no validation or linking of values.
 */
using System.Xml.Serialization;

namespace NorbeVio.Dal.XmlModels.EquipmentHistory
{
    /// <summary>
    /// The XmlRoot name applies only when an order is the document root. When HistoryOrder is a
    /// member of another model, that member's own attribute sets the element name.
    /// </summary>
    [XmlRoot(ElementName = "Order")]
    public class HistoryOrder
    {
        /// <summary>
        /// An absent int element such as IdOrdre keeps the default 0, but an empty IdOrdre element
        /// or non-numeric text makes deserialization throw.
        /// </summary>
        [XmlElement(ElementName = "IdOrdre")]
        public int IdOrdre { get; set; }
        [XmlElement(ElementName = "Ordrenummer")]
        public string Ordrenummer { get; set; }
        [XmlElement(ElementName = "RuteSekvens")]
        public int RuteSekvens { get; set; }
        [XmlElement(ElementName = "Melding")]
        public string Melding { get; set; }
        [XmlElement(ElementName = "Ledig")]
        public int Ledig { get; set; }
        [XmlElement(ElementName = "OrdreType")]
        public int OrdreType { get; set; }
        [XmlElement(ElementName = "Rekvisisjon")]
        public string Rekvisisjon { get; set; }
        [XmlElement(ElementName = "KundeNavn")]
        public string KundeNavn { get; set; }
        [XmlElement(ElementName = "ArbAdresseNavn")]
        public string ArbAdresseNavn { get; set; }
        [XmlElement(ElementName = "Arbeidssted")]
        public string Arbeidssted { get; set; }
        [XmlElement(ElementName = "ArbAdresse2")]
        public string ArbAdresse2 { get; set; }
        [XmlElement(ElementName = "ArbGateNummer")]
        public string ArbGateNummer { get; set; }
        [XmlElement(ElementName = "ArbPostnr")]
        public string ArbPostnr { get; set; }
        [XmlElement(ElementName = "ArbPoststed")]
        public string ArbPoststed { get; set; }
        [XmlElement(ElementName = "ArbLand")]
        public string ArbLand { get; set; }
        /// <summary>
        /// StartDato, FerdigDato and the other Dato fields are strings, so their text is kept
        /// exactly as sent with no format check, and a missing element leaves null.
        /// </summary>
        [XmlElement(ElementName = "StartDato")]
        public string StartDato { get; set; }
        [XmlElement(ElementName = "FerdigDato")]
        public string FerdigDato { get; set; }
        /// <summary>
        /// ArbLatitude and ArbLongitude are ints, so only whole numbers can be read. A value such
        /// as 59.9 makes deserialization throw rather than being rounded.
        /// </summary>
        [XmlElement(ElementName = "ArbLatitude")]
        public int ArbLatitude { get; set; }
        [XmlElement(ElementName = "ArbLongitude")]
        public int ArbLongitude { get; set; }
        [XmlElement(ElementName = "Tilstand")]
        public int Tilstand { get; set; }
        [XmlElement(ElementName = "Hovedeier")]
        public int Hovedeier { get; set; }
        /// <summary>
        /// RushOrder is a string, although PrioritySetting next to it is an int, so its text is
        /// stored without conversion.
        /// </summary>
        [XmlElement(ElementName = "RushOrder")]
        public string RushOrder { get; set; }
        [XmlElement(ElementName = "PrioritySetting")]
        public int PrioritySetting { get; set; }
        [XmlElement(ElementName = "PriorityID")]
        public string PriorityID { get; set; }
        [XmlElement(ElementName = "InternalOrder")]
        public int InternalOrder { get; set; }
        [XmlElement(ElementName = "Lest")]
        public int Lest { get; set; }
        [XmlElement(ElementName = "Elementer")]
        public int Elementer { get; set; }
        [XmlElement(ElementName = "OrdreDato")]
        public string OrdreDato { get; set; }
        [XmlElement(ElementName = "SortOrderNumber")]
        public string SortOrderNumber { get; set; }
        [XmlElement(ElementName = "OrdreKategori")]
        public int OrdreKategori { get; set; }
        /// <summary>
        /// OrdreKategori, OrdreKategori_0 and OrdreKategori_999 are three separate elements matched
        /// by full name, so a value under one never fills another.
        /// </summary>
        [XmlElement(ElementName = "OrdreKategori_0")]
        public int OrdreKategori_0 { get; set; }
        [XmlElement(ElementName = "OrdreKategori_999")]
        public int OrdreKategori_999 { get; set; }
        [XmlElement(ElementName = "OrderDescriptionLine")]
        public string OrderDescriptionLine { get; set; }
        [XmlElement(ElementName = "OrderInExtraFolder")]
        public int OrderInExtraFolder { get; set; }
        [XmlElement(ElementName = "Hovedordre")]
        public string Hovedordre { get; set; }
        [XmlElement(ElementName = "KundeSignaturNoneReason")]
        public int KundeSignaturNoneReason { get; set; }
        [XmlElement(ElementName = "ShowIncalendar")]
        public int ShowIncalendar { get; set; }
        [XmlElement(ElementName = "OrderName")]
        public string OrderName { get; set; }
        [XmlElement(ElementName = "ArbAdresse3")]
        public string ArbAdresse3 { get; set; }
        [XmlElement(ElementName = "ArbAdresse4")]
        public string ArbAdresse4 { get; set; }
        [XmlElement(ElementName = "SortAddress1")]
        public string SortAddress1 { get; set; }
        [XmlElement(ElementName = "SortAddress2")]
        public string SortAddress2 { get; set; }
        [XmlElement(ElementName = "SignaturDatoKunde")]
        public string SignaturDatoKunde { get; set; }
        [XmlElement(ElementName = "SignaturDato")]
        public string SignaturDato { get; set; }
    }
}
