/*
 * Describes how XmlSerializer reads and writes a contact element, with Id bound to the element
 * ID_Contact. Properties whose elements are missing keep null or zero, because nothing defaults
 * them.
 */
namespace NorbeVio.Dal.Models
{
    using System;
    using System.Xml.Serialization;
    using DevTools;
    using Enums;

    [XmlType("Contact")]
    [SkipInit]
    public class Contact
    {
        [XmlElement("ID_Contact")]
        public Int64 Id { get; set; }

        [XmlElement("Name")]
        public String Name { get; set; }

        [XmlElement("Telephone")]
        public String Telephone { get; set; }

        [XmlElement("Mobile")]
        public String Mobile { get; set; }

        [XmlElement("Email")]
        public String Email { get; set; }

        [XmlElement("Type")]
        public CustomerContactType Type { get; set; }
    }
}
