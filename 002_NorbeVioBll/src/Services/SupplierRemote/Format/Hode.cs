/*
 * Describes the header used by both Bestilling and Envelope, together with the parties it names,
 * as XmlSerializer element classes. Hode carries the Til, Fra, Dato and AntallMeldinger values,
 * order and customer numbers, a Referanser block, the Selger, Kjoper and Varemottaker parties, and
 * several delivery fields. Kjoper and Varemottaker both reuse Adresse, and Kjoper also has a
 * Kontakt. Every leaf value is a string, so dates, counts and postal codes are neither parsed nor
 * checked here.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    /// <summary>
    /// XmlRoot matters only when Hode is itself the document root. Nested inside Bestilling or
    /// Envelope, the XmlElement name on the property sets the tag, which is also Hode.
    /// </summary>
    [XmlRoot(ElementName = "Hode")]
    public class Hode
    {
        [XmlElement(ElementName = "Til")]
        public string Til { get; set; }

        [XmlElement(ElementName = "Fra")]
        public string Fra { get; set; }

        [XmlElement(ElementName = "Dato")]
        public string Dato { get; set; }

        /// <summary>
        /// A count held as text: it is written exactly as set, and any text is accepted when
        /// reading.
        /// </summary>
        [XmlElement(ElementName = "AntallMeldinger")]
        public string AntallMeldinger { get; set; }

        [XmlElement(ElementName = "Bestillingsnummer")]
        public string Bestillingsnummer { get; set; }

        [XmlElement(ElementName = "KjopersKundenummer")]
        public string KjopersKundenummer { get; set; }

        /// <summary>
        /// A nested element that is absent from the input stays null, and a null one is left out
        /// when writing, so readers must check these before using their fields.
        /// </summary>
        [XmlElement(ElementName = "Referanser")]
        public Referanser Referanser { get; set; }

        [XmlElement(ElementName = "Selger")]
        public Selger Selger { get; set; }

        [XmlElement(ElementName = "Kjoper")]
        public Kjoper Kjoper { get; set; }

        [XmlElement(ElementName = "Varemottaker")]
        public Varemottaker Varemottaker { get; set; }

        [XmlElement(ElementName = "Bekreftelsestype")]
        public string Bekreftelsestype { get; set; }

        [XmlElement(ElementName = "Transportform")]
        public string Transportform { get; set; }

        [XmlElement(ElementName = "Merket")]
        public string Merket { get; set; }

        /// <summary>
        /// A plain string element. Its type is unrelated to the Melding class that Envelope.Melding
        /// uses, even though both bind an element named Melding.
        /// </summary>
        [XmlElement(ElementName = "Melding")]
        public string Melding { get; set; }

        [XmlElement(ElementName = "Leveringsdato")]
        public string Leveringsdato { get; set; }

        [XmlElement(ElementName = "Opprinnelse")]
        public string Opprinnelse { get; set; }

        [XmlElement(ElementName = "Selgerslager")]
        public string Selgerslager { get; set; }

        [XmlElement(ElementName = "Kjoperslager")]
        public string Kjoperslager { get; set; }

        [XmlElement(ElementName = "SelgersOrdrenummer")]
        public string SelgersOrdrenummer { get; set; }
    }
    [XmlRoot(ElementName = "Referanser")]
    public class Referanser
    {
        [XmlElement(ElementName = "KjopersOrdrenummer")]
        public string KjopersOrdrenummer { get; set; }

        [XmlElement(ElementName = "AvtaleIDMerknad")]
        public string AvtaleIDMerknad { get; set; }

        [XmlElement(ElementName = "AvtaleID")]
        public string AvtaleID { get; set; }

        [XmlElement(ElementName = "Kjopersreferanse")]
        public string Kjopersreferanse { get; set; }
    }

    /// <summary>
    /// Holds only an ID, unlike Kjoper, which also carries a name, an address and a contact.
    /// </summary>
    [XmlRoot(ElementName = "Selger")]
    public class Selger
    {
        [XmlElement(ElementName = "ID")]
        public string ID { get; set; }
    }

    /// <summary>
    /// Shared by Kjoper and Varemottaker, so any change here alters both address blocks.
    /// </summary>
    [XmlRoot(ElementName = "Adresse")]
    public class Adresse
    {
        [XmlElement(ElementName = "Adresse1")]
        public string Adresse1 { get; set; }

        [XmlElement(ElementName = "Adresse2")]
        public string Adresse2 { get; set; }

        [XmlElement(ElementName = "PostNummer")]
        public string PostNummer { get; set; }

        [XmlElement(ElementName = "PostSted")]
        public string PostSted { get; set; }
    }

    /// <summary>
    /// Reached only through Kjoper; Varemottaker has no contact.
    /// </summary>
    [XmlRoot(ElementName = "Kontakt")]
    public class Kontakt
    {
        [XmlElement(ElementName = "Navn")]
        public string Navn { get; set; }

        [XmlElement(ElementName = "Telefon")]
        public string Telefon { get; set; }

        [XmlElement(ElementName = "Email")]
        public string Email { get; set; }
    }

    [XmlRoot(ElementName = "Kjoper")]
    public class Kjoper
    {
        [XmlElement(ElementName = "ID")]
        public string ID { get; set; }

        [XmlElement(ElementName = "Navn")]
        public string Navn { get; set; }

        [XmlElement(ElementName = "Adresse")]
        public Adresse Adresse { get; set; }

        [XmlElement(ElementName = "Kontakt")]
        public Kontakt Kontakt { get; set; }
    }

    [XmlRoot(ElementName = "Varemottaker")]
    public class Varemottaker
    {
        [XmlElement(ElementName = "Navn")]
        public string Navn { get; set; }

        [XmlElement(ElementName = "Adresse")]
        public Adresse Adresse { get; set; }
    }
}
