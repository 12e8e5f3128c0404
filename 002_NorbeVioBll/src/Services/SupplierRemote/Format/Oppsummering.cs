/*
 * Maps the Oppsummering summary, whose AntallLinjer line count stays unparsed text.
 */
using System.Xml.Serialization;

namespace NorbeVio.Bll.Services.SupplierRemote.Format
{
    [XmlRoot(ElementName = "Oppsummering")]
    public class Oppsummering
    {
        [XmlElement(ElementName = "AntallLinjer")]
        public string AntallLinjer { get; set; }
    }
}
