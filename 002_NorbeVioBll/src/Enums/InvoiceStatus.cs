/*
 * Invoicing state; with XmlEnum, XML serialization writes and reads each member as the digit 0, 1
 * or 2.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Enums
{
    public enum InvoiceStatus
    {
        [XmlEnum("0")]
        NotInvoiced,
        
        [XmlEnum("1")]
        PartiallyInvoiced,
        
        [XmlEnum("2")]
        FullyInvoiced
    }
}
