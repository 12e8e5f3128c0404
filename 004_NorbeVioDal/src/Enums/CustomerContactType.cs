/*
 * Contact kinds that XmlSerializer writes and reads as "0" and "1".
 */
namespace NorbeVio.Dal.Enums
{
    public enum CustomerContactType
    {
        [System.Xml.Serialization.XmlEnum("0")]
        NormalContact = 0,

        [System.Xml.Serialization.XmlEnum("1")]
        MainContact = 1,
    }
}
